/*
 * Wraps the Tizen.TV.NUI Slider so that its current and loading values can be bound to view-model
 * properties. BindProperty records each binding in a BindData helper. UpdateProperty is passed to
 * that helper as its callback. UpdateProperty reads the named property by reflection and writes it
 * to CurrentValue or LoadingValue, unboxed as int.
 */
using System;
using System.Reflection;

using Tizen.TV.NUI;
using Tizen.NUI;


namespace Tizen.TV.Service.SAF
{
    public class SAFSlider : Tizen.TV.NUI.Slider, IBinder
    {
        public enum BindPropertyType
        {
            /// <summary>
            /// Min and Max bound the range and are never applied. CUR_VALUE and LOADING_VALUE map
            /// to CurrentValue and LoadingValue.
            /// </summary>
            Min = -1,
            CUR_VALUE = 0,
            LOADING_VALUE = 1,
            Max = 2
        }
        private BindData bindData = null;

        public SAFSlider(string Type) : base(Type)
        {
            bindData = new BindData(UpdateProperty);
        }

        public SAFSlider() : base()
        {
            bindData = new BindData(UpdateProperty);
        }

        /// <summary>
        /// Each constructor pairs the base slider with a BindData that calls back into
        /// UpdateProperty.
        /// </summary>
        public SAFSlider(Attributes Attrs) : base(Attrs)
        {
            bindData = new BindData(UpdateProperty);
        }

        protected override void Dispose(DisposeTypes type)
        {
            SAFLogger.Log("SAFSlider dispose function in");
            if (disposed)
            {
                return;
            }
            // Only explicit disposal releases bindData and sets it to null.
            if (type == DisposeTypes.Explicit)
            {
                bindData.Dispose();
                bindData = null;
            }
            base.Dispose(type);
            SAFLogger.Log("SAFSlider dispose function out");
        }
        public void BindProperty(BindPropertyType propertyType, ViewModelBase ViewModel, string VMPropertyName)
        {
            SAFLogger.Log("[SAFSlider.cs] srcPropertyName = " + propertyType +
                "," + "VM = " + ViewModel + ", " + "binding VMPropertyName = " + VMPropertyName);
            // If bindData is null, for example after explicit disposal, a new BindData is created
            // here without the UpdateProperty callback.
            if (bindData == null)
            {
                SAFLogger.Log("[SAFSlider.cs@BindProperty:bindData is null]");
                bindData = new BindData();
            }
            bindData.AddBindData((int)propertyType, ViewModel, VMPropertyName);
        }

        public void UnBindProperty(BindPropertyType _propertyType)
        {
            SAFLogger.Log("_propertyType = " + _propertyType);
            bindData.DelBindData((int)_propertyType);
        }

        public void UpdateProperty(int bindType, PropertyInfo propertyInfo, ViewModelBase _VM)
        {
            BindPropertyType property = (BindPropertyType)bindType;

            if (property.Equals(BindPropertyType.Max) || property.Equals(BindPropertyType.Min))
            {
                return;
            }
            if (propertyInfo == null)
            {
                return;
            }

            // The property is read once for logging and again for the assignment below, so a
            // getter with side effects runs twice.
            SAFLogger.Log("[SAFSlider.cs] binding," + "propertyInfo.GetValue['" + _VM + "'] = " + propertyInfo.GetValue(_VM, null));
            if (property.Equals(BindPropertyType.CUR_VALUE))
            {
                // Unboxing to int requires the view-model property to be declared int. A uint or
                // long property would throw InvalidCastException.
                CurrentValue = (int)propertyInfo.GetValue(_VM, null);
            }
            else if (property.Equals(BindPropertyType.LOADING_VALUE))
            {
                LoadingValue = (int)propertyInfo.GetValue(_VM, null);

            }
            else
            {
                // Reached only for an int outside the enum, since Min and Max returned earlier.
                SAFLogger.Log("vmText is not Text either IconURL");
            }
        }
    }
}
