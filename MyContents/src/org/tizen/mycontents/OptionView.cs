using System;
using System.Collections.Generic;
using LitJson;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.TV.NUI.ListView;
using Tizen.TV.Service.SAF;

namespace org.tizen.mycontents
{
    /// <summary>
    /// option view
    /// </summary>
    public class OptionView : IBaseView
    {
        /// <summary>
        /// Host view taken from the navigation info in RenderView; createBg adds bgView to it and
        /// DestroyView removes bgView from it.
        /// </summary>
        Tizen.NUI.BaseComponents.View parentView;
        /// <summary>
        /// Translucent full-screen layer that holds the option panel. ShowView, HideView and Hide
        /// toggle it, and DestroyView detaches it, disposes it and sets it to null.
        /// </summary>
        Tizen.NUI.BaseComponents.View bgView;
        /// <summary>
        /// Panel whose height and position are derived from optionTextLen in createBg; it holds
        /// optList, so createBg must run before createList.
        /// </summary>
        Tizen.NUI.BaseComponents.View optionbgView;
        /// <summary>
        /// The option list widget. It is null before createList and after DestroyView, and
        /// onHidePopup uses that null test to decide whether to act.
        /// </summary>
        SAFOptionList optList;
        /// <summary>
        /// Command bound to the list in createList so that a click on a row runs
        /// onOptionListItemClick.
        /// </summary>
        DelegateCommand optionListClickedCmd;

        /// <summary>
        /// Number of USB drives, parsed from the render parameters. The send-to-USB row is enabled,
        /// and its action goes past the warning popup, only when this is 2 or more.
        /// </summary>
        int usbDeviceCount = 0;
        /// <summary>
        /// Item count of the current listing, parsed from the render parameters; hasContent
        /// compares it with the path stack depth.
        /// </summary>
        int contentcount = 0;
        /// <summary>
        /// Count of filled slots in OptionText and disableItemIndex. Each builder writes at this
        /// index and then increments it, and createBg and createList size the panel and list from
        /// it.
        /// </summary>
        int optionTextLen = 0;
        /// <summary>
        /// Row labels, parallel to disableItemIndex: slot i becomes list row i. Click handling
        /// picks its action by comparing this label with resource strings.
        /// </summary>
        string[] OptionText;
        /// <summary>
        /// True marks a row that createList disables and that the focus announcement reads with the
        /// disabled suffix.
        /// </summary>
        bool[] disableItemIndex;
        /// <summary>
        /// Parsed view type; it selects which option builder runs and how the play-selected and
        /// delete rows behave when clicked.
        /// </summary>
        int contentViewType = 0;

        /// <summary>
        /// Text most recently handed to Tts.Play by the focus-change handler.
        /// </summary>
        string voiceText = "";
        /// <summary>
        /// Set until the first focus change, so only that announcement is prefixed with the options
        /// title and the row count; after that it stays false for this instance.
        /// </summary>
        private bool firstEnter = true;

        /// <summary>
        /// Initiates a new instance
        /// </summary>
        public OptionView()
        {
            Logger.E("[OptionView!] new");

            // Both arrays have four slots, which bounds how many rows the builders can append. The
            // USB path can add the most: play selected, delete, send to USB and refresh, which is
            // four.
            disableItemIndex = new bool[4];

            OptionText = new string[4];
            // The subscription is made in the constructor, and DestroyView removes the same
            // handler, so this instance stops reacting to HidePopup once it is destroyed.
            EventMediator.On("HidePopup", onHidePopup);
        }

        /// <summary>
        /// RenderView
        /// </summary>
        /// <param name="viewInfo"></param>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[RenderView Option view!]");

            JsonData data = null;
            if (viewInfo != null)
            {
                // The parameter is cast to JsonData and read through the keys usbCount,
                // contentcount and contentViewType. Each value goes through ToString and
                // int.Parse, so a missing key or a non-numeric value throws before any view is
                // built.
                data = (JsonData)viewInfo.navigateViewInfo.Parameter;

                usbDeviceCount = int.Parse((data["usbCount"]).ToString());
                Logger.E("RenderView usbDeviceCount:" + usbDeviceCount);

                contentcount = int.Parse((data["contentcount"]).ToString());
                Logger.E("RenderView contentcount:" + contentcount);

                contentViewType = int.Parse((data["contentViewType"]).ToString());

                parentView = viewInfo.navigateViewInfo.ParentView;
                // The order matters. createOptionText sets optionTextLen, which createBg uses for
                // the panel height and position and createList uses for the list size and rows.
                // createList also adds the list into the panel that createBg makes.
                createOptionText();
                createBg();
                createList();
                ShowView(viewInfo);
            }
            else
            {
                // Without viewInfo nothing is parsed or built, and ShowView is not reached from
                // here.
                Logger.E("data is null");
            }

        }

        /// <summary>
        /// ShowView
        /// </summary>
        /// <param name="viewInfo"></param>
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[OptionView  ShowView!]");
            // Only the background layer is toggled here, because createList has already called
            // Show on the list.
            bgView.Show();
        }

        /// <summary>
        /// HideView
        /// </summary>
        /// <param name="viewInfo"></param>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[Option view ]HideView!");
            bgView.Hide();
            // Both layers are hidden here, while Hide below only hides the background.
            optList.Hide();
        }

        /// <summary>
        /// DestroyView destroy methon of the option view
        /// </summary>
        /// <param name="viewInfo"></param>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[option view ]DestroyView!");
            // Unsubscribing first means a HidePopup event raised later no longer reaches this
            // instance.
            EventMediator.Remove("HidePopup", onHidePopup);

            // The list is detached from its panel and disposed. Setting the field to null turns
            // any later onHidePopup call into a no-op.
            optionbgView.Remove(optList);
            optList.Dispose();
            optList = null;
            // Setting bgView to null lets a later createBg on this instance build a new layer
            // instead of logging and reusing the old one.
            parentView.Remove(bgView);
            bgView.Dispose();
            bgView = null;
            return;
        }

        /// <summary>
        /// Returns true when there is content to act on. At depth 0 or less, one item is enough;
        /// below the root, more than one item is needed. For example, depth 0 with contentcount 1
        /// gives true, and depth 2 with contentcount 1 gives false.
        /// </summary>
        private Boolean hasContent()
        {
            Boolean bHasContent = false;
            if ((Global.GetInstance().GetPathStackDepth() <= 0 && contentcount > 0) || (Global.GetInstance().GetPathStackDepth() > 0 && contentcount > 1))
            {
                bHasContent = true;
            }
            Logger.E("hasContent return value:" + bHasContent.ToString());
            return bHasContent;
        }

        private void createOptionText()
        {
            Logger.E("createOptionText  contentViewType:" + contentViewType);
            // Music, photo, video and record views share one builder, and the all-content view has
            // its own. Any other type adds no rows, so optionTextLen stays 0 and the list is built
            // empty.
            switch (contentViewType)
            {
                case ContentViewType.ALL_CONTENT:
                    {
                        createAllContentOptionText();
                    }
                    break;
                case ContentViewType.MUSIC:
                case ContentViewType.PHOTO:
                case ContentViewType.VIDEO:
                case ContentViewType.RECORD:
                    {
                        createContentOptionText();
                    }
                    break;
                default:
                    break;
            }
        }

        private void createContentOptionText()
        {
            // The device-specific rows are always added here and are disabled instead of dropped
            // when hasContent is false. A device type matching none of these branches gets only
            // the Refresh row.
            if(LaunchParamters.GetInstance().DeviceType == DeviceType.USB || 
            LaunchParamters.GetInstance().DeviceType == DeviceType.USB_EDIT || 
            LaunchParamters.GetInstance().DeviceType == DeviceType.USB_HDCP)
            {
                createUsbOptionText();
            }
            else if (LaunchParamters.GetInstance().DeviceType == DeviceType.DLNA)
            {
                createDLNAOptionText();
            }
            else if (LaunchParamters.GetInstance().DeviceType == DeviceType.SMART_VIEW_SERVER || 
                    LaunchParamters.GetInstance().DeviceType == DeviceType.SMART_VIEW_CLIET)
            {
                createSmartViewOptionText();
            }
            else if (LaunchParamters.GetInstance().DeviceType == DeviceType.PICT_BRIDGE)
            {
                createPtpOptionText();
            }
            // Refresh is always appended last and is never disabled, so every list built through
            // this path has at least one usable row.
            OptionText[optionTextLen] = TextResources.TextResources.Resources.COM_TV_SID_REFRESH;
            disableItemIndex[optionTextLen] = false;
            optionTextLen++;
        }

        private void createAllContentOptionText()
        {
            Logger.E("createAllContentOptionText");
            // Unlike the per-type builder, the all-content view adds its device rows only when
            // hasContent is true. Without content the list holds only Refresh, and any rows it
            // does add are not disabled for lack of content.
            if (hasContent())
            {
                if (LaunchParamters.GetInstance().DeviceType == DeviceType.USB || 
                    LaunchParamters.GetInstance().DeviceType == DeviceType.USB_EDIT || 
                    LaunchParamters.GetInstance().DeviceType == DeviceType.USB_HDCP)
                {
                    createUsbOptionText();
                }
                else if (LaunchParamters.GetInstance().DeviceType == DeviceType.DLNA)
                {
                    createDLNAOptionText();
                }
                else if (LaunchParamters.GetInstance().DeviceType == DeviceType.SMART_VIEW_SERVER ||
                    LaunchParamters.GetInstance().DeviceType == DeviceType.SMART_VIEW_CLIET)
                {
                    createSmartViewOptionText();
                }
                else if (LaunchParamters.GetInstance().DeviceType == DeviceType.PICT_BRIDGE)
                {
                    createPtpOptionText();
                }
            }
            OptionText[optionTextLen] = TextResources.TextResources.Resources.COM_TV_SID_REFRESH;
            disableItemIndex[optionTextLen] = false;
            optionTextLen++;
        }

        private void createUsbOptionText()
        {
            Logger.E("createAllContentOptionText");
            // The play-selected row is always added for USB devices. Delete is added only when the
            // record support flag is set, and send-to-USB only when the copy support flag is set.
            OptionText[optionTextLen] = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            disableItemIndex[optionTextLen] = !hasContent();
            optionTextLen++;

            if(Utility.GetInstance().GetRecordSupportFlag() == true)
            {
                OptionText[optionTextLen] = TextResources.TextResources.Resources.COM_SID_DELETE;
                disableItemIndex[optionTextLen] = !hasContent();
                optionTextLen++;                 
            }          

            if(Utility.GetInstance().GetCopySupportFlag() == true)
            {
                OptionText[optionTextLen] = TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE;
                // The row needs both content and at least two drives. For example, usbDeviceCount
                // 1 with content gives a disabled row, and usbDeviceCount 2 with content gives an
                // enabled one.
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
            // The DLNA, smart view and PTP builders each add just the play-selected row, disabled
            // when hasContent is false.
            OptionText[optionTextLen] = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            disableItemIndex[optionTextLen] = !hasContent();
            optionTextLen++;
        }

        private void createSmartViewOptionText()
        {
            OptionText[optionTextLen] = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            disableItemIndex[optionTextLen] = !hasContent();
            optionTextLen++;
        }

        private void createPtpOptionText()
        {
            OptionText[optionTextLen] = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            disableItemIndex[optionTextLen] = !hasContent();
            optionTextLen++;
        }

        /// <summary>
        /// create the background
        /// </summary>
        private void createBg()
        {
            Logger.E("[ OptionView CreateBg!]");
            // The background layer is made once and reused while it is non-null, but the option
            // panel below is created again on every call.
            if (bgView == null)
            {
                bgView = new Tizen.NUI.BaseComponents.View();
                // The layer spans the full screen width from OSDDefines and a fixed height of
                // 1080, starting at the top-left corner.
                bgView.Size2D = new Tizen.NUI.Size2D(OSDDefines.SCREEN_W, 1080);
                bgView.Position = new Tizen.NUI.Position(0.0f, 0.0f, 0);
                bgView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                bgView.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
                // The low alpha of 0.2 keeps the content behind visible through the overlay.
                bgView.BackgroundColor = new Tizen.NUI.Color(0.0f, 0.1f, 0.1f, 0.2f);
                parentView.Add(bgView);
                // Raising the layer puts it above its sibling views in parentView.
                bgView.RaiseToTop();
            }
            else
            {
                Logger.E("[ OptionView bgView != null]");
            }

            optionbgView = new Tizen.NUI.BaseComponents.View();
            // The height is 80 per row plus 65. For example, two rows give 160 + 65 = 225.
            optionbgView.Size2D = new Tizen.NUI.Size2D(360, 80 * optionTextLen + 50 + 15);
            //if left hand mode
            if (Global.GetInstance().IsReversed)
            {
                // In the reversed layout the x position mirrors the normal 1478 offset, less the
                // panel width and 15. The y formula is the same in both layouts, so the bottom
                // edge stays at 976: for n rows, y = 960 - 80n - 49 and y + height = 976.
                optionbgView.Position = new Tizen.NUI.Position(OSDDefines.SCREEN_W - 360 - 1478 - 15, 960 - (80 * optionTextLen) - 40 - 9, 0);
            }
            else
            {
                // For example, with two rows the panel sits at (1478, 751) and spans 225 pixels
                // down to 976, so added rows grow the panel upward.
                optionbgView.Position = new Tizen.NUI.Position(1478, 960 - (80 * optionTextLen) - 40 - 9, 0);
            }
            optionbgView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            optionbgView.PivotPoint = Tizen.NUI.ParentOrigin.TopLeft;
            bgView.Add(optionbgView);
        }

        /// <summary>
        /// create option list
        /// </summary>
        private void createList()
        {
            Logger.E("OptionView createList ");
            // The list uses the named style, is 4 pixels narrower than the panel and 10 pixels
            // shorter (80 per row plus 55), and sits at the panel's top-left corner.
            optList = new SAFOptionList("C_ListOption_White");
            optList.Name = "OptionList";
            optList.Size2D = new Tizen.NUI.Size2D(356, 80 * optionTextLen + 40 + 15);
            optList.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            optList.Position = new Tizen.NUI.Position(0.0f, 0.0f, 0);
            // Each row is 80 pixels high, the same per-row step that createBg uses for the panel
            // size.
            optList.ItemHeight = 80;
            optionbgView.Add(optList);

            // Rows are added in OptionText order, so list index i matches OptionText[i] and
            // disableItemIndex[i]. The click and focus handlers rely on this when they index those
            // arrays with list positions.
            for (int count = 0; count < optionTextLen; count++)
            {
                optList.AddData(OptionText[count], null, null);
            }

            // Disabling runs after all rows exist, so each index passed to DisableItem refers to a
            // row that is already added.
            for (int i = 0; i < optionTextLen; i++)
            {
                if (disableItemIndex[i])
                {
                    Logger.E("disableItemIndex[i] i = " + i);
                    optList.DisableItem(i, true);
                }
            }

            optList.Show();
            // Focus starts on row 0 even when that row is disabled. The first focus-change event
            // then triggers the prefixed announcement.
            optList.FocusItemIndex = 0;
            optList.Focusable = true;
            optList.RaiseToTop();
            optionListClickedCmd = new DelegateCommand();
            // Clicks on the list reach onOptionListItemClick through the command, while key
            // presses and list events arrive through the two handlers wired below.
            optionListClickedCmd.ExecuteAction = new Action<object, CommandEventArgs>(onOptionListItemClick);
            optList.BindCommand(optionListClickedCmd);
            optList.KeyPressedEvent += new EventHandler<Tizen.NUI.Key>(onKeyPressedEvent);
            optList.OptionListEvent += new EventHandler<ListEventArgs>(onOptionListEvent);
            optList.EnlargeType = EnlargeType.HORIZONTAL;

            // The focus manager moves focus to the list, so remote keys go to it and Back reaches
            // onKeyPressedEvent.
            SAFFocusMgr.GetInstance().SetFocus(optList);
        }

        /// <summary>
        /// override key event function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onKeyPressedEvent(object sender, Key e)
        {
            Logger.E("[option.cs@OonKeyPressedEvent] e.KeyPressedName = " + e.KeyPressedName);
            // Only the Back key is handled here. Router.Back closes this option view, and other
            // keys are left to the list.
            if (e.KeyPressedName.Equals("XF86Back"))
            {
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// option list event callback function
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void onOptionListEvent(object o, ListEventArgs e)
        {
            Logger.E("[OptionView]OnOptionListEvent e.EventType = " + e.EventType);
            Boolean bDim = false;
            // Only focus changes are handled. param[1] is the newly focused index and is used to
            // read both the label and the disabled flag.
            switch (e.EventType)
            {
                case ListEventType.OPTION_FOCUS_CHANGED:
                    Logger.E("[OptionView]OnOptionListEvent focus changed from item " + e.param[0] + " to item " + e.param[1]);
                    bDim = disableItemIndex[e.param[1]];
                    Logger.E("[OptionView]OnOptionListEvent bDim = " + bDim);
                    if (bDim)
                    {
                        // A disabled row is announced as its label followed by the disabled text,
                        // joined by a comma.
                        voiceText = OptionText[e.param[1]] + "," + TextResources.TextResources.Resources.TV_SID_DISABLED;               
                    }
                    else
                    {
                        voiceText = OptionText[e.param[1]];
                    }
                    //if focus changed between list items, there has no firstenter issue
                    if (firstEnter)
                    {
                        // With three rows and focus on row 0, the spoken string becomes the
                        // options title, then 3, then the items word, then the row text, all
                        // joined by commas.
                        voiceText = TextResources.TextResources.Resources.COM_SID_OPTIONS + "," + optionTextLen + "," + TextResources.TextResources.Resources.COM_TV_SID_ITEMS + "," + voiceText;
                        firstEnter = false;
                    }
                    Logger.E("voiceText = " + voiceText);
                    // The text is spoken on every focus change, not only the first.
                    Tts.Play(voiceText);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Optionlist item click event
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void onOptionListItemClick(object source, CommandEventArgs e)
        {
            Logger.E("[option.cs@OnOptionListKeyPressed] clicked item = " + e.Parameter);
            // This local hides the optList field; a sender that is not a SAFOptionList ends the
            // handler before any action.
            var optList = source as SAFOptionList;
            if (optList == null)
            {
                Logger.E("[OptionView]OnOptionListKeyPressed list is null, return");
                return;
            }
            // The row is taken from FocusItemIndex, and e.Parameter is only logged. The action is
            // then chosen by comparing the row label with resource strings, not by row position.
            var index = optList.FocusItemIndex;
            var text = OptionText[index];

            Logger.E("OptionView list item click index: " + index);

            //$KPI:SELECT_OPTION
            var depth = Global.GetInstance().GetPathStackDepth();
            // Each click sends one KPI record before any action, with event SELECT_OPTION, ID
            // EV008 and a payload of the form so=<label>; depth=<path depth>; dv=<device type
            // string>.
            var type = LaunchParamters.GetInstance().DeviceType;
            var dv = Global.GetInstance().getDeviceTypeString(type);
            var ED = "SELECT_OPTION";
            var ID = "EV008";
            var PT = "so=" + text + "; depth=" + depth + "; dv=" + dv;
            KpiLogger.Instance.Send(ED, ID, PT);

            /* option list item: CDDA Play Selected Contents */
            if (text == TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT)
            {
                // Play selected: without content a one-button notice is shown. Smart view devices
                // go straight to edit mode, the all-content view first asks for a content type,
                // and other views go straight to edit mode.
                Logger.E("hasContent =  " + hasContent());
                //content = 0 show single popup
                if (!hasContent())
                {
                    // Each action branch calls Router.Back to close this option view before
                    // navigating. The next view is parented to the main view, and its focus widget
                    // ID is set to Options.
                    Router.GetInstance().Back();
                    Tizen.TV.Service.SAF.ViewInfo viewinfo = new Tizen.TV.Service.SAF.ViewInfo();

                    viewinfo.currentViewInfo.focusWidgetID = "Options";

                    viewinfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewinfo.navigateViewInfo.ViewType = ViewType.POPUP;
                    viewinfo.navigateViewInfo.IsDestroyView = true;

                    SubListInfo subListInfo = new SubListInfo();
                    subListInfo.msgStyle = "oneButton";
                    subListInfo.msgTitle = text;
                    subListInfo.msgContentText = TextResources.TextResources.Resources.TV_SID_FEATURE_NOT_AVAILABLE_WITHOUT_CONTENT;
                    subListInfo.msgDescription = "No content";
                    subListInfo.btn1Text = TextResources.TextResources.Resources.COM_SID_OK;

                    viewinfo.navigateViewInfo.Parameter = subListInfo;
                    // The notice popup gets a SubListInfo describing a single OK button, with the
                    // clicked label as its title.
                    Router.GetInstance().Navigate("CommonPopupView", viewinfo);
                }
                else
                {
                    // The smart view check comes before the content-type check, so smart view
                    // devices enter edit mode even in the all-content view.
                    if (LaunchParamters.GetInstance().DeviceType == DeviceType.SMART_VIEW_SERVER || LaunchParamters.GetInstance().DeviceType == DeviceType.SMART_VIEW_CLIET)
                    {
                        Logger.E("OptionView smartview enter edit mode");
                        //if hasContent
                        // enter edit mode
                        Global.GetInstance().MainViewInstance.GetFootView().HideView();
                        // The foot and folder path views are hidden before edit mode opens.
                        Global.GetInstance().MainViewInstance.GetFolderPathView().HideView();
                        Router.GetInstance().Back();
                        ViewInfo viewinfo = new ViewInfo();
                        viewinfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                        viewinfo.navigateViewInfo.IsReplaceHistory = false;
                        viewinfo.navigateViewInfo.IsDestroyView = true;
                        viewinfo.navigateViewInfo.ViewType = ViewType.POPUP;

                        viewinfo.currentViewInfo.focusWidgetID = "Options";
                        viewinfo.navigateViewInfo.Parameter = text;
                        // EditModeView receives the clicked row label as its parameter, which is
                        // how it learns which option started it.
                        Router.GetInstance().Navigate("EditModeView", viewinfo);
                    }
                    else
                    {
                        //if hasContent and  view content is all content 
                        // select photo and video

                        if (contentViewType == ContentViewType.ALL_CONTENT)
                        {
                            // The all-content view opens the content type selection popup and
                            // passes it the label.
                            Router.GetInstance().Back();
                            ViewInfo viewInfo = new ViewInfo();
                            viewInfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                            viewInfo.navigateViewInfo.IsReplaceHistory = false;
                            viewInfo.navigateViewInfo.IsDestroyView = true;
                            viewInfo.navigateViewInfo.ViewType = ViewType.POPUP;

                            viewInfo.currentViewInfo.focusWidgetID = "Options";
                            viewInfo.navigateViewInfo.Parameter = text;
                            Router.GetInstance().Navigate("SelectContentTypePopup", viewInfo);
                        }
                        else
                        {
                            // if hasContent and view content is not all content
                            //no popup 
                            // enter edit mode
                            Global.GetInstance().MainViewInstance.GetFootView().HideView();
                            Global.GetInstance().MainViewInstance.GetFolderPathView().HideView();
                            Router.GetInstance().Back();
                            ViewInfo viewinfo = new ViewInfo();
                            viewinfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                            viewinfo.navigateViewInfo.IsReplaceHistory = false;
                            viewinfo.navigateViewInfo.IsDestroyView = true;
                            viewinfo.navigateViewInfo.ViewType = ViewType.POPUP;

                            viewinfo.currentViewInfo.focusWidgetID = "Options";
                            viewinfo.navigateViewInfo.Parameter = text;
                            Router.GetInstance().Navigate("EditModeView", viewinfo);
                        }
                    }
                }
            }
            /* option list item: Send to USB Device */
            else if (text == TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE)
            {
                // Send to USB has three outcomes: a notice when there is no content, a
                // connect-drive notice when fewer than two drives are present, and edit mode
                // otherwise.
                if (!hasContent())
                {
                    Router.GetInstance().Back();
                    Tizen.TV.Service.SAF.ViewInfo viewinfo = new Tizen.TV.Service.SAF.ViewInfo();

                    viewinfo.currentViewInfo.focusWidgetID = "Options";
                    viewinfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewinfo.navigateViewInfo.ViewType = ViewType.POPUP;
                    viewinfo.navigateViewInfo.IsDestroyView = true;

                    SubListInfo subListInfo = new SubListInfo();
                    subListInfo.msgStyle = "oneButton";
                    subListInfo.msgTitle = text;
                    subListInfo.msgContentText = TextResources.TextResources.Resources.TV_SID_FEATURE_NOT_AVAILABLE_WITHOUT_CONTENT;
                    subListInfo.msgDescription = "No content";
                    subListInfo.btn1Text = TextResources.TextResources.Resources.COM_SID_OK;

                    viewinfo.navigateViewInfo.Parameter = subListInfo;
                    Router.GetInstance().Navigate("CommonPopupView", viewinfo);
                }
                else if (usbDeviceCount < 2)
                {
                    // Reached when there is content but usbDeviceCount is below 2. The same two
                    // conditions disable this row in createUsbOptionText.
                    Router.GetInstance().Back();
                    Logger.E("-------------------usbDeviceCount < 2");
                    ViewInfo viewinfo = new ViewInfo();

                    viewinfo.currentViewInfo.focusWidgetID = "Options";
                    viewinfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewinfo.navigateViewInfo.ViewType = ViewType.POPUP;
                    viewinfo.navigateViewInfo.IsDestroyView = true;

                    SubListInfo subListInfo = new SubListInfo();
                    subListInfo.msgStyle = "oneButton";
                    subListInfo.msgDescription = "usbDeviceCount less then two";
                    subListInfo.msgTitle = text;
                    subListInfo.msgContentText = TextResources.TextResources.Resources.TV_SID_TWO_USB_STORAGE_FEATURE_CONNECT_DIRVE;
                    subListInfo.btn1Text = TextResources.TextResources.Resources.COM_SID_OK;

                    viewinfo.navigateViewInfo.Parameter = subListInfo;
                    Router.GetInstance().Navigate("CommonPopupView", viewinfo);
                }
                else
                {
                    // With content and two or more drives, the foot and folder path views are
                    // hidden and edit mode opens with the send label.
                    Router.GetInstance().Back();
                    Global.GetInstance().MainViewInstance.GetFootView().HideView();
                    Global.GetInstance().MainViewInstance.GetFolderPathView().HideView();
                    ViewInfo viewinfo = new ViewInfo();
                    viewinfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewinfo.navigateViewInfo.IsReplaceHistory = false;
                    viewinfo.navigateViewInfo.ViewType = ViewType.POPUP;
                    viewinfo.navigateViewInfo.IsDestroyView = true;

                    viewinfo.currentViewInfo.focusWidgetID = "Options";
                    viewinfo.navigateViewInfo.Parameter = text;
                    Router.GetInstance().Navigate("EditModeView", viewinfo);
                }
            }
            /*Option list item : Delete*/
            else if (text == TextResources.TextResources.Resources.COM_SID_DELETE)
            {
                // Delete: without content the one-button notice is shown. Otherwise the option
                // view is closed before the content view type is checked.
                if (!hasContent())
                {
                    Router.GetInstance().Back();
                    Tizen.TV.Service.SAF.ViewInfo viewinfo = new Tizen.TV.Service.SAF.ViewInfo();

                    viewinfo.currentViewInfo.focusWidgetID = "Options";
                    viewinfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewinfo.navigateViewInfo.ViewType = ViewType.POPUP;
                    viewinfo.navigateViewInfo.IsDestroyView = true;

                    SubListInfo subListInfo = new SubListInfo();
                    subListInfo.msgStyle = "oneButton";
                    subListInfo.msgTitle = text;
                    subListInfo.msgContentText = TextResources.TextResources.Resources.TV_SID_FEATURE_NOT_AVAILABLE_WITHOUT_CONTENT;
                    subListInfo.msgDescription = "No content";
                    subListInfo.btn1Text = TextResources.TextResources.Resources.COM_SID_OK;

                    viewinfo.navigateViewInfo.Parameter = subListInfo;
                    Router.GetInstance().Navigate("CommonPopupView", viewinfo);
                }
                else
                {
                    /*if content view type is not record, ask before deleting*/
                    Router.GetInstance().Back();
                    // Views other than record get a two-button confirmation with continue and
                    // cancel, and the popup text says only recorded content is deleted. The record
                    // view goes straight to edit mode.
                    if (contentViewType != ContentViewType.RECORD)
                    {
                        Logger.E("[OptionView] contentViewType != ContentViewType.RECORD");
                        ViewInfo viewinfo = new ViewInfo();

                        viewinfo.currentViewInfo.focusWidgetID = "Options";

                        viewinfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                        viewinfo.navigateViewInfo.ViewType = ViewType.POPUP;
                        viewinfo.navigateViewInfo.IsDestroyView = true;

                        SubListInfo subListInfo = new SubListInfo();
                        subListInfo.msgStyle = "twoButton";
                        subListInfo.msgTitle = TextResources.TextResources.Resources.COM_SID_DELETE;
                        subListInfo.msgContentText = TextResources.TextResources.Resources.TV_SID_ONLY_DELETE_RECORED_CONTINUE_DELETE;
                        subListInfo.msgDescription = "filterBy not Record";
                        subListInfo.btn1Text = TextResources.TextResources.Resources.COM_MIS_BUTTON_CONTINUE_P;
                        subListInfo.btn2Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
                        viewinfo.navigateViewInfo.Parameter = subListInfo;
                        Router.GetInstance().Navigate("CommonPopupView", viewinfo);
                    }
                    else
                    {
                        Logger.E("[OptionView]contentViewType == ContentViewType.RECORD");
                        Global.GetInstance().MainViewInstance.GetFootView().HideView();
                        Global.GetInstance().MainViewInstance.GetFolderPathView().HideView();
                        ViewInfo viewinfo = new ViewInfo();
                        viewinfo.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                        viewinfo.navigateViewInfo.IsReplaceHistory = false;
                        viewinfo.navigateViewInfo.ViewType = ViewType.POPUP;
                        viewinfo.navigateViewInfo.IsDestroyView = true;

                        viewinfo.currentViewInfo.focusWidgetID = "Options";
                        viewinfo.navigateViewInfo.Parameter = text;
                        Router.GetInstance().Navigate("EditModeView", viewinfo);
                    }
                }
            }
            else if (text == TextResources.TextResources.Resources.COM_TV_SID_REFRESH)
            {
                // Refresh closes the option view and raises the Refresh event with a null argument
                // for whatever listens to it.
                Router.GetInstance().Back();
                Logger.E("[optionView]OnOptionListKeyPressed refresh");
                EventMediator.Trigger("Refresh", null);

            }
        }

        /// <summary>
        /// call back function of update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Update(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// ResumeView
        /// </summary>
        /// <param name="viewInfo"></param>
        public void ResumeView(ViewInfo viewInfo = null)
        {

        }

        /// <summary>
        /// PauseView
        /// </summary>
        /// <param name="viewInfo"></param>
        public void PauseView(ViewInfo viewInfo = null)
        {

        }

        /// <summary>
        /// Hide
        /// </summary>
        /// <param name="viewInfo"></param>
        public void Hide(ViewInfo viewInfo = null)
        {
            // Only the background layer is hidden here; the list itself is not hidden directly,
            // unlike in HideView.
            bgView.Hide();
        }

        /// <summary>
        /// HidePopup event call back function
        /// </summary>        
        /// <param name="o"></param>
        private void onHidePopup(object o)
        {
            Logger.E("[FilterByView]HidePopup");
            // The handler acts only while the list exists, closing the option view through
            // Router.Back. After DestroyView it does nothing.
            if (optList != null)
            {
                Router.GetInstance().Back();
                return;
            }
        }
    }
}
