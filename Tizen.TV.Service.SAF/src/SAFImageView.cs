/*
 * An NUI image view whose ResourceUrl can follow a view-model property. Each constructor creates a
 * BindData with UpdateProperty as its callback; BindProperty registers a property slot with a view
 * model and property name. UpdateProperty reads that property by reflection and sets its string
 * form as the image URL.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    public class SAFImageView : ImageView, IBinder
    {
        private BindData bindData = null;

        public SAFImageView(string url) : base(url)
        {
            bindData = new BindData(UpdateProperty);
        }

        public SAFImageView() : base()
        {
            bindData = new BindData(UpdateProperty);
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }
            // BindData is disposed and cleared only on explicit disposal.
            if (type == DisposeTypes.Explicit)
            {
                bindData.Dispose();
                bindData = null;
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Min and Max only bracket the range; IMAGE_URL (0) is the one bindable value.
        /// </summary>
        public enum BindPropertyType
        {
            Min = -1,
            IMAGE_URL,
            Max,
        }


        public void BindProperty(SAFImageView.BindPropertyType propertyType, ViewModelBase ViewModel, string VMPropertyName)
        {
            SAFLogger.Log("[SAFImageView.cs] srcPropertyName = " + propertyType + ",VM = " + ViewModel + ", binding VMPropertyName = " + VMPropertyName);
            if (bindData == null)
            {
                SAFLogger.Log("[SAFImageView.cs@BindProperty:bindData is null]");
                // bindData is null only after explicit disposal, and this BindData is created
                // without the UpdateProperty callback.
                bindData = new BindData();
            }
            bindData.AddBindData((int)propertyType, ViewModel, VMPropertyName);
        }

        public void UnBindProperty(SAFImageView.BindPropertyType _propertyType)
        {
            SAFLogger.Log("_propertyType = " + _propertyType);
            bindData.DelBindData((int)_propertyType);
        }

        public void UpdateProperty(int bindType, global::System.Reflection.PropertyInfo propertyInfo, ViewModelBase _VM)
        {
            // The cast accepts any int, so the check below skips Min (-1), Max (1) and a null
            // propertyInfo.
            var type = (SAFImageView.BindPropertyType)bindType;

            if (!type.Equals(SAFImageView.BindPropertyType.Min) && !type.Equals(SAFImageView.BindPropertyType.Max) && propertyInfo != null)
            {
                if (type.Equals(SAFImageView.BindPropertyType.IMAGE_URL))
                {
                    // A null property value sets ResourceUrl to null; any other value is set as
                    // its ToString text.
                    this.ResourceUrl = propertyInfo.GetValue(_VM, null)?.ToString();
                }

                else
                {
                    SAFLogger.Log("vmText is not Text either IconURL");
                }
            }
        }
    }
}
