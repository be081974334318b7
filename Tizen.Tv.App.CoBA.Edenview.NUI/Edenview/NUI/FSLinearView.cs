/*
 * Adds a divider lookup and an option to keep items selectable while focus leaves the linear view.
 */
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    using System;
    using Tizen.TV.NUI;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core;

    internal class FSLinearView : LinearView
    {
        internal bool SelectOnFocusLost { get; set; } = false;

        internal FSLinearView(LinearView.Attributes attr, string name = null) : base(attr, name)
        {
        }

        internal Tizen.NUI.BaseComponents.View GetItemDivider(int groupIndex, int itemIndex)
        {
            var item = GetItem(groupIndex, itemIndex);
            // Null when no item exists at that group and index.
            return item?.divider;
        }

        protected override void OnFocusLost(object sourceObj, EventArgs args)
        {
            if (SelectOnFocusLost)
            {
                this.StateSelectEnable = true;
            }
            base.OnFocusLost(sourceObj, args);
            // Always cleared after the base handler, so the option affects only that one call.
            this.StateSelectEnable = false;
        }
    }
}
