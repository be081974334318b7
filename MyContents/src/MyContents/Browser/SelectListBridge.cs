/*
 * Supplies item views to the base ListBridge for a list of entries. Each entry becomes a
 * single-line text item whose main text and voice text are the entry as a string. Every row has
 * the same fixed height. Focus changes switch the item's focused state, and unloading detaches the
 * view from its parent and then disposes it.
 */
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using DALI = Tizen.TV.NUI;

using MyContents.Common;

namespace MyContents.Browser
{
    public class SelectListBridge : Tizen.TV.NUI.ListBridge
    {
        public SelectListBridge(List<object> objects, int index) : base(objects)
        {
        }

        public override View GetItemView(int index)
        {
            Logger.E("SelectContentTypePopup GetItemView ... " + index);
            object item = GetData(index);

            DALI.TextItem itemView = new DALI.TextItem("C_TextItem_WhiteSingleline01");
            itemView.PositionUsesPivotPoint = true;
            itemView.PivotPoint = Tizen.NUI.PivotPoint.Center;
            itemView.StateListLineEnabled = true;
            itemView.Name = "ListItem" + index;
            // Entries that are not strings give a null main text, because `as` yields null for
            // them.
            itemView.MainText = item as string;
            ControlVoiceText.SetVoiceText(itemView, itemView.MainText);

            return itemView;
        }

        public override int GetItemHeight(int index)
        {
            // The height ignores the index, so every row is 80.
            int itemheight = 80;

            return itemheight;
        }

        public override void UpdateItem(int index, View view)
        {
            Logger.E("SelectContent list UpdateItem");
        }

        // Use here to indicate focus status.
        public override void FocusChange(int index, View view, bool flagFocused)
        {
            Logger.E("SelectContentTypePopup list FocusChange flagFocused :" + flagFocused.ToString());
            DALI.TextItem itemView = (view as DALI.TextItem);

            // Views that are not TextItems have no focused state to set, so they are skipped.
            if (itemView == null)
            {
                Logger.E("[SelectContentTypePopup]FocusChange itemView is null, return");
                return;
            }

            itemView.StateFocused = flagFocused;
        }

        public override void UnloadItem(int index, View view)
        {
            Logger.E("SelectContent list UnloadItem");
            DALI.TextItem itemView = (view as DALI.TextItem);

            // The view is detached first and then disposed. A view that is not a TextItem is
            // detached but not disposed.
            if (view.GetParent() != null)
            {
                Logger.E("Remove... ");
                view.GetParent().Remove(view);
            }
            itemView?.Dispose();
        }

        public override void UnloadItemByViewType(int viewType, View view)
        {
            // The cleanup is the same as UnloadItem, whatever the viewType.
            Logger.E("SelectContent list UnloadItemByViewType");
            DALI.TextItem itemView = (view as DALI.TextItem);

            if (view.GetParent() != null)
            {
                Logger.E("Remove... ");
                view.GetParent().Remove(view);
            }
            itemView?.Dispose();
        }
    }
}
