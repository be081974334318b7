/*
 * Shows a popup where the user picks a USB storage device to send the selected items to.
 * RenderView reads the item count and total size from the navigation parameter and builds the
 * background, the texts and the Cancel button. It then fills a list with the USB devices whose
 * mount path differs from the launch mount path, or shows a "no storage devices" label. Device
 * connect and disconnect events restart a 300-unit one-shot timer that rebuilds the list. Focusing
 * a disabled row shows an insufficient-storage toast beside it, and Return on an enabled row goes
 * back twice and triggers "SendToUSB" with that device's mount path.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;


namespace org.tizen.mycontents
{
    /// <summary>
    /// Popup view driven by the router through the IBaseView calls. RenderView must run before
    /// ShowView, HideView, Hide or DestroyView, because those use bgView, which only RenderView
    /// creates.
    /// </summary>
    public class SendToUsbPopup : IBaseView
    {
        /// <summary>
        /// Popup background view of the hosting MainView. bgView is added to it here and removed
        /// from it again in DestroyView.
        /// </summary>
        View parentView;
        View bgView;
        /// <summary>
        /// Fixed 750x400 container that holds either deviceListView or noDeviceView. onShowToast
        /// also uses its width to right-align the toast.
        /// </summary>
        View deviceListBGView;

        /// <summary>
        /// Raw device list from the provider, including the launch device. setFocusRule reads its
        /// Count, not the filtered list's count.
        /// </summary>
        List<Object> deviceList;
        private string voiceText = "";
        /// <summary>
        /// Filtered devices shown in the list: every entry of deviceList whose MountPath differs
        /// from the launch mount path. playVoiceGuide reads its first entry.
        /// </summary>
        private List<Object> list = null;
        /// <summary>
        /// One-shot timer that delays list rebuilds after device events. Each new event disposes
        /// the pending timer and starts a fresh one, so a burst of events within 300 leads to one
        /// rebuild.
        /// </summary>
        private Timer updateListTimer = null;
        /// <summary>
        /// Shared RGBA array. RenderView and onHighcontrastChange fill it, and each label copies
        /// its four values at creation or on a contrast change.
        /// </summary>
        private float[] color = new float[4];

        private string titleTxt;
        private string descriptionTxt;
        private string itemCountTxt;
        private string totalSizeTxt;

        private ImageView firstLayerBg = null;
        private ImageView shadow = null;
        private SAFTextLabel title = null;
        private SAFTextLabel description = null;
        private SAFTextLabel selectItemCount = null;

        /// <summary>
        /// Sum of the selected items' sizes, parsed from the navigation parameter. It is compared
        /// against each device's free space and passed to the list bridge.
        /// </summary>
        private long totalSize;

        private SAFButton cancelBtn;
        private ListView deviceListView;

        private ToastPopup toastPopup = null;

        /// <summary>
        /// Label used only to measure the toast text's natural width. It is never added to a
        /// parent.
        /// </summary>
        private SAFTextLabel tempText = null;

        private SAFTextLabel noDeviceView;

        /// <summary>
        /// Set to false after the first toast on row 0. Only that first toast uses fixed screen
        /// coordinates instead of the row position the list reports.
        /// </summary>
        private bool firstEnterToast = true;

        /// <summary>
        /// Subscribes to the contrast and hide events here, so they are active before RenderView
        /// runs; DestroyView removes both.
        /// </summary>
        public SendToUsbPopup()
        {
            Logger.E("[SendToUsbPopup!]");
            EventMediator.On("EventTypeHighcontrastChange", onHighcontrastChange);
            EventMediator.On("HidePopup", onHidePopup);
            titleTxt = TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE;
            descriptionTxt = TextResources.TextResources.Resources.COM_SID_CHOOSE_WHERE_SEND_THIS_FILE;

        }

        /// <summary>
        /// Swaps between the two background layers and recolors the three text labels when the
        /// contrast mode changes. Each null check covers an event that arrives before createBg or
        /// createGuide has run. noDeviceView and the list rows are not recolored here.
        /// </summary>
        public void onHighcontrastChange(Object o)
        {
            if (Utility.GetInstance().Ishightcontrast)
            {
                // High contrast shows the bordered nine-patch layer and hides the shadow; the else
                // branch reverses this.
                if (firstLayerBg != null && shadow != null)
                {
                    Logger.E("[SendToUsbPopup!] firstLayerBg true");
                    firstLayerBg.Opacity = 1.0f;
                    shadow.Opacity = 0.0f;
                }
                color = Utility.GetInstance().GetColor("#ffffff", 230);
                if (title != null)
                {
                    title.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (description != null)
                {
                    description.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (selectItemCount != null)
                {
                    selectItemCount.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
            }
            else
            {
                if (firstLayerBg != null && shadow != null)
                {
                    Logger.E("[SendToUsbPopup!] firstLayerBg false");
                    firstLayerBg.Opacity = 0.0f;
                    shadow.Opacity = 1.0f;
                }
                color = Utility.GetInstance().GetColor("#262626", 255);
                if (title != null)
                {
                    title.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (description != null)
                {
                    description.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (selectItemCount != null)
                {
                    selectItemCount.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
            }
        }

        /// <summary>
        /// Shows the insufficient-storage toast under a disabled row. It removes and disposes any
        /// existing toast first, so at most one toast exists at a time.
        /// </summary>
        private void onShowToast(TextItem itemView, int currentIndex)
        {
            Logger.E("[SendToUsbPopup]onShowToast");
            // The screen position comes from the list view, not from itemView. When it is null, no
            // toast is shown.
            Position2D itemSP = deviceListView.GetItemScreenPosition(currentIndex);
            if (null == itemView)
            {
                Logger.E("[onShowToast] itemView is not loaded ");
            }
            else if (itemSP == null)
            {
                Logger.E("[onShowToast] itemSP is null ");
            }
            else
            {
                if (toastPopup != null)
                {
                    Logger.E("[SendToUsbPopup] dispose toastPopup!");
                    Window.Instance.GetDefaultLayer().Remove(toastPopup);
                    toastPopup.Dispose();
                    toastPopup = null;
                }

                // The label's natural width plus 120 becomes the toast width, so longer
                // translations get a wider toast.
                tempText = new SAFTextLabel();
                tempText.PointSize = 30;
                tempText.FontFamily = "QuavilorOneUI_400";
                tempText.Text = TextResources.TextResources.Resources.TV_SID_INSUFFICIENT_STORAGE_AVAIL;

                Logger.E("current itemView.ScreenPosition X: " + itemView.ScreenPosition.X + " Y: " + itemView.ScreenPosition.Y);

                float scrPosX = 0.0f;
                float scrPosY = 0.0f;

                if (itemSP != null)
                {
                    scrPosX = itemSP.X;
                    scrPosY = itemSP.Y;
                    Logger.E("onShowToast scrPosX: " + itemView.ScreenPosition.X);
                    Logger.E("onShowToast scrPosY: " + itemView.ScreenPosition.Y);
                    int textWidth = tempText.NaturalSize2D.Width + 120;
                    Logger.E("[SendToUsbPopup]showToast textWidth: " + textWidth);
                    toastPopup = new ToastPopup("C_PopupToast_White");
                    toastPopup.PositionUsesPivotPoint = false;
                    toastPopup.ParentOrigin = ParentOrigin.TopLeft;
                    toastPopup.PivotPoint = PivotPoint.Center;
                    toastPopup.Text = tempText.Text;
                    toastPopup.Size2D = new Size2D(textWidth, 130);
                    float realPosX = 0.0f;
                    // On the first toast for row 0, the reported position is replaced by fixed
                    // coordinates: one x for mirrored layout, another for normal layout, and a
                    // shared y. The flag is then cleared, so this happens once per popup instance.
                    if (firstEnterToast && currentIndex == 0)
                    {
                        Logger.E("need to improve, for test, and before is (0, 0), now is (960, 540), set to real point: (378, 437.2)");
                        if (Global.GetInstance().IsReversed)
                        {
                            scrPosX = 866;
                        }
                        else
                        {
                            scrPosX = 378;
                        }
                        Logger.I("[SendToUsbPopup]onShowToast scrPosX: " + scrPosX);
                        scrPosY = 437.2f;
                        Logger.I("[SendToUsbPopup]onShowToast scrPosY: " + scrPosY);
                        firstEnterToast = false;
                    }
                    // Mirrored layout shifts the toast 50 left of the row's x. Normal layout
                    // right-aligns it to the list container with a 20 margin. Example: x 378,
                    // container width 750, text width 500 gives 378 + 750 - 500 - 20 = 608.
                    if (Global.GetInstance().IsReversed)
                    {
                        realPosX = scrPosX - 50;
                    }
                    else
                    {
                        realPosX = scrPosX + deviceListBGView.SizeWidth - textWidth - 20;
                    }
                    Logger.E("deviceListBGView.SizeWidth: " + deviceListBGView.SizeWidth);
                    // Places the toast 20 above the bottom edge of the row: the row's y plus its
                    // height, minus 20.
                    toastPopup.Position = new Position(realPosX, scrPosY + itemView.SizeHeight - 20, 0);
                    Window.Instance.GetDefaultLayer().Add(toastPopup);
                    Logger.E("toastPopup.PositionX: " + toastPopup.PositionX);
                    Logger.E("toastPopup.PositionY: " + toastPopup.PositionY);
                    toastPopup.RaiseToTop();
                    toastPopup.EnlargeType = EnlargeType.NONE;
                    Logger.E("[SendToUsbPopup]showToast tempObj toastPopup.EnlargeType: " + toastPopup.EnlargeType);
                    // Shows the toast for 5000. It stays in the default layer until onHideToast or
                    // the next onShowToast disposes it.
                    toastPopup.Show(5000);
                }
            }
        }

        /// <summary>
        /// Hides, detaches and disposes the toast, if one exists. Cancel-button focus, focus on an
        /// enabled row and DestroyView all call it.
        /// </summary>
        private void onHideToast()
        {
            Logger.E("[SendToUsbPopup]onHideToast");
            if (toastPopup != null)
            {
                toastPopup.Hide();
                Logger.E("[SendToUsbPopup] dispose toastPopup!");
                Window.Instance.GetDefaultLayer().Remove(toastPopup);
                toastPopup.Dispose();
                toastPopup = null;
            }
        }

        /// <summary>
        /// Builds the whole popup from viewInfo. Parameter must be JsonData with numeric
        /// "selectItemcount" and "selectTotalSize" entries; int.Parse and long.Parse throw on
        /// anything else. With a null viewInfo, nothing is built, but the voice guide still plays.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[RenderView SendToUsbPopup!]");
            MainView parentView = null;
            if (viewInfo != null)
            {
                parentView = viewInfo.navigateViewInfo.ParentView as MainView;
                // The same three handler methods are passed again in DestroyView to unregister
                // them.
                DeviceProvider.GetInstance().RegsiterListener(new DeviceConnect(this.onDeviceConnect), new DeviceDisConnect(this.onDeviceDisconnect), new DeviceUpdate(this.deviceUpdate));
                this.parentView = parentView.GetPopupBgView();
                if (Utility.GetInstance().Ishightcontrast)
                {
                    color = Utility.GetInstance().GetColor("#ffffff", 255);
                }
                else
                {
                    color = Utility.GetInstance().GetColor("#262626", 230);
                }
                JsonData param = viewInfo.navigateViewInfo.Parameter as JsonData;
                // Example: selectItemcount "3" and selectTotalSize "2048000" give itemCountTxt "3"
                // and totalSize 2048000, which ConvertSizeToText turns into display text.
                int countt = int.Parse(param["selectItemcount"].ToString());
                totalSize = long.Parse(param["selectTotalSize"].ToString());
                Logger.E("SendToUsbPopup count =" + countt +", totalSize = "+ totalSize);
                itemCountTxt = countt.ToString();
                totalSizeTxt = Utility.GetInstance().ConvertSizeToText(totalSize);
                // Order matters: createBg makes bgView and deviceListBGView, which createGuide,
                // createBt and the list or no-device view attach to. createBt must run before
                // createNoDevice, because that moves focus to cancelBtn.
                createBg();
                createGuide();
                createBt();

                Logger.E("SendToUsbPopup Device count");
                deviceList = DeviceProvider.GetInstance().GetUsbDeviceList();
                // A list is built only when the provider reports more than one device. With zero
                // or one device, the no-device label is shown, even if that single device is not
                // the launch device.
                if (deviceList != null && deviceList.Count > 1)
                {
                    hideNoDeviceView();
                    Logger.E("SendToUsbPopup Device count:" + deviceList.Count);
                    list = new List<Object>();
                    for (int i = 0; i < deviceList.Count; i++)
                    {
                        Logger.E("SendToUsbPopup Device name:" + ((DeviceModel)deviceList[i]).DisplayName);
                        // Skips the device whose MountPath equals the launch mount path, so the
                        // list only offers other devices as targets.
                        if (((DeviceModel)deviceList[i]).MountPath != LaunchParamters.GetInstance().MountPath)
                        {
                            list.Add(deviceList[i]);
                        }

                    }
                    if (list != null)
                    {
                        createList(list);
                    }
                    else
                    {
                        Logger.E("Usb device list is null");
                    }
                }
                else
                {
                    createNoDevice();
                }
            }
            else
            {
                Logger.E("[SendToUsbPopup]viewInfo is null");
            }
            playVoiceGuide();
        }
        /// <summary>
        /// Detaches and disposes the no-device label, if present. It runs before a list is built,
        /// so the label and the list are not shown together.
        /// </summary>
        private void hideNoDeviceView()
        {
            if (noDeviceView != null)
            {
                noDeviceView.Hide();
                deviceListBGView.Remove(noDeviceView);
                noDeviceView.Dispose();
                noDeviceView = null;
            }
        }
        /// <summary>
        /// Centered 750x48 label at y 176 inside the list container. It takes the current shared
        /// color, and focus moves to Cancel because there is no list to focus.
        /// </summary>
        private void createNoDevice()
        {
            Logger.E("SendToUsb createNoDevice");
            noDeviceView = new SAFTextLabel();
            noDeviceView.ParentOrigin = ParentOrigin.TopLeft;
            noDeviceView.PivotPoint = PivotPoint.TopLeft;
            noDeviceView.Position = new Position(0.0f, 176.0f, 0);
            noDeviceView.Size2D = new Size2D(750, 48);
            noDeviceView.MultiLine = false;
            noDeviceView.Text = TextResources.TextResources.Resources.TV_SID_NO_STORAGE_DEVICES_FOUND;
            noDeviceView.PointSize = 30;
            noDeviceView.TextColor = new Color(color[0], color[1], color[2], color[3]);
            noDeviceView.VerticalAlignment = VerticalAlignment.Center;
            noDeviceView.HorizontalAlignment = HorizontalAlignment.Center;
            deviceListBGView.Add(noDeviceView);

            SAFFocusMgr.GetInstance().SetFocus(cancelBtn);
        }
        /// <summary>
        /// Returns true when the selected items do not fit on the device at mountPath.
        /// AvailableSize is multiplied by 1024 before comparing. Example: AvailableSize 2000 gives
        /// 2048000, so a totalSize of 2048000 or more returns true and a smaller one returns false.
        /// </summary>
        private bool checkDevStorgaeFull(string mountPath)
        {
            Logger.E("[device-list-popup.js] checkDevStorgaeFull() mountPath:" + mountPath);
            bool checkDevStorgaeFullRst = false;
            DeviceModel deviceModel = DeviceProvider.GetInstance().GetDeviceModel(mountPath);
            long availSize = (long)deviceModel.AvailableSize * 1024L;
            Logger.E("checkDevStorgaeFull() availSize = "+ availSize);
            Logger.E("checkDevStorgaeFull() selectSize = "+ totalSize);
            if (totalSize < availSize)
            {
                checkDevStorgaeFullRst = false;
            }
            else
            {
                checkDevStorgaeFullRst = true;
            }
            return checkDevStorgaeFullRst;
        }
        /// <summary>
        /// Builds one comma-separated TTS string: title, instruction, item count and total size,
        /// then either the device count with the first listed device's name, free space and
        /// disabled state, or the no-device text and the Cancel button.
        /// </summary>
        private void playVoiceGuide()
        {
            int deviceCount = DeviceProvider.GetInstance().GetUsbCount();
            string ttsTxt = TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE + ", " + TextResources.TextResources.Resources.COM_SID_CHOOSE_WHERE_SEND_THIS_FILE + ", "
                + TextResources.TextResources.Resources.COM_TV_SID_SELECTED_ITEMS + ", " + itemCountTxt + ", " + TextResources.TextResources.Resources.TV_SID_TOTAL_SIZE + ", "
                + Utility.GetInstance().ConvertSizeToText(totalSize) + ", ";
            // The spoken device count is the provider's USB count minus one, which leaves out the
            // launch device. Example: 2 gives "1, item"; 3 gives "2, items".
            if (deviceCount > 1)
            {
                // Takes list[0] only when the count is above one. The name, free space and
                // disabled state of that row are read out, matching the row that gets focus first.
                DeviceModel tempDevice = list != null ? list[0] as DeviceModel : null;
                if (deviceCount == 2)
                {
                    ttsTxt += 1 + ", " + TextResources.TextResources.Resources.COM_ITEM + ", ";
                }
                else
                {
                    ttsTxt += (deviceCount - 1) + ", " + TextResources.TextResources.Resources.COM_TV_SID_ITEMS + ", ";
                }

                if (tempDevice != null)
                {
                    ttsTxt += tempDevice.DisplayName + ", " + Utility.GetInstance().ConvertSizeToText(tempDevice.AvailableSize) + ", " + TextResources.TextResources.Resources.COM_AVAILABLE;
                    bool checkDevStorgaeFullRst = checkDevStorgaeFull(tempDevice.MountPath);
                    if (checkDevStorgaeFullRst)
                    {
                        ttsTxt += TextResources.TextResources.Resources.TV_SID_DISABLED;
                    }
                    Logger.E("[SendToUsbPopup]playVoiceGuide txt: " + ttsTxt);
                }
            }
            else
            {
                ttsTxt += TextResources.TextResources.Resources.TV_SID_NO_STORAGE_DEVICES_FOUND + ", " + TextResources.TextResources.Resources.COM_SID_CANCEL + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            Tts.Play(ttsTxt);
        }
        /// <summary>
        /// Device updates only log; only connect and disconnect events rebuild the list.
        /// </summary>
        private void deviceUpdate(object o)
        {
            Logger.E("SendToUsbPopup  deviceUpdate ");
        }
        /// <summary>
        /// Connect and disconnect share the same debounce: stop and dispose any pending timer, then
        /// start a new 300 timer that calls updateList.
        /// </summary>
        private void onDeviceConnect(object o)
        {
            Logger.E("SendToUsbPopup  onDeviceConnect ");
            if (updateListTimer != null)
            {
                updateListTimer.Stop();
                updateListTimer.Dispose();
                updateListTimer = null;
            }
            updateListTimer = new Timer(300);
            updateListTimer.Tick += updateLsitTimerTick;
            updateListTimer.Start();
        }
        /// <summary>
        /// Returning false makes the NUI timer fire only once. The argument passed to updateList is
        /// not used.
        /// </summary>
        private bool updateLsitTimerTick(object source, Timer.TickEventArgs e)
        {
            Logger.E("Device event timerTick");
            updateList(false);
            return false;
        }

        private void onDeviceDisconnect(object o)
        {
            Logger.E("SendToUsbPopup  onDeviceDisconnect ");
            if (updateListTimer != null)
            {
                updateListTimer.Stop();
                updateListTimer.Dispose();
                updateListTimer = null;
            }
            updateListTimer = new Timer(300);
            updateListTimer.Tick += updateLsitTimerTick;
            updateListTimer.Start();
        }

        /// <summary>
        /// Rebuilds the device area from the provider's current list. It disposes the old list view
        /// first so a new one replaces it, then follows the same filter and count rule as
        /// RenderView.
        /// </summary>
        private void updateList(object o)
        {
            Logger.E("SendToUsbPopup  updatelist ");
            if (deviceListView != null)
            {
                Logger.E("remove deviceListView, recreate new deviceList");
                deviceListView.Hide();
                deviceListBGView.Remove(deviceListView);
                deviceListView.Dispose();
                deviceListView = null;
            }
            deviceList = DeviceProvider.GetInstance().GetUsbDeviceList();
            // When this branch builds a new list, createList moves focus to it. When the else
            // branch shows the no-device label, focus moves to Cancel.
            if (deviceList != null && deviceList.Count > 1)
            {
                hideNoDeviceView();
                Logger.E("SendToUsbPopup Device count:" + deviceList.Count);
                list = new List<Object>();
                for (int i = 0; i < deviceList.Count; i++)
                {
                    Logger.E("SendToUsbPopup Device name:" + ((DeviceModel)deviceList[i]).DisplayName);
                    if (((DeviceModel)deviceList[i]).MountPath != LaunchParamters.GetInstance().MountPath)
                    {
                        list.Add(deviceList[i]);
                    }

                }
                if (list != null)
                {

                    createList(list);
                }
                else
                {
                    Logger.E("Usb device list is null");
                }
            }
            else
            {
                createNoDevice();
            }
        }

        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[SendToUsbPopup  ShowView!]");
            bgView.Show();

        }

        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[SendToUsbPopup ]HideView!");
            bgView.Hide();

        }
        /// <summary>
        /// Goes back through the router only while a device list exists. With the no-device label
        /// shown, the "HidePopup" event does nothing here.
        /// </summary>
        private void onHidePopup(object o)
        {
            Logger.E("[SendToUsbPopup]onHidePopup");
            if (deviceListView != null)
            {
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// Tears down in order: toast, event subscriptions, Cancel button, list view, background,
        /// and finally the device listeners. Detaching bgView from parentView takes the guide
        /// labels and the list container with it.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[SendToUsbPopup ]DestroyView!");
            onHideToast();
            EventMediator.Remove("EventTypeHighcontrastChange", onHighcontrastChange);
            EventMediator.Remove("HidePopup", onHidePopup);
            if (cancelBtn != null)
            {
                cancelBtn.Hide();
                bgView.Remove(cancelBtn);
                cancelBtn.Dispose();
                cancelBtn = null;
            }
            if (deviceListView != null)
            {
                deviceListView.Hide();
                deviceListBGView.Remove(deviceListView);
                deviceListView.Dispose();
                deviceListView = null;
            }

            bgView.Hide();
            parentView.Remove(bgView);

            Logger.E("[SendToUsbPopup ]DestroyView! Dispose button");
            DeviceProvider.GetInstance().UnregsiterListener(new DeviceConnect(this.onDeviceConnect), new DeviceDisConnect(this.onDeviceDisconnect), new DeviceUpdate(this.deviceUpdate));

        }

        /// <summary>
        /// Handles the Back key on the background: on key-down of "XF86Back" it navigates back and
        /// consumes the event. Other keys pass through unconsumed.
        /// </summary>
        private bool onBgViewKeyEvent(object sender, View.KeyEventArgs e)
        {
            Logger.E("SendToUsbPopup onBgViewKeyEvent  key State:" + e.Key.State);
            Logger.E("SendToUsbPopup onBgViewKeyEvent  key name:" + e.Key.KeyPressedName);
            bool consumed = false;
            if (e.Key.State == Key.StateType.Down && e.Key.KeyPressedName.Equals("XF86Back"))
            {
                Router.GetInstance().Back();
                consumed = true;
            }
            return consumed;
        }

        /// <summary>
        /// Creates the background, its shadow and high-contrast layers, and the device list
        /// container. All later views attach to these, so this method must run first.
        /// </summary>
        private void createBg()
        {
            Logger.E("[ SendToUsbPopup createBg!]");
            bgView = new View();
            bgView.Size2D = new Size2D(OSDDefines.BgViewSizeX, 676);
            bgView.Position = new Position(321, 201.99995f, 0);
            bgView.ParentOrigin = ParentOrigin.TopLeft;
            bgView.PivotPoint = ParentOrigin.TopLeft;
            bgView.BackgroundColor = Color.White;
            bgView.RaiseToTop();
            bgView.KeyEvent += onBgViewKeyEvent;
            parentView.Add(bgView);

            shadow = new ImageView();
            // The shadow is drawn 100 below the top of the background with the same size, so it
            // shows under the panel.
            shadow.Size2D = new Size2D((int)OSDDefines.BgViewSizeX, 676);
            if (Global.GetInstance().IsReversed)
            {
                shadow.Position = new Position((int)(OSDDefines.BgViewSizeX - OSDDefines.BgViewSizeX), 100, 0);
            }
            else
            {
                shadow.Position = new Position(0, 100, 0);
            }
            shadow.ParentOrigin = ParentOrigin.TopLeft;
            shadow.PivotPoint = PivotPoint.TopLeft;
            shadow.PositionUsesPivotPoint = false;
            shadow.ResourceUrl = ResourceController.GetBrowserImagePath() + "bg/c_listbasic_list_shadow_top.png";
            bgView.Add(shadow);

            firstLayerBg = new ImageView();
            // The high-contrast frame is 48 larger than the 676 panel height (724) and offset by
            // -24 on both axes, so it overhangs each edge by 24. It starts hidden unless high
            // contrast is already on.
            firstLayerBg.Size2D = new Size2D(1326, 724);
            firstLayerBg.Position = new Position(-24, -24, 0);
            firstLayerBg.Opacity = 0.0f;
            var propertyMap = new PropertyMap();
            propertyMap.Add(Visual.Property.Type, new PropertyValue((int)Visual.Type.NPatch));
            string url = ResourceController.GetBrowserImagePath() + "bg/c_popup_title_highcontrast_bg_9patch.png";
            propertyMap.Add(NpatchImageVisualProperty.URL, new PropertyValue(url));
            firstLayerBg.Image = propertyMap;
            bgView.Add(firstLayerBg);

            if (Utility.GetInstance().Ishightcontrast)
            {
                shadow.Opacity = 0;
                firstLayerBg.Opacity = 1.0f;
            }

            deviceListBGView = new View();
            deviceListBGView.Size2D = new Size2D(750, 400);
            deviceListBGView.PivotPoint = PivotPoint.TopLeft;
            deviceListBGView.ParentOrigin = ParentOrigin.TopLeft;
            // The y value evaluates to 0 + 108 + 112 = 220, which puts the list below the three
            // text lines. Mirrored layout puts the 750-wide container 20 from the right edge
            // instead of 20 from the left.
            if (Global.GetInstance().IsReversed)
            {
                deviceListBGView.Position = new Position(OSDDefines.BgViewSizeX - 750 - 20, (OSDDefines.BgViewSizeY - OSDDefines.BgViewSizeY) / 2 + 108 + 112, 0);
            }
            else
            {
                deviceListBGView.Position = new Position(20, (OSDDefines.BgViewSizeY - OSDDefines.BgViewSizeY) / 2 + 108 + 112, 0);
            }
            deviceListBGView.BackgroundColor = new Color(0, 0, 0, 0.05f);
            bgView.Add(deviceListBGView);

        }

        /// <summary>
        /// Adds the title, the instruction line and the "selected items | total size" line. Each
        /// takes the current shared color, and onHighcontrastChange recolors all three later.
        /// </summary>
        private void createGuide()
        {
            Logger.E("[ SendToUsbPopup createGuide!]");
            title = new SAFTextLabel();
            title.PositionUsesPivotPoint = true;
            title.ParentOrigin = ParentOrigin.TopLeft;
            title.PivotPoint = PivotPoint.TopLeft;
            title.Position = new Position(0, 10, 0);
            title.Size2D = new Size2D(1278, 79);
            title.MultiLine = false;
            title.Text = titleTxt;
            title.PointSize = 46;
            title.FontFamily = "QuavilorOneUI_400 46px";
            title.TextColor = new Color(color[0], color[1], color[2], color[3]);
            title.VerticalAlignment = VerticalAlignment.Center;
            title.HorizontalAlignment = HorizontalAlignment.Center;
            bgView.Add(title);

            description = new SAFTextLabel();
            description.ParentOrigin = ParentOrigin.TopLeft;
            description.PivotPoint = PivotPoint.TopLeft;
            if (Global.GetInstance().IsReversed)
            {
                description.Position = new Position(OSDDefines.BgViewSizeX - OSDDefines.BgViewSizeX - 36, 115, 0);
                description.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                description.Position = new Position(36, 115, 0);
                description.HorizontalAlignment = HorizontalAlignment.Begin;
            }

            description.Size2D = new Size2D(1278, 48);
            description.MultiLine = false;
            description.Text = descriptionTxt;
            description.PointSize = 30;
            description.FontFamily = "QuavilorOneUI_400 30px";
            description.TextColor = new Color(color[0], color[1], color[2], color[3]);
            description.VerticalAlignment = VerticalAlignment.Center;
            bgView.Add(description);

            selectItemCount = new SAFTextLabel();
            if (Global.GetInstance().IsReversed)
            {
                selectItemCount.Position = new Position(OSDDefines.BgViewSizeX - OSDDefines.BgViewSizeX - 36, 160, 0);
                selectItemCount.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                selectItemCount.Position = new Position(36, 160, 0);
                selectItemCount.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            selectItemCount.Size2D = new Size2D(1278, 48);
            selectItemCount.MultiLine = false;
            // Example: itemCountTxt "3" with a converted size produces "<selected items> : 3  |
            // <total size> : <size text>".
            selectItemCount.Text = TextResources.TextResources.Resources.COM_TV_SID_SELECTED_ITEMS + " : " + itemCountTxt + "  |  " + TextResources.TextResources.Resources.TV_SID_TOTAL_SIZE + " : " + totalSizeTxt;
            selectItemCount.PointSize = 30;
            selectItemCount.FontFamily = "QuavilorOneUI_400 30px";
            selectItemCount.TextColor = new Color(color[0], color[1], color[2], color[3]);
            selectItemCount.VerticalAlignment = VerticalAlignment.Center;
            bgView.Add(selectItemCount);
            Logger.E("[ SendToUsbPopup createGuide!] end");
        }

        /// <summary>
        /// Creates the 300x80 Cancel button at x 900. In mirrored layout it sits at BgViewSizeX -
        /// 1200, the same distance from the opposite edge. Clicking runs OnButtonClicked, which
        /// goes back one step.
        /// </summary>
        private void createBt()
        {
            Logger.E("[ SendToUsbPopup createBt!] ");
            cancelBtn = new SAFButton("C_ButtonBasic_WhiteText");
            if (Global.GetInstance().IsReversed)
            {
                cancelBtn.Position = new Position((int)(OSDDefines.BgViewSizeX - 900 - 300), 350, 0);
            }
            else
            {
                cancelBtn.Position = new Position((int)(900), 350, 0);
            }
            cancelBtn.PivotPoint = PivotPoint.Center;
            cancelBtn.PositionUsesPivotPoint = false;
            cancelBtn.Size2D = new Size2D(300, 80);
            cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            cancelBtn.Name = "SendToUsbPopupCancel";
            cancelBtn.Focusable = true;
            DelegateCommand cancelCommand = new DelegateCommand(OnButtonClicked);
            cancelBtn.BindCommand(cancelCommand);
            cancelBtn.FocusGained += onCancelBtnFocusGained;
            bgView.Add(cancelBtn);
        }
        /// <summary>
        /// On focus, removes any toast that belongs to a list row, then speaks the button text
        /// followed by the word "button".
        /// </summary>
        private void onCancelBtnFocusGained(object sender, System.EventArgs e)
        {
            var button = sender as Button;
            onHideToast();
            if (null == button)
            {
                Logger.E("[SendToUsbPopup]CancelBtn_FocusGained button = null");
            }
            else
            {
                Logger.E("[SendToUsbPopup]Button_FocusGained button = " + button.Text);
                voiceText = button.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                Tts.Play(voiceText);
            }
        }

        /// <summary>
        /// Wires horizontal focus between the list and Cancel. Each is first set to loop back to
        /// itself, and when the raw device count is not 1, those rules are replaced so the two move
        /// to each other. Mirrored layout swaps left and right.
        /// </summary>
        private void setFocusRule()
        {
            if (Global.GetInstance().IsReversed)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(deviceListView, View.FocusDirection.Left, deviceListView, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Right, cancelBtn, false);
                // deviceList still contains the launch device here. With a count of exactly 1,
                // both views keep the self-loop rules from the lines above.
                if (!(deviceList.Count == 1))
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(deviceListView, View.FocusDirection.Left, cancelBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Right, deviceListView, false);
                }

            }
            else
            {

                SAFFocusMgr.GetInstance().SetNextItemRule(deviceListView, View.FocusDirection.Right, deviceListView, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Left, cancelBtn, false);
                if (!(deviceList.Count == 1))
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(deviceListView, View.FocusDirection.Right, cancelBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Left, deviceListView, false);
                }
            }
        }

        private void OnButtonClicked(object sender, CommandEventArgs e)
        {
            var itemView = sender as Button;
            if (itemView == null)
            {
                Logger.E("[SendToUsbPopup] OnButtonClicked, button is null, return");
                return;
            }
            Logger.E("[SendToUsbPopup] OnButtonClicked, button.Name =" + itemView.Name);
            Router.GetInstance().Back();
        }
        /// <summary>
        /// Builds the list view inside the container, binds the data through DeviceListBridge
        /// together with totalSize, attaches a 2-wide vertical scroll bar, and then gives the list
        /// focus. setFocusRule must run after both deviceListView and cancelBtn exist.
        /// </summary>
        public void createList(List<Object> dataList)
        {
            Logger.E("[SendToUsbPopup]createList start!!!!!!!!!!!!!");
            deviceListView = new ListView("C_ListBasic_White");
            deviceListView.Name = "Device_ListView";
            deviceListView.Size2D = new Size2D(750, 400);
            deviceListView.PivotPoint = PivotPoint.TopLeft;
            deviceListView.ParentOrigin = ParentOrigin.TopLeft;
            deviceListView.Position = new Position(0, 0, 0);
            deviceListView.EnlargeType = EnlargeType.SMALL;
            deviceListBGView.Add(deviceListView);

            deviceListView.ListEvent += OnListEvent;

            ListBridge uiBridget = new DeviceListBridge(dataList, totalSize);
            deviceListView.SetBridge(uiBridget);

            deviceListView.KeyEvent += OnListViewKeyPressed;
            deviceListView.Focusable = true;

            ScrollBar vScrollBar = new ScrollBar("C_ScrollBar_BlackV");
            vScrollBar.Size2D = new Size2D(2, 400);
            vScrollBar.ThumbSize = new Tizen.NUI.Size(2.0f, 100.0f, 0.0f);
            vScrollBar.ParentOrigin = ParentOrigin.TopRight;
            vScrollBar.PivotPoint = PivotPoint.TopRight;
            vScrollBar.PositionUsesPivotPoint = true;
            deviceListView.AttachScrollBar(vScrollBar);

            SAFFocusMgr.GetInstance().SetFocus(deviceListView);
            setFocusRule();
            Logger.E("[SendToUsbPopup]createList end!!!!!!!!!!!!!");
        }
        /// <summary>
        /// On FocusChanged, param[1] is the newly focused index. A disabled row shows the storage
        /// toast and an enabled row hides it. A row that is not loaded yet is skipped.
        /// </summary>
        private void OnListEvent(object sender, Tizen.TV.NUI.ListView.ListEventArgs e)
        {
            var eventType = e.EventType;
            int currentIndex = 0;
            switch (eventType)
            {
                case Tizen.TV.NUI.ListView.ListEventType.FocusChanged:
                    Logger.I("OnListEvent focus changed from item: " + e.param[0] + " to item: " + e.param[1]);
                    currentIndex = e.param[1];
                    Logger.I("OnListEvent index: " + currentIndex);
                    var itemView = (deviceListView.GetLoadedItemView(currentIndex) as TextItem);
                    if (itemView == null)
                    {
                        Logger.I("[SendToUsbPopup]OnListEvent itemView is null, return ");
                        break;
                    }
                    if (itemView.StateEnabled == false)
                    {
                        Logger.E("[OnListEvent] FocusChange to show toast");
                        onShowToast(itemView, currentIndex);
                    }
                    else
                    {
                        Logger.E("[OnListEvent] FocusChange to hide toast");
                        onHideToast();
                    }

                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Handles key-down events on the list. Return on an enabled row sends to that device;
        /// Return on a disabled row is consumed with no action. Up and Down move focus inside the
        /// list and are consumed, so they do not leave the list.
        /// </summary>
        private bool OnListViewKeyPressed(object source, View.KeyEventArgs e)
        {
            var consumed = false;
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("SendToUsbPopup OnListViewKeyPressed keyEventHandler:" + e.Key.KeyPressedName + ", KeyCode:" + e.Key.KeyCode);
                if (e.Key.KeyPressedName.Equals("Return"))
                {
                    int currentIndex = deviceListView.FocusItemIndex;
                    Logger.E("OnListViewKeyPressed focus :" + currentIndex);

                    TextItem itemView = deviceListView.GetLoadedItemView(currentIndex) as TextItem;
                    Logger.E("send to USB itemView.StateEnable :" + itemView.StateEnabled.ToString());
                    if (itemView.StateEnabled == true)
                    {
                        // Reads the DeviceModel from the bridge, so the index matches the filtered
                        // list given to createList.
                        ListBridge lb = deviceListView.GetBridge();
                        DeviceModel select = lb.GetData(currentIndex) as DeviceModel;
                        Logger.E("SendToUsbPopup select device path :" + select.MountPath);
                        // Goes back twice through the router and then triggers "SendToUSB" with
                        // the selected mount path. The handler receives only the path.
                        Router.GetInstance().Back();
                        Router.GetInstance().Back();
                        EventMediator.Trigger("SendToUSB", select.MountPath);
                    }
                    else
                    {
                        Logger.E("[SendToUsbPopup]@@@@@@@@@@@@ itemView disabled !!!!!!!!!!!!!");
                    }
                    consumed = true;
                }
                else if (e.Key.KeyPressedName.Equals("Up"))
                {
                    deviceListView.Move(View.FocusDirection.Up.ToString());
                    consumed = true;
                }
                else if (e.Key.KeyPressedName.Equals("Down"))
                {
                    deviceListView.Move(View.FocusDirection.Down.ToString());
                    consumed = true;
                }
            }
            return consumed;
        }

        /// <summary>
        /// Resume and pause only log; the popup keeps its views and listeners across them.
        /// </summary>
        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("[SendToUsbPopup.cs@ResumeView]  ");
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("[SendToUsbPopup.cs@PauseView ");
        }

        /// <summary>
        /// Hides the background the same way HideView does; the views stay attached until
        /// DestroyView.
        /// </summary>
        public void Hide(ViewInfo viewInfo = null)
        {
            bgView.Hide();
        }
    }
}
