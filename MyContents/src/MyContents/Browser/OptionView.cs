/*
 * Shows an Options popup over a content view: a short list of actions (play selected, delete, copy
 * to USB drive, refresh). Which entries appear, and which are disabled, depends on the device
 * type, support flags, USB count and content count passed in RenderView's JSON parameter.
 * RenderView runs createOptionText first because it fills OptionText, disableItemIndex and
 * optionTextLen, which createBg and createList then use to size and populate the list. Each
 * handled click calls Router.Back to leave the popup, then opens edit mode, a content-type chooser
 * or a message popup, or fires a Refresh event. The HidePopup subscription made in the constructor
 * is removed in DestroyView.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using System;
using System.Collections.Generic;
using LitJson;
using Tizen.TV.NUI;
using Tizen.NUI;
using MyContents.Common;
using Resources = TextResources.TextResources.Resources;

namespace MyContents.Browser
{

    /// <summary>
    /// options view class
    /// </summary>
    public class OptionView : IBaseView
    {

        private View parentView;
        /// <summary>
        /// Full-screen tinted layer added to parentView; it holds optionbgView, which in turn holds
        /// optList.
        /// </summary>
        private View bgView; //background view
        private View optionbgView;

        private SAFOptionList optList;                      //option list
        private DelegateCommand optionListClickedCmd;
        /// <summary>
        /// Labels for the list, filled in order from index 0. The constructor sizes it for four
        /// entries: up to three device actions plus Refresh.
        /// </summary>
        private string[] OptionText;

        /// <summary>
        /// Parsed from RenderView's parameter. A usbDeviceCount below 2 disables copy to USB, and
        /// contentcount feeds hasContent.
        /// </summary>
        private int usbDeviceCount = 0;
        private int contentcount = 0;
        /// <summary>
        /// Number of entries written so far to OptionText and disableItemIndex; every
        /// create*OptionText step increments it, and it sizes both the panel and the list.
        /// </summary>
        private int optionTextLen = 0;
        private int contentViewType = 0;
        /// <summary>
        /// Text last sent to Tts.Play on a focus change.
        /// </summary>
        private string voiceText = "";
        /// <summary>
        /// True until the first focus announcement, which alone is prefixed with the options title
        /// and item count.
        /// </summary>
        private bool firstEnter = true;

        /// <summary>
        /// Parallel to OptionText: true disables the entry at the same index in the list, and the
        /// entry is then announced as disabled.
        /// </summary>
        private bool[] disableItemIndex;

        /// <summary>
        /// option view construction
        /// </summary>
        public OptionView()
        {
            Common.Logger.E("[OptionView!] new");
            disableItemIndex = new bool[4];
            this.OptionText = new string[4];

            // Subscribed before anything is rendered; the matching Remove is in DestroyView.
            EventMediator.On("HidePopup", onHidePopup);
        }

        /// <summary>
        /// entry point for rander
        /// </summary>
        /// <param name="viewInfo"></param>
        public void RenderView(Tizen.TV.Service.SAF.ViewInfo viewInfo = null)
        {
            Common.Logger.E("[RenderView Option view!]");
            JsonData obj = null;

            if (viewInfo != null)
            {
                // The parameter must be a JsonData object holding usbCount, contentcount and
                // contentViewType. Each value is parsed from its text with int.Parse, which throws
                // FormatException on non-numeric text.
                obj = (JsonData)viewInfo.navigateViewInfo.Parameter;

                //number of usb device
                usbDeviceCount = int.Parse(obj["usbCount"].ToString());
                Common.Logger.E("RenderView usbDeviceCount:" + usbDeviceCount);

                contentcount = int.Parse(obj["contentcount"].ToString());
                Common.Logger.E("RenderView contentcount:" + contentcount);

                //content view type
                contentViewType = int.Parse(obj["contentViewType"].ToString());

                //set parentview
                parentView = viewInfo.navigateViewInfo.ParentView;

                // create option  list
                createOptionText();

                // create background 
                createBg();

                // create items
                createList();

                ShowView(viewInfo);
            }
            else
            {
                Common.Logger.E("data is null");
            }
        }

        /// <summary>
        /// show view
        /// </summary>
        /// <param name="viewInfo"></param>
        public void ShowView(Tizen.TV.Service.SAF.ViewInfo viewInfo = null)
        {
            Common.Logger.E("[OptionView  ShowView!]");
            // The list itself was already shown and focused in createList; this only makes the
            // background layer visible.
            bgView.Show();
        }

        /// <summary>
        /// hide view
        /// </summary>
        /// <param name="viewInfo"></param>
        public void HideView(Tizen.TV.Service.SAF.ViewInfo viewInfo = null)
        {
            Common.Logger.E("[Option view ]HideView!");
            // Hides both layers, whereas Hide below touches only the background.
            bgView.Hide();
            optList.Hide();
        }

        /// <summary>
        /// destroy view
        /// </summary>
        /// <param name="viewInfo"></param>
        public void DestroyView(Tizen.TV.Service.SAF.ViewInfo viewInfo = null)
        {
            Common.Logger.E("[option view ]DestroyView!");

            EventMediator.Remove("HidePopup", onHidePopup);

            // The list is detached and disposed before bgView is detached from parentView and
            // disposed; both fields are then null.
            optionbgView.Remove(optList);
            optList.Dispose();
            optList = null;

            parentView.Remove(bgView);
            bgView.Dispose();
            bgView = null;
        }

        /// <summary>
        /// exist content in a content view
        /// </summary>
        /// <returns></returns>
        private bool hasContent()
        {
            bool hasContent = false;

            // At the top level (path stack depth 0 or less) one item counts as content; inside a
            // folder more than one is required. Depth 0 with contentcount 1 gives true, while
            // depth 2 with contentcount 1 gives false.
            if ((Common.Global.GetInstance().GetPathStackDepth() <= 0 && contentcount > 0)
                || (Common.Global.GetInstance().GetPathStackDepth() > 0 && contentcount > 1))
            {
                hasContent = true;
            }

            Common.Logger.E("hasContent return value:" + hasContent);

            return hasContent;
        }

        private void createOptionText()
        {
            Common.Logger.E("createOptionText  contentViewType:" + contentViewType);
            // ALL views use the all-content variant, and VIDEO, MUSIC, PHOTO and RECORD use the
            // per-type variant. Any other type adds no entries, leaving optionTextLen at 0 and the
            // list empty.
            if (contentViewType == Common.ContentViewType.ALL)
            {
                createAllContentOptionText();
                return;
            }

            switch (contentViewType)
            {
                case Common.ContentViewType.VIDEO:
                case Common.ContentViewType.MUSIC:
                case Common.ContentViewType.PHOTO:
                case Common.ContentViewType.RECORD:
                    createContentOptionText();
                    break;
            }
        }

        /// <summary>
        /// Device actions are added whenever the device type matches, each one disabled separately
        /// if there is no content. Refresh is always appended last and enabled. Device types not
        /// listed get Refresh alone.
        /// </summary>
        private void createContentOptionText()
        {
            //NEW_DEVICE_TYPE_STORAGE_BEGIN
            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB ||
              LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR ||
              LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_BD_DISC)
            {
                createUsbOptionText();
            }
            //NEW_DEVICE_TYPE_STORAGE_END
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA)
            {
                createDLNAOptionText();
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_MOBILE_SMARTVIEW ||
                LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PC_SMARTVIEW)
            {
                createSmartViewOptionText();
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP)
            {
                createPtpOptionText();
            }

            OptionText[optionTextLen] = Resources.COM_TV_SID_REFRESH;
            disableItemIndex[optionTextLen] = false;        // refresh always make it false
            optionTextLen++;
        }

        private void createAllContentOptionText()
        {
            Common.Logger.E("createAllContentOptionText");
            // Unlike the per-type variant, device actions are added only when hasContent is true,
            // so an empty All view offers Refresh alone.
            if (hasContent())
            {
                //NEW_DEVICE_TYPE_STORAGE_BEGIN
                if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB ||
                  LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR ||
                  LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_BD_DISC)
                {
                    createUsbOptionText();
                }
                //NEW_DEVICE_TYPE_STORAGE_END
                else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA)
                {
                    createDLNAOptionText();
                }
                else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_MOBILE_SMARTVIEW ||
                    LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PC_SMARTVIEW)
                {
                    createSmartViewOptionText();
                }
                else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP)
                {
                    createPtpOptionText();
                }
            }

            OptionText[optionTextLen] = Resources.COM_TV_SID_REFRESH;
            disableItemIndex[optionTextLen] = false;
            optionTextLen++;
        }

        /// <summary>
        /// Adds play selected, then delete only if recording is supported, then copy only if
        /// copying is supported. With both flags on this adds three entries, which together with
        /// Refresh fills all four slots.
        /// </summary>
        private void createUsbOptionText()
        {
            Common.Logger.E("createAllContentOptionText");
            //play selected
            OptionText[optionTextLen] = Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            disableItemIndex[optionTextLen] = !hasContent();
            optionTextLen++;

            //delete
            if (MyContentsUtility.GetInstance().GetRecordSupportFlag() == true)
            {
                OptionText[optionTextLen] = Resources.COM_SID_DELETE;
                disableItemIndex[optionTextLen] = !hasContent();
                optionTextLen++;
            }

            //copy to usb
            if (MyContentsUtility.GetInstance().GetCopySupportFlag() == true)
            {
                OptionText[optionTextLen] = Resources.TV_SID_SEND_TO_USB_DRIVE;
                // Copy needs content and at least two USB devices: a usbCount of 1 disables it
                // even when content exists.
                if (usbDeviceCount < 2 || !hasContent())
                {
                    disableItemIndex[optionTextLen] = true;
                }
                else
                {
                    disableItemIndex[optionTextLen] = false;
                }
                optionTextLen++;
            }
        }

        private void createDLNAOptionText()
        {
            //DLNA server dose not support delete now

            //play selected
            OptionText[optionTextLen] = Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            // Disabled whenever hasContent is false, as in the smart view and PTP variants below.
            disableItemIndex[optionTextLen] = !hasContent();
            optionTextLen++;
        }

        private void createSmartViewOptionText()
        {
            //play selected
            OptionText[optionTextLen] = Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            // Same single play-selected entry as the DLNA and PTP variants.
            disableItemIndex[optionTextLen] = !hasContent();
            optionTextLen++;
        }

        private void createPtpOptionText()
        {
            //play selected
            OptionText[optionTextLen] = Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            disableItemIndex[optionTextLen] = !hasContent();
            optionTextLen++;
        }

        /// <summary>
        /// create background view
        /// </summary>
        private void createBg()
        {
            Common.Logger.E("[ OptionView CreateBg!]");
            // An existing bgView is reused, but optionbgView is created anew on each call.
            if (bgView == null)
            {
                bgView = new View();
                bgView.Size2D = new Size2D(OSDDefines.SCREEN_W, 1080);
                bgView.Position = new Position(0, 0, 0);
                bgView.ParentOrigin = ParentOrigin.TopLeft;
                bgView.PivotPoint = PivotPoint.TopLeft;
                bgView.BackgroundColor = new Color(0.0f, 0.1f, 0.1f, 0.2f);
                parentView.Add(bgView);
                bgView.RaiseToTop();
            }
            else
            {
                Common.Logger.E("[ OptionView bgView != null]");
            }
            // create optionbgView
            optionbgView = new View();
            // Height is 80 per entry plus 65, and the top is 960 - 80n - 49, so the bottom edge
            // stays at 976 for any n. For example, n = 2 gives height 225 at y 751, and n = 4
            // gives height 385 at y 591.
            optionbgView.Size2D = new Size2D(360, 80 * optionTextLen + 50 + 15);
            if (Common.Global.GetInstance().IsReversed)
            {
                // In reversed layout the panel is mirrored, with x measured back from SCREEN_W
                // instead of fixed at 1478.
                optionbgView.Position = new Position(OSDDefines.SCREEN_W - 360 - 1478 - 15, 960 - (80 * optionTextLen) - 40 - 9, 0);
            }
            else
            {
                optionbgView.Position = new Position(1478, 960 - (80 * optionTextLen) - 40 - 9, 0);
            }
            optionbgView.ParentOrigin = ParentOrigin.TopLeft;
            optionbgView.PivotPoint = ParentOrigin.TopLeft;
            bgView.Add(optionbgView);
        }

        private void createList()
        {
            Common.Logger.E("OptionView createList ");
            //create option list
            optList = new SAFOptionList("C_ListOption_White");
            optList.Name = "OptionList";
            // The list is 4 pixels narrower and 10 shorter than its panel: 80 per item plus 55.
            optList.Size2D = new Size2D(356, 80 * optionTextLen + 40 + 15);
            optList.PivotPoint = PivotPoint.TopLeft;
            optList.Position = new Position(0, 0, 0);
            optList.ItemHeight = 80;
            optionbgView.Add(optList);

            for (int i = 0; i < optionTextLen; ++i)
            {
                optList.AddData(OptionText[i], null, null);
            }

            for (int i = 0; i < optionTextLen; i++)
            {
                // Entries are disabled by index after all are added, using the flag at the same
                // position in disableItemIndex.
                if (disableItemIndex[i] == true)
                {
                    Common.Logger.E("disableItemIndex[i] i = " + i);
                    optList.DisableItem(i, true);
                }
            }

            optList.Show();
            // Focus starts on the first entry, which may be a disabled one.
            optList.FocusItemIndex = 0;
            //set option list focus
            optList.Focusable = true;
            optList.RaiseToTop();

            // Clicks arrive through the bound command and go to onOptionListItemClick; the Back
            // key and focus changes come through the two events wired below.
            optionListClickedCmd = new DelegateCommand();
            optionListClickedCmd.ExecuteAction = onOptionListItemClick;
            optList.BindCommand(optionListClickedCmd);

            optList.KeyPressedEvent += onKeyPressedEvent;
            optList.OptionListEvent += onOptionListEvent;
            optList.EnlargeType = EnlargeType.All;
            SAFFocusMgr.GetInstance().SetFocus(optList);
        }

        private void onKeyPressedEvent(object sender, Key e)
        {
            Common.Logger.E("[option.cs@OonKeyPressedEvent] e.KeyPressedName = " + e.KeyPressedName);
            // Only the Back key is handled; it leaves the popup through the router.
            if (e.KeyPressedName.Equals("XF86Back") == true)
            {
                Router.GetInstance().Back();
            }
        }

        private void onOptionListEvent(object o, Tizen.TV.NUI.ListView.ListEventArgs e)
        {
            Logger.E("[OptionView]OnOptionListEvent e.EventType = " + e.EventType);
            bool bDim = false;
            switch (e.EventType)
            {
                case Tizen.TV.NUI.ListView.ListEventType.ItemSelected:
                    Logger.E("[OptionView]OnOptionListEvent focus changed from item " + e.param[0] + " to item " + e.param[1]);

                    // param[1] is the newly focused index, and it also indexes the label and
                    // disabled flag.
                    bDim = disableItemIndex[e.param[1]];
                    Common.Logger.E("[OptionView]OnOptionListEvent bDim = " + bDim);
                    if (bDim)
                    {
                        voiceText = OptionText[e.param[1]] + "," + Resources.TV_SID_DISABLED;
                    }
                    else
                    {
                        voiceText = OptionText[e.param[1]];
                    }

                    // Only the first announcement gets the prefix. With three entries, the first
                    // focus on play selected speaks the options title, 3, the items word and the
                    // label, separated by commas.
                    if (firstEnter == true)
                    {
                        //opened "Options", total  "optionTextLen"  items
                        voiceText = Resources.COM_SID_OPTIONS + "," + optionTextLen.ToString() + ","
                            + Resources.COM_TV_SID_ITEMS + "," + voiceText;
                        firstEnter = false;
                    }

                    //focus change, speak focus text
                    Common.Logger.E("voiceText = " + voiceText);
                    Tts.Play(voiceText);
                    break;
                default:
                    break;
            }

        }

        private void navigateSomeView(string focusid, string opertype, string viewname)
        {
            // Navigates to viewname under the main view. opertype (an option label) is passed as
            // the parameter and focusid as the current focus widget ID, with IsDestroyView true
            // and IsReplaceHistory false.
            Common.Logger.E("[option.cs@navigateSomeView] focusid = " + focusid + ",  opertype = " + opertype);
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.IsReplaceHistory = false;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            viewInfo.navigateViewInfo.ViewType = Tizen.TV.Service.SAF.ViewType.DEFAULT;
            viewInfo.currentViewInfo.focusWidgetID = focusid;
            viewInfo.navigateViewInfo.Parameter = opertype;
            Router.GetInstance().Navigate(viewname, viewInfo);
        }

        /// <summary>
        /// this function is to process 3 button functions.
        ///only in the following condition will call this function:
        ///(1)device is dlna, but no content
        ///(2)delete, but has no removeable content
        ///(3)copy, less than two usb device
        /// </summary>
        /// <param name="focusid"></param>
        /// <param name="messageStyle"></param>
        /// <param name="messageTitle"></param>
        /// <param name="messageContent"></param>
        /// <param name="messageDescription"></param>
        private void navigateCommonPopupView(string focusid, string messageStyle, string messageTitle, string messageContent, string messageDescription, string btn1text, string btn2text)
        {
            Common.Logger.E("[option.cs@navigateCommonPopupView] focusid =" + focusid + ", messageStyle = " + messageStyle);
            ViewInfo viewInfo = new ViewInfo();
            viewInfo.currentViewInfo.focusWidgetID = focusid;
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.ViewType = Tizen.TV.Service.SAF.ViewType.DEFAULT;
            viewInfo.navigateViewInfo.IsDestroyView = true;

            Common.SubListInfo info = new Common.SubListInfo();
            info.msgStyle = messageStyle;
            info.msgTitle = messageTitle;
            info.msgContentText = messageContent;
            info.msgDescription = messageDescription;
            info.btn1Text = btn1text;
            // The second button text is set only for the twoButton style; one-button popups leave
            // btn2Text unset whatever btn2text holds.
            if (messageStyle.Equals("twoButton")) info.btn2Text = btn2text;

            viewInfo.navigateViewInfo.Parameter = info;
            Router.GetInstance().Navigate("CommonPopupView", viewInfo);
        }

        private void onOptionListItemClick(object source, CommandEventArgs e)
        {
            Common.Logger.E("[option.cs@OnOptionListKeyPressed] clicked item = " + e.Parameter);

            SAFOptionList list = source as SAFOptionList;
            if (list == null)
            {
                Common.Logger.E("[OptionView]OnOptionListKeyPressed list is null, return");
                return;
            }

            // The chosen entry comes from the list's focused index, not from the command
            // parameter, and is mapped back to its label in OptionText.
            int index = list.FocusItemIndex;
            string currentStr = OptionText[index];
            Common.Logger.E("OptionView list item click index: " + index);

            // 1. Send KPI Log
            //KPI_LOGGING_RULE_BEGIN
            //SELECT(SO-path stack depth-Device)
            int path = Common.Global.GetInstance().GetPathStackDepth();
            int deviceType = LaunchParamters.GetInstance().DeviceType;
            String device = Common.Global.GetInstance().getDeviceTypeString(deviceType);
            // Produces text such as "so=<label>; depth=1; dv=<device string>".
            string param = "so=" + currentStr + "; depth=" + path + "; dv=" + device;
            Common.KpiLogger.Instance.Send("SELECT_OPTION", "EV008", param);
            //KPI_LOGGING_RULE_END

            if (currentStr == Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT)
            {
                // Actions are identified by comparing the label against resource strings. Content
                // is checked again here, independently of the disabled flag set when the list was
                // built.
                Common.Logger.E("hasContent =  " + hasContent());
                if (!hasContent())
                {
                    // Back is called before each navigation, so the popup is left first and the
                    // new view is opened from the content view.
                    Router.GetInstance().Back();
                    navigateCommonPopupView("Options", "oneButton", currentStr, Resources.TV_SID_FEATURE_NOT_AVAILABLE_WITHOUT_CONTENT, "No content", Resources.COM_SID_OK, null);
                }
                else
                {
                    //jump to edit view
                    if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_MOBILE_SMARTVIEW ||
                        LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PC_SMARTVIEW)
                    {
                        // Smart view devices go to edit mode even in the All view, because this
                        // check comes before the contentViewType check.
                        Logger.E("OptionView smartview enter edit mode");
                        Global.GetInstance().MainViewInstance.GetFootView().HideView();
                        Global.GetInstance().MainViewInstance.GetFolderPathView()?.HideView();
                        Common.Router.GetInstance().Back();
                        navigateSomeView("Options", currentStr, "EditModeView");
                    }
                    else if (contentViewType == Common.ContentViewType.ALL)
                    {
                        //All content -> filter by -> ...  
                        Router.GetInstance().Back();
                        // In the All view the user first picks a content type before anything is
                        // selected.
                        navigateSomeView("Options", currentStr, "SelectContentTypePopup");
                    }
                    else
                    {

                        // content view -> options -> play  selected:   
                        Global.GetInstance().MainViewInstance.GetFootView().HideView();
                        Global.GetInstance().MainViewInstance.GetFolderPathView().HideView();
                        Router.GetInstance().Back();
                        navigateSomeView("Options", currentStr, "EditModeView");
                    }
                }
            }
            else if (currentStr == Resources.TV_SID_SEND_TO_USB_DRIVE)
            {
                //copy to usb
                if (!hasContent())
                {
                    Router.GetInstance().Back();
                    navigateCommonPopupView("Options", "oneButton", currentStr, Resources.TV_SID_FEATURE_NOT_AVAILABLE_WITHOUT_CONTENT, "No content", Resources.COM_SID_OK, null);
                }
                else if (usbDeviceCount < 2)
                {
                    //less than two usb device
                    Router.GetInstance().Back();
                    Logger.E("has content but usbDeviceCount < 2");

                    // Content exists but fewer than two USB devices are attached, so an
                    // explanatory one-button popup replaces edit mode.
                    navigateCommonPopupView("Options", "oneButton", currentStr, Resources.TV_SID_TWO_USB_STORAGE_FEATURE_CONNECT_DIRVE, "usbDeviceCount less then two", Resources.COM_SID_OK, null);
                }
                else
                {
                    Router.GetInstance().Back();
                    Global.GetInstance().MainViewInstance.GetFootView().HideView();
                    Global.GetInstance().MainViewInstance.GetFolderPathView().HideView();
                    navigateSomeView("Options", currentStr, "EditModeView");
                }
            }
            else if (currentStr == Resources.COM_SID_DELETE)
            {
                if (!hasContent())
                {
                    Router.GetInstance().Back();
                    navigateCommonPopupView("Options", "oneButton", currentStr, Resources.TV_SID_FEATURE_NOT_AVAILABLE_WITHOUT_CONTENT, "No content", Resources.COM_SID_OK, null);
                }
                else
                {
                    Router.GetInstance().Back();
                    // Outside a recording view, delete first shows a Continue/Cancel popup; in a
                    // recording view it goes straight to edit mode.
                    if (contentViewType != Common.ContentViewType.RECORD)
                    {
                        Logger.E("[OptionView] contentViewType != ContentViewType.RECORD");
                        navigateCommonPopupView("Options", "twoButton",
                            Resources.COM_SID_DELETE,
                            Resources.TV_SID_ONLY_DELETE_RECORED_CONTINUE_DELETE,
                            "filterBy not Record",
                            Resources.COM_MIS_BUTTON_CONTINUE_P,
                            Resources.COM_SID_CANCEL);
                    }
                    else
                    {
                        Logger.E("[OptionView]contentViewType == ContentViewType.RECORD");
                        Global.GetInstance().MainViewInstance.GetFootView().HideView();
                        Global.GetInstance().MainViewInstance.GetFolderPathView().HideView();
                        navigateSomeView("Options", currentStr, "EditModeView");
                    }
                }
            }
            else if (currentStr == Resources.COM_TV_SID_REFRESH)
            {
                Router.GetInstance().Back();
                Logger.E("[optionView]OnOptionListKeyPressed refresh");
                // Refresh is only broadcast as an event after leaving the popup; this view reloads
                // nothing itself.
                EventMediator.Trigger("Refresh", null);
            }
        }

        private void showNoContentsMsgBox(string operationType)
        {
            // show centent empty mesg box
            ViewInfo viewInfo = new ViewInfo();
            // Builds the same one-button no-content popup that onOptionListItemClick creates
            // through navigateCommonPopupView, titled with operationType.
            viewInfo.currentViewInfo.focusWidgetID = "Options";
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.ViewType = Tizen.TV.Service.SAF.ViewType.DEFAULT;
            viewInfo.navigateViewInfo.IsDestroyView = true;

            Common.SubListInfo info = new Common.SubListInfo();
            info.msgStyle = "oneButton";
            info.msgTitle = operationType;
            info.msgContentText = Resources.TV_SID_FEATURE_NOT_AVAILABLE_WITHOUT_CONTENT;
            info.msgDescription = "No content";
            info.btn1Text = Resources.COM_SID_OK;


            viewInfo.navigateViewInfo.Parameter = info;
            Router.GetInstance().Navigate("CommonPopupView", viewInfo);
        }

        /// <summary>
        /// entry edit mode 
        /// </summary>
        private void enterEditMode(string operationType)
        {
            //enter edit mode , foreground view
            ViewInfo viewInfo = new ViewInfo();
            // Same navigation as navigateSomeView with focus ID Options and target EditModeView,
            // passing operationType as the parameter.
            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            viewInfo.navigateViewInfo.IsReplaceHistory = false;
            viewInfo.navigateViewInfo.ViewType = Tizen.TV.Service.SAF.ViewType.DEFAULT;
            viewInfo.navigateViewInfo.IsDestroyView = true;
            viewInfo.currentViewInfo.focusWidgetID = "Options";

            viewInfo.navigateViewInfo.Parameter = operationType;
            Router.GetInstance().Navigate("EditModeView", viewInfo);
        }

        private void Update(object sender, PropertyChangedEventArgs e)
        { 

        }

  #region IBaseView interface

        public void ResumeView(Tizen.TV.Service.SAF.ViewInfo viewInfo = null)
        {
            
        }

        public void PauseView(Tizen.TV.Service.SAF.ViewInfo viewInfo = null)
        {
            
        }

        public void Hide(Tizen.TV.Service.SAF.ViewInfo viewInfo = null)
        {
            // Unlike HideView, leaves optList's own visibility unchanged.
            bgView.Hide();
        }


#endregion

        private void onHidePopup(object o)
        {
            Common.Logger.E("[FilterByView]HidePopup");
            // optList is non-null only between createList and DestroyView, so the event closes the
            // popup only while it is built.
            if (optList != null)
            {
                //hide myself
                Common.Router.GetInstance().Back();
            }
        }
    }
}
