/*
 * Shows a modal popup that lets the user choose a content type (videos, photos, music and, on some
 * devices, recorded content), then opens that content view with an edit-mode popup on top. The
 * constructor fills the label list from the launch device type. RenderView then subscribes to
 * "HidePopup", builds the dimmed background, the texts, the Cancel button and the list in that
 * order, and starts a 60-second timer that backs out of the popup. List focus changes speak the
 * item and restart the timer, and list keys drive selection, while Back and Cancel return through
 * the router. DestroyView stops the timer, unsubscribes and disposes the views.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Applications;
using TextResources;
using MyContents.Common;

namespace MyContents.Browser
{
    public class SelectContentTypePopup : IBaseView
    {
        /// <summary>
        /// Popup background obtained from the MainView in RenderView; the full-screen dim layer is
        /// added to it, so it must be set before createBg runs.
        /// </summary>
        private View parentView;
        private View bgView = null;
        private View dimBgView = null;
        private ImageView firstLayerBg = null;
        private ImageView shadow = null;
        private PropertyMap firstLayerMap = null;
        private View typelistbgView = null;
        private SAFButton cancelBtn = null;
        private ScrollBar scrollVS = null;
        private string titleTxt;
        private string descriptionTxt;
        private int focusIndex;
        /// <summary>
        /// Navigation parameter received in RenderView and forwarded unchanged to EditModeView when
        /// a type is chosen.
        /// </summary>
        private string operationType;
        /// <summary>
        /// True until the first ItemFocused event, which additionally speaks the title, the
        /// description and the item count.
        /// </summary>
        private bool firstEnter = true;

        /// <summary>
        /// RGBA components from GetColor, read by index 0 to 3 for the title and description text
        /// colours.
        /// </summary>
        private float[] color = new float[4];
        private SAFTextLabel description = null;
        private SAFTextLabel title = null;
        private ListView typeListView;
        private Timer timer;
        /// <summary>
        /// Display labels in list order; an item's index here is also its list index, which is used
        /// for speech and to pick the target view.
        /// </summary>
        private List<object> contentTypeISID = new List<object>();

        private int mycontentWidth = Window.Instance.Size.Width;
        private int mycontentHeight = Window.Instance.Size.Height;

        public SelectContentTypePopup()
        {
            MyContents.Common.Logger.E("[SelectContentTypePopup!]");

            titleTxt = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            descriptionTxt = TextResources.TextResources.Resources.TV_SID_PLAY_ONE_TYPE_PLAY_SELECTED_OPTION_PLAY;

            // USB, USB PVR and BD disc get videos, photos and music, plus recorded content only
            // when recording is supported; DLNA gets the three media types, and PTP only videos
            // and photos. Any other device type leaves the list empty.
            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_BD_DISC)
            {
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_VIDEOS);
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_PHOTOS);
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_TV_SID_MUSIC);
                if (MyContentsUtility.GetInstance().GetRecordSupportFlag())
                    contentTypeISID.Add(TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA)
            {
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_VIDEOS);
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_PHOTOS);
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_TV_SID_MUSIC);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP)
            {
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_VIDEOS);
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_PHOTOS);
            }
        }

        public void RenderView(ViewInfo viewInfo = null)
        {
            MyContents.Common.Logger.E("SelectContentTypePopup RenderView");
            MyContents.Common.Logger.E("[RenderView SendToUsbPopup!]");

            // The subscription is removed again in DestroyView, so onHidePopup never outlives the
            // popup's views.
            EventMediator.On("HidePopup", onHidePopup);

            Mainview.MainView parent = null;
            // Without viewInfo nothing is built, but the timer below still starts, so the router
            // is still sent Back after one minute.
            if (viewInfo != null)
            {
                // Assumes the parent view is a MainView; its popup background becomes the root
                // that createBg attaches to.
                parent = (Mainview.MainView)viewInfo.navigateViewInfo.ParentView;
                parentView = parent.GetPopupBgView();
                operationType = (string)viewInfo.navigateViewInfo.Parameter;

                // High contrast uses opaque white text; otherwise text is dark gray with alpha 230
                // out of 255.
                if (MyContentsUtility.GetInstance().Ishightcontrast)
                {
                    color = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                }
                else
                {
                    color = MyContentsUtility.GetInstance().GetColor("#262626", 230);
                }

                // The order matters: createBg creates bgView and typelistbgView, which the later
                // steps add to. createBt must also run before createList, because createList's
                // focus rules refer to cancelBtn.
                createBg();
                createGuide();
                createBt();
                createList(contentTypeISID);
            }
            else
            {
                MyContents.Common.Logger.E("viewInfo is null");
            }

            // 60 * 1000 = 60000 ms, so the popup backs out after one minute without focus changes
            // in the list.
            startTimer(60 * 1000);
        }

        /// <summary>
        /// Stops any running timer first, so only one timer exists and each call restarts the full
        /// countdown.
        /// </summary>
        private void startTimer(uint millisecond = 60 * 1000)
        {
            stopTimer();
            Logger.E("[InforWindow]Start new timer");
            timer = new Timer(millisecond);
            timer.Tick += new EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>(exitPopupTimerTick);
            timer.Start();
        }

        /// <summary>
        /// Releases the timer before calling Back, which leaves stopTimer with nothing to do if it
        /// runs later. Returning false ends the tick, so the timer does not repeat.
        /// </summary>
        private bool exitPopupTimerTick(object source, Timer.TickEventArgs e)
        {
            MyContents.Common.Logger.E("[SelectContentTypePopup] exitPopupTimer_Tick");
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= new EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>(exitPopupTimerTick);
                timer.Dispose();
                timer = null;
                Logger.E("[SelectContentTypePopup] stop timer");
            }
            Router.GetInstance().Back();
            return false;
        }

        public void createBg()
        {
            MyContents.Common.Logger.E("[SelectContentTypePopup] CreateBG");
            // The dim layer covers the full 1920x1080 screen with a translucent tint, is created
            // only once and is raised above the parent's other children.
            if (dimBgView == null)
            {
                dimBgView = new View();
                dimBgView.Size2D = new Size2D(1920, 1080);
                dimBgView.Position = new Position(0f, 0f, 0f);
                dimBgView.ParentOrigin = ParentOrigin.TopLeft;
                dimBgView.PivotPoint = PivotPoint.TopLeft;
                dimBgView.BackgroundColor = new Color(0.0f, 0.1f, 0.1f, 0.4f);
                parentView.Add(dimBgView);
                dimBgView.RaiseToTop();
            }
            // The white panel is created only once. It holds every other popup element and
            // receives Back key events through onBgViewKeyEvent.
            if (bgView == null)
            {
                bgView = new View();
                bgView.Size2D = new Size2D(OSDDefines.BgViewSizeX, 676);
                bgView.Position = new Position(OSDDefines.BgViewPosX, 201.99995f, 0f);
                bgView.ParentOrigin = ParentOrigin.TopLeft;
                bgView.PivotPoint = PivotPoint.TopLeft;
                bgView.BackgroundColor = Color.White;
                dimBgView.Add(bgView);
                bgView.RaiseToTop();
                bgView.KeyEvent += onBgViewKeyEvent;
            }

            ImageView shadow = new ImageView();
            shadow.Size2D = new Size2D(1278, 676);
            shadow.Position = new Position(0f, 100f, 0f);
            shadow.ParentOrigin = ParentOrigin.TopLeft;
            shadow.PivotPoint = PivotPoint.TopLeft;
            shadow.PositionUsesPivotPoint = false;
            shadow.Opacity = 1f;
            shadow.ResourceUrl = ResourceController.GetBrowserImagePath() + "bg/" + "c_listbasic_list_shadow_top.png";
            bgView.Add(shadow);

            // In high contrast, a 9-patch frame 24 px larger on each side (1326x724) replaces the
            // shadow, whose opacity drops to 0. Its x is -24, or BgViewSizeX + 24 - 1326 when
            // mirrored, so it overhangs the panel by 24 px.
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                firstLayerBg = new ImageView();
                firstLayerBg.Size2D = new Size2D(1278+24*2, 676+24*2);
                if (Global.GetInstance().IsReversed)
                {
                    firstLayerBg.Position = new Position(OSDDefines.BgViewSizeX + 24 - 1278 - 24 * 2, -24f, 0f);
                }
                else
                {
                    firstLayerBg.Position = new Position(-24f, -24f, 0f);
                }

                firstLayerMap = new PropertyMap();
                string shadow_path = ResourceController.GetBrowserImagePath() + "bg/" + "c_popup_title_highcontrast_bg_9patch.png";
                MyContentsUtility.GetInstance().SetPropertyMap(firstLayerMap, "NPatch", " ", shadow_path);
                firstLayerBg.Image = firstLayerMap;

                shadow.Opacity = 0f;
                firstLayerBg.Opacity = 1f;
                bgView.Add(firstLayerBg);
            }

            typelistbgView = new View();
            typelistbgView.Size2D = new Size2D(750, 400);

            // The list area is 750 px wide with a 20 px margin from the left edge, or from the
            // right edge when the layout is reversed (x = BgViewSizeX - 770).
            if (Global.GetInstance().IsReversed)
            {
                typelistbgView.Position = new Position(OSDDefines.BgViewSizeX - 750 - 20,230f, 0f);
            }
            else
            {
                typelistbgView.Position = new Position(20f, 230, 0f);
            }
            typelistbgView.ParentOrigin = ParentOrigin.TopLeft;
            typelistbgView.PivotPoint = PivotPoint.TopLeft;
            typelistbgView.BackgroundColor = new Color(0f, 0f, 0f, 0.05f);
            bgView.Add(typelistbgView);
        }

        /// <summary>
        /// Consumes only a Back key press (key down) and returns through the router; all other keys
        /// are left unhandled.
        /// </summary>
        private bool onBgViewKeyEvent(object sender, View.KeyEventArgs e)
        {
            bool ret = false;
            MyContents.Common.Logger.E("SendToUsbPopup onBgViewKeyEvent  key state:" + e.Key.State);
            MyContents.Common.Logger.E("SendToUsbPopup onBgViewKeyEvent  key name:" + e.Key.KeyPressedName);
            if ((e.Key.State == Key.StateType.Down) && ("XF86Back" == e.Key.KeyPressedName))
            {
                Router.GetInstance().Back();
                ret = true;
            }
            return ret;
        }

        public void createGuide()
        {
            MyContents.Common.Logger.E("[ SelectContentTypePopup createGuide!]");

            // Title spans the full 1278 px width, centred on one line.
            title = new SAFTextLabel();
            title.PositionUsesPivotPoint = true;
            title.ParentOrigin = ParentOrigin.TopLeft;
            title.PivotPoint = PivotPoint.TopLeft;
            title.Position = new Position(0f, 10f, 0f);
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

            // Description is inset 36 px from the leading edge, mirrored when reversed (x =
            // BgViewSizeX - 1242). The later MultiLine = true is the value that takes effect, so
            // the text wraps within 1206x154.
            if (Global.GetInstance().IsReversed)
            {
                description.Position = new Position(OSDDefines.BgViewSizeX - 36-1206f, 90f, 0f);
            }
            else
            {
                description.Position = new Position(36f, 90f, 0f);
            }
            description.Size2D = new Size2D(1206, 154);
            description.MultiLine = false;
            description.Text = descriptionTxt;
            description.PointSize = 30;
            description.MultiLine = true;
            description.FontFamily = "QuavilorOneUI_400 30px";
            description.TextColor = new Color(color[0], color[1], color[2], color[3]);
            description.VerticalAlignment = VerticalAlignment.Center;
            bgView.Add(description);
        }

        public void createBt()
        {
            // The button name is what onButtonClicked checks to recognise Cancel.
            cancelBtn = new SAFButton("C_ButtonBasic_WhiteText");
            cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            cancelBtn.PivotPoint = PivotPoint.Center;
            // With PositionUsesPivotPoint false, Position places the top-left corner. The button
            // therefore spans x 900 to 1200, or the mirrored span ending 900 px from the right
            // edge.
            cancelBtn.PositionUsesPivotPoint = false;
            cancelBtn.Size2D = new Size2D(300, 80);
            cancelBtn.Name = "SelectContentCancel";
            cancelBtn.Focusable = true;
            if (Global.GetInstance().IsReversed)
            {
                cancelBtn.Position = new Position(OSDDefines.BgViewSizeX -900 - 300, 350f, 0f);
            }
            else
            {
                cancelBtn.Position = new Position(900f, 350f, 0f);
            }
            DelegateCommand base_command = new DelegateCommand(onButtonClicked);
            cancelBtn.BindCommand(base_command);
            bgView.Add(cancelBtn);
        }

        public void createList(List<Object> dataList)
        {
            MyContents.Common.Logger.E("[SelectContentTypePopup]ListView start!!!!!!!!!!!!!");

            // The list fills the 750x400 list area, 10 px below its top.
            typeListView = new ListView("C_ListBasic_White");
                typeListView.Name = "ContentTypeListView";
                typeListView.Size2D = new Size2D(750, 400);
                typeListView.PivotPoint = PivotPoint.TopLeft;
                typeListView.ParentOrigin = ParentOrigin.TopLeft;
                typeListView.Position = new Position(0f, 10f, 0f);
            typelistbgView.Add(typeListView);

            MyContents.Common.Logger.E("[SelectContentTypePopup]ListView end!!!!!!!!!!!!!");

            typeListView.ListEvent += onListEvent;
            // The bridge receives the same label list that the handlers below index into, so list
            // positions and contentTypeISID indices match.
            typeListView.SetBridge(new SelectListBridge(dataList, 0));

            typeListView.Focusable = true;
            typeListView.EnlargeType = EnlargeType.All;
            typeListView.KeyEvent += onListKeyPressed;

            // A 2 px wide vertical scroll bar with a 100 px thumb is pinned to the list's
            // top-right corner.
            scrollVS = new ScrollBar("C_ScrollBar_BlackV"); 
            scrollVS.Size2D = new Size2D(2,400);
            scrollVS.ThumbSize = new Size(2.0f, 100.0f, 0.0f);
            scrollVS.ParentOrigin = ParentOrigin.TopRight;
            scrollVS.PivotPoint = PivotPoint.TopRight;
            scrollVS.PositionUsesPivotPoint = true;
            typeListView.AttachScrollBar(scrollVS);
            // The list takes focus first, then the left/right links to the Cancel button are
            // registered.
            SAFFocusMgr.GetInstance().SetFocus(typeListView);
            setFocusRule();
        }

        private void onListEvent(object o, ListView.ListEventArgs e)
        {
            MyContents.Common.Logger.E("[SelectContentTypePopup] OnListEvent");
            ListView.ListEventType type = e.EventType;
            // param[1] is the newly focused index. On the first focus with three items, the speech
            // is "title,description,3,<items label>,Videos". Each focus change also restarts the
            // one-minute timer.
            if (type == ListView.ListEventType.ItemFocused)
            {
                MyContents.Common.Logger.E($"focus changed from item {e.param[0]} to item {e.param[1]}");
                string voiceText = contentTypeISID[e.param[1]].ToString();
                if (firstEnter)
                {
                    voiceText = titleTxt + "," + descriptionTxt + "," + contentTypeISID.Count.ToString() + "," + TextResources.TextResources.Resources.COM_TV_SID_ITEMS + "," + voiceText;
                    firstEnter = false;
                }
                Logger.E("[SelectContentTypePopup]OnListEvent voiceText:  " +  voiceText);
                startTimer(60 * 1000);
                Tts.Play(voiceText);

            }
        }

        /// <summary>
        /// In the normal layout the button sits to the right of the list, so Right from the list
        /// goes to the button and Left from the button goes back. The reversed layout swaps the
        /// directions.
        /// </summary>
        private void setFocusRule()
        {
            if (Global.GetInstance().IsReversed == true)
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Right, typeListView, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(typeListView, View.FocusDirection.Left, cancelBtn, false);
            }
            else
            {
                SAFFocusMgr.GetInstance().SetNextItemRule(cancelBtn, View.FocusDirection.Left, typeListView, false);
                SAFFocusMgr.GetInstance().SetNextItemRule(typeListView, View.FocusDirection.Right, cancelBtn, false);
            }
        }

        /// <summary>
        /// Only the button named "SelectContentCancel" closes the popup; a sender that is not a
        /// SAFButton is logged and ignored.
        /// </summary>
        private void onButtonClicked(object sender, CommandEventArgs e)
        {
            SAFButton button = sender as SAFButton;
            if (button == null)
            {
                MyContents.Common.Logger.E("[SelectContentTypePopup] OnButtonClicked, button is null, return");
                return;
            }
            MyContents.Common.Logger.E("[SelectContentTypePopup] OnButtonClicked, button.Name =" + button.Name);
            if (button.Name.Equals("SelectContentCancel"))
            {
                Router.GetInstance().Back();
            }
        }

        private bool onListKeyPressed(object source, View.KeyEventArgs e)
        {
            bool ret = false;
            // Only key-down events are handled. The focused index is read from the list and used
            // to look up its label, and a null or empty label ends handling without consuming the
            // key.
            if (e.Key.State == Key.StateType.Down)
            {
                MyContents.Common.Logger.E($"onListKeyPressed keyEventHandler:{e.Key.KeyPressedName}, KeyCode:{e.Key.KeyCode}");
                focusIndex = typeListView.FocusItemIndex;
                string focusText = contentTypeISID[focusIndex] as string;
                if (string.IsNullOrEmpty(focusText))
                {
                    MyContents.Common.Logger.E("[SelectContentTypePopup] onListKeyPressed itemText is null, return");
                    return ret;
                }
                if (e.Key.KeyPressedName.Equals("Return"))
                {
                    // Sends the 1-based index, for example Photos at index 1 sends 2.
                    EventMediator.Trigger("FilterChange", focusIndex + 1);
                    string viewName = null;
                    // Any label that is not videos, photos or music leads to the recorded-content
                    // view.
                    if (focusText.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS))
                    {
                        viewName = "VideoContentView";
                    }
                    else if (focusText.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS))
                    {
                        viewName = "PhotoContentView";
                    }
                    else if (focusText.Equals(TextResources.TextResources.Resources.COM_TV_SID_MUSIC))
                    {
                        viewName = "MusicContentView";
                    }
                    else
                    {
                        viewName = "RecordContentView";
                    }
                    Global.GetInstance().MainViewInstance.GetFootView().HideView();
                    Global.GetInstance().MainViewInstance.GetFolderPathView().HideView();

                    ViewInfo viewInfo1 = new ViewInfo();
                    viewInfo1.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewInfo1.navigateViewInfo.IsReplaceHistory = true;
                    viewInfo1.navigateViewInfo.IsDestroyView = true;
                    // Closes this popup first. The content view then replaces the current history
                    // entry with focus on "Options", and EditModeView opens as a popup on top of
                    // it, focused on the grid and carrying operationType.
                    Router.GetInstance().Back();

                    viewInfo1.currentViewInfo.focusWidgetID = "Options";
                    Router.GetInstance().Navigate(viewName, viewInfo1);

                    ViewInfo viewInfo2 = new ViewInfo();
                    viewInfo2.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewInfo2.navigateViewInfo.IsReplaceHistory = false;
                    viewInfo2.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
                    viewInfo2.navigateViewInfo.IsDestroyView = true;
                    viewInfo2.currentViewInfo.focusWidgetID = "ContentGridList";
                    viewInfo2.navigateViewInfo.Parameter = operationType;
                    Router.GetInstance().Navigate("EditModeView", viewInfo2);
                    ret = true;
                }
                else if (e.Key.KeyPressedName.Equals("Up"))
                {
                    // Up and Down move the list explicitly and consume the key.
                    typeListView.Move("Up");
                    ret = true;
                }
                else if (e.Key.KeyPressedName.Equals("Down"))
                {
                    typeListView.Move("Down");
                    ret = true;
                }
                else if (e.Key.KeyPressedName.Equals("Left"))
                {
                    MyContents.Common.Logger.E("[SelectContentTypePopup]left key pressed");
                    ret = false;
                }
                else if (e.Key.KeyPressedName.Equals("Right"))
                {
                    MyContents.Common.Logger.E("[SelectContentTypePopup]Right key pressed");
                    Tts.Play(TextResources.TextResources.Resources.COM_SID_CANCEL + "," + TextResources.TextResources.Resources.TV_SID_BUTTON);
                    ret = false;
                }
                else if (e.Key.KeyPressedName.Equals("XF86Back"))
                {
                    MyContents.Common.Logger.E("OnListKeyPressed exit SelectContentTypePopup");
                    Router.GetInstance().Back();
                    ret = true;
                }
            }
            return ret;
        }

        private void onHidePopup(object o)
        {
            MyContents.Common.Logger.E("[SelectContentTypePopup]onHidePopup");
            {
                // A non-null bgView means the popup was built, so only a rendered popup responds
                // to "HidePopup".
                if (bgView != null)
                {
                    Router.GetInstance().Back();
                    Logger.End("[SelectContentTypePopup]hide popup");
                }
            }
        }

        /// <summary>
        /// Can be called repeatedly; with no timer it only logs.
        /// </summary>
        private void stopTimer()
        {
            MyContents.Common.Logger.E("[SelectContentTypePopup]StopTimer");
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= new EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>(exitPopupTimerTick);
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Expects the views built by RenderView. The timer and the "HidePopup" subscription are
        /// removed first, so no callback runs against disposed views.
        /// </summary>
        public void DestroyView(Tizen.TV.Service.SAF.ViewInfo viewInfo = null)
        {
            MyContents.Common.Logger.E("SelectContentTypePopup DestroyView");

            stopTimer();
            EventMediator.Remove("HidePopup", onHidePopup);

            // The scroll bar is detached from the list before it is disposed.
            typeListView.RemoveScrollBar(scrollVS);
            scrollVS.Dispose();
            scrollVS = null;

            typelistbgView.Remove(typeListView);

            // Errors while removing the shadow, frame or property map are logged and teardown
            // continues. The frame's image is cleared before the frame and its property map are
            // disposed.
            try
            {
                if (shadow != null)
                {
                    bgView.Remove(shadow);
                    shadow.Dispose();
                    shadow = null;
                }
                if (firstLayerBg != null)
                {
                    bgView.Remove(firstLayerBg);
                    firstLayerBg.Image = null;
                    firstLayerBg.Dispose();
                    firstLayerBg = null;
                }
                if(firstLayerMap != null)
                {
                    firstLayerMap.Dispose();
                    firstLayerMap = null;
                }
            }
            catch (Exception e)
            {
                Logger.E("[SelectContentTypePopup] DestroyView dispose firstLayerMap error: " + e.Message);
            }

            if (cancelBtn != null)
            {
                cancelBtn.Dispose();
                cancelBtn = null;
            }

            if (description != null)
            {
                description.Dispose();
                description = null;
            }

            if (title != null)
            {
                title.Dispose();
                title = null;
            }

            // The key handler is unhooked before the list is disposed.
            typeListView.KeyEvent -= onListKeyPressed;
            typeListView.Dispose();
            typeListView = null;

            bgView.Remove(typelistbgView);
            typelistbgView.Dispose();
            typelistbgView = null;

            // Each container is removed from its parent before being hidden and disposed,
            // innermost first: the panel, then the dim layer.
            dimBgView.Remove(bgView);
            bgView.Hide();
            bgView.Dispose();
            parentView.Remove(dimBgView);
            dimBgView.Hide();
            dimBgView.Dispose();
        }

        /// <summary>
        /// Hides only the white panel; the dim layer stays visible.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            MyContents.Common.Logger.E("SelectContentTypePopup HideView");
            bgView.Hide();
        }

        /// <summary>
        /// Pause, resume and show only log; no state changes.
        /// </summary>
        public void PauseView(ViewInfo viewInfo = null)
        {
            MyContents.Common.Logger.E("SelectContentTypePopup PauseView");
        }

        public void ResumeView(ViewInfo viewInfo = null)
        {
            MyContents.Common.Logger.E("SelectContentTypePopup ResumeView");
        }

        public void ShowView(ViewInfo viewInfo = null)
        {
            MyContents.Common.Logger.E("SelectContentTypePopup ShowView");
        }

    }
}
