using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// message passing between views
    /// </summary>
    public class CurrentViewInfo {
        [Obsolete("Please do not use ! will be deprecated, please use FocusWidget instead")]
        public string focusWidgetID;
        private View focusWidget;
        private object parameter;
        public CurrentViewInfo() {
            focusWidgetID = "";
            focusWidget = null;
            parameter = null;
        }

        public View FocusWidget { get { return focusWidget; } set { focusWidget = value; } }
        public object Parameter { get { return parameter; } set { parameter = value; } }

    }
    /// <summary>
    /// Options for opening a view: history replacement, parent, view type, destroy flag, parameter,
    /// ID and focus target.
    /// </summary>
    public class NavigateViewInfo {
        /// <summary>
        /// parent view after restoring the view, return the the specific view
        /// </summary>

        [Obsolete("Please do not use directly! will be private, please use property accessor instead")]
        public bool isReplaceHistory;
        /// <summary>
        /// if the viewType is create normal try to keep the parentView
        /// if viewType is Overlay,, you should keep the current parentView, and destoryview will change too
        /// </summary>
        /// 
        /// parentView might be null
        /// close this view after coming back from prev page
        /// 
        /// <summary>
        /// destroy to restore view, if no need this ,can be destory at view become invisible
        /// </summary>
        [Obsolete("Please do not use directly! will be private, please use property accessor instead")]
        public View parentView;
        [Obsolete("Please do not use directly! will be private, please use property accessor instead")]
        public bool isDestroyView;
        [Obsolete("Please do not use directly! will be private, please use property accessor instead")]
        public ViewType viewType;
        private object parameter;
        private string viewID;
        private View focusWidget;

        /// <summary>
        /// Defaults leave history as is, keep the view, use ViewType.DEFAULT and have no parent,
        /// parameter or focus target; ViewID starts empty rather than null.
        /// </summary>
        public NavigateViewInfo() {
            isReplaceHistory = false;
            viewType = ViewType.DEFAULT;
            isDestroyView = false;
            parentView = null;
            parameter = null;
            viewID ="";
            focusWidget = null;

        }
        public bool IsReplaceHistory { get { return isReplaceHistory; } set { isReplaceHistory = value; } }

        public View ParentView { get { return parentView; } set { parentView = value; } }
        public bool IsDestroyView { get { return isDestroyView; } set { isDestroyView = value; } }
        /// <summary>
        /// this view as an param when open a new view
        /// </summary>

        public ViewType ViewType { get { return viewType; } set { viewType = value; } }

        public object Parameter { get { return parameter; } set { parameter = value; } }

        public string ViewID { get { return viewID; } set { viewID = value; } }

        public View FocusWidget { get { return focusWidget; } set { focusWidget = value; } }
    }
}
