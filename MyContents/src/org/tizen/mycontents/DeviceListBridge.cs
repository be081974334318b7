/*
 * Adapts a list of DeviceModel entries into single-line TextItem rows, each showing a device's
 * display name and free space. A row is disabled when its free space cannot hold the selected
 * size. GetItemView builds a row, and UpdateItem refreshes a recycled row using the same text and
 * the same enabled rule. FocusChange marks focus and speaks the row's details, except on the first
 * focus. The unload methods detach and dispose the rows.
 */
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;


namespace org.tizen.mycontents
{
    public class DeviceListBridge : ListBridge
    {
        /// <summary>
        /// Size of the selection, fixed at construction and compared against each device's
        /// AvailableSize after scaling by 1024.
        /// </summary>
        private long totalSize;
        /// <summary>
        /// Suppresses speech for the first focus gained, so only later focus moves are announced.
        /// </summary>
        private bool firstEnter = true;

        public DeviceListBridge(List<object> lists, long selectSize) : base (lists)
        {
            Logger.E("DeviceListBridge new");
            totalSize = selectSize;
        }

        /// <summary>
        /// Any entry that is not a DeviceModel yields a null view instead of a row.
        /// </summary>
        public override View GetItemView(int index) {
            Logger.E("[SendToUsbPopup] GetItemView ...index:  " + index);
            object data = GetData(index);
            DeviceModel device = data as DeviceModel;
            if (device == null)
            {
                Logger.E("[SendToUsbPopup] GetItemView device is null, return");
                return null;
            }

            TextItem obj = new TextItem("C_TextItem_WhiteSingleline05");

            obj.PositionUsesPivotPoint = true;
            obj.PivotPoint = PivotPoint.Center;
            obj.StateListLineEnabled = true;

            obj.Name = "ListItem" + index;
            obj.MainText = device.DisplayName;
            
            // AvailableSize is multiplied by 1024 before formatting, the same scaling used in the
            // enabled check below.
            obj.SubText1 = Utility.GetInstance().ConvertSizeToText(device.AvailableSize * 1024) + " " + TextResources.TextResources.Resources.COM_AVAILABLE;
            Logger.E("list item obj.MainText: "+ obj.MainText); 
            Logger.E("list item device available size obj.SubText1: "+ obj.SubText1);             

            ControlVoiceText.SetVoiceText(obj, obj.MainText);

            // A row is disabled only when the selection is strictly larger than the scaled free
            // space. For example, selectSize 5000 with AvailableSize 4 gives 4096, so the row is
            // disabled, while selectSize 4096 keeps it enabled.
            if (this.totalSize > device.AvailableSize * 1024)
            {
                obj.StateEnabled = false;
                Logger.E("[GetItemView] select size is larger then available size, state is disabled");
            }
            else
            {
                obj.StateEnabled = true;
                Logger.E("[GetItemView] select size is larger then available size, state is enable");
            }

            return obj;
        }

        /// <summary>
        /// Every row has the same fixed height, whatever the index.
        /// </summary>
        public override int GetItemHeight(int index) {            
            int itemHeight = 80;                          
            return itemHeight;
        }

        /// <summary>
        /// Recomputes text, voice text and enabled state so a recycled view matches the entry now
        /// at index. Views that are not TextItem are left untouched.
        /// </summary>
        public override void UpdateItem(int index, View view) {
            Logger.E("DeviceListBridge UpdateItem");
            object data = GetData(index);          
            DeviceModel device = data as DeviceModel;
            if (device == null)
            {
                Logger.E("[SendToUsbPopup] UpdateItem device is null, return");
                return;
            }

            TextItem itemView = view as TextItem;

            if (itemView != null)
            {
                itemView.MainText = device.DisplayName;
                itemView.SubText1 = Utility.GetInstance().ConvertSizeToText(device.AvailableSize * 1024) + " " + TextResources.TextResources.Resources.COM_AVAILABLE;
                ControlVoiceText.SetVoiceText(itemView, itemView.MainText);
                Logger.E("list item itemView.SubText1: "+itemView.SubText1);

                // Same rule as GetItemView, so recycled rows agree with newly built ones.
                if (this.totalSize > device.AvailableSize * 1024)
                {
                    itemView.StateEnabled = false;
                    Logger.E("[UpdateItem] select size is larger then available size, state disabled");
                }
                else
                {
                    itemView.StateEnabled= true;
                    Logger.E("[UpdateItem] select size is larger then available size, state is enabled");
                }
            }
        }

        /// <summary>
        /// Focus state is applied even on the first focus; only the speech is skipped.
        /// </summary>
        public override void FocusChange(int index, View view, bool flagFocused)
        {
            Logger.E("sendToUsbPopup FocusChange flagFocused :" + flagFocused.ToString());
            TextItem itemView = view as TextItem;
            if (itemView == null)
            {
                Logger.E("[sendToUsbPopup]FocusChange itemView is null, return");
                return;
            }
            itemView.StateFocused = flagFocused;
       		Logger.E("sendToUsbPopup FocusChange index: "+index);
            
            if (flagFocused) 
            {
                Logger.E("sendToUsbPopup flagFocused true,  index: "+index);
                if (firstEnter)
                {
                    firstEnter = false;
                }else{
                    object data = GetData(index);
                    DeviceModel device = data as DeviceModel;
                    // Stays empty if the entry is not a DeviceModel, so at most the disabled
                    // suffix is spoken.
                    string contentsSizeStr = "";
                    if(device != null)
                    {
                        Logger.E("DeviceListBridge FocusChange device.DisplayName :" + device.DisplayName);
                        contentsSizeStr = device.DisplayName + ", " +  Utility.GetInstance().ConvertSizeToText(device.AvailableSize * 1024) + ", " + TextResources.TextResources.Resources.COM_AVAILABLE;
                    }
                    // The disabled state is read from the view, set earlier by GetItemView or
                    // UpdateItem, so the spoken text matches what is shown.
                    if(!itemView.StateEnabled)
                        contentsSizeStr = contentsSizeStr + ", " + TextResources.TextResources.Resources.COM_SID_DISABLE + ", " + TextResources.TextResources.Resources.TV_SID_INSUFFICIENT_STORAGE_AVAIL;
                    Tts.Play(contentsSizeStr);
                }
            }
        }

        /// <summary>
        /// Detaches the view from its parent before disposing it, so the parent does not keep a
        /// disposed child.
        /// </summary>
        public override void UnloadItem(int index, View view) {            
            Logger.E("[SendToUsbPopup]DeviceListBridge UnloadItem");

            if (view.GetParent() != null)
            {
                Logger.E("DeviceListBridge... ");
                view.GetParent().Remove(view);
            }

            TextItem itemView = view as TextItem;
            itemView?.Dispose();
        }

        /// <summary>
        /// Disposes without detaching from a parent, unlike UnloadItem.
        /// </summary>
        public override void UnloadItemByViewType(int viewType,View view) {
            TextItem itemView = view as TextItem;
            itemView?.Dispose();
        }
    }
}
