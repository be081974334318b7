/*
 * Wraps the Tizen.TV.NUI ProgressCircle so that its current value can follow a view-model
 * property. Bindings are stored in a BindData helper keyed by the enum's integer value. BindData
 * is given UpdateProperty as its callback. UpdateProperty reads the property by reflection and
 * assigns it to CurrentValue.
 */
using System;
using Tizen.TV.NUI;
using Tizen.NUI;


namespace Tizen.TV.Service.SAF
{
    public class SAFProgressCircle : Tizen.TV.NUI.ProgressCircle, IBinder
    {
        public enum BindPropertyType
        {
            /// <summary>
            /// Min and Max only mark the range, and UpdateProperty ignores them. CURRENT_VALUE is
            /// the one bindable property.
            /// </summary>
            Min = -1,
            CURRENT_VALUE = 0,
            Max = 1
        }

        private BindData bindData = null;

        public SAFProgressCircle(string style) : base(style)
        {
            bindData = new BindData(UpdateProperty);
        }

        public SAFProgressCircle(Tizen.TV.NUI.ProgressCircle.Attributes attrs = null) : base(attrs)
        {
            bindData = new BindData(UpdateProperty);
        }

        protected override void Dispose(DisposeTypes type)
        {
            SAFLogger.Log("SAFProgressCircle dispose function in");
            // Guards against a second disposal releasing bindData again.
            if (this.disposed)
            {
                return;
            }
            // Managed state is released only on explicit disposal. After that, bindData is null,
            // so binding calls are no longer possible.
            if (type == DisposeTypes.Explicit)
            {
                bindData.Dispose();
                bindData = null;
            }
            base.Dispose(type);
            SAFLogger.Log("SAFProgressCircle dispose function out");
        }

        public void BindProperty(BindPropertyType _propertyType, ViewModelBase _VM, string _VMPropertyName)
        {
            SAFLogger.Log("[SAFProgressCircle.cs] srcPropertyName = " + _propertyType +
                "," + "VM = " + _VM + ", " + "binding VMPropertyName = " + _VMPropertyName);
            bindData.AddBindData((int)_propertyType, _VM, _VMPropertyName);
        }

        public void UnBindProperty(BindPropertyType _propertyType)
        {
            SAFLogger.Log("_propertyType = " + _propertyType);
            bindData.DelBindData((int)_propertyType);
        }

        public void UpdateProperty(int bindType, global::System.Reflection.PropertyInfo propertyInfo, ViewModelBase _VM)
        {
            // Any int passed in is cast without a range check. Out-of-range values fall through
            // the checks below and change nothing.
            BindPropertyType property = (BindPropertyType)bindType;

            if (property.Equals(BindPropertyType.Min) || property.Equals(BindPropertyType.Max))
            {
                return;
            }
            if (propertyInfo == null)
            {
                return;
            }
            // This is an unboxing cast, so the source property must be declared uint.
            uint Value = (uint)propertyInfo.GetValue(_VM, null);
            SAFLogger.Log("[SAFProgressCircle.cs] binding," + "propertyInfo.GetValue['" + _VM + "'] = " + Value);

            if (property.Equals(BindPropertyType.CURRENT_VALUE))
            {
                CurrentValue = Value;
            }
        }
    }
}
