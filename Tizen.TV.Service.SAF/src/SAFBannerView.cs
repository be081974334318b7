/*
 * Links a carousel banner to a view-model list through BindData. BindProperty records the binding,
 * subscribes BindData to the view-model's change events, and pushes the current value into
 * UpdateProperty right away. Later changes to the bound view-model property reach UpdateProperty
 * the same way. UpdateProperty swaps the banner's items for a copy of the list, then runs the
 * command set by BindUpdateCommand.
 */
using System.Reflection;
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.NUI;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// A BannerView presents carousels of various items.
    /// </summary>
    public class SAFBannerView : BannerView, IBinder
    {
        /// <summary>
        /// Min matches the -1 that BindData returns for a view-model property bound to no slot, and
        /// Max marks the end of the range, so UpdateProperty ignores both.
        /// </summary>
        public enum BindPropertyType
        {
            Min = -1,
            DATA_LIST,
            Max
        }

        /// <summary>
        /// Created in every constructor with UpdateProperty as its callback, and released only on
        /// explicit disposal, after which binding calls can no longer be used.
        /// </summary>
        BindData bindData = null;

        /// <summary>
        /// Must be set through BindUpdateCommand before a DATA_LIST update arrives, because
        /// UpdateProperty executes it with no null check.
        /// </summary>
        DelegateCommand updateCallBack = null;

        /// <summary>
        /// Create a new instance of the BannerView class.
        /// </summary>
        public SAFBannerView(string style) : base(style)
        {
            bindData = new BindData(UpdateProperty);
        }


        /// <summary>
        /// Creates a initialized BannerView.
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        public SAFBannerView(BannerView.Attributes attrs) : base(attrs)
        {
            bindData = new BindData(UpdateProperty);
        }


        /// <summary>
        /// Dispose all view
        /// </summary>
        /// <param name="type">Dispose type.</param>
        protected override void Dispose(DisposeTypes type)
        {
            SAFLogger.Log("SAFBannerView dispose function in");
            if (this.disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                // Unsubscribes from the view-model and clears the bindings, so later view-model
                // changes no longer reach this view.
                bindData.Dispose();
                bindData = null;
            }

            base.Dispose(type);
            SAFLogger.Log("SAFBannerView dispose function out");
        }

        public void BindUpdateCommand(DelegateCommand cmd)
        {
            updateCallBack = cmd;
        }

        public void BindProperty(BindPropertyType _propertyType, ViewModelBase viewModelBase, string _VMPropertyName)
        {
            SAFLogger.Log("[SAFBannerView.cs] srcPropertyName = " + _propertyType + ",VM = " + viewModelBase
                + ", binding VMPropertyName = " + _VMPropertyName);
            bindData.AddBindData((int)_propertyType, viewModelBase, _VMPropertyName);
        }

        public void UnBindProperty(BindPropertyType _propertyType)
        {
            SAFLogger.Log("_propertyType = " + _propertyType);
            bindData.DelBindData((int)_propertyType);
        }

        public void UpdateProperty(int bindType, PropertyInfo propertyInfo, ViewModelBase _VM)
        {
            BindPropertyType propertyType = (BindPropertyType)bindType;
            // A bind type of -1 means the changed view-model property is not bound here. A null
            // PropertyInfo means the view-model type has no property by that name.
            if (propertyType.Equals(BindPropertyType.Max) ||
                            propertyType.Equals(BindPropertyType.Min) ||
                            propertyInfo == null)
            {
                return;
            }

            SAFLogger.Log("[SAFBannerView.cs] binding, propertyInfo.BindPropertyType = " + propertyInfo.PropertyType.ToString());
            SAFLogger.Log("[SAFBannerView.cs] binding, typeof(List<object>) = " + typeof(List<object>));

            if (propertyType.Equals(BindPropertyType.DATA_LIST))
            {
                // This is an exact type match, so a property declared as a list subclass or as a
                // list of another element type is ignored.
                if (propertyInfo.PropertyType.Equals(typeof(List<object>)))
                {
                    List<object> testlist = (List<object>)propertyInfo.GetValue(_VM, null);
                    if (testlist == null)
                    {
                        return;
                    }
                    // The items are copied so the bridge gets its own list, separate from the one
                    // the view-model holds.
                    List<object> testList = new List<object>();
                    foreach (object item in testlist)
                    {
                        SAFLogger.Log("[SAFBannerView.cs] updateProperty foreach");
                        testList.Add(item);
                    }
                    SAFLogger.Log("[SAFBannerView.cs] updateProperty this.NumOfItem = " + NumOfItem);
                    SAFLogger.Log("[SAFBannerView.cs] updateProperty this.GetBridge()?.GetCount() = " + GetBridge()?.GetCount());
                    // The first NumOfItem items are removed from index 0 before the new set is
                    // added, so the old and new items are not mixed.
                    GetBridge()?.Remove(0, NumOfItem);
                    GetBridge()?.AddAll(testList);

                    // The focus goes back to the first item because the old focus index may be
                    // beyond the end of the new list.
                    FocusItemIndex = 0;
                    updateCallBack.Execute(null, null);
                    SAFLogger.Log("[SAFBannerView.cs] updateProperty updateCallBack END");
                }
            }
        }
    }
}
