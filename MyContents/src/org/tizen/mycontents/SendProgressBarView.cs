/*
 * Shows a modal popup that tracks copying the items selected in a ContentViewModel to a USB drive,
 * and updates it from "SendEvent" messages delivered through EventMediator. The constructor
 * subscribes to send, high-contrast, power, device and process-termination events. RenderView then
 * builds a background, labels, one or two progress bars and a cancel button, choosing the layout
 * by how many items are selected, and starts speech plus a five-second timer that repeats a spoken
 * summary. Each send event updates the per-file figures and, for several items, the overall
 * figures; a finish or failure event turns the button into OK and starts a 60-second timer that
 * navigates back. Cancel, Back, device change or power off stop an unfinished send through the
 * view model before going back, and DestroyView releases the timers, the views and the
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.SAF;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Applications.MessagePort;

namespace org.tizen.mycontents
{
    /// <summary>
    /// Implements the IBaseView lifecycle. Only RenderView, DestroyView and Hide change anything;
    /// ShowView, HideView, ResumeView and PauseView only log.
    /// </summary>
    public class SendProgressBarView : Tizen.TV.Service.SAF.IBaseView
    {
        /// <summary>
        /// Taken from the Global singleton in RenderView and used only to obtain the popup
        /// background view.
        /// </summary>
        private MainView mainView = null;
        /// <summary>
        /// Container that bgView is added to in createBg and removed from in DestroyView.
        /// </summary>
        private View parentView = null; 
        /// <summary>
        /// Root of the popup: every label, progress bar and the button are its children, and it
        /// carries the Back-key handler.
        /// </summary>
        private View bgView = null;
        /// <summary>
        /// Navigation parameter passed to RenderView. It supplies the selection count and is told
        /// to stop the send, reset navigation and deselect items.
        /// </summary>
        private ContentViewModel contentViewModel = null;
        private SAFTextLabel title = null;
        private SAFTextLabel sendContent = null;
        /// <summary>
        /// Warning label that stays visible while sending and is hidden once a finish or failure
        /// event arrives.
        /// </summary>
        private SAFTextLabel notRemoveUsbLb = null;
        /// <summary>
        /// Current-file name label, present in both layouts.
        /// </summary>
        private TextLabel labelFileName = null;
        /// <summary>
        /// Current-file percent label, present in both layouts.
        /// </summary>
        private TextLabel labelFilePercent = null;
        /// <summary>
        /// Created only in the multi-item layout, so it stays null for a single item; every use of
        /// it is null-checked.
        /// </summary>
        private TextLabel totalCountLb = null;
        /// <summary>
        /// Created only in the multi-item layout; it is null for a single item.
        /// </summary>
        private TextLabel labelTotalPercent = null;

        /// <summary>
        /// Values copied from the most recent send event.
        /// </summary>
        private string fileName = "";
        private int totalCount = 0;
        private int doneCount = 0;
        /// <summary>
        /// Share handle from the latest event, passed to StopSend. It stays 0 until the first event
        /// arrives.
        /// </summary>
        private int sendAgent = 0;
        private string titleText;
        private string guidanceTxt1;
        private string guidanceTxt2;
        /// <summary>
        /// Set true only by an all-files-finished event. Cancel, Back, device change and power off
        /// call StopSend only while it is false. Failure events leave it false.
        /// </summary>
        private bool sentFinished = false;

        /// <summary>
        /// Shows the current file's percent in both layouts.
        /// </summary>
        private ProgressBar firtProgressBar = null;
        /// <summary>
        /// Shows overall done/total progress; created only when more than one item is selected.
        /// </summary>
        private ProgressBar secondprogressBar = null;
        private SAFButton cancelBtn =null;
        private DelegateCommand cancelCmd = null;
        /// <summary>
        /// Current file size and bytes done, parsed from the latest progress event; their ratio
        /// drives firtProgressBar.
        /// </summary>
        private long totalFileSize = 0;
        private long doneFileSize = 0;
        /// <summary>
        /// Milliseconds for the Tizen NUI Timer, so 60000 means the finished or failed popup closes
        /// itself after 60 seconds.
        /// </summary>
        private readonly uint sendViewtimerOut = 60000;
        /// <summary>
        /// Selection count captured in RenderView. It picks the layout and the update handler, and
        /// it is 0 until RenderView runs.
        /// </summary>
        private int itemCount = 0;
        /// <summary>
        /// Type of the latest send event. fiveSecondsTimerTick reads it to decide what to speak.
        /// </summary>
        private int eventType = 0;

        /// <summary>
        /// High-contrast nine-patch backdrop and the normal-mode shadow. The two are switched with
        /// opposite opacities, so only one shows at a time.
        /// </summary>
        private ImageView firstLayerBg = null;
        private ImageView shadow = null;
        /// <summary>
        /// One-shot auto-close timer, created on the first finish or failure event.
        /// </summary>
        private Timer sendViewtimer = null;
        /// <summary>
        /// Repeating 5000 ms timer that re-reads the popup aloud.
        /// </summary>
        private Timer fiveSecondsTimer = null;
        /// <summary>
        /// Makes the initial speech in RenderView play only once per instance.
        /// </summary>
        private bool firstEnter = true;
        /// <summary>
        /// RGBA values from GetColor. color is used for the heading texts; colorFileName uses alpha
        /// 230 of 255 and is used for the progress labels.
        /// </summary>
        private float[] color = new float[4];
        private float[] colorFileName = new float[4];
        private string voiceText = null;
        /// <summary>
        /// Set by onProcessTerminate so that DestroyView skips the device-list refresh.
        /// </summary>
        private bool termianteProcess = false;
        /// <summary>
        /// Subscribes at construction, before RenderView has built any widget, so the handlers must
        /// tolerate missing widgets. DestroyView removes the same five subscriptions. The three
        /// guidance strings are read once here.
        /// </summary>
        public SendProgressBarView()
        {
            Logger.E("[SendProgressBarView!] new ");
            EventMediator.On("EventTypeHighcontrastChange", onHighcontrastChange);
            EventMediator.On("OnPowerChange", onPowerOff);
            EventMediator.On("OnDeviceChange", onDeviceChage);
            EventMediator.On("OnProcessTerminated", onProcessTerminate);
            EventMediator.On("SendEvent", onUpdateProgressBarInfo);
            titleText = TextResources.TextResources.Resources.TV_SID_SEND_TO_USB_DRIVE;
            guidanceTxt1 = TextResources.TextResources.Resources.COM_TV_SENDING_DOT;
            guidanceTxt2 = TextResources.TextResources.Resources.TV_SID_TOGETER_NOT_REMOVE_STORAGE_WHILE_USE;
        }

        /// <summary>
        /// Builds the whole popup. parentView is fetched before the null checks, so an early return
        /// leaves parentView set but creates no widgets and starts no timers.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[SendProgressBarView]RenderView");
            mainView = Global.GetInstance().MainViewInstance;
            parentView = mainView.GetPopupBgView();
            if(viewInfo == null)
            {
                Logger.E("[SendProgressBarView] viewInfo is null");
                return;
            }
            contentViewModel = viewInfo.navigateViewInfo.Parameter as ContentViewModel;
            
            if(contentViewModel == null)
            {
                Logger.E("[SendProgressBarView]RenderView contentViewModel is null, return");
                return;
            }

            // Colours must be chosen before the create methods run, because every label copies
            // these arrays when it is built.
            if(Utility.GetInstance().Ishightcontrast){
                color = Utility.GetInstance().GetColor("#ffffff", 255);
                colorFileName = Utility.GetInstance().GetColor("#ffffff", 230);
            }else{
                color = Utility.GetInstance().GetColor("#262626", 255);
                colorFileName = Utility.GetInstance().GetColor("#262626", 230);
            }
            // createBg must run first because it creates bgView, which the progress bars and the
            // button are added to. With 3 items: height 558, two bars, button at y 430. With 1 (or
            // 0) item: height 478, one bar, button at y 370.
            itemCount = contentViewModel.GetSelectCount();
            createBg(itemCount > 1);
            if(itemCount > 1){
                createTwoProgressBarPopup();
            }else{
                createSingleProgressBarPopup();
            }
            createButton(itemCount > 1);
            // The spoken text is assembled from label texts, so it must come after the widgets
            // exist. At this point cancelBtn still reads Cancel.
            if(firstEnter){
                firstEnter = false;
                voiceText = title.Text + ", "
                                + sendContent.Text + ", "
                                + notRemoveUsbLb.Text + ", "
                                + TextResources.TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", "
                                + cancelBtn.Text + ", "
                                + TextResources.TextResources.Resources.TV_SID_BUTTON;
                Logger.I("[SendProgressBarView] RenderView voiceText: "+ voiceText);
                Tts.Play(voiceText);
            }
            // Created only once. Returning true from its tick keeps the NUI timer repeating, until
            // the all-finished branch in the tick handler or stopTimer disposes it.
            if(fiveSecondsTimer == null)
            {
                fiveSecondsTimer = new Timer(5000);
                fiveSecondsTimer.Tick += (EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>)fiveSecondsTimerTick;
                fiveSecondsTimer.Start();
            }
        }
        /// <summary>
        /// Recomputes both colour arrays and reapplies them to whichever widgets exist; each widget
        /// is null-checked because the event can arrive before RenderView or with the single-item
        /// layout.
        /// </summary>
        public void onHighcontrastChange(object o)
        {
            Logger.E("[SendProgressBarView]onHighcontrastChange");
            if(Utility.GetInstance().Ishightcontrast){
                color = Utility.GetInstance().GetColor("#ffffff", 255);
                colorFileName = Utility.GetInstance().GetColor("#ffffff", 230);
                // In high contrast the nine-patch image is (re)loaded, the backdrop is shown and
                // the shadow hidden. The normal branch below only swaps opacities and keeps the
                // loaded image.
                if(firstLayerBg != null && shadow != null){
                    Logger.E("[SendToUsbPopup!] onHighcontrastChange set firstLayerBg");
                    PropertyMap map = new PropertyMap();
                    map.Add( Visual.Property.Type, new PropertyValue((int)Visual.Type.NPatch) );
                    string imagepath = ResourceController.GetBrowserImagePath()+ "bg/c_popup_title_highcontrast_bg_9patch.png";
                    map.Add( NpatchImageVisualProperty.URL, new PropertyValue(imagepath));
                    firstLayerBg.Image =  map;
                    firstLayerBg.Opacity = 1.0f;
                    shadow.Opacity = 0.0f;
                }
                if(title != null){
                    title.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if(sendContent != null){
                    sendContent.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }

                if(notRemoveUsbLb != null){
                    notRemoveUsbLb.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }

                // In high contrast labelFilePercent takes color (full alpha), while at creation
                // and in normal mode it takes colorFileName.
                if(labelFilePercent != null){
                    labelFilePercent.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }

                if(labelFileName != null){
                    labelFileName.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }

                if(totalCountLb != null){
                    totalCountLb.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }

                if(labelTotalPercent != null){
                    labelTotalPercent.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }

            }else{
                color = Utility.GetInstance().GetColor("#262626", 255);
                colorFileName = Utility.GetInstance().GetColor("#262626", 230);
                if(firstLayerBg != null && shadow != null)
                {
                    Logger.E("[SendToUsbPopup!] firstLayerBg false");
                    firstLayerBg.Opacity = 0.0f;
                    shadow.Opacity = 1.0f;
                }
                if(title != null){
                    title.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if(sendContent != null){
                    sendContent.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }

                if(notRemoveUsbLb != null){
                    notRemoveUsbLb.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }

                if(labelFilePercent != null){
                    labelFilePercent.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }

                if(labelFileName != null){
                    labelFileName.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }

                if(totalCountLb != null){
                    totalCountLb.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }

                if(labelTotalPercent != null){
                    labelTotalPercent.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }
            }

        }

        /// <summary>
        /// Builds the white panel and its fixed children. Height is 558 for several items and 478
        /// for one, and the panel is centred vertically on a 1080-high screen: (1080 - 558) / 2 =
        /// 261, or (1080 - 478) / 2 = 301.
        /// </summary>
        private void createBg(bool multiple)
        {
            Logger.E("[SendProgressBarView]  createBg");
            bgView  = new View();
            int height = multiple? 558: 478;
            bgView.Size2D = new Size2D(OSDDefines.SendBgSizeX, height);
            bgView.Position = new Position(501, (1080 - height)/2f, 0.0f);
            bgView.ParentOrigin = ParentOrigin.TopLeft;
            bgView.PivotPoint = ParentOrigin.TopLeft;
            bgView.BackgroundColor = Color.White;
            bgView.RaiseToTop();
            parentView.Add(bgView);

            // The shadow starts 80 down, just below the 79-high title area.
            shadow = new ImageView();
            shadow.Size2D = new Size2D(OSDDefines.SendBgSizeX, height);
            shadow.Position = new Position(0,80,0);
            shadow.ParentOrigin = ParentOrigin.TopLeft;
            shadow.PivotPoint = PivotPoint.TopLeft;
            shadow.PositionUsesPivotPoint = false;
            shadow.ResourceUrl = ResourceController.GetBrowserImagePath()+ "bg/c_listbasic_list_shadow_top.png";
            bgView.Add(shadow);

            // The backdrop is 966 wide and height + 48 tall at (-24, -24), so it extends 24 pixels
            // past each edge of the panel. It starts invisible and is shown only in high contrast.
            firstLayerBg = new ImageView();
            firstLayerBg.Size2D = new Size2D(966, height + 48);
            firstLayerBg.Position = new Position(-24, -24, 0);
            firstLayerBg.Opacity = 0.0f;
            bgView.Add(firstLayerBg);
            if(Utility.GetInstance().Ishightcontrast){
                PropertyMap map = new PropertyMap();
                map.Add( Visual.Property.Type, new PropertyValue((int)Visual.Type.NPatch) );
                string imagepath = ResourceController.GetBrowserImagePath()+ "bg/c_popup_title_highcontrast_bg_9patch.png";
                map.Add( NpatchImageVisualProperty.URL, new PropertyValue(imagepath));
                firstLayerBg.Image =  map;
                shadow.Opacity = 0.0f;
                firstLayerBg.Opacity = 1.0f;
            }
            // Back-key handling hangs on the panel itself; the handler consumes only a Back
            // key-down.
            bgView.KeyEvent += (EventHandlerWithReturnType<object, View.KeyEventArgs, bool>)onKeyPressedEvent;

            title = new SAFTextLabel();
            title.PositionUsesPivotPoint = true;
            title.ParentOrigin = ParentOrigin.TopLeft;
            title.PivotPoint = PivotPoint.TopLeft;
            title.Position = new Position(0,0,0);
            title.Size2D = new Size2D(918, 79);
            title.MultiLine = false;
            title.Text = titleText;
            title.PointSize = 46f;
            title.FontFamily = "QuavilorOneUI_400 46px";
            title.TextColor = new Color(color[0], color[1], color[2], color[3]);
            title.VerticalAlignment = VerticalAlignment.Center;
            title.HorizontalAlignment = HorizontalAlignment.Center;
            bgView.Add(title);

            sendContent = new SAFTextLabel();
            sendContent.PositionUsesPivotPoint = true;
            sendContent.ParentOrigin = ParentOrigin.TopLeft;
            sendContent.PivotPoint = PivotPoint.TopLeft;
            // sendContent and notRemoveUsbLb sit at about 100 and 168; the event handlers later
            // move sendContent down 30 when they hide notRemoveUsbLb.
            sendContent.Position = new Position(0,99.99992f,0);
            sendContent.Size2D = new Size2D(OSDDefines.SendBgSizeX, 80);
            sendContent.MultiLine = false;
            sendContent.Text = guidanceTxt1;
            sendContent.PointSize = 30f;
            sendContent.FontFamily = "QuavilorOneUI_400 30px";
            sendContent.TextColor = new Color(color[0], color[1], color[2], color[3]);
            sendContent.VerticalAlignment = VerticalAlignment.Center;
            sendContent.HorizontalAlignment = HorizontalAlignment.Center;
            bgView.Add(sendContent);

            notRemoveUsbLb = new SAFTextLabel();
            notRemoveUsbLb.PositionUsesPivotPoint = true;
            notRemoveUsbLb.ParentOrigin = ParentOrigin.TopLeft;
            notRemoveUsbLb.PivotPoint = PivotPoint.TopLeft;
            notRemoveUsbLb.Position = new Position(0,167.99992f,0);
            notRemoveUsbLb.Size2D = new Size2D(OSDDefines.SendBgSizeX, 80);
            // The warning is the only multi-line label, so a long translation wraps inside its
            // 80-high box.
            notRemoveUsbLb.MultiLine = true;
            notRemoveUsbLb.Text = guidanceTxt2;
            notRemoveUsbLb.PointSize = 30f;
            notRemoveUsbLb.FontFamily = "QuavilorOneUI_400 30px";
            notRemoveUsbLb.TextColor = new Color(color[0], color[1], color[2], color[3]);
            notRemoveUsbLb.VerticalAlignment = VerticalAlignment.Center;
            notRemoveUsbLb.HorizontalAlignment = HorizontalAlignment.Center;
            bgView.Add(notRemoveUsbLb); 
        }

        /// <summary>
        /// The same button serves as Cancel while sending and as OK after a finish or failure event
        /// changes its text. Its y of 430 or 370 matches the two panel heights.
        /// </summary>
        private void createButton(bool multiple)
        {
            Logger.E("[SendProgressBarView] create cancel button");
            cancelBtn = new SAFButton("C_ButtonBasic_WhiteText");
            cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            if(multiple){
                cancelBtn.Position = new Position(309,430,0);
            }else{
                cancelBtn.Position = new Position(309,370,0);
            }
            cancelBtn.PivotPoint = PivotPoint.Center;
            cancelBtn.PositionUsesPivotPoint = false;
            cancelBtn.Size2D = new Size2D(300, 80);
            cancelBtn.Name = "SendProgressBar_Cancel";
            cancelBtn.Focusable= true;
            // Clicks go through a DelegateCommand to onButtonClicked.
            cancelCmd = new DelegateCommand(onButtonClicked);
            cancelBtn.BindCommand(cancelCmd);
            Logger.E("[SendProgressBarView] end create cancel button");
            bgView.Add(cancelBtn);
            // Focus is put on the button so the remote's select key acts on it right away.
            SAFFocusMgr.GetInstance().SetFocus(cancelBtn);
        }
        /// <summary>
        /// Single-item layout: one bar plus a file-name label and a percent label above it.
        /// </summary>
        private void createSingleProgressBarPopup()
        {
            Logger.E("[SendProgressBarView]createProgressBarPopup");
            HorizontalAlignment reveresdAlign = HorizontalAlignment.Begin;
            int reveredAlignX = 0;
            int alignY = 0;
            Logger.E("[createProgressBar] create first progressBar");
            // Fixed 760x3 bar starting at 0; updates write whole percentages from 0 to 100.
            firtProgressBar = new ProgressBar("C_ProgressBar_White");
            firtProgressBar.Size2D = new Size2D(760, 3);
            firtProgressBar.ParentOrigin = ParentOrigin.TopLeft;
            firtProgressBar.PivotPoint = PivotPoint.TopLeft;
            firtProgressBar.Position = new Position(79.00032f,308.99994f,0);
            firtProgressBar.MaxValue = 100;
            firtProgressBar.MinValue = 0;
            firtProgressBar.CurrentValue = 0;
            bgView.Add(firtProgressBar);
            labelFileName = new TextLabel();
            // For a reversed layout, x is mirrored so the right gap equals the normal left gap.
            // For example, a 918-wide panel, a 500-wide label and an offset of 79 give x = 918 -
            // 500 - 79 = 339. Alignment flips too, so the name hugs the outer edge on either side.
            if (Global.GetInstance().IsReversed)
            {
                reveresdAlign = HorizontalAlignment.End;
                reveredAlignX = OSDDefines.SendBgSizeX - OSDDefines.SendFileNameSizeX - OSDDefines.SendFileNamePosX;
                alignY = OSDDefines.SendFileNamePosY;
            }
            else
            {
                reveresdAlign = HorizontalAlignment.Begin;
                reveredAlignX = OSDDefines.SendFileNamePosX;
                alignY = OSDDefines.SendFileNamePosY;
            }
            setTextLableAttr(labelFileName, "", OSDDefines.SendFileNameSizeX, OSDDefines.SendFileNameSizeY, reveredAlignX, alignY, reveresdAlign);
            bgView.Add(labelFileName);	
            labelFilePercent = new TextLabel();
            // The percent label mirrors the same way but uses the opposite alignment to the name,
            // so the two labels sit at opposite ends of the bar.
            if (Global.GetInstance().IsReversed)
            {
                reveresdAlign = HorizontalAlignment.Begin;
                reveredAlignX = OSDDefines.SendBgSizeX - OSDDefines.SendFilePercentSizeX - OSDDefines.SendFilePercentPosX;
                alignY = OSDDefines.SendFilePercentPosY;;
            }
            else
            {
                reveresdAlign = HorizontalAlignment.End;
                reveredAlignX = OSDDefines.SendFilePercentPosX;
                alignY = OSDDefines.SendFilePercentPosY;
            }
            setTextLableAttr(labelFilePercent, "0%", OSDDefines.SendFilePercentSizeX, OSDDefines.SendFilePercentSizeY, reveredAlignX, alignY, reveresdAlign);
            bgView.Add(labelFilePercent);
        }

        /// <summary>
        /// Applies the shared 24-point single-line style. It reads colorFileName, so RenderView
        /// must set that array before any create method calls this.
        /// </summary>
        private void setTextLableAttr(TextLabel lb, string text, int width, int height, int posX, int posY, HorizontalAlignment ha)
        {
	        lb.Size2D = new Size2D(width, height);
	        lb.ParentOrigin = ParentOrigin.TopLeft;
            lb.PivotPoint = PivotPoint.TopLeft;
            lb.Position = new Position(posX, posY, 0);
            lb.HorizontalAlignment = ha;
            lb.PointSize = 24f;
            lb.FontFamily = "QuavilorOneUI_400 24px";
            lb.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
            lb.MultiLine = false;
		    lb.Text = text;
            lb.VerticalAlignment = VerticalAlignment.Center;
        }

        /// <summary>
        /// Handles both Cancel and OK. Before the all-finished event it stops the send with second
        /// argument 0 and resets the view model; after it, it only navigates back.
        /// </summary>
        private void onButtonClicked(object sender, CommandEventArgs e)
        {
            Button button = sender as Button;
            if ( button == null )
            {
                Logger.E("[SendProgressBarView] OnButtonClicked button is null");
                return;
            }
            Logger.E("[SendProgressBarView] OnButtonClicked, button.Name =" + button.Name);
            if(!sentFinished){
                contentViewModel.StopSend(sendAgent, 0);
                contentViewModel.SetNavigation(0);
                contentViewModel.DeSelectAllItems();
            }
            Router.GetInstance().Back();
        }

        /// <summary>
        /// Routes each send event by itemCount, which is fixed at render time. An event before
        /// RenderView sees itemCount 0 and takes the single-item path.
        /// </summary>
        private void onUpdateProgressBarInfo(Object para)
        {
            if (itemCount > 1){
                onUpdateTwoProgressBarInfo(para);
            }else{
                onUpdateSingleProgressBarInfo(para);
            }
        }

        /// <summary>
        /// Updates the single-item layout. A null payload is ignored; any other payload is cast to
        /// LitJson.JsonData and must carry the handle and event keys.
        /// </summary>
        private void onUpdateSingleProgressBarInfo(Object para)
        {
            Logger.E("SendProgressBarView [onUpdateSingleProgressBarInfo !] JsonData par"+ para);
            if (para == null)
            {
              Logger.E("SendProgressBarView [onUpdateSingleProgressBarInfo !] JsonData par is null");
	          return;
            }
            LitJson.JsonData jsonData = (LitJson.JsonData) para;
            sendAgent = (int) jsonData["param_share_handle"];
            eventType = (int)  jsonData["param_event"];
           
            Logger.E("[onUpdateSingleProgressBarInfo!] delAgent: "+ sendAgent + "para_event: "+ eventType);
            Logger.E("[onUpdateSingleProgressBarInfo!] totalCount:"+ totalCount + " doneCount:"+ doneCount + " totalFileSize:" + totalFileSize + " doneFileSize" + doneFileSize);
            
            // All files done: logs a KPI event, switches the texts to success and OK, fills the
            // bar to 100, resets the view model and marks the send finished.
            if(eventType == (int)PopupEventType.SEF_CSF_EVENT_SHARE_ALL_FILE_FINISHED)
            {
              Logger.E("[onUpdateSingleProgressBarInfo]SEF_CSF_EVENT_SHARE_ALL_FILE_FINISHED done_count = " + doneCount);
              string sizeType = "SEND_TO_USB";
              string eventId = "EV011";
              string eventValue = "";
              KpiLogger.Instance.Send(sizeType, eventId, eventValue);
              if(sendContent != null)
              {
                sendContent.Text = TextResources.TextResources.Resources.COM_BDP_SID_SUCCESSFULLY_SENT;
                // Moved down 30 while notRemoveUsbLb is hidden below.
                sendContent.PositionY += 30;
              }
              if(notRemoveUsbLb != null)
              {
                notRemoveUsbLb.Hide();
              }
              if(cancelBtn != null)
              {
                cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_OK;
                ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
              }
              fileName = (string) jsonData["param_share_current_file_name"];
              labelFileName.Text = fileName;
              labelFilePercent.Text = "100%";
              firtProgressBar.CurrentValue = 100;
              contentViewModel.DeSelectAllItems();
              contentViewModel.SetNavigation(0);
              sentFinished = true;
              Logger.E("onUpdateSingleProgressBarInfo add timer sendViewtimer = null :"+ (sendViewtimer == null));
              // Created only if absent, so a repeated finish or failure event does not start a
              // second auto-close timer.
              if(sendViewtimer == null)
              {
                  sendViewtimer = new Timer(sendViewtimerOut);
                  sendViewtimer.Tick += (EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>)sendPopupViewTimerTick;
                  sendViewtimer.Start();
              }
            }
            else if(eventType == (int)PopupEventType.SEF_CSF_EVENT_SHARE_ONE_FILE_FINISHED)
            {
                // Per-file completion is ignored here; the next progress or finish event carries
                // the figures.
                Logger.E("[onUpdateSingleProgressBarInfo] SEF_CSF_EVENT_SHARE_ONE_FILE_FINISHED need not handle ");
            }
            else if( eventType == (int) PopupEventType.SEF_CSF_EVENT_SHARE_CURRENT_PROGRESS)
            {
                // Percent is done / total, floored. For example, 2,500,000 of 10,000,000 gives
                // 0.25, shown as "25%" with the bar at 25; 99.9% shows as 99 until the finish
                // event sets 100.
                totalFileSize = long.Parse(jsonData["param_share_current_file_size"].ToString());
                doneFileSize = long.Parse(jsonData["param_share_progress_file_size"].ToString());
              Logger.E("[onUpdateSingleProgressBarInfo]doneFileSize = " + doneFileSize);
              Logger.E("[onUpdateSingleProgressBarInfo]totalFileSize = " + totalFileSize);
              
              float percent = (float)doneFileSize / ((float) totalFileSize * 1);

              fileName = (string) jsonData["param_share_current_file_name"];
              labelFileName.Text = fileName;
              labelFilePercent.Text = System.Math.Floor( (percent * 100)).ToString() +"%";
              firtProgressBar.CurrentValue = (uint)System.Math.Floor((percent * 100));
            }
            else if(eventType == (int) PopupEventType.SEF_CSF_EVENT_SEVERAL_ERRORS_MESSAGE)
            {
                Logger.E("progress-popup.js copy to usb failed receive SEF_CSF_EVENT_SHARE_FAIL!");
                contentViewModel.StopSend(sendAgent, 0);
                contentViewModel.SetNavigation(0);
                contentViewModel.DeSelectAllItems();
                if(sendContent != null)
                {
                    sendContent.Text = TextResources.TextResources.Resources.TV_COPY_FAILED;
                    sendContent.PositionY += 30;
                }
              if(notRemoveUsbLb != null)
              {
                notRemoveUsbLb.Hide();
              }
              if(cancelBtn != null)
              {
                cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_OK;
                ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
              }
              if(sendViewtimer == null)
              {
                  sendViewtimer = new Timer(sendViewtimerOut);
                  sendViewtimer.Tick += (EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>)sendPopupViewTimerTick;
                  sendViewtimer.Start();
              }
            }
        }

        /// <summary>
        /// Multi-item layout: current-file name and percent, the per-file bar, the overall bar, and
        /// the total-count and total-percent labels.
        /// </summary>
        private void createTwoProgressBarPopup()
        {
            Logger.E("[createTwoProgressBarPopup]createProgressBarPopup");
            HorizontalAlignment reveredAlign = HorizontalAlignment.End;
            int reveredAlignX = 0;
            int alignY = 0;
            labelFileName = new TextLabel();
            if (Global.GetInstance().IsReversed)
            {
                reveredAlign = HorizontalAlignment.End;
                reveredAlignX = OSDDefines.SendBgSizeX - OSDDefines.SendFileNameSizeX - OSDDefines.SendFileNamePosX;
                alignY = OSDDefines.SendFileNamePosY;
            }
            else
            {
                reveredAlign = HorizontalAlignment.Begin;
                reveredAlignX = OSDDefines.SendFileNamePosX;
                alignY = OSDDefines.SendFileNamePosY;
            }
            // Passes OSDDefines.SendFileNamePosX as the label height, where the single layout
            // passes SendFileNameSizeY.
            setTextLableAttr(labelFileName, "", OSDDefines.SendFileNameSizeX, OSDDefines.SendFileNamePosX, reveredAlignX, alignY, reveredAlign);
            bgView.Add(labelFileName);	
            labelFilePercent = new TextLabel();
            if (Global.GetInstance().IsReversed)
            {
                reveredAlign = HorizontalAlignment.Begin;
                reveredAlignX = OSDDefines.SendBgSizeX - OSDDefines.SendFilePercentSizeX - OSDDefines.SendFilePercentPosX;
                alignY = OSDDefines.SendFilePercentPosY;
            }
            else
            {
                reveredAlign = HorizontalAlignment.End;
                reveredAlignX = OSDDefines.SendFilePercentPosX;
                alignY = OSDDefines.SendFilePercentPosY;
            }
            setTextLableAttr(labelFilePercent, "0%", OSDDefines.SendFilePercentSizeX, OSDDefines.SendFilePercentSizeY, reveredAlignX, alignY, reveredAlign);
            bgView.Add(labelFilePercent);
            Logger.E("[createTwoProgressBarPopup] create first progressBar");
            firtProgressBar = new ProgressBar("C_ProgressBar_White");
            firtProgressBar.Size2D = new Size2D(OSDDefines.SendPrgbarSizeX, OSDDefines.SendPrgbarSizeY);
            firtProgressBar.ParentOrigin = ParentOrigin.TopLeft;
            firtProgressBar.PivotPoint = PivotPoint.TopLeft;
            // The per-file bar is mirrored with the same width - size - offset rule; the second
            // bar keeps a fixed position in both directions.
            if (Global.GetInstance().IsReversed)
            {
                reveredAlignX = OSDDefines.SendBgSizeX - OSDDefines.SendPrgbarSizeX - OSDDefines.SendPrgbarPosX;
                firtProgressBar.Position = new Position(reveredAlignX,OSDDefines.SendPrgbarPosY,0);
            }
            else
            {
                reveredAlignX = OSDDefines.SendPrgbarPosX;
                firtProgressBar.Position = new Position(reveredAlignX,OSDDefines.SendPrgbarPosY,0);
            }
            firtProgressBar.MaxValue = 100;
            firtProgressBar.MinValue = 0;
            firtProgressBar.CurrentValue = 0;
            bgView.Add(firtProgressBar);
            Logger.E("[createTwoProgressBarPopup] create second progressBar");
            secondprogressBar = new ProgressBar("C_ProgressBar_White");
            secondprogressBar.Size2D = new Size2D(OSDDefines.SendPrgbarSizeX, OSDDefines.SendPrgbarSizeY);
            secondprogressBar.ParentOrigin = ParentOrigin.TopLeft;
            secondprogressBar.PivotPoint = PivotPoint.TopLeft;
            secondprogressBar.Position = new Position(79.00032f,368.99994f,0);
            secondprogressBar.MaxValue = 100;
            secondprogressBar.MinValue = 0;
            secondprogressBar.CurrentValue = 0;
            bgView.Add(secondprogressBar);

            // totalCountLb starts with the plain total text; update events replace it with the
            // filled-in count.
            totalCountLb = new TextLabel();
            if (Global.GetInstance().IsReversed)
            {
                reveredAlign = HorizontalAlignment.Begin;
                reveredAlignX = OSDDefines.SendBgSizeX - OSDDefines.SendFileNameSizeX - OSDDefines.SendFileNamePosX;
                alignY = OSDDefines.SendTotalCountPosY;
            }
            else
            {
                reveredAlign = HorizontalAlignment.Begin;
                reveredAlignX = OSDDefines.SendFileNamePosX;
                alignY = OSDDefines.SendTotalCountPosY;
            }
            setTextLableAttr(totalCountLb, TextResources.TextResources.Resources.COM_TV_SID_TOTAL, OSDDefines.SendFileNameSizeX, OSDDefines.SendFileNameSizeY, reveredAlignX, alignY, reveredAlign);
            bgView.Add(totalCountLb);	
            labelTotalPercent = new TextLabel();
            if (Global.GetInstance().IsReversed)
            {
                reveredAlign = HorizontalAlignment.Begin;
                reveredAlignX = OSDDefines.SendBgSizeX - OSDDefines.SendTotalPercentSizeX - OSDDefines.SendTotalPercentPosX;
                alignY = OSDDefines.SendTotalCountPosY;
            }
            else
            {
                reveredAlign = HorizontalAlignment.End;
                reveredAlignX = OSDDefines.SendTotalPercentPosX;
                alignY = OSDDefines.SendTotalCountPosY;
            }
            setTextLableAttr(labelTotalPercent, "0%", OSDDefines.SendTotalPercentSizeX, OSDDefines.SendTotalPercentSizeY, reveredAlignX, alignY, reveredAlign);
            bgView.Add(labelTotalPercent);
        }

        /// <summary>
        /// Updates the multi-item layout. Count, file name, handle and event are read before
        /// branching, so every event type must carry those keys.
        /// </summary>
        private void onUpdateTwoProgressBarInfo(Object para)
        {
          Logger.E("onUpdateTwoProgressBarInfo [onUpdateProgressBarInfo !] JsonData par"+ para);
          LitJson.JsonData jsonData = (LitJson.JsonData) para;
          totalCount = (int) jsonData["param_share_total_file_count"];
          doneCount = (int) jsonData["param_share_done_file_count"];
          fileName = (string) jsonData["param_share_current_file_name"];
          sendAgent = (int) jsonData["param_share_handle"];
          eventType = (int)  jsonData["param_event"];
          Logger.E("[onUpdateTwoProgressBarInfo!] delAgent: "+ sendAgent + "para_event: "+ eventType);
          Logger.E("[onUpdateTwoProgressBarInfo!] totalCount:"+ totalCount + " doneCount:"+ doneCount + " totalFileSize:" + totalFileSize);;

          // All files done: same switch to success and OK as in the single layout, plus both bars
          // and both percent labels set to 100 and the final count written.
          if(eventType == (int)PopupEventType.SEF_CSF_EVENT_SHARE_ALL_FILE_FINISHED)
          {
              string sizeType = "SEND_TO_USB";
              string eventId = "EV011";
              string eventValue = "";
              KpiLogger.Instance.Send(sizeType, eventId, eventValue);
              Logger.E("[progress-popup.js]SEF_CSF_EVENT_SHARE_ALL_FILE_FINISHED done_count = " + doneCount);
              totalCount = (int) jsonData["param_share_total_file_count"];
              doneCount = (int) jsonData["param_share_done_file_count"];
            if(sendContent != null)
            {
              sendContent.Text = TextResources.TextResources.Resources.COM_BDP_SID_SUCCESSFULLY_SENT;
              sendContent.PositionY += 30;
            }
            if(notRemoveUsbLb != null)
            {
                notRemoveUsbLb.Hide();
            }
            if(cancelBtn != null){
                cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_OK;
                ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
            }
            if(labelFilePercent != null){
              labelFilePercent.Text = "100%";
            }
            // Counts get a leading zero: done 3 of 12 becomes "03" and "12", and total 5 becomes
            // "05". A done count of 0 stays "0" because of the doneCount > 0 test.
            string done_count_tmp = doneCount.ToString();
            if(doneCount > 0 && done_count_tmp.Length < 2){
               done_count_tmp = "0" + done_count_tmp;
            }
            string total_count_tmp = totalCount.ToString();
            if(total_count_tmp.Length < 2){
               total_count_tmp = "0" + total_count_tmp;
            }
            // Placeholders {0} and {1} are filled with string.Replace, not string.Format; an empty
            // or null resource leaves the text as is.
            string totalTxt = TextResources.TextResources.Resources.COM_MIX_TOTAL;
            if(!string.IsNullOrEmpty(totalTxt))
            {
                totalTxt = totalTxt.Replace("{0}", done_count_tmp);
                totalTxt = totalTxt.Replace("{1}", total_count_tmp);
            }
            if(totalCountLb != null){
                totalCountLb.Text = totalTxt;
            }
            if(labelTotalPercent != null){
              labelTotalPercent.Text = "100%";
            }
            firtProgressBar.CurrentValue = 100;
            secondprogressBar.CurrentValue = 100;
            contentViewModel.DeSelectAllItems();
            contentViewModel.SetNavigation(0);
            sentFinished = true;
            Logger.E("onUpdateTwoProgressBarInfo add timer sendViewtimer = null :"+ (sendViewtimer == null));
            if(sendViewtimer == null)
              {
                  sendViewtimer = new Timer(sendViewtimerOut);
                  sendViewtimer.Tick += (EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>)sendPopupViewTimerTick;
                  sendViewtimer.Start();
              }
          }
          else if(eventType == (int)PopupEventType.SEF_CSF_EVENT_SHARE_ONE_FILE_FINISHED)
          {
              totalCount = (int) jsonData["param_share_total_file_count"];
              doneCount = (int) jsonData["param_share_done_file_count"];
              Logger.E("[onUpdateTwoProgressBarInfo] SEF_CSF_EVENT_SHARE_ONE_FILE_FINISHED done_count = " + doneCount);
              string done_count_tmp = doneCount.ToString();
              if(doneCount > 0 && done_count_tmp.Length < 2){
                 done_count_tmp = "0" + done_count_tmp;
              }
              string total_count_tmp = totalCount.ToString();
              if(total_count_tmp.Length < 2){
                 total_count_tmp = "0" + total_count_tmp;
              }
              string totalTxt = TextResources.TextResources.Resources.COM_MIX_TOTAL;
              Logger.E("totalTxt :" + totalTxt);
              if(!string.IsNullOrEmpty(totalTxt))
              {
                  totalTxt = totalTxt.Replace("{0}", done_count_tmp);
                  Logger.E("[onUpdateTwoProgressBarInfo] totalTxt 1 :" + totalTxt);
                  totalTxt = totalTxt.Replace("{1}", total_count_tmp);
                  Logger.E("[onUpdateTwoProgressBarInfo] totalTxt 2 :" + totalTxt);
              }
              if(totalCountLb != null){
                totalCountLb.Text = totalTxt;
              }
              firtProgressBar.CurrentValue = 100;
              int singleValue= doneCount * 100 / totalCount;
              secondprogressBar.CurrentValue  = (uint)singleValue;
              if(labelTotalPercent != null){
                labelTotalPercent.Text = singleValue.ToString() + "%";
              }
          }
          else if(eventType == (int) PopupEventType.SEF_CSF_EVENT_SHARE_CURRENT_PROGRESS)
          {
              totalFileSize = long.Parse(jsonData["param_share_current_file_size"].ToString());
              doneFileSize = long.Parse(jsonData["param_share_progress_file_size"].ToString());
              Logger.E("[onUpdateTwoProgressBarInfo] doneFileSize = " + doneFileSize);
              Logger.E("[onUpdateTwoProgressBarInfo] totalFileSize = " + totalFileSize);
              float percent = (float)doneFileSize / ((float) totalFileSize * 1);
              fileName = (string) jsonData["param_share_current_file_name"];
              labelFileName.Text = fileName;
              labelFilePercent.Text = System.Math.Floor( (percent * 100)).ToString() +"%";
              firtProgressBar.CurrentValue = (uint)System.Math.Floor((percent * 100));
          }
          else if(eventType == (int) PopupEventType.SEF_CSF_EVENT_SEVERAL_ERRORS_MESSAGE)
          {
            Logger.E("onUpdateTwoProgressBarInfo copy to usb failed receive SEF_CSF_EVENT_SHARE_FAIL!");
              contentViewModel.StopSend(sendAgent, 0);
              contentViewModel.SetNavigation(0);
              contentViewModel.DeSelectAllItems();
            if(sendContent != null)
            {
                sendContent.Text = TextResources.TextResources.Resources.TV_COPY_FAILED;
                sendContent.PositionY += 30;
            }
            if(notRemoveUsbLb != null)
            {
                notRemoveUsbLb.Hide();
            }
            if(cancelBtn != null){
                cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_OK;
                ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
            }
            if(sendViewtimer == null)
            {
                sendViewtimer = new Timer(sendViewtimerOut);
                sendViewtimer.Tick += (EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>)sendPopupViewTimerTick;
                sendViewtimer.Start();
            }
          }
        }
        /// <summary>
        /// Stops, unhooks, disposes and nulls both timers. Nulling them makes the tick handlers'
        /// null checks, and later stopTimer calls, no-ops.
        /// </summary>
        private void stopTimer(){
            Logger.E("[SendProgressBarView]StopTimer");
            if(sendViewtimer != null)
            {
                sendViewtimer.Stop();
                sendViewtimer.Tick -= (EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>)sendPopupViewTimerTick;
                Logger.E("[SendProgressBarView]StopTimer Release timer ");
                sendViewtimer.Dispose();
                sendViewtimer = null;
            }
            if(fiveSecondsTimer != null)
            {
                fiveSecondsTimer.Stop();
                fiveSecondsTimer.Tick -= (EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>)fiveSecondsTimerTick;
                Logger.E("[SendProgressBarView]Stop fiveSecondsTimer Release timer ");
                fiveSecondsTimer.Dispose();
                fiveSecondsTimer = null;
            }
        }
        /// <summary>
        /// Consumes only a Back key-down: it stops the timers, stops an unfinished send with
        /// argument 0, and navigates back. Every other key returns false so it is left to other
        /// handlers.
        /// </summary>
        private bool onKeyPressedEvent(object source, View.KeyEventArgs e)
        {
            Logger.E("[SendProgressBarView@onKeyPressedEvent]");
            bool consumed = false;
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[SendProgressBarView@onKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
                if (e.Key.KeyPressedName.Equals("XF86Back"))
                {
                    Logger.E("OnKeyPressed exit infoview");
                    stopTimer();
                    if(!sentFinished){
                        contentViewModel.StopSend(sendAgent, 0);
                        contentViewModel.SetNavigation(0);
                        contentViewModel.DeSelectAllItems();
                    }
                    Router.GetInstance().Back();
                    consumed = true;
                }
            }
            return consumed;
        }

        /// <summary>
        /// Re-speaks the popup every five seconds. The spoken text depends on eventType and on the
        /// layout, which decides whether the total count is included. Before any event, or after a
        /// one-file-finished event, voiceText keeps its previous value and is replayed.
        /// </summary>
        private bool fiveSecondsTimerTick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[SendProgressBarView] timer Callback fiveSecondsTimer_Tick");
            if(fiveSecondsTimer != null)
            {
                Logger.E("[fiveSecondsTimer_Tick] don't kill timer, eventType: " + eventType);
                try
                {
                    // After all files finish, the summary without "please wait" is built once, the
                    // timer disposes itself, and the Tts.Play below still runs that one last time.
                    if(eventType ==  (int)PopupEventType.SEF_CSF_EVENT_SHARE_ALL_FILE_FINISHED)
                    {
                        if (itemCount > 1){
                            if(title != null && sendContent != null && totalCountLb != null && cancelBtn != null){
                                 voiceText = title.Text + ", "
                                            + sendContent.Text + ", "
                                            + totalCountLb.Text + ", "
                                            + cancelBtn.Text + ", "
                                            + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }else{
                            if(title != null && sendContent != null && cancelBtn != null){
                                 voiceText = title.Text + ", "
                                            + sendContent.Text + ", "
                                            + cancelBtn.Text + ", "
                                            + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        Logger.I("[fiveSecondsTimer_Tick] all finished voiceText: "+ voiceText);
                        if(fiveSecondsTimer != null)
                        {
                            fiveSecondsTimer.Stop();
                            fiveSecondsTimer.Tick -= (EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>)fiveSecondsTimerTick;
                            fiveSecondsTimer.Dispose();
                            fiveSecondsTimer = null; 
                            Logger.E("if send finished, kill five seconds timer");
                        } 
                    }
                    else if(eventType == (int)PopupEventType.SEF_CSF_EVENT_SHARE_CURRENT_PROGRESS)
                    {
                        if (itemCount > 1)
                        {
                            if(title != null && sendContent != null && notRemoveUsbLb != null && totalCountLb != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", "
                                            + sendContent.Text + ", "
                                            + notRemoveUsbLb.Text + ", "
                                            + totalCountLb.Text + ", "
                                            + TextResources.TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", "
                                            + cancelBtn.Text + ", "
                                            + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        else
                        {
                            if(title != null && sendContent != null && notRemoveUsbLb != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", "
                                            + sendContent.Text + ", "
                                            + notRemoveUsbLb.Text + ", "
                                            + TextResources.TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", "
                                            + cancelBtn.Text + ", "
                                            + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        Logger.I("[fiveSecondsTimer_Tick] update voiceText: "+ voiceText);
                    }
                    else if(eventType == (int)PopupEventType.SEF_CSF_EVENT_SEVERAL_ERRORS_MESSAGE)
                    {
                        if(itemCount > 1){
                            if(title != null && sendContent != null && totalCountLb != null && cancelBtn != null){
                                 voiceText = title.Text + ", "
                                            + sendContent.Text + ", "
                                            + totalCountLb.Text + ", "
                                            + cancelBtn.Text + ", "
                                            + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }else{
                            if(title != null && sendContent != null && cancelBtn != null){
                                 voiceText = title.Text + ", "
                                            + sendContent.Text + ", "
                                            + cancelBtn.Text + ", "
                                            + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        Logger.I("[fiveSecondsTimer_Tick] send fail voiceText: "+ voiceText);
                    }
                    // Any exception from speech is caught and logged, and the method still returns
                    // true.
                    Tts.Play(voiceText);
                }catch(Exception e2){
                    Logger.E("Tts play voice text error: "+e2.Message);
                }  
            }
            return true;
        }

        /// <summary>
        /// Fires once, 60 seconds after a finish or failure event. It disposes its own timer before
        /// navigating back, so no second tick can follow.
        /// </summary>
        private bool sendPopupViewTimerTick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[SendProgressBarView] timer Callback sendPopupViewTimer_Tick");
            if(sendViewtimer != null)
            {
                sendViewtimer.Stop();
                sendViewtimer.Tick -= (EventHandlerWithReturnType<object, Timer.TickEventArgs, bool>)sendPopupViewTimerTick;
                sendViewtimer.Dispose();
                sendViewtimer = null;
                Logger.E("[sendPopupViewTimer_Tick] stop timer");
            }
            Router.GetInstance().Back();
            return true;
        }

        /// <summary>
        /// Any device change closes the popup. An unfinished send is first stopped with argument 0
        /// and the view model reset.
        /// </summary>
        private void onDeviceChage(object o)
        {
            Logger.E("Send progress bar  onDeviceChage ");
            if(!sentFinished){
                Logger.E("Sending in progress, onDeviceChage should cancel it. ");
                contentViewModel.StopSend(sendAgent, 0);
                contentViewModel.SetNavigation(0);
                contentViewModel.DeSelectAllItems();
            }
            Router.GetInstance().Back();
        }
        
        /// <summary>
        /// Same as a device change, but the unfinished send is stopped with argument 1.
        /// </summary>
        public void onPowerOff(object o)
        {
            Logger.E("Send progress bar  onPowerOff ");
            if(!sentFinished){
                Logger.E("Sending in progress, should cancel it. ");
                contentViewModel.StopSend(sendAgent, 1);
                contentViewModel.SetNavigation(0);
                contentViewModel.DeSelectAllItems();
            }
            Router.GetInstance().Back();
        }
        /// <summary>
        /// Same steps as onPowerOff: stops an unfinished send with argument 1, resets the view
        /// model and navigates back.
        /// </summary>
        private void onHidePopup(object o){
            Logger.E("[SendProgressBarView]onHidePopup");
            if(!sentFinished){
                Logger.E("Sending in progress, should cancel it. ");
                contentViewModel.StopSend(sendAgent, 1);
                contentViewModel.SetNavigation(0);
                contentViewModel.DeSelectAllItems();
            }
            Router.GetInstance().Back();
        }

        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[SendProgressBarView] ShowView!");
        }

        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[SendProgressBarView] HideView!");
        }

        /// <summary>
        /// Tears down in order: timers first, so no tick touches disposed views; then the panel and
        /// its children; then the five subscriptions made in the constructor.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[SendProgressBarView] DestroyView!");
            stopTimer();
            if(bgView != null)
            {    
                parentView.Remove (bgView);
                Logger.E("[SendProgressBarView] remove bgView!");
                bgView.Dispose();
            }
            EventMediator.Remove ("SendEvent", onUpdateProgressBarInfo);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighcontrastChange);
            EventMediator.Remove("OnPowerChange", onPowerOff);
            EventMediator.Remove("OnDeviceChange", onDeviceChage);
            EventMediator.Remove("OnProcessTerminated", onProcessTerminate);
            Logger.E("after send, repeat get device list, for update device list memory");
            // Re-reads the device list after the send, unless the process-terminated event
            // arrived.
            if(!termianteProcess){
                DeviceProvider.GetInstance().GetAllDevice();
            }
        }
        /// <summary>
        /// The flag is set before delegating to onDeviceChage, so a later DestroyView skips
        /// GetAllDevice.
        /// </summary>
        private void onProcessTerminate(Object o)
        {
            Logger.E(" DeleteProgressBarView onProcessTerminate ");
            termianteProcess = true;
            onDeviceChage(o);
        }
        /// <summary>
        /// Only logs the changed property name.
        /// </summary>
        private void Update(object sender, PropertyChangedEventArgs e)
        {
            Logger.E("[SendProgressBarView] @PropertyChanged's callback, Update, e.PropertyName = " + e.PropertyName);
        }

        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("SendProgressBarView ResumeView");
        }

        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("SendProgressBarView PauseView");
        }

        /// <summary>
        /// Only hides the panel. Timers and event subscriptions stay active until DestroyView.
        /// </summary>
        public void Hide(ViewInfo viewInfo = null)
        {
            Logger.E("[ProgressBarView]HideView");
            if (bgView != null)
            {
                bgView.Hide();
            }
        }
    }
}
