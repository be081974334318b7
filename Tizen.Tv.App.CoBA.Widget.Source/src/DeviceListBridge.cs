/*
 * Adapts a list of DeviceListItemData objects to a TV NUI list: each index becomes a single-line
 * TextItem showing the device name, with its selected state copied from the item's Selected flag.
 * UpdateItem refreshes a reused view from the same data, FocusChange passes focus to the TextItem,
 * and both unload paths dispose the view.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    internal class DeviceListBridge : ListBridge
    {
        public DeviceListBridge(List<object> objects) : base(objects)
        {
        }

        public override View GetItemView(int index)
        {
            // An entry that is missing or of another type throws instead of producing an empty
            // row.
            DeviceListItemData data = GetData(index) as DeviceListItemData;
            if (data == null)
            {
                throw new Exception("Cannot get valid DeviceListItemData");
            }
            TextItem item = new TextItem("C_TextItem_WhiteSingleline01");
            item.Name = data.GetDeviceData().name;
            item.StateListLineEnabled = true;
            item.MainText = data.GetDeviceData().name;
            item.StateSelected = data.Selected;

            return item;
        }


        public override int GetItemHeight(int index)
        {
            // Every row has the same fixed height of 80, whatever the index.
            return 80;
        }

        public override void UpdateItem(int index, View view)
        {
            DeviceListItemData data = GetData(index) as DeviceListItemData;
            if (data == null)
            {
                throw new Exception("Cannot get valid DeviceListItemData");
            }
            TextItem ti = view as TextItem;
            // A view that is not a TextItem is left unchanged.
            if (ti != null)
            {
                ti.MainText = data.GetDeviceData().name;
                ti.StateSelected = data.Selected;
            }
        }

        public override void FocusChange(int index, View view, bool flagFocused)
        {
            TextItem ti = view as TextItem;
            if (ti != null)
            {
                ti.StateFocused = flagFocused;
            }
        }

        public override void UnloadItem(int index, View view)
        {
            // The bridge disposes the view here, so the view cannot be used after this call.
            view.Dispose();
        }

        public override void UnloadItemByViewType(int viewType, View view)
        {
            view.Dispose();
        }

    }
}
