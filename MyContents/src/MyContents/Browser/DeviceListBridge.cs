/*
 * Adapts a list of device entries for a list view: each item becomes a single-line text item
 * showing the device name and its free space, and it is disabled when the selected total size
 * exceeds that space. GetItemView builds items, and UpdateItem refreshes a reused item with the
 * same text and the same enabled rule. FocusChange marks focus and speaks the item, and the unload
 * methods detach and dispose views. The selected size given to the constructor is the only value
 * shared by all items.
 */
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using MyContents.Common;

namespace MyContents.Browser
{
  public class DeviceListBridge : ListBridge
  {
    /// <summary>
    /// Size of the selection being sent; it is compared against each device's AvailableSize times
    /// 1024, so both sides of the check are in the same unit.
    /// </summary>
    long totalSize = 0;
    /// <summary>
    /// Cleared on the first focus gain, so the first focused item is not spoken and every later
    /// focus gain is.
    /// </summary>
    bool firstEnter = true;
    public DeviceListBridge(List<object> lists, long selectSize) : base(lists)
    {
      Logger.E("DeviceListBridge new");
      totalSize = selectSize;
    }

    public override View GetItemView(int index)
    {
      Logger.E("[SendToUsbPopup] GetItemView ...index:  " + index);
      
      // An entry that is not a DeviceModel yields a null view rather than an exception.
      object obj = GetData(index);

      DeviceModel device = obj as DeviceModel;

      if(device==null)
      {
        Logger.E("[SendToUsbPopup] GetItemView device is null, return");
        return null;
      }
      TextItem itemView = new TextItem("C_TextItem_WhiteSingleline05")
      {
        PositionUsesPivotPoint = true,
        PivotPoint = PivotPoint.Center,
        StateListLineEnabled = true,
        Name = "ListItem" + index
      };
      itemView.MainText = device.DisplayName;
      // AvailableSize is multiplied by 1024 before formatting, the same scaling used in the
      // enabled check below.
      itemView.SubText1 = (MyContentsUtility.GetInstance().ConvertSizeToText(device.AvailableSize * 1024) + " " + TextResources.TextResources.Resources.COM_AVAILABLE);
      Logger.E("list item obj.MainText: " + itemView.MainText);
      Logger.E("list item device available size obj.SubText1: " + itemView.SubText1);
      ControlVoiceText.SetVoiceText(itemView, itemView.MainText);
      // Only strictly greater disables: with totalSize 2048 and AvailableSize 2, 2048 > 2048 is
      // false and the item stays enabled, while AvailableSize 1 gives 1024 and disables it.
      if (totalSize>device.AvailableSize*1024)
      {
        itemView.StateEnabled = false;
        Logger.E("[GetItemView] select size is larger then available size, state is disabled");
      }
      else
      {
        itemView.StateEnabled = true;
        Logger.E("[GetItemView] select size is larger then available size, state is enable");
      }
      return itemView;
    }

    public override int GetItemHeight(int index)
    {
      int height =80;
      return height;
    }

    public override void UpdateItem(int index, View view)
    {
      Logger.E("DeviceListBridge UpdateItem");
      object obj = GetData(index);

      DeviceModel device = obj as DeviceModel;

      if (device == null)
      {
        Logger.E("[SendToUsbPopup] UpdateItem device is null, return");
        return;
      }
      // A reused view that is not a TextItem is left untouched.
      TextItem itemView = (view) as TextItem;
      if (itemView != null)
      {
        itemView.MainText = device.DisplayName;
        itemView.SubText1 = (MyContentsUtility.GetInstance().ConvertSizeToText(device.AvailableSize * 1024) + " " + TextResources.TextResources.Resources.COM_AVAILABLE);
        ControlVoiceText.SetVoiceText(itemView, itemView.MainText);
        Logger.E("list item itemView.SubText1: " + itemView.SubText1);

        if (totalSize > device.AvailableSize*1024)
        {
          itemView.StateEnabled = false;
          Logger.E("[UpdateItem] select size is larger then available size, state disabled");
        }
        else
        {
          itemView.StateEnabled = true;
          Logger.E("[UpdateItem] select size is larger then available size, state is enabled");
        }
      }
    }

    public override void FocusChange(int index, View view, bool flagFocused)
    {
      Logger.E("sendToUsbPopup FocusChange flagFocused :" + flagFocused);

      TextItem itemView = (view) as TextItem;

      if (itemView == null)
      {
        Logger.E("[sendToUsbPopup]FocusChange itemView is null, return");
        return;
      }
      itemView.StateFocused = flagFocused;

      Logger.E("sendToUsbPopup FocusChange index: " + index);

      if (flagFocused)
      {
        Logger.E("sendToUsbPopup flagFocused true,  index: " + index);
        
        // The first focus gain in this bridge's lifetime is silent, and the flag is never set
        // back.
        if (firstEnter)
        {
          firstEnter = false;
        }
        else
        {
          object obj = GetData(index);

          DeviceModel device = obj as DeviceModel;

          string name = "";
          if (device != null)
          {
            Logger.E("DeviceListBridge FocusChange device.DisplayName :" + device.DisplayName);
            // The spoken text comes from the item's displayed texts, not from the model; if the
            // entry is not a DeviceModel the name stays empty.
            name = itemView.MainText + ", " + itemView.SubText1;
          }
          // Disabled items append a disabled notice and the insufficient-storage message to the
          // spoken text.
          if (!itemView.StateEnabled)
          {
            name = name + ", " + TextResources.TextResources.Resources.COM_SID_DISABLE+", "+ TextResources.TextResources.Resources.TV_SID_INSUFFICIENT_STORAGE_AVAIL;
          }

          Tts.Play(name);
        }

      }
    }

    public override void UnloadItem(int index, View view)
    {
      //move view from its parent
      Logger.E("[SendToUsbPopup]DeviceListBridge UnloadItem");
      // The view is detached from its parent before disposal, so the parent keeps no reference to
      // a disposed view.
      if (((Container)view).GetParent() != null)
      {
        Logger.E("DeviceListBridge... ");
        ((Container)view).GetParent().Remove(view);
      }

      TextItem itemView = (view) as TextItem;
      itemView?.Dispose();

    }

    public override void UnloadItemByViewType(int viewType, View view)
    {
      // Only TextItem views are disposed here; unlike UnloadItem, the view is not removed from its
      // parent.
      TextItem itemView = (view) as TextItem;
      itemView?.Dispose();

    }
  }
}
