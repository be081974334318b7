/*
 * Shows a modal progress popup while the selected items are being sent, and closes it on
 * completion, failure, cancel, or a device, power or termination event. RenderView builds a dimmed
 * full-screen layer and a centred panel holding the title, guidance text, progress bars,
 * percentage labels and a cancel button. It uses a two-bar layout when more than one item is
 * selected. Progress arrives as JSON through the SendEvent subscription, and the update handlers
 * turn event codes and byte or file counts into bar values and label text. When sending ends, the
 * button becomes OK and a 60-second timer starts that navigates back. A five-second timer re-plays
 * a spoken summary of the current labels, and DestroyView releases the timers, views and the five
 * subscriptions made by the constructor.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using MyContents.Common;
using MyContents.Mainview;
using Tizen.Multimedia.Remoting;
using Tizen.Applications;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using SAF = Tizen.TV.Service.SAF;
using LitJson;

namespace MyContents.Browser
{
    public class SendProgressBarView: IBaseView
    {
        /// <summary>
        /// Taken from Global in RenderView; its popup background view becomes parentView, which
        /// owns dimBgView.
        /// </summary>
        private MainView mainView;
        private View parentView;
        private View bgView;
        /// <summary>
        /// Created once and reused by later RenderView calls; it is removed from parentView only in
        /// DestroyView.
        /// </summary>
        private View dimBgView = null;
        /// <summary>
        /// Supplied as the navigation parameter in RenderView. It is the target of StopSend,
        /// SetNavigation and DeSelectAllItems, so those calls need RenderView to have succeeded
        /// first.
        /// </summary>
        private ContentViewModel contentViewModel;
        /// <summary>
        /// Any of these labels stays null until its create method runs, which is why the update and
        /// voice code null-checks most of them.
        /// </summary>
        private SAF.SAFTextLabel title, sendContent, notRemoveUsbLb, labelFileName, labelFilePercent, totalCountLb, labelTotalPercent;
        private string titleText, guidanceTxt1, guidanceTxt2, fileName = "";
        private Tizen.TV.NUI.ProgressBar firtProgressBar, secondprogressBar;
        private SAF.SAFButton cancelBtn;
        private SAF.DelegateCommand cancelCmd;
        /// <summary>
        /// Byte counts from the latest progress event. Their ratio drives the per-file bar and
        /// percentage.
        /// </summary>
        private long totalFileSize, doneFileSize;
        /// <summary>
        /// itemCount picks the single- or two-bar layout and update path. sendAgent is the handle
        /// from the latest event and is passed to StopSend. eventType is the latest event code,
        /// which also steers the spoken text.
        /// </summary>
        private int itemCount, totalCount = 0, doneCount = 0, sendAgent = 0, eventType;
        /// <summary>
        /// Set once a finish event arrives, so that a later cancel, back key or device event only
        /// navigates back and does not call StopSend.
        /// </summary>
        private bool sentFinished = false;
        /// <summary>
        /// Auto-return delay in milliseconds after a finish or failure, that is 60 seconds.
        /// </summary>
        private readonly uint sendViewtimerOut = 60000;
        private ImageView firstLayerBg;
        private ImageView shadow;
        private Tizen.NUI.PropertyMap firstLayerMap;
        /// <summary>
        /// Makes the full spoken summary play only on the first successful RenderView.
        /// </summary>
        private bool firstEnter = true;
        private string voiceText;
        private Tizen.NUI.Timer sendViewtimer, fiveSecondsTimer;
        /// <summary>
        /// RGBA components from GetColor: full alpha for titles and guidance text, and alpha 230 in
        /// colorFileName for the smaller file and count labels.
        /// </summary>
        private float[] color = new float[4];
        private float[] colorFileName = new float[4];
        /// <summary>
        /// Set by onProcessTerminate so that DestroyView skips refreshing the device list.
        /// </summary>
        private bool termianteProcess = false;

        /// <summary>
        /// Subscribes to the high-contrast, power, device, termination and progress events, and
        /// loads the title and guidance strings. The handlers can fire before RenderView builds
        /// anything; the single-bar update path returns early in that case because labelFileName is
        /// still null.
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

        public void RenderView(ViewInfo viewInfo = null)
        {
            Logger.E("[SendProgressBarView]RenderView");
            // mainView and parentView are assigned before the null checks, so they are set even
            // when RenderView returns early.
            mainView = Global.GetInstance().MainViewInstance;
            parentView = mainView.GetPopupBgView();
            // Without a view info or a ContentViewModel parameter, nothing is built, firstEnter
            // stays true and no timer starts.
            if (viewInfo == null)
            {
                Logger.E("[SendProgressBarView] viewInfo is null");
                return;
            }
            contentViewModel = viewInfo.navigateViewInfo.Parameter as ContentViewModel;
            if (contentViewModel == null)
            {
                Logger.E("[SendProgressBarView]RenderView contentViewModel is null, return");
                return;
            }
            // Colours are picked before any label is created, because SetTextLable and
            // setTextLableAttr read color and colorFileName.
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                color = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                colorFileName = MyContentsUtility.GetInstance().GetColor("#ffffff", 230);
            }
            else
            {
                color = MyContentsUtility.GetInstance().GetColor("#262626" , 255);
                colorFileName = MyContentsUtility.GetInstance().GetColor("#262626", 230);
            }
            itemCount = contentViewModel.GetSelectCount();
            // The panel must exist before the bars and labels are added to it, and the button
            // comes last. The layout depends on the count: with 3 items selected the panel is 558
            // tall and the button sits at y 430; with 1 item it is 478 tall and the button sits at
            // y 370.
            createBgView(itemCount > 1);
            if (itemCount > 1)
            {
                createTwoProgressBarPopup();
            }
            else
            {
                createSingleProgressBarPopup();
            }
            createButton(itemCount > 1);
            // Speaks the initial summary from the texts of the labels and button just created, so
            // this must follow createBgView and createButton.
            if (firstEnter)
            {
                firstEnter = false;

                voiceText = title.Text + ", " +
                            sendContent.Text + ", " +
                            notRemoveUsbLb.Text + ", " +
                            TextResources.TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", " +
                            cancelBtn.Text + ", " +
                            TextResources.TextResources.Resources.TV_SID_BUTTON;
                Logger.I("[SendProgressBarView] RenderView voiceText: " + voiceText);
                MyContents.Common.Tts.Play(voiceText);
            }
            // Created only once. The handler returns true, so the timer keeps firing every 5000 ms
            // until stopfiveSecondsTimer disposes it.
            if (fiveSecondsTimer == null)
            {
                fiveSecondsTimer = new Timer(5000);
                fiveSecondsTimer.Tick += fiveSecondsTimerTick;
                fiveSecondsTimer.Start();
            }
        }

        /// <summary>
        /// Fills the given PropertyMap as an NPatch image pointing at the high-contrast popup
        /// border and applies it to firstLayerBg. If o is not a PropertyMap, the map is skipped and
        /// firstLayerBg.Image is assigned null.
        /// </summary>
        private void setFirstLayerParam(Object o)
        {
            Logger.E("setFirstLayerPaper o = " + o);
            PropertyMap png9Paper = o as PropertyMap;
            if (png9Paper != null)
            {
                string resPath = ResourceController.GetBrowserImagePath();
                string path = resPath + "bg/c_popup_title_highcontrast_bg_9patch.png";
                MyContentsUtility.GetInstance().SetPropertyMap(png9Paper, "NPatch", " ", path);
            }

            if (firstLayerBg != null)
            {
                firstLayerBg.Image = png9Paper;
            }
        }

        /// <summary>
        /// Re-applies colours to whatever labels exist. In high contrast, the nine-patch border
        /// layer is shown and the shadow hidden; otherwise the border becomes transparent and the
        /// shadow visible. Labels not yet created are skipped, and the new colours still apply to
        /// them later because the create methods read the colour fields.
        /// </summary>
        public void onHighcontrastChange(Object o)
        {
            Logger.E("[SendProgressBarView]onHighcontrastChange");
            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                color = MyContentsUtility.GetInstance().GetColor("#ffffff", 255);
                colorFileName = MyContentsUtility.GetInstance().GetColor("#ffffff", 230);
                if (firstLayerBg != null && shadow != null)
                {
                    Logger.E("[SendProgressBarView!] onHighcontrastChange set firstLayerBg");
                    // A fresh map is built on every switch to high contrast. The previous map is
                    // not disposed here; only the last one is disposed, in DestroyView.
                    firstLayerMap = new PropertyMap();
                    setFirstLayerParam(firstLayerMap);
                    firstLayerBg.Opacity = 1.0f;
                    shadow.Opacity = 0.0f;
                }
                if (title != null)
                {
                    title.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (sendContent != null)
                {
                    sendContent.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }
                if (notRemoveUsbLb != null)
                {
                    notRemoveUsbLb.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }

                if (labelFilePercent != null)
                {
                    labelFilePercent.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }

                if (labelFileName != null)
                {
                    labelFileName.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }
                if (totalCountLb != null)
                {
                    totalCountLb.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }
                if (labelTotalPercent != null)
                {
                    labelTotalPercent.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }
            }
            else
            {
                color = MyContentsUtility.GetInstance().GetColor("#262626" , 255);
                colorFileName = MyContentsUtility.GetInstance().GetColor("#262626", 230);
                if (firstLayerBg != null && shadow != null)
                {
                    Logger.E("[SendToUsbPopup!] firstLayerBg false");
                    firstLayerBg.Opacity = 0.0f;
                    shadow.Opacity = 1.0f;
                }
                if (title != null)
                {
                    title.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }

                if (sendContent != null)
                {
                    sendContent.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }

                if (notRemoveUsbLb != null)
                {
                    notRemoveUsbLb.TextColor = new Color(color[0], color[1], color[2], color[3]);
                }

                if (labelFilePercent != null)
                {
                    labelFilePercent.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }

                if (labelFileName != null)
                {
                    labelFileName.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }
                if (totalCountLb != null)
                {
                    totalCountLb.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }
                if (labelTotalPercent != null)
                {
                    labelTotalPercent.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
                }
        }
        }

        /// <summary>
        /// Lays out one full-width centred text line at vertical offset posY inside the panel, and
        /// applies the current title colour. A null or non-label argument leaves nothing changed.
        /// </summary>
        public void SetTextLable(Object o, float posY, int itemWidth, int itemHeight, bool multiline, String itemText, float pointSize , string font)
        {
            Logger.E("[SendProgressBarView] SetTextLable o: " + o);
            SAF.SAFTextLabel item = o as SAF.SAFTextLabel;
            if (item == null)
            {
                Logger.E("[SendProgressBarView] SetTextLable item is null, return");
                return;
            }
            item.PositionUsesPivotPoint = true;
            item.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            item.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            item.Position = new Position(0, posY, 0);
            item.Size2D = new Tizen.NUI.Size2D(itemWidth, itemHeight);
            item.MultiLine = multiline;
            item.Text = itemText;
            item.PointSize = pointSize;
            item.FontFamily = font;
            item.TextColor = new Color(color[0], color[1], color[2], color[3]);
            item.VerticalAlignment = VerticalAlignment.Center;
            item.HorizontalAlignment = HorizontalAlignment.Center;
        }

        /// <summary>
        /// Builds the 1920x1080 translucent dim layer once, then a new white panel each time. The
        /// panel is centred vertically: a 558 height gives y (1080-558)/2 = 261, and a 478 height
        /// gives 301.
        /// </summary>
        private void createBgView(bool multiple)
        {
            Logger.E("[SendProgressBarView]  createBg");
            if (dimBgView == null)
            {
                dimBgView = new View();
                dimBgView.Position = new Position(0, 0, 0);
                dimBgView.Size2D = new Tizen.NUI.Size2D(1920, 1080);
                dimBgView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                dimBgView.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
                dimBgView.BackgroundColor = new Tizen.NUI.Color(0.0f, 0.1f, 0.1f, 0.4f);
                parentView.Add(dimBgView);
                dimBgView.RaiseToTop();
            }

            // bgView is replaced on every call. The key handler, the shadow, the border layer and
            // the three text lines are attached to the new panel.
            bgView = new View();
            int size = multiple ? 558 : 478;
            bgView.Size2D = new Tizen.NUI.Size2D(OSDDefines.SendBgSizeX, size);
            bgView.Position = new Position(501, (1080 - size) / 2f, 0);
            bgView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            bgView.PivotPoint = Tizen.NUI.ParentOrigin.TopLeft;
            bgView.BackgroundColor = Tizen.NUI.Color.White;
            bgView.RaiseToTop();

            dimBgView.Add(bgView);
            shadow = new ImageView();
            shadow.Size2D = new Tizen.NUI.Size2D(OSDDefines.SendBgSizeX, size);
            shadow.Position = new Position(0, 80, 0);
            shadow.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            shadow.PivotPoint = Tizen.NUI.ParentOrigin.TopLeft;
            shadow.PositionUsesPivotPoint = false;
            shadow.ResourceUrl = ResourceController.GetBrowserImagePath() + "bg/c_listbasic_list_shadow_top.png";
            bgView.Add(shadow);

            // Starts transparent and reaches 24 px above and left of the panel, with height
            // size+48, so the high-contrast border surrounds the panel; it is made visible only in
            // high contrast.
            firstLayerBg = new ImageView();
            firstLayerBg.Size2D = new Tizen.NUI.Size2D(966, size + 48);
            firstLayerBg.Position = new Position(-24, -24, 0);
            firstLayerBg.Opacity = 0.0f;
            bgView.Add(firstLayerBg);

            if (MyContentsUtility.GetInstance().Ishightcontrast)
            {
                firstLayerMap = new PropertyMap();
                setFirstLayerParam(firstLayerMap);
                shadow.Opacity = 0.0f;
                firstLayerBg.Opacity = 1.0f;
            }
            // Back-key handling is attached to the panel rather than to the button.
            bgView.KeyEvent += onKeyPressedEvent;

            // The title, the status line and the guidance line are stacked at y 0, about 100 and
            // about 168. The status line's y is shifted by 30 later when the guidance line is
            // hidden.
            title = new SAF.SAFTextLabel();
            SetTextLable(title, 0, 918, 79, false, titleText, 46, "QuavilorOneUI_400 46px");
            bgView.Add(title);

            sendContent = new SAF.SAFTextLabel();
            SetTextLable(sendContent, 99.99992f, OSDDefines.SendBgSizeX, 80, false, guidanceTxt1, 30, "QuavilorOneUI_400 30px");
            bgView.Add(sendContent);

            notRemoveUsbLb = new SAF.SAFTextLabel();
            SetTextLable(notRemoveUsbLb, 167.99992f, OSDDefines.SendBgSizeX, 80, true, guidanceTxt2, 30, "QuavilorOneUI_400 30px");
            bgView.Add(notRemoveUsbLb);
        }

        /// <summary>
        /// The Cancel button is also relabelled OK after a finish or failure. Either way, its
        /// command runs onButtonClicked, which goes through stopSendAndReturn.
        /// </summary>
        private void createButton(bool multiple)
        {
            Logger.E("[SendProgressBarView] create cancel button");

            cancelBtn = new SAF.SAFButton("C_ButtonBasic_WhiteText");
            cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_CANCEL;
            if (multiple)
            {
                // PositionUsesPivotPoint is false, so this position is the button's top-left
                // corner inside the panel.
                cancelBtn.Position = new Position(309, 430, 0);
            }
            else
            {
                cancelBtn.Position = new Position(309, 370, 0);
            }
            cancelBtn.PivotPoint = PivotPoint.Center;
            cancelBtn.PositionUsesPivotPoint = false;
            cancelBtn.Size2D = new Tizen.NUI.Size2D(300, 80);
            cancelBtn.Name = "SendProgressBar_Cancel";
            cancelBtn.Focusable = true;
            cancelCmd = new SAF.DelegateCommand(onButtonClicked);
            cancelBtn.BindCommand(cancelCmd);
            Logger.E("[SendProgressBarView] end create cancel button");
            bgView.Add(cancelBtn);
            // Gives the button initial focus so it is the control the remote acts on.
            SAF.SAFFocusMgr.GetInstance().SetFocus(cancelBtn);
        }

        /// <summary>
        /// The single-item layout has one 760x3 bar running 0 to 100, followed by the file name and
        /// percentage labels.
        /// </summary>
        private void createSingleProgressBarPopup()
        {
            Logger.E("[SendProgressBarView]createProgressBarPopup");

            Logger.E("[createProgressBar] create first progressBar");
            firtProgressBar = new Tizen.TV.NUI.ProgressBar("C_ProgressBar_White");
            firtProgressBar.Size2D = new Tizen.NUI.Size2D(760, 3);
            firtProgressBar.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            firtProgressBar.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            firtProgressBar.Position = new Position(79.00032f, 308.99994f, 0);
            firtProgressBar.MaxValue = 100;
            firtProgressBar.MinValue = 0;
            firtProgressBar.CurrentValue = 0;
            bgView.Add(firtProgressBar);

            createDescription();
        }

        /// <summary>
        /// Shared styling for the small 24-point file, count and percentage labels; they always use
        /// colorFileName.
        /// </summary>
        private void setTextLableAttr(SAF.SAFTextLabel lb, string text, int width, int height, int posX, int posY, HorizontalAlignment ha)
        {
            lb.Size2D = new Tizen.NUI.Size2D(width, height);
            lb.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            lb.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            lb.Position = new Position(posX, posY, 0);
            lb.HorizontalAlignment = ha;
            lb.PointSize = 24;
            lb.FontFamily = "QuavilorOneUI_400 24px";
            lb.TextColor = new Color(colorFileName[0], colorFileName[1], colorFileName[2], colorFileName[3]);
            lb.MultiLine = false;
            lb.Text = text;
            lb.VerticalAlignment = VerticalAlignment.Center;
        }

        /// <summary>
        /// Ignores senders that are not Buttons. Otherwise it cancels with suspend value 0, which
        /// sends nothing if sending has already finished, and then navigates back.
        /// </summary>
        private void onButtonClicked(object sender, SAF.CommandEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                Logger.E("[SendProgressBarView] OnButtonClicked button is null");
                return;
            }
            Logger.E("[SendProgressBarView] OnButtonClicked, button.Name =" + btn.Name);
            stopSendAndReturn(0);
        }

        /// <summary>
        /// Stops the transfer identified by the handle, then resets navigation and clears the
        /// selection.
        /// </summary>
        private void stopSend(int agent, int SuspendValue)
        {
            Logger.E("[SendProgressBarView] stopSend agent = " + agent + ", SuspendValue =" + SuspendValue);
            contentViewModel.StopSend(agent, SuspendValue);
            contentViewModel.SetNavigation(0);
            contentViewModel.DeSelectAllItems();
        }

        /// <summary>
        /// The null guard keeps repeated finish events from creating a second return timer.
        /// </summary>
        private void startTimer()
        {
            Logger.E("[SendProgressBarView] startTimer");
            if (sendViewtimer == null)
            {
                sendViewtimer = new Timer(sendViewtimerOut);
                sendViewtimer.Tick += sendPopupViewTimerTick;
                sendViewtimer.Start();
            }
        }

        /// <summary>
        /// Routes each SendEvent payload by the layout chosen in RenderView. Before RenderView sets
        /// itemCount, the value is 0, so the single-bar path is used.
        /// </summary>
        private void onUpdateProgressBarInfo(Object para)
        {
            if (itemCount > 1)
            {
                onUpdateTwoProgressBarInfo(para);
            }
            else
            {
                onUpdateSingleProgressBarInfo(para);
            }
        }

        /// <summary>
        /// Handles one progress payload for a single item. The file name is stored before the label
        /// check, so it survives even when the labels are not built yet.
        /// </summary>
        private void onUpdateSingleProgressBarInfo(Object para)
        {
            Logger.E("SendProgressBarView [onUpdateSingleProgressBarInfo !] JsonData par" + para);
            if (para == null)
            {
                Logger.E("SendProgressBarView [onUpdateSingleProgressBarInfo !] JsonData par is null");
                return;
            }
            // The payload must be a LitJson.JsonData object; any other type makes this cast throw.
            LitJson.JsonData jsonData = (LitJson.JsonData)para;
            fileName = (string)jsonData["param_share_current_file_name"];
            if (labelFileName == null)
            {
                Logger.E("SendProgressBarView [onUpdateSingleProgressBarInfo !] labels not built, return");
                return;
            }
            labelFileName.Text = fileName;
            sendAgent = (int)jsonData["param_share_handle"];
            eventType = (int)jsonData["param_event"];
            Logger.E("[onUpdateSingleProgressBarInfo!] delAgent: " + sendAgent + "para_event: " + eventType);
            Logger.E("[onUpdateSingleProgressBarInfo!] totalCount:" + totalCount + " doneCount:" + doneCount + " totalFileSize:" + totalFileSize + " doneFileSize" + doneFileSize);
            // After this branch, sentFinished blocks any later StopSend and the 60-second timer
            // returns to the previous view.
            if (eventType == 18)
            {
                //progress-popup.js copy to usb succ receive SEF_CSF_EVENT_SHARE_ALL_FILE_FINISHED! 
                Logger.E("[onUpdateSingleProgressBarInfo]SEF_CSF_EVENT_SHARE_ALL_FILE_FINISHED done_count = " + doneCount);
                string category = "SEND_TO_USB";
                string itemId = "EV011";
                string itemType = "";
                KpiLogger.Instance.Send(category, itemId, itemType);

                if (sendContent != null)
                {
                    sendContent.Text = TextResources.TextResources.Resources.COM_BDP_SID_SUCCESSFULLY_SENT;
                    // Moves the status line down by 30 because the guidance line below it is
                    // hidden next.
                    sendContent.PositionY = sendContent.PositionY + 30;
                }
                if (notRemoveUsbLb != null)
                {
                    notRemoveUsbLb.Hide();
                }
                if (cancelBtn != null)
                {
                    cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_OK;
                    ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
                }
                labelFilePercent.Text = "100%";
                firtProgressBar.CurrentValue = 100;
                contentViewModel.DeSelectAllItems();
                contentViewModel.SetNavigation(0);
                sentFinished = true;
                Logger.E("onUpdateSingleProgressBarInfo add timer sendViewtimer = null :" + (sendViewtimer == null));
                startTimer();
            }
            else if (eventType == 17)
            {
                //progress-popup.js copy to usb succ receive SEF_CSF_EVENT_SHARE_ONE_FILE_FINISHED!
                Logger.E("[onUpdateSingleProgressBarInfo] SEF_CSF_EVENT_SHARE_ONE_FILE_FINISHED need not handle ");
            }
            else if (eventType == 19)
            {
                totalFileSize = long.Parse(jsonData["param_share_current_file_size"].ToString());
                doneFileSize = long.Parse(jsonData["param_share_progress_file_size"].ToString());
                Logger.E("[onUpdateSingleProgressBarInfo]doneFileSize = " + doneFileSize);
                Logger.E("[onUpdateSingleProgressBarInfo]totalFileSize = " + totalFileSize);
                float per = (float)doneFileSize / (totalFileSize * 1.0f);
                labelFilePercent.Text = (Math.Floor(per * 100)).ToString() + "%";
                firtProgressBar.CurrentValue = (uint)Math.Floor(per * 100);
            }
            else if (eventType == 13)
            {
                //progress-popup.js copy to usb failed receive SEF_CSF_EVENT_SHARE_FAIL!
                Logger.E("progress-popup.js copy to usb failed receive SEF_CSF_EVENT_SHARE_FAIL!");
                shareFailed();
            }
        }

        /// <summary>
        /// Creates the file name label aligned to the start and the percentage label aligned to the
        /// end. In a reversed layout, each x is mirrored as panel width minus label width minus
        /// offset, so a label sits the same distance from the right edge that it would sit from the
        /// left.
        /// </summary>
        private void createDescription()
        {
            HorizontalAlignment ha = HorizontalAlignment.Begin;
            int posX = 0;
            int posY = 0;
            labelFileName = new SAF.SAFTextLabel();
            ha = HorizontalAlignment.Begin;
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                posX = OSDDefines.SendBgSizeX - OSDDefines.SendFileNameSizeX - OSDDefines.SendFileNamePosX;
                posY = OSDDefines.SendFileNamePosY;
            }
            else
            {
                posX = OSDDefines.SendFileNamePosX;
                posY = OSDDefines.SendFileNamePosY;
            }
            setTextLableAttr(labelFileName, "", OSDDefines.SendFileNameSizeX, OSDDefines.SendFileNameSizeY, posX, posY, ha);
            bgView.Add(labelFileName);

            labelFilePercent = new SAF.SAFTextLabel();
            ha = HorizontalAlignment.End;
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                posX = OSDDefines.SendBgSizeX - OSDDefines.SendFilePercentSizeX - OSDDefines.SendFilePercentPosX;
                posY = OSDDefines.SendFilePercentPosY;
            }
            else
            {
                posX = OSDDefines.SendFilePercentPosX;
                posY = OSDDefines.SendFilePercentPosY;
            }
            setTextLableAttr(labelFilePercent, "0%", OSDDefines.SendFilePercentSizeX, OSDDefines.SendFilePercentSizeY, posX, posY, ha);
            bgView.Add(labelFilePercent);
        }

        /// <summary>
        /// In the multi-item layout, the file name and percentage labels come first, then the
        /// per-file bar, the overall bar, and the "total" count and percentage row beneath them.
        /// </summary>
        private void createTwoProgressBarPopup()
        {
            Logger.E("[createTwoProgressBarPopup]createProgressBarPopup");
            HorizontalAlignment ha = HorizontalAlignment.End;
            int posX = 0;
            int posY = 0;

            createDescription();

            Logger.E("[createTwoProgressBarPopup] create first progressBar");
            firtProgressBar = new Tizen.TV.NUI.ProgressBar("C_ProgressBar_White");
            firtProgressBar.Size2D = new Tizen.NUI.Size2D(OSDDefines.SendPrgbarSizeX, OSDDefines.SendPrgbarSizeY);
            firtProgressBar.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            firtProgressBar.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            ha = HorizontalAlignment.Begin;
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                firtProgressBar.Position = new Position(OSDDefines.SendBgSizeX - OSDDefines.SendPrgbarSizeX - OSDDefines.SendPrgbarPosX, OSDDefines.SendPrgbarPosY, 0);
            }
            else
            {
                firtProgressBar.Position = new Position(OSDDefines.SendPrgbarPosX, OSDDefines.SendPrgbarPosY, 0);
            }
            firtProgressBar.MaxValue = 100;
            firtProgressBar.MinValue = 0;
            firtProgressBar.CurrentValue = 0;
            bgView.Add(firtProgressBar);

            Logger.E("[createTwoProgressBarPopup] create second progressBar");
            secondprogressBar = new Tizen.TV.NUI.ProgressBar("C_ProgressBar_White");
            secondprogressBar.Size2D = new Tizen.NUI.Size2D(OSDDefines.SendPrgbarSizeX, OSDDefines.SendPrgbarSizeY);
            secondprogressBar.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            secondprogressBar.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            // The second bar uses a fixed position whether or not the layout is reversed.
            secondprogressBar.Position = new Position(79.00032f, 368.99994f, 0);
            secondprogressBar.MaxValue = 100;
            secondprogressBar.MinValue = 0;
            secondprogressBar.CurrentValue = 0;
            bgView.Add(secondprogressBar);

            totalCountLb = new SAF.SAFTextLabel();
            ha = HorizontalAlignment.Begin;
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                posX = OSDDefines.SendBgSizeX - OSDDefines.SendFileNameSizeX - OSDDefines.SendFileNamePosX;
                posY = OSDDefines.SendTotalCountPosY;
            }
            else
            {
                posX = OSDDefines.SendFileNamePosX;
                posY = OSDDefines.SendTotalCountPosY;
            }
            setTextLableAttr(totalCountLb, TextResources.TextResources.Resources.COM_TV_SID_TOTAL, OSDDefines.SendFileNameSizeX, OSDDefines.SendFileNameSizeY, posX, posY, ha);
            bgView.Add(totalCountLb);

            labelTotalPercent = new SAF.SAFTextLabel();
            ha = HorizontalAlignment.End;
            if (MyContents.Common.Global.GetInstance().IsReversed)
            {
                posX = OSDDefines.SendBgSizeX - OSDDefines.SendTotalPercentSizeX - OSDDefines.SendTotalPercentPosX;
                posY = OSDDefines.SendTotalCountPosY;
            }
            else
            {
                posX = OSDDefines.SendTotalPercentPosX;
                posY = OSDDefines.SendTotalCountPosY;
            }
            setTextLableAttr(labelTotalPercent, "0%", OSDDefines.SendTotalPercentSizeX, OSDDefines.SendTotalPercentSizeY, posX, posY, ha);
            bgView.Add(labelTotalPercent);
        }

        /// <summary>
        /// Every payload refreshes the "done of total" text before the event-specific handling. The
        /// payload is cast and its fields read without a null check.
        /// </summary>
        private void onUpdateTwoProgressBarInfo(Object para)
        {
            Logger.E("onUpdateTwoProgressBarInfo [onUpdateProgressBarInfo !] JsonData par" + para);
            LitJson.JsonData jsonData = (LitJson.JsonData)para;

            totalCount = (int)jsonData["param_share_total_file_count"];
            doneCount = (int)jsonData["param_share_done_file_count"];
            Logger.E("[onUpdateTwoProgressBarInfo] doneCount = " + doneCount);
            // Counts are zero-padded to two digits, so 3 becomes "03" while 12 stays "12". A
            // negative done count is left unpadded.
            string doneCountTxt = doneCount.ToString();
            if (doneCount >= 0)
            {
                if (doneCountTxt.Length < 2)
                {
                    doneCountTxt = "0" + doneCountTxt;
                }
            }
            string totalCountTxt = totalCount.ToString();
            if (totalCountTxt.Length < 2)
            {
                totalCountTxt = "0" + totalCountTxt;
            }
            string totalTxt = TextResources.TextResources.Resources.COM_MIX_TOTAL;
            Logger.E("totalTxt :" +totalTxt);
            // The resource string holds {0} and {1} placeholders. A reversed layout swaps which
            // count fills each placeholder, so 3 done of 12 reads "03 … 12" normally and "12 … 03"
            // reversed. A null or empty template is used unchanged.
            if (!string.IsNullOrEmpty(totalTxt))
            {
                if (Global.GetInstance().IsReversed)
                {
                    totalTxt = totalTxt.Replace("{0}", totalCountTxt);
                    Logger.E("[onUpdateTwoProgressBarInfo] totalTxt 2 :" + totalTxt);
                    totalTxt = totalTxt.Replace("{1}", doneCountTxt);
                    Logger.E("[onUpdateTwoProgressBarInfo] totalTxt 1 :" + totalTxt);
                }
                else
                {
                    totalTxt = totalTxt.Replace("{0}", doneCountTxt);
                    Logger.E("[onUpdateTwoProgressBarInfo] totalTxt 1 :" + totalTxt);
                    totalTxt = totalTxt.Replace("{1}", totalCountTxt);
                    Logger.E("[onUpdateTwoProgressBarInfo] totalTxt 2 :" + totalTxt);
                }
            }
            if (totalCountLb != null)
            {
                totalCountLb.Text = totalTxt;
            }

            fileName = (string)jsonData["param_share_current_file_name"];
            labelFileName.Text = fileName;
            sendAgent = (int)jsonData["param_share_handle"];
            eventType = (int)jsonData["param_event"];
            Logger.E("[onUpdateTwoProgressBarInfo!] delAgent: " + sendAgent + "para_event: " + eventType);
            Logger.E("[onUpdateTwoProgressBarInfo!] totalCount:" + totalCount + " doneCount:" + doneCount + " totalFileSize:" + totalFileSize);
            // Finishing fills both bars and both percentages, shows success, turns the button into
            // OK, clears the selection and starts the 60-second return timer.
            if (eventType == 18)
            {
                //progress-popup.js copy to usb succ receive SEF_CSF_EVENT_SHARE_ALL_FILE_FINISHED! 
                Logger.E("[SendProgressBarView!]onUpdateTwoProgressBarInfo send finished");
                string category = "SEND_TO_USB";
                string itemId = "EV011";
                string itemType = "";
                KpiLogger.Instance.Send(category, itemId, itemType);

                if (sendContent != null)
                {
                    sendContent.Text = TextResources.TextResources.Resources.COM_BDP_SID_SUCCESSFULLY_SENT;
                    sendContent.PositionY = sendContent.PositionY + 30;
                }
                if (notRemoveUsbLb != null)
                {
                    notRemoveUsbLb.Hide();
                }
                if (cancelBtn != null)
                {
                    cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_OK;
                    ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
                }
                if (labelFilePercent)
                {
                    labelFilePercent.Text = "100%";
                }
                if (labelTotalPercent != null)
                {
                    labelTotalPercent.Text = "100%";
                }
                firtProgressBar.CurrentValue = 100;
                secondprogressBar.CurrentValue = 100;
                contentViewModel.DeSelectAllItems();
                contentViewModel.SetNavigation(0);
                sentFinished = true;

                Logger.E("onUpdateTwoProgressBarInfo add timer sendViewtimer = null :" + (sendViewtimer == null));
                startTimer();
            }
            else if (eventType == 17)
            {
                Logger.E("[onUpdateTwoProgressBarInfo] SEF_CSF_EVENT_SHARE_ONE_FILE_FINISHED done_count = " + doneCount);
                firtProgressBar.CurrentValue = 100;
                int secValue = doneCount * 100 / totalCount;
                secondprogressBar.CurrentValue = (uint)secValue;
                if (labelTotalPercent != null)
                {
                    labelTotalPercent.Text = secValue.ToString() + "%";
                }
            }
            else if (eventType == 19)
            {
                totalFileSize = long.Parse(jsonData["param_share_current_file_size"].ToString());
                doneFileSize = long.Parse(jsonData["param_share_progress_file_size"].ToString());
                Logger.E("[onUpdateTwoProgressBarInfo] doneFileSize = " + doneFileSize);
                Logger.E("[onUpdateTwoProgressBarInfo] totalFileSize = " + totalFileSize);
                float per = (float)doneFileSize / (totalFileSize * 1.0f);
                labelFilePercent.Text = (Math.Floor(per * 100)).ToString() + "%";
                firtProgressBar.CurrentValue = (uint)Math.Floor(per * 100);
            }
            else if (eventType == 13)
            {
                //progress-popup.js copy to usb failed receive SEF_CSF_EVENT_SHARE_FAIL!
                Logger.E("onUpdateTwoProgressBarInfo copy to usb failed receive SEF_CSF_EVENT_SHARE_FAIL!");
                shareFailed();
            }
        }

        /// <summary>
        /// Cancels the transfer with the last received handle and suspend value 0, resets
        /// selection, and shows the failure text with an OK button. It starts the same guarded
        /// return timer as startTimer, so no duplicate timer is created.
        /// </summary>
        private void shareFailed()
        {
            contentViewModel.StopSend(sendAgent, 0);
            contentViewModel.SetNavigation(0);
            contentViewModel.DeSelectAllItems();
            
            if (sendContent != null)
            {
                sendContent.Text = TextResources.TextResources.Resources.TV_COPY_FAILED;
                sendContent.PositionY = sendContent.PositionY + 30;
            }
            if (notRemoveUsbLb != null)
            {
                notRemoveUsbLb.Hide();
            }
            if (cancelBtn != null)
            {
                cancelBtn.Text = TextResources.TextResources.Resources.COM_SID_OK;
                ControlVoiceText.SetVoiceText(cancelBtn, cancelBtn.Text);
            }
            if (sendViewtimer == null)
            {
                sendViewtimer = new Timer(sendViewtimerOut);
                sendViewtimer.Tick += sendPopupViewTimerTick;
                sendViewtimer.Start();
            }

        }

        /// <summary>
        /// Unsubscribes before disposing and then clears the field, so startTimer or shareFailed
        /// can create a fresh timer later.
        /// </summary>
        private void stopSendViewTimer()
        {
            Logger.E("[SendProgressBarView]StopTimer");
            if (sendViewtimer != null)
            {
                sendViewtimer.Stop();
                sendViewtimer.Tick -= sendPopupViewTimerTick;
                Logger.E("[SendProgressBarView]stopSendViewTimer Release timer ");
                sendViewtimer.Dispose();
                sendViewtimer = null;
            }
        }
        /// <summary>
        /// Called from DestroyView and from the timer's own tick after the finish text has been
        /// spoken.
        /// </summary>
        private void stopfiveSecondsTimer()
        {
            if (fiveSecondsTimer != null)
            {
                fiveSecondsTimer.Stop();
                fiveSecondsTimer.Tick -= fiveSecondsTimerTick;
                Logger.E("[SendProgressBarView]Stop fiveSecondsTimer Release timer ");
                fiveSecondsTimer.Dispose();
                fiveSecondsTimer = null;
            }
        }
        private void stopTimer()
        {
            Logger.E("[SendProgressBarView]StopTimer");
            stopSendViewTimer();
            stopfiveSecondsTimer();
        }

        /// <summary>
        /// Only the Back key on key-down is handled. It releases both timers, cancels unless
        /// sending has finished, navigates back and consumes the event; other keys return false.
        /// </summary>
        private bool onKeyPressedEvent(Object source, View.KeyEventArgs e)
        {
            Logger.E("[SendProgressBarView@onKeyPressedEvent]");
            bool ret = false;
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[SendProgressBarView@onKeyPressedEvent] e.KeyPressedName = " + e.Key.KeyPressedName);
                if (e.Key.KeyPressedName.Equals("XF86Back"))
                {
                    Logger.E("OnKeyPressed exit infoview");

                    stopTimer();

                    stopSendAndReturn(0);
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Rebuilds the spoken summary from the current labels, according to the last event code,
        /// and plays it. For codes without a branch, such as 17 or none yet, the previous text is
        /// replayed. After a finish, the final text is spoken once and the timer is stopped. Errors
        /// from the speech call are logged rather than thrown out of the tick.
        /// </summary>
        private bool fiveSecondsTimerTick(Object source, Timer.TickEventArgs e)
        {
            Logger.E("[SendProgressBarView] fiveSecondsTimer_Tick");
            // Returning true keeps the timer firing; it ends only through stopfiveSecondsTimer.
            bool ret = true;
            if (fiveSecondsTimer != null)
            {
                Logger.E("[fiveSecondsTimer_Tick] don't kill timer, eventType: " + eventType);
                try
                {
                    if (eventType == 18)
                    {
                        Logger.E("[SendProgressBarView] fiveSecondsTimer_Tick copy all file finished");
                        if (itemCount > 1)
                        {
                            if (title != null && sendContent != null && totalCountLb != null && cancelBtn != null)
                            {
                                // Multi-item results are spoken as counts, with doneCount and
                                // totalCount joined by "of", rather than as a percentage.
                                voiceText = title.Text + ", " + sendContent.Text + ", " + doneCount + "of" + totalCount + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        else
                        {
                            if (title != null && sendContent != null && cancelBtn != null && labelFilePercent != null)
                            {
                                voiceText = title.Text + ", " + sendContent.Text + ", " + labelFilePercent.Text + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        Logger.I("[fiveSecondsTimer_Tick] all finished voiceText: " + voiceText);
                        stopfiveSecondsTimer();
                        Logger.E("if send finished, kill five seconds timer");
                    }
                    else if (eventType == 19)
                    {
                        Logger.E("[SendProgressBarView] fiveSecondsTimer_Tick sending......");
                        Logger.E("[SendProgressBarView] doneCount = " + doneCount + ", totalCount = " + totalCount);
                        if (itemCount > 1)
                        {
                            if (title != null && sendContent != null && notRemoveUsbLb != null && totalCountLb != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", " + sendContent.Text + ", " + notRemoveUsbLb.Text + ", " + doneCount + "of" + totalCount + ", " + TextResources.TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        else
                        {
                            if (title != null && sendContent != null && notRemoveUsbLb != null && cancelBtn != null && labelFilePercent != null)
                            {
                                voiceText = title.Text + ", " + sendContent.Text + ", " + notRemoveUsbLb.Text + ", " + labelFilePercent.Text + ", " + TextResources.TextResources.Resources.COM_SID_PLEASE_WAIT_UPPER + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        Logger.I("[SendProgressBarView] fiveSecondsTimer_Tick update voiceText: " + voiceText);
                    }
                    else if (eventType == 13)
                    {
                        if (itemCount > 1)
                        {
                            if (title != null && sendContent != null && totalCountLb != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", " + sendContent.Text + ", " + totalCountLb.Text + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        else
                        {
                            if (title != null && sendContent != null && cancelBtn != null)
                            {
                                voiceText = title.Text + ", " + sendContent.Text + ", " + cancelBtn.Text + ", " + TextResources.TextResources.Resources.TV_SID_BUTTON;
                            }
                        }
                        Logger.I("[fiveSecondsTimer_Tick] send fail voiceText: " + voiceText);
                    }
                    MyContents.Common.Tts.Play(voiceText);
                }
                catch (Exception ex)
                {
                    Logger.E("Tts play voice text error: " + ex.Message);
                }
            }

            return ret;
        }

        /// <summary>
        /// Fires once after the 60-second delay. It disposes its own timer before navigating back,
        /// so the return value does not lead to another tick.
        /// </summary>
        private bool sendPopupViewTimerTick(Object source, Timer.TickEventArgs e)
        {
            Logger.E("[SendProgressBarView] timer Callback sendPopupViewTimer_Tick");
            bool ret = true;
            stopSendViewTimer();
            MyContents.Common.Router.GetInstance().Back();

            return ret;
        }

        /// <summary>
        /// Every cancel-like path ends here. StopSend is skipped once sentFinished is set, but the
        /// navigation back always happens. The suspend value is 0 for button, back key and device
        /// change, and 1 for power off and onHidePopup.
        /// </summary>
        private void stopSendAndReturn(int SuspendValue)
        {
            Logger.E("[SendProgressBarView] stopSendAndReturn, should cancel sending.");

            if (sentFinished == false)
            {
                Logger.E("[SendProgressBarView] to cancel sending ");
                stopSend(sendAgent, SuspendValue);
            }
            MyContents.Common.Router.GetInstance().Back();
        }
        /// <summary>
        /// A device change cancels any transfer in progress and closes the popup.
        /// </summary>
        private void onDeviceChage(Object o)
        {
            Logger.E("Send progress bar onDeviceChage, cancel sending");
            stopSendAndReturn(0);
        }


        /// <summary>
        /// Uses suspend value 1, unlike the user-initiated paths, and otherwise follows the same
        /// cancel-and-return flow.
        /// </summary>
        public void onPowerOff(Object o)
        {
            Logger.E("Send progress bar onPowerOff, cancel sending");
            stopSendAndReturn(1);
        }

        private void onHidePopup(Object o)
        {
            Logger.E("[SendProgressBarView]onHidePopup");
            stopSendAndReturn(1);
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
        /// Timers are stopped first so no tick runs against disposed views. The panel is then
        /// removed from the dim layer and the dim layer from parentView, and failures while
        /// removing are logged and not rethrown. The five subscriptions made in the constructor are
        /// removed, and the device list is re-fetched unless the process is terminating.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[SendProgressBarView] DestroyView!");
            stopTimer();
            try
            {
                if (firstLayerMap != null)
                {
                    firstLayerMap.Dispose();
                    firstLayerMap = null;
                }
                if (bgView != null)
                {
                    // remove firstLayerBg
                    if (firstLayerBg != null)
                    {
                        bgView.Remove(firstLayerBg);
                        firstLayerBg.Dispose();
                        firstLayerBg = null;
                    }
                    bgView.Hide();
                    dimBgView.Remove(bgView);
                    Logger.E("[SendProgressBarView] remove bgView!");
                    bgView.Dispose();
                }
                if (dimBgView != null)
                {
                    parentView.Remove(dimBgView);

                    dimBgView.Dispose();
                }
            }
            catch (Exception e)
            {
                Logger.E("[SendProgressBarView] remove dimBgView error: " + e.Message);
            }
            EventMediator.Remove("SendEvent", onUpdateProgressBarInfo);
            EventMediator.Remove("EventTypeHighcontrastChange", onHighcontrastChange);
            EventMediator.Remove("OnPowerChange", onPowerOff);
            EventMediator.Remove("OnDeviceChange", onDeviceChage);
            EventMediator.Remove("OnProcessTerminated", onProcessTerminate);
            Logger.E("after send, repeat get device list, for update device list memory");
            if (!termianteProcess)
            {
                DeviceProvider.GetInstance().GetAllDevice();
            }
        }
        /// <summary>
        /// Sets the flag before cancelling, so that DestroyView knows to skip the device list
        /// refresh.
        /// </summary>
        private void onProcessTerminate(Object o)
        {
            Logger.E(" DeleteProgressBarView onProcessTerminate ");
            termianteProcess = true;
            onDeviceChage(o);
        }
        private void Update(object sender, SAF.PropertyChangedEventArgs e)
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
        /// Hides only the panel; the dim layer stays attached and visible.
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
