/*
 * Shows a modal popup over the main view's popup layer where the user picks a USB drive to send a
 * selection of items to. RenderView reads the selected item count and total size from the
 * navigation parameters and builds the dimmed backdrop, text labels and Cancel button. It then
 * fills a ListView with each USB device whose mount path differs from the launch mount path, or
 * shows a "no storage devices" label instead. Device connect and disconnect events restart a 300
 * ms timer whose single tick rebuilds the list, and focusing a disabled entry shows an
 * insufficient-storage toast beside it. Return on an enabled entry navigates back twice and raises
 * "SendToUSB" with that mount path, and DestroyView drops the subscriptions and disposes the
 * views.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using TextResources;
using MyContents.Common;
using LitJson;
using MyContents.Mainview;
using KeyEventArgs = Tizen.NUI.BaseComponents.View.KeyEventArgs;

namespace MyContents.Browser
{
    public class SendToUsbPopup : IBaseView
    {
        /// <summary>
        /// The parent MainView's popup background view, set in RenderView; dimBgView is added to it
        /// and DestroyView removes dimBgView from it again.
        /// </summary>
        View parentView;
        /// <summary>
        /// Full-screen dimming layer, created once by createBg and reused if createBg runs again;
        /// bgView is its only child.
        /// </summary>
        View dimBgView = null;
        View bgView;
        string voiceText = "";
        View deviceListBGView;

        /// <summary>
        /// Unfiltered device list from DeviceProvider, reloaded on every rebuild; list holds only
        /// the entries checkList keeps for display.
        /// </summary>
        List<object> deviceList;
        List<object> list = null;
        /// <summary>
        /// At most one pending refresh timer exists; SetUpdateListTimer disposes the old one before
        /// starting a new one.
        /// </summary>
        Timer updateListTimer = null;
        ListView deviceListView;

        string titleTxt;
        string descriptionTxt;
        string itemCountTxt;
        string totalSizeTxt;
        /// <summary>
        /// Total size of the selection, parsed from the "selectTotalSize" parameter; it is compared
        /// with each device's free space and handed to the list bridge.
        /// </summary>
        long totalSize;
        /// <summary>
        /// RGBA components in indices 0 to 3, shared by every label; onHighcontrastChange
        /// overwrites it, so labels created later, such as the no-device label, pick up the current
        /// contrast colour.
        /// </summary>
        float[] color = new float[4];

        /// <summary>
        /// firstLayerBg (high-contrast frame) and shadow are toggled through opacity so that only
        /// one of them shows at a time.
        /// </summary>
        ImageView firstLayerBg = null;
        PropertyMap firstLayerMap = null;
        ImageView shadow = null;
        SAFTextLabel title = null;
        SAFTextLabel description = null;
        SAFTextLabel selectItemCount = null;
        SAFButton cancelBtn;

        /// <summary>
        /// The two event subscriptions made here are removed only in DestroyView, so every
        /// constructed popup should end with DestroyView.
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
        /// Swaps the visible background layer and recolours the three header labels: white at alpha
        /// 230 in high contrast, #262626 at alpha 255 otherwise. Each view is null-checked, so the
        /// event can arrive before RenderView has built anything; only the shared color field
        /// changes then.
        /// </summary>
        public void onHighcontrastChange(object o)
        {
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                if (firstLayerBg != null && shadow != null)
                {
                    Logger.E("[SendToUsbPopup!] firstLayerBg true");
                    firstLayerBg.Opacity = 1;
                    shadow.Opacity = 0;
                }
                color = MyContentsUtility.GetInstance().GetColor("#ffffff", 230);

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
                    firstLayerBg.Opacity = 0;
                    shadow.Opacity = 1;
                }
                color = MyContentsUtility.GetInstance().GetColor("#262626", 255);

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
        /// At most one toast exists; onShowToast disposes any previous toast before creating a new
        /// one, and onHideToast disposes it.
        /// </summary>
        ToastPopup toastPopup = null;
        /// <summary>
        /// Never added to a layer; it is used only to measure the natural width of the toast text.
        /// </summary>
        SAFTextLabel tempText = null;
        /// <summary>
        /// True until the first toast for item 0 is placed; checkList(true) sets it again after a
        /// list rebuild.
        /// </summary>
        bool firstEnterToast = true;
        /// <summary>
        /// Places an insufficient-storage toast next to the focused list item. It needs both the
        /// loaded item view and its screen position, and returns without a toast if either is null.
        /// The width is measured on tempText, and the position is derived from the item position,
        /// the list background width and the toast width.
        /// </summary>
        void onShowToast(TextItem itemView, int currentIndex)
        {
            Logger.E("[SendToUsbPopup]onShowToast");
            Position2D itemSP = deviceListView.GetItemScreenPosition(currentIndex);

            if (null == itemView)
            {
                Logger.E("[onShowToast] itemView is not loaded ");
                return;
            }
            if (null == itemSP)
            {
                Logger.E("[onShowToast] itemSP is null ");
                return;
            }

            // Replaces the old toast so that repeated focus moves over disabled items never stack
            // toasts.
            if (toastPopup != null)
            {
                Logger.E("[SendToUsbPopup] dispose toastPopup!");
                Window.Instance.GetDefaultLayer().Remove(toastPopup);
                toastPopup.Dispose();
                toastPopup = null;
            }

            tempText = new SAFTextLabel();
            tempText.PointSize = 30f;
            tempText.FontFamily = "QuavilorOneUI_400";
            tempText.Text = TextResources.TextResources.Resources.TV_SID_INSUFFICIENT_STORAGE_AVAIL;

            Logger.E("current itemView.ScreenPosition X: " + itemView.ScreenPosition.X + " Y: " + itemView.ScreenPosition.Y);
            float scrPosX = 0;
            float scrPosY = 0;
            if (itemSP != null)
            {
                scrPosX = itemSP.X;
                scrPosY = itemSP.Y;
                Logger.E("onShowToast scrPosX: " + itemView.ScreenPosition.X);
                Logger.E("onShowToast scrPosY: " + itemView.ScreenPosition.Y);

                // The 120 px on top of the text width is added padding. For example, a natural
                // width of 400 gives a 520 px wide toast; the height is fixed at 130.
                int textWidth = tempText.NaturalSize2D.Width + 120;
                Logger.E("[SendToUsbPopup]showToast textWidth: " + textWidth);
                toastPopup = new ToastPopup("C_PopupToast_White");
                toastPopup.PositionUsesPivotPoint = false;
                toastPopup.ParentOrigin = ParentOrigin.TopLeft;
                toastPopup.PivotPoint = PivotPoint.Center;
                toastPopup.Text = tempText.Text;
                toastPopup.Size2D = new Size2D(textWidth, 130);

                // When the first toast after list creation belongs to item 0, fixed coordinates
                // are used instead of itemSP: x 866 when reversed or 378 otherwise, and y 437.2.
                // The flag is then cleared, so later toasts use the reported item position.
                float posX = 0f;
                ////bug-242013 TP need use fix data to located Toast Position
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

                // Reversed layouts shift x 50 px left of the item. Otherwise the toast is pushed
                // toward the list's right side; for example, 378 + 750 - 520 - 20 = 588. Y is the
                // item's bottom minus 20, so 437.2 + height - 20.
                if (Global.GetInstance().IsReversed)
                {
                    posX = scrPosX - 50f;
                }
                else
                {
                    posX = scrPosX + deviceListBGView.SizeWidth - textWidth - 20f;
                }
                Logger.E("deviceListBGView.SizeWidth: " + deviceListBGView.SizeWidth);
                toastPopup.Position = new Position(posX, scrPosY + itemView.SizeHeight - 20f, 0f);
                Window.Instance.GetDefaultLayer().Add(toastPopup);
                Logger.E("toastPopup.PositionX: " + toastPopup.PositionX);
                Logger.E("toastPopup.PositionY: " + toastPopup.PositionY);

                // The toast lives on the default layer, so it is raised to stay above the popup
                // views.
                toastPopup.RaiseToTop();
                toastPopup.EnlargeType = EnlargeType.All;
                Logger.E("[SendToUsbPopup]showToast tempObj toastPopup.EnlargeType: " + toastPopup.EnlargeType);
                toastPopup.Show(5000u, false);
            }
        }

        /// <summary>
        /// Does nothing when no toast exists, so focus handlers and DestroyView can call it at any
        /// time.
        /// </summary>
        void onHideToast()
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
        /// Builds the popup only when viewInfo is given. Without it, nothing is created or
        /// registered, but the voice guide still plays.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[RenderView SendToUsbPopup!]");

            MainView parentMainView = null;
            if (viewInfo != null)
            {
                parentMainView = (MainView)viewInfo.navigateViewInfo.ParentView;
                // Registered here and unregistered at the end of DestroyView; every device event
                // only restarts the refresh timer.
                DeviceProvider.GetInstance().RegsiterListener(onDeviceConnect, onDeviceDisconnect, deviceUpdate);
                parentView = parentMainView.GetPopupBgView();
                if (MyContentsUtility.GetInstance().Ishightcontrast)
                {
                    color = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                }
                else
                {
                    color = MyContentsUtility.GetInstance().GetColor("#262626", 230);
                }

                // Both parameters arrive as JSON values and are parsed from their text, so
                // non-numeric text makes int.Parse or long.Parse throw and rendering stops.
                JsonData parameters = (JsonData)viewInfo.navigateViewInfo.Parameter;
                int count = int.Parse(parameters["selectItemcount"].ToString());
                totalSize = long.Parse(parameters["selectTotalSize"].ToString());
                Logger.E("SendToUsbPopup count =" + count + ", totalSize = " + totalSize);

                itemCountTxt = count.ToString();
                totalSizeTxt = MyContentsUtility.GetInstance().ConvertSizeToText(totalSize);

                // Order matters: createBg makes bgView and deviceListBGView, which the labels,
                // button and device list are added to. createBt must run before the list or
                // no-device label, because both set focus on or refer to cancelBtn.
                createBg();
                createGuide();
                createBt();

                Logger.E("SendToUsbPopup Device count");
                deviceList = DeviceProvider.GetInstance().GetUsbDeviceList();
                // The list is built only when the provider reports more than one device; with zero
                // or one, the no-device label is shown.
                if (deviceList != null && deviceList.Count > 1)
                {
                    checkList(false);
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
            // Without viewInfo, itemCountTxt is still null and string concatenation renders it as
            // empty, while totalSize is 0.
            playVoiceGuide();
        }

        /// <summary>
        /// Keeps each device whose MountPath differs from LaunchParamters' MountPath and builds the
        /// list from those. If every device matches, an empty ListView is still created. firstEnter
        /// is true only for rebuilds from updateList, and it re-arms the fixed placement of the
        /// first toast.
        /// </summary>
        void checkList(bool firstEnter)
        {
            hideNoDeviceView();
            Logger.E("SendToUsbPopup Device count:" + deviceList.Count);

            list = new List<object>();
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
                if (firstEnter)
                {
                    firstEnterToast = true;
                }
                createList(list);
            }
            else
            {
                Logger.E("Usb device list is null");
            }
        }

        /// <summary>
        /// Exists only while the no-device label is shown; hideNoDeviceView disposes it and sets it
        /// back to null.
        /// </summary>
        SAFTextLabel noDeviceView;
        void hideNoDeviceView()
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
        /// Puts a single-line, centred message 176 px down inside the 750 px wide list background.
        /// Focus moves to cancelBtn because no list exists to hold it.
        /// </summary>
        void createNoDevice()
        {
            Logger.E("SendToUsb createNoDevice");

            noDeviceView = new SAFTextLabel();
            noDeviceView.ParentOrigin = ParentOrigin.TopLeft;
            noDeviceView.PivotPoint = PivotPoint.TopLeft;
            noDeviceView.Position = new Position(0, 176f, 0);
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
        /// Free space is AvailableSize multiplied by 1024 and counts as full unless it is strictly
        /// larger than totalSize. For example, AvailableSize 500 gives 512000, so a totalSize of
        /// 512000 is full and 511999 is not. An unknown mount path leaves free space at 0, which is
        /// always full.
        /// </summary>
        bool checkDevStorgaeFull(string mountPath)
        {
            Logger.E("[device-list-popup.js] checkDevStorgaeFull() mountPath:" + mountPath);
            bool isFull = false;
            long availSize = 0;
            DeviceModel dev = DeviceProvider.GetInstance().GetDeviceModel(mountPath);
            if (dev != null)
            {
                availSize = dev.AvailableSize * 1024;
            }
            Logger.E("checkDevStorgaeFull() availSize = " + availSize);
            Logger.E("checkDevStorgaeFull() selectSize = " + totalSize);
            if (totalSize < availSize)
            {
                isFull = false;
            }
            else
            {
                isFull = true;
            }
            return isFull;
        }

        /// <summary>
        /// Speaks one comma-separated TTS line made of the header texts, the item count and the
        /// total size, then either the target summary or the no-device and Cancel wording. The
        /// branch follows GetUsbCount, not the filtered list.
        /// </summary>
        void playVoiceGuide()
        {
            int usbCount = DeviceProvider.GetInstance().GetUsbCount();
            string TTS = TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE + ", "
                + TextResources.TextResources.Resources.COM_SID_CHOOSE_WHERE_SEND_THIS_FILE + ", "
                + TextResources.TextResources.Resources.COM_TV_SID_SELECTED_ITEMS + ", "
                + itemCountTxt + ", "
                + TextResources.TextResources.Resources.TV_SID_TOTAL_SIZE + ", "
                + MyContentsUtility.GetInstance().ConvertSizeToText(totalSize) + ", ";

            if (usbCount > 1)
            {
                // list is filled by checkList only when RenderView had a viewInfo, so it may still
                // be null or empty here. It only speaks details of the first target
                // drive, which is the one focused when the list is created.
                DeviceModel dev = (list != null && list.Count > 0) ? list[0] as DeviceModel : null;

                // The spoken item count is usbCount minus one. For example, 2 gives "1" with the
                // singular word and 4 gives "3" with the plural word.
                if (usbCount == 2)
                {
                    TTS = TTS + 1 + ", " + TextResources.TextResources.Resources.COM_ITEM + ", ";
                }
                else
                {
                    TTS = TTS + (usbCount - 1) + ", " + TextResources.TextResources.Resources.COM_TV_SID_ITEMS + ", ";
                }

                // Adds the first target's name, free space and the available wording, plus the
                // disabled wording when checkDevStorgaeFull reports that the selection does not
                // fit.
                if (dev != null)
                {
                    TTS = TTS + dev.DisplayName + ", "
                        + MyContentsUtility.GetInstance().ConvertSizeToText(dev.AvailableSize) + ", "
                        + TextResources.TextResources.Resources.COM_AVAILABLE;

                    bool isFull = checkDevStorgaeFull(dev.MountPath);
                    if (isFull)
                    {
                        TTS = TTS + TextResources.TextResources.Resources.TV_SID_DISABLED;
                    }

                    Logger.E("[SendToUsbPopup]playVoiceGuide txt: " + TTS);
                }
            }
            else
            {
                // Used when GetUsbCount is 0 or 1, which matches the case where RenderView shows
                // the no-device label.
                TTS = TTS + TextResources.TextResources.Resources.TV_SID_NO_STORAGE_DEVICES_FOUND + ", "
                      + TextResources.TextResources.Resources.COM_SID_CANCEL + ", "
                      + TextResources.TextResources.Resources.TV_SID_BUTTON;
            }
            Tts.Play(TTS);

        }

        /// <summary>
        /// Registered as the update listener but only logs; updates do not rebuild the list.
        /// </summary>
        void deviceUpdate(object o)
        {
            Logger.E("SendToUsbPopup  deviceUpdate ");
        }

        /// <summary>
        /// Connect and disconnect share the same debounced refresh.
        /// </summary>
        void onDeviceConnect(object o)
        {
            Logger.E("SendToUsbPopup  onDeviceConnect ");
            SetUpdateListTimer();
        }

        /// <summary>
        /// Returning false stops the NUI timer after this one tick, so each burst of device events
        /// leads to a single rebuild.
        /// </summary>
        bool updateLsitTimerTick(object source, Timer.TickEventArgs e)
        {
            Logger.E("Device event timerTick");
            updateList(false);
            return false;
        }

        void onDeviceDisconnect(object o)
        {
            Logger.E("SendToUsbPopup  onDeviceDisconnect ");
            SetUpdateListTimer();
        }

        /// <summary>
        /// Restarting the timer coalesces events. For example, a connect at 0 ms and a disconnect
        /// at 100 ms cancel the first timer, and a single rebuild runs about 300 ms after the
        /// second event.
        /// </summary>
        void SetUpdateListTimer()
        {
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
        /// Disposes the current ListView and, through checkList or createNoDevice, creates a
        /// replacement from a fresh provider query. The argument is ignored.
        /// </summary>
        void updateList(object o)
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
            if (deviceList != null && deviceList.Count > 1)
            {
                checkList(true);
            }
            else
            {
                createNoDevice();
            }
        }

        /// <summary>
        /// Shows and hides only bgView; the dim layer keeps its own visibility.
        /// </summary>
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
        /// Navigates back only while a device list exists, so the event is ignored when the
        /// no-device label is shown.
        /// </summary>
        void onHidePopup(object o)
        {
            Logger.E("[SendToUsbPopup]onHidePopup");
            if (deviceListView != null)
            {
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// Tears down in dependency order: toast, event subscriptions, button, list, then the view
        /// tree from the inside out. The device listeners are unregistered last, after the guarded
        /// block.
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

            // Any exception while disposing the map or views is logged and swallowed, so
            // unregistering the device listeners below still runs.
            try
            {
                if (firstLayerMap != null)
                {
                    firstLayerMap.Dispose();
                    firstLayerMap = null;
                }

                // bgView is detached from dimBgView before dimBgView is detached from parentView,
                // the reverse of the order createBg used to attach them.
                if (bgView != null)
                {
                    bgView.Hide();
                    dimBgView.Remove(bgView);
                    Logger.E("[SendToUsbPopup] remove bgView!");
                    bgView.Dispose();
                }

                if (dimBgView != null)
                {
                    dimBgView.Hide();
                    parentView.Remove(dimBgView);
                    dimBgView.Dispose();
                }
            }
            catch (Exception e)
            {
                Logger.E("[SendToUsbPopup] remove dimBgView error: " + e.Message);
            }

            Logger.E("[SendToUsbPopup ]DestroyView! Dispose button");
            DeviceProvider.GetInstance().UnregsiterListener(onDeviceConnect, onDeviceDisconnect, deviceUpdate);
        }

        /// <summary>
        /// Consumes only the Back key's Down event and navigates back. Every other key is left
        /// unhandled so it can travel on.
        /// </summary>
        bool onBgViewKeyEvent(object sender, KeyEventArgs e)
        {
            Logger.E("SendToUsbPopup onBgViewKeyEvent  key State:" + e.Key.State);
            Logger.E("SendToUsbPopup onBgViewKeyEvent  key name:" + e.Key.KeyPressedName);
            bool r = false;
            if (e.Key.State == Key.StateType.Down && e.Key.KeyPressedName.Equals("XF86Back"))
            {
                Router.GetInstance().Back();
                r = true;
            }
            return r;
        }

        /// <summary>
        /// Builds the view tree: parentView, then dimBgView, then bgView. bgView holds the shadow,
        /// the high-contrast frame and the list background. Each call creates a new bgView, but
        /// dimBgView is created only on the first call.
        /// </summary>
        private void createBg()
        {

            Logger.E("[SendToUsbPopup] createBg!");
            if (dimBgView == null)
            {

                dimBgView = new View();
                dimBgView.Size2D = new Size2D(1920, 1080);
                dimBgView.Position = new Position(0, 0, 0);
                dimBgView.ParentOrigin = ParentOrigin.TopLeft;
                dimBgView.PivotPoint = PivotPoint.TopLeft;
                // Near-black, slightly cyan tint at 40% opacity over the whole 1920x1080 screen.
                dimBgView.BackgroundColor = new Color(0, 0.1f, 0.1f, 0.4f);
                parentView.Add(dimBgView);
                dimBgView.RaiseToTop();
            }


            bgView = new View();
            bgView.Size2D = new Size2D(OSDDefines.BgViewSizeX, 676);
            bgView.Position = new Position(321, 201.99995f, 0);
            bgView.ParentOrigin = ParentOrigin.TopLeft;
            bgView.PivotPoint = ParentOrigin.TopLeft;
            bgView.BackgroundColor = Color.White;
            bgView.RaiseToTop();
            // Back-key handling for the whole popup is attached here rather than to the list or
            // button.
            bgView.KeyEvent += onBgViewKeyEvent;
            dimBgView.Add(bgView);

            shadow = new ImageView();
            shadow.Size2D = new Size2D(OSDDefines.BgViewSizeX, 676);
            if (Global.GetInstance().IsReversed)
            {
                shadow.Position = new Position(OSDDefines.BgViewSizeX - OSDDefines.BgViewSizeX, 100, 0);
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

            // Offset by -24 so the frame reaches past bgView on every side; its height of 724 is
            // bgView's 676 plus 24 above and 24 below.
            firstLayerBg = new ImageView();
            firstLayerBg.Size2D = new Size2D(1326, 724);
            firstLayerBg.Position = new Position(-24, -24, 0);
            firstLayerBg.Opacity = 0;

            firstLayerMap = new PropertyMap();
            string imagePath = ResourceController.GetBrowserImagePath() + "bg/c_popup_title_highcontrast_bg_9patch.png";
            MyContentsUtility.GetInstance().SetPropertyMap(firstLayerMap, "NPatch", " ", imagePath);
            firstLayerBg.Image = firstLayerMap;
            bgView.Add(firstLayerBg);

            // Sets only the starting state; later contrast changes are handled by
            // onHighcontrastChange.
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                shadow.Opacity = 0;
                firstLayerBg.Opacity = 1;
            }


            deviceListBGView = new View();
            deviceListBGView.Size2D = new Size2D(750, 400);
            deviceListBGView.PivotPoint = PivotPoint.TopLeft;
            deviceListBGView.ParentOrigin = ParentOrigin.TopLeft;
            // Mirrored so the 750 px list background sits 20 px from bgView's right edge instead
            // of its left.
            if (Global.GetInstance().IsReversed)
            {
                deviceListBGView.Position = new Position(OSDDefines.BgViewSizeX - 750 - 20, 220, 0);
            }
            else
            {
                deviceListBGView.Position = new Position(20, 220, 0);
            }

            deviceListBGView.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.05f);
            bgView.Add(deviceListBGView);

        }

        /// <summary>
        /// Adds the centred title, the description and the selection summary to bgView, coloured
        /// from the current color field.
        /// </summary>
        private void createGuide()
        {
            Logger.E("[ SendToUsbPopup createGuide!]");
            title = new SAFTextLabel();
            title.PositionUsesPivotPoint = true;
            title.ParentOrigin = ParentOrigin.TopLeft;
            title.PivotPoint = PivotPoint.TopLeft;
            title.Position = new Position(0, 10f, 0);
            title.Size2D = new Size2D(1278, 79);
            title.MultiLine = false;
            title.Text = titleTxt;
            title.PointSize = 46f;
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
            }
            else
            {
                description.Position = new Position(36, 115, 0);
            }
            description.Size2D = new Size2D(1278, 48);
            description.MultiLine = false;
            description.Text = descriptionTxt;
            description.PointSize = 30f;
            description.FontFamily = "QuavilorOneUI_400 30px";
            description.TextColor = new Color(color[0], color[1], color[2], color[3]);
            description.VerticalAlignment = VerticalAlignment.Center;
            bgView.Add(description);

            selectItemCount = new SAFTextLabel();
            if (Global.GetInstance().IsReversed)
            {
                selectItemCount.Position = new Position(OSDDefines.BgViewSizeX - OSDDefines.BgViewSizeX - 36, 160, 0);
            }
            else
            {
                selectItemCount.Position = new Position(36, 160, 0);
            }
            selectItemCount.Size2D = new Size2D(1278, 48);
            selectItemCount.MultiLine = false;
            // The summary joins the selected-items text and count with the total-size text and
            // formatted size, each pair written as "name : value" and the pairs separated by "  |
            // ".
            selectItemCount.Text = TextResources.TextResources.Resources.COM_TV_SID_SELECTED_ITEMS + " : " + itemCountTxt + "  |  " + TextResources.TextResources.Resources.TV_SID_TOTAL_SIZE + " : " + totalSizeTxt;
            selectItemCount.PointSize = 30f;
            selectItemCount.FontFamily = "QuavilorOneUI_400 30px";
            selectItemCount.TextColor = new Color(color[0], color[1], color[2], color[3]);
            selectItemCount.VerticalAlignment = VerticalAlignment.Center;
            bgView.Add(selectItemCount);

            Logger.E("[ SendToUsbPopup createGuide!] end");
        }

        /// <summary>
        /// Creates the Cancel button; activating it only navigates back, and gaining focus speaks
        /// its label.
        /// </summary>
        private void createBt()
        {
            Logger.E("[ SendToUsbPopup createBt!] ");
            cancelBtn = new SAFButton("C_ButtonBasic_WhiteText");
            // With no pivot offset, Position is the button's top-left corner. The mirrored x
            // places its right edge 900 px from bgView's right side, just as the normal x places
            // its left edge 900 px from the left.
            if (Global.GetInstance().IsReversed)
            {
                cancelBtn.Position = new Position(OSDDefines.BgViewSizeX - 900 - 300, 350, 0);
            }
            else
            {
                cancelBtn.Position = new Position(900, 350, 0);
            }
            cancelBtn.PivotPoint = PivotPoint.Center;
            cancelBtn.PositionUsesPivotPoint = false;
            cancelBtn.Size2D = new Size2D(300, 80);
            cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            cancelBtn.Name = "SendToUsbPopupCancel";
            cancelBtn.Focusable = true;
            DelegateCommand cancelBtnClickCommand = new DelegateCommand(onButtonClicked);
            cancelBtn.BindCommand(cancelBtnClickCommand);
            cancelBtn.FocusGained += onCancelBtnFocusGained;
            bgView.Add(cancelBtn);
        }

        /// <summary>
        /// Hides any toast so that it does not stay on screen after focus leaves a disabled list
        /// item.
        /// </summary>
        void onCancelBtnFocusGained(object sender, EventArgs e)
        {
            Button item = sender as Button;
            onHideToast();
            if (null == item)
            {
                Logger.E("[SendToUsbPopup]CancelBtn_FocusGained button = null");
                return;
            }

            Logger.E("[SendToUsbPopup]Button_FocusGained button = " + item.Text);
            voiceText = item.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            Tts.Play(voiceText);
        }

        /// <summary>
        /// In the reading direction that leads toward the button, both views first point back to
        /// themselves. When deviceList holds other than one entry, the later rules override this so
        /// focus moves between the list and cancelBtn. Uses the unfiltered deviceList count.
        /// </summary>
        void setFocusRule()
        {
            if (Global.GetInstance().IsReversed)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(deviceListView, View.FocusDirection.Left, deviceListView, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Right, cancelBtn, false);
                if (deviceList.Count != 1)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(deviceListView, View.FocusDirection.Left, cancelBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Right, deviceListView, false);
                }
            }
            else
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(deviceListView, View.FocusDirection.Right, deviceListView, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Left, cancelBtn, false);
                if (deviceList.Count != 1)
                {
                    SAFFocusMgr.GetInstance().SetNextItemRule(deviceListView, View.FocusDirection.Right, cancelBtn, false);
                    SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Left, deviceListView, false);
                }
            }

        }

        /// <summary>
        /// Any button bound to this command just closes the popup through the router.
        /// </summary>
        void onButtonClicked(object sender, CommandEventArgs e)
        {
            Button item = sender as Button;
            if (item == null)
            {
                Logger.E("[SendToUsbPopup] OnButtonClicked, button is null, return");
                return;
            }
            Logger.E("[SendToUsbPopup] OnButtonClicked, button.Name =" + item.Name);
            Router.GetInstance().Back();
        }


        /// <summary>
        /// Creates the 750x400 list inside deviceListBGView, attaches a bridge built from dataList
        /// and totalSize, and adds a 2 px scroll bar on the right edge. It then focuses the list
        /// and sets the focus rules, which need cancelBtn to exist already.
        /// </summary>
        public void createList(List<object> dataList)
        {
            Logger.E("[SendToUsbPopup]createList start!!!!!!!!!!!!!");
            deviceListView = new ListView("C_ListBasic_White");
            deviceListView.Name = "Device_ListView";
            deviceListView.Size2D = new Size2D(750, 400);
            deviceListView.PivotPoint = PivotPoint.TopLeft;
            deviceListView.ParentOrigin = ParentOrigin.TopLeft;
            deviceListView.Position = new Position(0f, 0f, 0);
            deviceListView.EnlargeType = EnlargeType.Vertically;
            deviceListBGView.Add(deviceListView);

            deviceListView.ListEvent += onListEvent;

            DeviceListBridge devieListBridge = new DeviceListBridge(dataList, totalSize);
            deviceListView.SetBridge(devieListBridge);

            deviceListView.KeyEvent += onListViewKeyPressed;
            deviceListView.Focusable = true;
            ScrollBar scrollBar = new ScrollBar("C_ScrollBar_BlackV");

            scrollBar.Size2D = new Size2D(2, 400);
            scrollBar.ThumbSize = new Size(2, 100, 0);
            scrollBar.ParentOrigin = ParentOrigin.TopRight;
            scrollBar.PivotPoint = PivotPoint.TopRight;
            scrollBar.PositionUsesPivotPoint = true;

            deviceListView.AttachScrollBar(scrollBar);
            SAFFocusMgr.GetInstance().SetFocus(deviceListView);
            setFocusRule();
            Logger.E("[SendToUsbPopup]createList end!!!!!!!!!!!!!");
        }

        /// <summary>
        /// Only ItemFocused is handled. e.param[1] is the newly focused index. A disabled item
        /// shows the toast and an enabled item hides it; an item view that is not loaded is
        /// ignored.
        /// </summary>
        void onListEvent(object o, ListView.ListEventArgs e)
        {
            int currentIndex = 0;
            ListView.ListEventType type = e.EventType;
            switch (type)
            {
                case ListView.ListEventType.ItemFocused:
                    {
                        Logger.I("OnListEvent focus changed from item: " + e.param[0] + " to item: " + e.param[1]);
                        currentIndex = e.param[1];
                        Logger.I("OnListEvent index: " + currentIndex);
                        TextItem itemView = (TextItem)deviceListView.GetLoadedItemView(currentIndex);

                        if (null == itemView)
                        {
                            Logger.I("[SendToUsbPopup]OnListEvent itemView is null, return ");
                            return;
                        }

                        if (!itemView.StateEnabled)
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
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles key Down only. Return acts on the focused item, and Up and Down are forwarded to
        /// the list's own movement. Other keys return false so they can reach other handlers.
        /// </summary>
        bool onListViewKeyPressed(object source, KeyEventArgs e)
        {
            bool res = false;

            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("SendToUsbPopup OnListViewKeyPressed keyEventHandler:" + e.Key.KeyPressedName + ", KeyCode:" + e.Key.KeyCode);
                if (e.Key.KeyPressedName.Equals("Return"))
                {
                    int index = deviceListView.FocusItemIndex;
                    Logger.E("OnListViewKeyPressed focus :" + index);

                    TextItem itemView = deviceListView.GetLoadedItemView(index) as TextItem;
                    if (itemView != null)
                    {
                        Logger.E("send to USB itemView.StateEnable :" + itemView.StateEnabled.ToString());
                        if (itemView.StateEnabled)
                        {
                            // The device comes from the bridge at the focused index, not from the
                            // item view.
                            ListBridge devieListBridge = deviceListView.GetBridge();
                            DeviceModel dev = devieListBridge.GetData(index) as DeviceModel;
                            if (dev != null)
                            {
                                Logger.E("SendToUsbPopup select device path :" + dev.MountPath);
                                // Goes back twice before raising "SendToUSB" with the mount path,
                                // so the event fires after the popup and the view beneath it have
                                // been left.
                                Router.GetInstance().Back();
                                Router.GetInstance().Back();
                                EventMediator.Trigger("SendToUSB", dev.MountPath);
                            }
                        }
                        else
                        {
                            Logger.E("[SendToUsbPopup]@@@@@@@@@@@@ itemView disabled !!!!!!!!!!!!!");
                        }
                        // The key is consumed whether the item is enabled or disabled, but only
                        // when its view is loaded; an unloaded item leaves Return unhandled.
                        res = true;
                    }
                }
                else if (e.Key.KeyPressedName.Equals("Up"))
                {
                    deviceListView.Move("Up");
                    res = true;
                }
                else if (e.Key.KeyPressedName.Equals("Down"))
                {
                    deviceListView.Move("Down");
                    res = true;
                }
            }

            return res;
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
        /// Same effect as HideView: only bgView is hidden.
        /// </summary>
        public void Hide(ViewInfo viewInfo = null)
        {
            bgView.Hide();
        }
    }

}
