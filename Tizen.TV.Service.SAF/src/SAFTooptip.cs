/*
 * A tooltip whose text can follow a view-model property. BindProperty registers a view model and a
 * property name for the TEXT slot with BindData. BindData is given UpdateProperty as its change
 * handler, and UpdateProperty reads the value by reflection and writes it to Text. Every
 * constructor creates that BindData, so binding works whichever one is used.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using System.Reflection;
namespace Tizen.TV.Service.SAF
{
    public class SAFTooptip : Tooltip, IBinder
    {
        private DelegateCommand ClickCommand
        {
            get;
            set;
        }
        /// <summary>
        /// Set to null on explicit disposal, so BindProperty and UnBindProperty must only be called
        /// before Dispose.
        /// </summary>
        private BindData bindData = null;
        /// <summary>
        /// Each value becomes the int key stored in BindData. Min and Max only bracket the range,
        /// and UpdateProperty ignores them.
        /// </summary>
        public enum BindPropertyType
        {
            Min = -1,
            TEXT = 0,
            Max
        };
        
        public SAFTooptip(string Text) : base(Text)
        {
            bindData = new BindData(new BindData.PropertyChangeHdl(UpdateProperty));
        }

        public SAFTooptip() : base()
        {
            bindData = new BindData(new BindData.PropertyChangeHdl(UpdateProperty));
        }

        public SAFTooptip(Attributes Attrs) : base(Attrs)
        {
            bindData = new BindData(new BindData.PropertyChangeHdl(UpdateProperty));
        }

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            SAFLogger.Log("SAFTooptip dispose function in");
            // The early return keeps a second Dispose from releasing bindData again after it has
            // been set to null.
            if (this.disposed)
            {
                return;
            }
            // Only explicit disposal releases bindData. The implicit path leaves it for the base
            // class and the runtime.
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                bindData.Dispose();
                bindData = null;
            }

            base.Dispose(type);
            SAFLogger.Log("SAFTooptip dispose function out");
        }

        public void BindProperty(BindPropertyType propertyType, ViewModelBase VM, string VMPropertyName)
        {
            SAFLogger.Log("[SAFTooptip.cs] srcPropertyName = " + propertyType + ",VM = "
                            + VM + ", binding VMPropertyName = " + VMPropertyName);

            // The enum goes in as an int, and UpdateProperty casts it back to BindPropertyType.
            bindData.AddBindData((int)propertyType, VM, VMPropertyName);
        }

        public void UnBindProperty(BindPropertyType _propertyType)
        {
            SAFLogger.Log("_propertyType = " + _propertyType);
            bindData.DelBindData((int)_propertyType);
        }

        public void UpdateProperty(int bindType, PropertyInfo propertyInfo, ViewModelBase _VM)
        {
            var propertyType = (BindPropertyType)bindType;
            // Returning here skips the out-of-range keys and a missing property before any
            // reflection read runs.
            if (propertyType.Equals(BindPropertyType.Max) || propertyType.Equals(BindPropertyType.Min) ||
                propertyInfo == null)
            {
                return;
            }
            SAFLogger.Log("[SAFButton.cs] binding,propertyInfo.GetValue['" + _VM + "'] = "
                    + propertyInfo.GetValue(_VM, null));
            
            if (propertyType.Equals(BindPropertyType.TEXT))
            {
                // A null property value shows as empty text; any other value is shown as its
                // string form, e.g. an int 5 shows "5".
                Text = Convert.ToString(propertyInfo.GetValue(_VM, null));
            }
            else
            {
                SAFLogger.Log("the bind data is not tooltip text");
            }
        }  
    }
}
