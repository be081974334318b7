/*
 * LinearView subclass that exposes an item's divider view and can keep StateSelectEnable on while
 * the base class handles focus loss.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class FSLinearView : LinearView
    {
        internal bool SelectOnFocusLost { get; set; } = false;
        internal FSLinearView(Attributes attr, string name = null) : base(attr, name) {

        }
        internal View GetItemDivider(int groupIndex, int itemIndex)
        {
            Item i = GetItem(groupIndex, itemIndex);
            // Null when GetItem finds no item at those indices.
            return i?.divider;
        }

        protected override void OnFocusLost(object sourceObj, EventArgs args)
        {
            // StateSelectEnable is turned on only for the duration of base.OnFocusLost. It is
            // reset to false afterward whether or not SelectOnFocusLost is set.
            if(SelectOnFocusLost)
            {
                StateSelectEnable = true;
            }
            base.OnFocusLost(sourceObj, args);
            StateSelectEnable = false;
        }
    }
}
