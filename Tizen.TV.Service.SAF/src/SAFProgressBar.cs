/*
 * Wraps the Tizen.TV.NUI ProgressBar so that its current and buffer values can be bound to
 * view-model properties. BindProperty and UnBindProperty register or drop a binding with a
 * BindData helper. BindData is given UpdateProperty as its callback. UpdateProperty reads the
 * named property by reflection and copies it into CurrentValue or BufferValue.
 */
using System;
using Tizen.TV.NUI;
using Tizen.NUI;


namespace Tizen.TV.Service.SAF
{
    public class SAFProgressBar : Tizen.TV.NUI.ProgressBar, IBinder
    {
        public enum BindPropertyType
        {
            /// <summary>
            /// Min and Max are bounds only. UpdateProperty ignores them, so only CURRENT_VALUE and
            /// BUFFER_VALUE drive the control.
            /// </summary>
            Min = -1,
            CURRENT_VALUE = 0,
            BUFFER_VALUE = 1,
            Max = 2
        }

        private BindData bindData = null;

        public SAFProgressBar(string style) : base(style)
        {
            // Both constructors hand UpdateProperty to BindData, so bindings work whichever
            // constructor is used.
            bindData = new BindData(UpdateProperty);
        }

        public SAFProgressBar(Tizen.TV.NUI.ProgressBar.Attributes attrs = null) : base(attrs)
        {
            bindData = new BindData(UpdateProperty);
        }

        protected override void Dispose(DisposeTypes type)
        {
            SAFLogger.Log("SAFProgressBar dispose function in");
            // A second Dispose call returns here, so bindData is not disposed twice.
            if (disposed)
            {
                return;
            }
            // bindData is only released on explicit disposal, not on finalizer-driven disposal.
            if (type == DisposeTypes.Explicit)
            {
                bindData.Dispose();
                bindData = null;
            }
            base.Dispose(type);
            SAFLogger.Log("SAFProgressBar dispose function out");
        }

        public void BindProperty(BindPropertyType _propertyType, ViewModelBase _VM, string _VMPropertyName)
        {
            SAFLogger.Log("[SAFProgressBar.cs] srcPropertyName = " + _propertyType +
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
            BindPropertyType property = (BindPropertyType)bindType;

            if (property.Equals(BindPropertyType.Min) || property.Equals(BindPropertyType.Max))
            {
                return;
            }
            if (propertyInfo == null)
            {
                return;
            }
            // This unboxes the value, so the bound view-model property must be exactly uint. For
            // example, an int property would throw InvalidCastException.
            uint Value = (uint)propertyInfo.GetValue(_VM, null);
            SAFLogger.Log("[SAFProgressBar.cs] binding," + "propertyInfo.GetValue['" + _VM + "'] = " + Value);

            if (property.Equals(BindPropertyType.CURRENT_VALUE))
            {
                CurrentValue = Value;
            }

            if (property.Equals(BindPropertyType.BUFFER_VALUE))
            {
                // For example, binding BUFFER_VALUE to a uint property holding 40 sets BufferValue
                // to 40.
                BufferValue = Value;
            }
        }
    }
}
