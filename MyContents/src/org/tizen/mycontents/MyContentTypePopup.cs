/*
 * A modal popup dims the screen and asks the user to pick one content type from a list: videos,
 * photos, music and, on some devices, recordings. When the user presses Return, it closes itself
 * through the Router, opens the matching content view, and then opens EditModeView on top, passing
 * along the operation type it was given. The constructor fills contentTypeISID, and RenderView
 * builds the views in a fixed order: background, title and description, cancel button, then the
 * list. A one-minute timer closes the popup with Router Back when it fires; each list focus change
 * restarts it. SelectListBridge turns the same list of strings into list item views, and
 * DestroyView detaches and disposes everything in reverse order.
 */
using System;
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.NUI.Style;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
namespace org.tizen.mycontents
{
    /// <summary>
    /// Implements the IBaseView lifecycle used by the Router. RenderView builds the popup and
    /// DestroyView tears it down. HideView only hides bgView, and PauseView, ResumeView and
    /// ShowView only log.
    /// </summary>
    public class SelectContentTypePopup : IBaseView
    {
        /// <summary>
        /// 背景View
        /// background view
        /// </summary>
        private View parentView;
        /// <summary>
        /// Container for the type list, created in createBg; createList adds the list into it, so
        /// createBg must run first.
        /// </summary>
        private View typelistbgView;
        /// <summary>
        /// White panel that is a child of dimBgView. It is created only while null, and it receives
        /// the Back key.
        /// </summary>
        private Tizen.NUI.BaseComponents.View bgView = null;
        /// <summary>
        /// Full-screen 1920x1080 translucent overlay added to the parent view's popup layer;
        /// everything else in the popup sits inside it.
        /// </summary>
        private Tizen.NUI.BaseComponents.View dimBgView = null;
        /// <summary>
        /// 标题
        /// Title
        /// </summary>
        private String titleTxt;

        /// <summary>
        /// 提示
        /// Description
        /// </summary>
        private String descriptionTxt;

        /// <summary>
        /// 标记当前Popup是否为第一次显现
        /// </summary>
        private Boolean firstEnter = true;

        /// <summary>
        /// 内容类型列表和取消按钮
        /// </summary>
        private ListView typeListView;
        private SAFButton cancelBtn;
        /// <summary>
        /// 当前列表焦点的位置
        /// </summary>
        private int focusIndex;
        /// <summary>
        /// Taken from navigateViewInfo.Parameter in RenderView and forwarded unchanged to
        /// EditModeView when a type is chosen.
        /// </summary>
        private string operationType;

        /// <summary>
        /// RGBA text color for the title and description. It stays all zeros unless RenderView
        /// receives a viewInfo and sets it from the high-contrast setting.
        /// </summary>
        private float[] color = new float[4];

        /// <summary>
        /// Display strings in list order. A list item's index is its index here, and focusIndex + 1
        /// is sent with FilterChange; for example, Photos at index 1 sends 2.
        /// </summary>
        private List<Object> contentTypeISID = new List<Object>();

        private ScrollBar scrollVS;
        /// <summary>
        /// Picks the entries by DeviceType. Values 1, 2 and 3 get videos, photos and music, plus
        /// the recorded entry when recording is supported. Value 4 gets the first three, and value
        /// 7 gets videos and photos. Any other value leaves the list empty.
        /// </summary>
        public SelectContentTypePopup()
        {
            Logger.E("[SelectContentTypePopup!]");
            // Read once at construction; both strings are also spoken in the first TTS
            // announcement in onListEvent.
            titleTxt = TextResources.TextResources.Resources.COM_BDP_SID_TOOL_CDDA_PLAY_SELECTED_TEXT;
            descriptionTxt = TextResources.TextResources.Resources.TV_SID_PLAY_ONE_TYPE_PLAY_SELECTED_OPTION_PLAY;
            if ((LaunchParamters.GetInstance().DeviceType == 1 || LaunchParamters.GetInstance().DeviceType == 2) || LaunchParamters.GetInstance().DeviceType == 3)
            {
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_VIDEOS);
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_PHOTOS);
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_TV_SID_MUSIC);
                if (Utility.GetInstance().GetRecordSupportFlag())
                {
                    contentTypeISID.Add(TextResources.TextResources.Resources.COM_RECORDED_KR_CONTENT);
                }
            }
            else if (LaunchParamters.GetInstance().DeviceType == 4)
            {
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_VIDEOS);
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_PHOTOS);
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_TV_SID_MUSIC);
            }
            else if (LaunchParamters.GetInstance().DeviceType == 7)
            {
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_VIDEOS);
                contentTypeISID.Add(TextResources.TextResources.Resources.COM_SID_PHOTOS);
            }
        }

        private int mycontentWidth = Window.Instance.Size.Width;
        private int mycontentHeight = Window.Instance.Size.Height;
        /// <summary>
        ///  IBaseView接口的公共方法
        /// Public method for the IBaseView Interface
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("SelectContentTypePopup RenderView");
            Logger.E("[RenderView SendToUsbPopup!]");
            // Subscribes to HidePopup so other code can close the popup; DestroyView removes this
            // same handler.
            EventMediator.On("HidePopup", onHidePopup);
            // With a null viewInfo nothing is built, but the timer at the end still starts, so
            // Router Back is called one minute later.
            if (viewInfo != null)
            {
                // The cast requires the navigating parent to be a MainView; the popup is placed on
                // its popup background layer.
                MainView mainView = (MainView)viewInfo.navigateViewInfo.ParentView;
                parentView = mainView.GetPopupBgView();
                operationType = (string)viewInfo.navigateViewInfo.Parameter;
                // High contrast uses "#ffffff" at 255 for the text; otherwise "#262626" at 230.
                if (Utility.GetInstance().Ishightcontrast)
                {
                    color = Utility.GetInstance().GetColor("#ffffff", 255);
                }
                else
                {
                    color = Utility.GetInstance().GetColor("#262626", 230);
                }

                // The order matters. createBg creates bgView and typelistbgView, which the next
                // three calls add into, and createBt must come before createList because
                // setFocusRule links cancelBtn with the list.
                this.createBg();
                this.createGuide();
                this.createBt();
                this.createList(contentTypeISID);
            }
            else
            {

                Logger.E("viewInfo is null");
            }
            this.startTimer();
        }

        Timer timer;
        /// <summary>
        /// Stops any running timer before creating a new one, so repeated calls reset the 60000 ms
        /// countdown instead of stacking timers.
        /// </summary>
        private void startTimer(uint millisecond = 60000)
        {
            this.stopTimer();
            Logger.E("[InforWindow]Start new timer");
            this.timer = new Timer(millisecond);
            this.timer.Tick += this.exitPopupTimerTick;
            this.timer.Start();
        }
        /// <summary>
        /// Disposes and clears the timer before calling Back, so DestroyView's stopTimer finds it
        /// already null. Returning false makes the timer stop after this tick.
        /// </summary>
        private bool exitPopupTimerTick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[SelectContentTypePopup] exitPopupTimer_Tick");
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer.Tick -= this.exitPopupTimerTick;
                this.timer.Dispose();
                this.timer = null;
                Logger.E("[SelectContentTypePopup] stop timer");
            }
            Router.GetInstance().Back();
            return false;
        }

        /// <summary>
        /// The dim overlay and the white panel are built only while null, but the shadow image and
        /// typelistbgView are created again on every call.
        /// </summary>
        public void createBg()
        {
            Logger.E("[SelectContentTypePopup]  CreateBG ");
            if (dimBgView == null)
            {
                dimBgView = new View();
                dimBgView.Size2D = new Size2D(1920, 1080);
                dimBgView.Position = new Position(0.0f, 0.0f, 0.0f);
                dimBgView.ParentOrigin = ParentOrigin.TopLeft;
                dimBgView.PivotPoint = PivotPoint.TopLeft;
                // Dark tint at alpha 0.4, drawn over whatever is behind the popup.
                dimBgView.BackgroundColor = new Color(0.0f, 0.1f, 0.1f, 0.4f);
                parentView.Add(dimBgView);
                dimBgView.RaiseToTop();
            }
            if (bgView == null)
            {
                bgView = new View();
                bgView.Size2D = new Size2D(OSDDefines.BgViewSizeX, 676);
                bgView.Position = new Position(OSDDefines.BgViewPosX, 201.99995f, 0.0f);
                bgView.ParentOrigin = ParentOrigin.TopLeft;
                bgView.PivotPoint = PivotPoint.TopLeft;
                bgView.BackgroundColor = Color.White;
                dimBgView.Add(bgView);
                bgView.RaiseToTop();
                bgView.KeyEvent += onBgViewKeyEvent;
            }

            // Shadow at y 100 inside the panel. In high contrast its opacity is set to 0 and a
            // 9-patch frame is drawn instead.
            var shdImg = new ImageView();
            shdImg.Size2D = new Size2D(1278, 676);
            shdImg.Position = new Position(0, 100, 0);
            shdImg.ParentOrigin = ParentOrigin.TopLeft;
            shdImg.PivotPoint = PivotPoint.TopLeft;
            shdImg.PositionUsesPivotPoint = false;
            shdImg.Opacity = 1;
            shdImg.ResourceUrl = ResourceController.GetBrowserImagePath() + "bg/c_listbasic_list_shadow_top.png";
            bgView.Add(shdImg);

            if (Utility.GetInstance().Ishightcontrast)
            {
                var contentbg = new ImageView();
                // The frame is 24 px larger than 1278x676 on every side. When not reversed it sits
                // at (-24, -24). When reversed, x = BgViewSizeX + 24 - 1326, so its right edge
                // lands at BgViewSizeX + 24.
                contentbg.Size2D = new Size2D(1278 + 48, 676 + 48);
                if (Global.GetInstance().IsReversed)
                {
                    contentbg.Position = new Position(OSDDefines.BgViewSizeX + 24 - 1278 - 48, -24, 0);
                }
                else
                {
                    contentbg.Position = new Position(-24, -24, 0);
                }
                PropertyMap visualMap = new PropertyMap();
                visualMap.Add(Tizen.NUI.Visual.Property.Type, new PropertyValue((int)Tizen.NUI.Visual.Type.NPatch));
                string imageUrl = ResourceController.GetBrowserImagePath() + "bg/c_popup_title_highcontrast_bg_9patch.png";
                visualMap.Add(NpatchImageVisualProperty.URL, new PropertyValue(imageUrl));
                contentbg.Image = visualMap;
                shdImg.Opacity = 0;
                contentbg.Opacity = 1;
                bgView.Add(contentbg);
            }
            typelistbgView = new View();
            typelistbgView.Size2D = new Size2D(750, 400);
            // Mirrored layouts place an item at BgViewSizeX - width - margin. Here that is
            // BgViewSizeX - 750 - 20, the mirror of x = 20.
            if (Global.GetInstance().IsReversed)
            {
                typelistbgView.Position = new Position(OSDDefines.BgViewSizeX - 750 - 20, 220f, 0.0f);
            }
            else
            {
                typelistbgView.Position = new Position(20, 220f, 0.0f);
            }
            typelistbgView.ParentOrigin = ParentOrigin.TopLeft;
            typelistbgView.PivotPoint = ParentOrigin.TopLeft;
            typelistbgView.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.05f);
            bgView.Add(typelistbgView);
        }

        /// <summary>
        /// Handles only the Back key on key down: it closes the popup and marks the event handled.
        /// All other keys are left unhandled.
        /// </summary>
        bool onBgViewKeyEvent(object sender, View.KeyEventArgs e)
        {
            bool eventDone = false;
            Logger.E("SendToUsbPopup onBgViewKeyEvent  key state:" + e.Key.State);
            Logger.E("SendToUsbPopup onBgViewKeyEvent  key name:" + e.Key.KeyPressedName);

            if (e.Key.State == Tizen.NUI.Key.StateType.Down)
            {
                if ("XF86Back" == e.Key.KeyPressedName)
                {
                    Router.GetInstance().Back();
                    eventDone = true;
                }
            }
            return eventDone;
        }

        /// <summary>
        /// 创建Popup上的Title信息
        /// </summary>
        public void createGuide()
        {
            Logger.E("[ SelectContentTypePopup createGuide!]");

            SAFTextLabel title = new SAFTextLabel();
            title.PositionUsesPivotPoint = true;
            title.ParentOrigin = ParentOrigin.TopLeft;
            title.PivotPoint = PivotPoint.TopLeft;
            title.Position = new Position(0.0f, 10.0f, 0f);
            // The title spans the full 1278 px width and is centered, so it needs no mirrored
            // position.
            title.Size2D = new Size2D(1278, 79);
            title.MultiLine = false;
            title.Text = titleTxt;
            title.PointSize = 46.0f;
            title.FontFamily = "QuavilorOneUI_400 46px";
            title.TextColor = new Color(color[0], color[1], color[2], color[3]);
            title.VerticalAlignment = VerticalAlignment.Center;
            title.HorizontalAlignment = HorizontalAlignment.Center;
            bgView.Add(title);

            SAFTextLabel message = new SAFTextLabel();
            message.ParentOrigin = ParentOrigin.TopLeft;
            message.PivotPoint = PivotPoint.TopLeft;
            // Both branches use Begin alignment; only the position is mirrored. x = BgViewSizeX -
            // 36 - 1206 keeps a 36 px margin on the right, the mirror of x = 36.
            if (Global.GetInstance().IsReversed)
            {
                message.Position = new Position(OSDDefines.BgViewSizeX - 36 - 1206, 80.0f, 0.0f);
                message.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                message.Position = new Position(36, 80.0f, 0.0f);
                message.HorizontalAlignment = HorizontalAlignment.Begin;
            }

            message.Size2D = new Size2D(1206, 154);
            message.MultiLine = false;
            message.Text = descriptionTxt;
            message.PointSize = 30.0f;
            message.MultiLine = true;
            message.FontFamily = "QuavilorOneUI_400 30px";
            message.TextColor = new Color(color[0], color[1], color[2], color[3]);
            message.VerticalAlignment = VerticalAlignment.Center;
            bgView.Add(message);
        }

        /// <summary>
        /// 创建取消按钮
        /// </summary>
        public void createBt()
        {
            // onButtonClicked compares against the Name "SelectContentCancel", so the two must
            // stay the same.
            cancelBtn = new SAFButton("C_ButtonBasic_WhiteText");
            cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            cancelBtn.PivotPoint = PivotPoint.Center;
            cancelBtn.PositionUsesPivotPoint = false;
            cancelBtn.Size2D = new Size2D(300, 80);
            cancelBtn.Name = "SelectContentCancel";
            cancelBtn.Focusable = true;
            if (Global.GetInstance().IsReversed)
            {
                // Mirror of x = 900 for a 300 px wide button: BgViewSizeX - 900 - 300.
                cancelBtn.Position = new Position(OSDDefines.BgViewSizeX - 900 - 300, 350.0f, 0.0f);
            }
            else
            {
                cancelBtn.Position = new Position(900, 350.0f, 0.0f);
            }
            DelegateCommand clickCmd = new DelegateCommand(onButtonClicked);
            cancelBtn.BindCommand(clickCmd);
            bgView.Add(cancelBtn);
        }

        /// <summary>
        /// 创建List
        /// </summary>
        public void createList(List<Object> dataList)
        {
            Logger.E("[SelectContentTypePopup]ListView start!!!!!!!!!!!!!");

            // The 750x400 list fills typelistbgView; with the 80 px item height from the bridge,
            // five rows fit.
            typeListView = new ListView("C_ListBasic_White");
            typeListView.Name = "ContentTypeListView";
            typeListView.Size2D = new Size2D(750, 400);
            typeListView.PivotPoint = PivotPoint.TopLeft;
            typeListView.ParentOrigin = ParentOrigin.TopLeft;

            typeListView.Position = new Position(0, 0, 0f);

            typelistbgView.Add(typeListView);

            Logger.E("[SelectContentTypePopup]ListView end!!!!!!!!!!!!!");
            typeListView.ListEvent += new EventHandler<ListView.ListEventArgs>(onListEvent);
            // The bridge gets the same list object as contentTypeISID, so item indexes in list
            // events line up with it.
            ListBridge listBridge = new SelectListBridge(dataList, 0);
            typeListView.SetBridge(listBridge);
            typeListView.Focusable = true;
            typeListView.EnlargeType = EnlargeType.None;
            typeListView.KeyEvent += new EventHandlerWithReturnType<object, View.KeyEventArgs, bool>(onListKeyPressed);

            // 2 px wide vertical bar with a 100 px thumb on the 400 px track, anchored to the
            // list's top-right corner.
            scrollVS = new Tizen.TV.NUI.ScrollBar("C_ScrollBar_BlackV");
            scrollVS.Size2D = new Size2D(2, 400);
            scrollVS.ThumbSize = new Size(2, 100, 0);
            scrollVS.ParentOrigin = ParentOrigin.TopRight;
            scrollVS.PivotPoint = PivotPoint.TopRight;
            scrollVS.PositionUsesPivotPoint = true;
            typeListView.AttachScrollBar(scrollVS);
            // The list gets initial focus. setFocusRule then links it with the cancel button,
            // which createBt must already have created.
            SAFFocusMgr.GetInstance().SetFocus(typeListView);
            this.setFocusRule();
        }
        /// <summary>
        /// On FocusChanged, e.param[1] is the new item index, used to pick the text to speak. The
        /// first time only, it prefixes the title, description, count and items word, for example
        /// "title,description,3,items,Videos". Each focus change also restarts the timeout.
        /// </summary>
        private void onListEvent(object o, ListView.ListEventArgs e)
        {
            Logger.E("[SelectContentTypePopup] OnListEvent");
            ListView.ListEventType eventType = e.EventType;

            switch (eventType)
            {
                case ListView.ListEventType.FocusChanged:

                    Logger.E("focus changed from item " + e.param[0] + " to item " + e.param[1]);
                    string contentisid = contentTypeISID[e.param[1]].ToString();

                    if (firstEnter)
                    {
                        contentisid = titleTxt + "," + descriptionTxt + "," + contentTypeISID.Count.ToString() + "," + TextResources.TextResources.Resources.COM_TV_SID_ITEMS + "," + contentisid;
                        firstEnter = false;
                    }
                    Logger.E("[SelectContentTypePopup]OnListEvent voiceText:  " + contentisid);
                    this.startTimer();
                    Tts.Play(contentisid);

                    break;
            }
        }

        /// <summary>
        /// Not reversed: Right from the list goes to Cancel, and Left from Cancel goes back.
        /// Reversed swaps the directions to match the mirrored button position.
        /// </summary>
        private void setFocusRule()
        {
            if (Global.GetInstance().IsReversed)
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
        /// Reacts only to a Button named "SelectContentCancel", which closes the popup; other
        /// senders are logged or ignored.
        /// </summary>
        private void onButtonClicked(object sender, CommandEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                Logger.E("[SelectContentTypePopup] OnButtonClicked, button is null, return");
                return;
            }
            Logger.E("[SelectContentTypePopup] OnButtonClicked, button.Name =" + btn.Name);
            if (btn.Name.Equals("SelectContentCancel"))
            {
                Router.GetInstance().Back();
            }
        }

        /// <summary>
        /// List的按键事件
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        /// <returns>是否继续传递该按键事件</returns>
        private bool onListKeyPressed(object source, View.KeyEventArgs e)
        {
            // On each key down, reads the focused index and its text. An empty or non-string entry
            // returns false, leaving the key unhandled.
            bool eventDone = false;
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("onListKeyPressed keyEventHandler:" + e.Key.KeyPressedName + ", KeyCode:" + e.Key.KeyCode);
                focusIndex = typeListView.FocusItemIndex;
                string itemText = contentTypeISID[focusIndex] as string;
                if (String.IsNullOrEmpty(itemText))
                {
                    Logger.E("[SelectContentTypePopup] onListKeyPressed itemText is null, return");
                    return eventDone;
                }

                if (e.Key.KeyPressedName.Equals("Return"))
                {
                    // The filter value is the 1-based position. With the full list that is Videos
                    // 1, Photos 2, Music 3 and recorded 4.
                    EventMediator.Trigger("FilterChange", focusIndex + 1);
                    String nextView;
                    // Any text other than videos, photos or music, which can only be the recorded
                    // entry here, opens RecordContentView.
                    if (itemText.Equals(TextResources.TextResources.Resources.COM_SID_VIDEOS))
                    {
                        nextView = "VideoContentView";

                    }
                    else if (itemText.Equals(TextResources.TextResources.Resources.COM_SID_PHOTOS))
                    {
                        nextView = "PhotoContentView";
                    }
                    else if (itemText.Equals(TextResources.TextResources.Resources.COM_TV_SID_MUSIC))
                    {
                        nextView = "MusicContentView";
                    }
                    else
                    {
                        nextView = "RecordContentView";
                    }
                    // Hides the main view's footer and folder path before the content views are
                    // opened.
                    Global.GetInstance().MainViewInstance.GetFootView().HideView(null);
                    Global.GetInstance().MainViewInstance.GetFolderPathView().HideView();
                    // First target: the chosen content view. It replaces the history entry, is
                    // destroyed when left, and focuses "Options".
                    ViewInfo viewInfotemp = new ViewInfo();
                    viewInfotemp.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewInfotemp.navigateViewInfo.IsReplaceHistory = true;
                    viewInfotemp.navigateViewInfo.ViewType = ViewType.FixedView;
                    viewInfotemp.navigateViewInfo.IsDestroyView = true;

                    // The popup is closed with Back before the two navigations. The content view
                    // is opened first, then EditModeView on top without replacing history,
                    // focusing "ContentGridList" and carrying operationType.
                    Router.GetInstance().Back();
                    viewInfotemp.currentViewInfo.focusWidgetID = "Options";
                    Router.GetInstance().Navigate(nextView, viewInfotemp, null, null);
                    ViewInfo viewInfotemp2 = new ViewInfo();
                    viewInfotemp2.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    viewInfotemp2.navigateViewInfo.IsReplaceHistory = false;
                    viewInfotemp2.navigateViewInfo.ViewType = ViewType.FixedView;
                    viewInfotemp2.navigateViewInfo.IsDestroyView = true;
                    viewInfotemp2.currentViewInfo.focusWidgetID = "ContentGridList";
                    viewInfotemp2.navigateViewInfo.Parameter = operationType;

                    Router.GetInstance().Navigate("EditModeView", viewInfotemp2, null, null);
                    eventDone = true;

                }
                else if (e.Key.KeyPressedName.Equals("Up"))
                {
                    // Up and Down move the list selection directly and consume the key.
                    typeListView.Move("Up");
                    eventDone = true;
                }
                else if (e.Key.KeyPressedName.Equals("Down"))
                {

                    typeListView.Move("Down");
                    eventDone = true;
                }
                else if (e.Key.KeyPressedName.Equals("Left"))
                {
                    Logger.E("[SelectContentTypePopup]left key pressed");
                    // Left and Right return false so the key stays unconsumed and other handling,
                    // such as the focus rules, can act. Right also speaks the cancel button's
                    // label.
                    eventDone = false;
                }
                else if (e.Key.KeyPressedName.Equals("Right"))
                {
                    Logger.E("[SelectContentTypePopup]Right key pressed");
                    string content = TextResources.TextResources.Resources.COM_SID_CANCEL + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                    Tts.Play(content);
                    eventDone = false;
                }
                else if (e.Key.KeyPressedName.Equals("XF86Back"))
                {
                    Logger.E("OnListKeyPressed exit SelectContentTypePopup");

                    // Back key on the list closes the popup the same way the panel's key handler
                    // does.
                    Router.GetInstance().Back();
                    eventDone = true;
                }
            }
            return eventDone;
        }

        /// <summary>
        /// 响应HidePopup事件
        /// </summary>
        /// <param name="o"></param>
        private void onHidePopup(object o)
        {
            Logger.E("[SelectContentTypePopup]onHidePopup");
            if (bgView != null)
            {
                Router.GetInstance().Back();

                Logger.End("[SelectContentTypePopup]hide popup");
            }
        }
        /// <summary>
        /// 停止Popup定时器
        /// </summary>
        private void stopTimer()
        {
            Logger.E("[SelectContentTypePopup]StopTimer");
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer.Tick -= this.exitPopupTimerTick;
                this.timer.Dispose();
                this.timer = null;
            }

        }

        /// <summary>
        /// IBaseView中定义的DestroyView方法
        /// </summary>
        /// <param name="viewInfo">当前View的参数</param>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("SelectContentTypePopup DestroyView");
            this.stopTimer();
            EventMediator.Remove("HidePopup", onHidePopup);
            typeListView.RemoveScrollBar(scrollVS);
            scrollVS.Dispose();
            scrollVS = null;
            typelistbgView.Remove(typeListView);
            typeListView.KeyEvent -= new EventHandlerWithReturnType<object, View.KeyEventArgs, bool>(onListKeyPressed);
            typeListView.Dispose();
            typeListView = null;
            bgView.Remove(typelistbgView);
            typelistbgView.Dispose();
            typelistbgView = null;
            dimBgView.Remove(bgView);
            bgView.Hide();
            bgView.Dispose();
            parentView.Remove(dimBgView);
            dimBgView.Hide();
            dimBgView.Dispose();
        }

        /// <summary>
        /// Hides only the white panel; the dim overlay stays visible.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("SelectContentTypePopup HideView");
            bgView.Hide();
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("SelectContentTypePopup PauseView");
        }

        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("SelectContentTypePopup ResumeView");

        }

        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("SelectContentTypePopup ShowView");

        }
    }


    /// <summary>
    /// Supplies one single-line TextItem per string, each 80 px tall. A focus change sets the
    /// item's StateFocused flag, and unloading detaches the item from its parent and disposes it.
    /// </summary>
    public class SelectListBridge : ListBridge
    {
        public SelectListBridge(List<object> objects, int index) : base(objects)
        {
        }
        public override View GetItemView(int index)
        {
            Logger.E("SelectContentTypePopup GetItemView ... " + index);
            // Data that is not a string gives a null MainText, because of the "as" cast.
            var data = GetData(index);
            var itemView = new TextItem("C_TextItem_WhiteSingleline01");
            itemView.PositionUsesPivotPoint = true;
            itemView.PivotPoint = PivotPoint.Center;
            itemView.StateListLineEnabled = true;
            itemView.Name = "ListItem" + index;
            itemView.MainText = data as string;
            // Gives the item the same text as its voice text, so it is read aloud as shown.
            ControlVoiceText.SetVoiceText(itemView, itemView.MainText);

            return itemView;
        }
        public override int GetItemHeight(int index)
        {
            int height = 80;
            return height;
        }
        public override void UpdateItem(int index, View view)
        {
            Logger.E("SelectContent list UpdateItem");
        }
        /// <summary>
        /// Marks the item focused or unfocused as the list reports; a view that is not a TextItem
        /// is logged and skipped.
        /// </summary>
        public override void FocusChange(int index, View view, bool flagFocused)
        {
            Logger.E("SelectContentTypePopup list FocusChange flagFocused :" + flagFocused.ToString());
            TextItem itemView = view as TextItem;
            if (itemView == null)
            {
                Logger.E("[SelectContentTypePopup]FocusChange itemView is null, return");
                return;
            }
            itemView.StateFocused = flagFocused;

        }

        /// <summary>
        /// Removes the view from its parent only if it has one, then disposes it when it is a
        /// TextItem.
        /// </summary>
        public override void UnloadItem(int index, View view)
        {
            Logger.E("SelectContent list UnloadItem");

            if (view.GetParent() != null)
            {
                Logger.E("Remove... ");
                view.GetParent().Remove(view);
            }
            TextItem myView = view as TextItem;
            myView?.Dispose();
        }
        /// <summary>
        /// Does the same cleanup as UnloadItem; viewType is not used.
        /// </summary>
        public override void UnloadItemByViewType(int viewType, View view)
        {
            Logger.E("SelectContent list UnloadItemByViewType");
            TextItem myView = view as TextItem;
            if (view.GetParent() != null)
            {
                Logger.E("Remove... ");
                view.GetParent().Remove(view);
            }
            myView?.Dispose();
        }
    }
}
