/*
 * Shows a modal message popup over a dimmed full-screen layer and turns each button press, the
 * Back key or a 30-second timeout into navigation plus a playback or exit event. RenderView reads
 * the message and a skip flag from the navigation parameter, builds the background, then the popup
 * inside it, reads the popup aloud and starts the timer. The skip flag decides which buttons
 * appear and what each input does: when skipping is allowed, closing the popup moves on to the
 * next track; otherwise it ends or exits the player. DestroyView stops the timer, drops the
 * "HidePopup" listener added in the constructor and removes the views from the inside out.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.Service.SAF;
using LitJson;


namespace org.tizen.musicplayer
{
    class MusicPlayerPopupView : IBaseView
    {
        /// <summary>
        /// Container supplied by the navigation info in RenderView; bgView is added to it and later
        /// removed from it in DestroyView.
        /// </summary>
        private Tizen.NUI.BaseComponents.View parentView;
        /// <summary>
        /// Full-screen dimming layer that owns the popup, so hiding or showing it hides or shows
        /// the popup too.
        /// </summary>
        private Tizen.NUI.BaseComponents.View bgView;
        private Tizen.NUI.BaseComponents.TextLabel strContent;
        private Tizen.TV.NUI.Popup popupCtr;
        /// <summary>
        /// Overwritten from the "showskip" parameter in RenderView before CreateMsgBox runs,
        /// because both the button layout and every input handler branch on it.
        /// </summary>
        private bool skipflag = true; /**< if show skip ,default true */
        private Timer timer;
        /// <summary>
        /// Set in RenderView to a dark tone, or to opaque white when high contrast is on.
        /// </summary>
        private float[] color = new float[4];

        public MusicPlayerPopupView()
        {
            Logger.E("[PopupView]  MusicPlayerPopupView");
            // Registers for the "HidePopup" event for the lifetime of this view; DestroyView
            // removes the same handler.
            EventMediator.On("HidePopup", this.HidePopup);
        }

        private void CreateBG()
        {
            Logger.E("[PopupView]  CreateBG ");
            // Builds the layer only once, so a second call keeps the existing view instead of
            // stacking another one.
            if (bgView == null)
            {
                bgView = new Tizen.NUI.BaseComponents.View();
                // Covers a 1920x1080 screen from the top-left corner with a mostly transparent
                // tint (alpha 0.4) that dims what lies beneath.
                bgView.Size2D = new Size2D(1920, 1080);
                bgView.Position = new Position(0.0f, 0.0f, 0.0f);
                bgView.ParentOrigin = ParentOrigin.TopLeft;
                bgView.PivotPoint = PivotPoint.TopLeft;
                bgView.BackgroundColor = new Tizen.NUI.Color(0.0f, 0.1f, 0.1f, 0.4f);
                parentView.Add(bgView);
                // Raised so the dimming layer sits above the parent's other children and the popup
                // added to it is drawn on top.
                bgView.RaiseToTop();
            }
        }

        private void CreateMsgBox(string content)
        {
            Logger.E("[PopupView]  CreateMsgBox ");
            // Requires CreateBG to have run first, since the popup is added to bgView.
            popupCtr = new Tizen.TV.NUI.Popup("C_PopupBasic_WhiteBottom");
            bgView.Add(popupCtr);
            popupCtr.Focusable = true;
            popupCtr.ParentOrigin = ParentOrigin.TopLeft;
            popupCtr.Size2D = new Size2D(1020, 450);
            // Placed at (450, 315) so the 1020x450 box is centred on the 1920x1080 layer:
            // (1920-1020)/2 = 450 and (1080-450)/2 = 315.
            popupCtr.Position = new Position(450.0f, 315.0f, 0.0f);
            popupCtr.TitleText = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P;

            // Focus starts on the first button, which is Skip when skipping is allowed and Stop
            // otherwise.
            popupCtr.FocusedButtonIndex = 0;

            // Button layout, which keyEventHandler must mirror by index: with skip, 0 is Skip, 1
            // is Stop and 2 is the details view; without skip, 0 is Stop and 1 is the details
            // view. On a BD device the details button is left out, so the counts are 2 and 1
            // instead of 3 and 2.
            if (skipflag)
            {
                if (mycontents.Utility.GetInstance().IsBdDevice())
                {
                    popupCtr.ButtonCount = 2;
                    popupCtr.SetButtonText(0, TextResources.TextResources.Resources.COM_SID_SKIP);
                    popupCtr.SetButtonText(1, TextResources.TextResources.Resources.COM_SID_STOP);
                }
                else
                {
                    popupCtr.ButtonCount = 3;
                    popupCtr.SetButtonText(0, TextResources.TextResources.Resources.COM_SID_SKIP);
                    popupCtr.SetButtonText(1, TextResources.TextResources.Resources.COM_SID_STOP);
                    popupCtr.SetButtonText(2, TextResources.TextResources.Resources.SID_DETAILS_KR_VIEW); //detail view
                }
            }
            else
            {
                if (mycontents.Utility.GetInstance().IsBdDevice())
                {
                    popupCtr.ButtonCount = 1;
                    popupCtr.SetButtonText(0, TextResources.TextResources.Resources.COM_SID_STOP);
                }
                else
                {
                    popupCtr.ButtonCount = 2;
                    popupCtr.SetButtonText(0, TextResources.TextResources.Resources.COM_SID_STOP);
                    popupCtr.SetButtonText(1, TextResources.TextResources.Resources.SID_DETAILS_KR_VIEW); //detail view
                }
            }
            popupCtr.FocusChangedEvent += focusChangedHandler;
            popupCtr.PopupEvent += keyEventHandler;
            popupCtr.KeyEvent += onKeyPressedEvent;
            popupCtr.EnlargeType = Tizen.TV.NUI.EnlargeType.Width;
            bgView.Add(popupCtr);

            try
            {
                strContent = new Tizen.TV.Service.SAF.SAFTextLabel();
                strContent.PositionUsesPivotPoint = true;
                strContent.ParentOrigin = ParentOrigin.Center;
                strContent.PivotPoint = PivotPoint.Center;
                strContent.Position = new Position(0.0f, 0.0f, 0.0f);
                strContent.Size2D = new Size2D(800, 120);
                strContent.MultiLine = true;
                strContent.Text = content;
                strContent.PointSize = 30;
                strContent.VerticalAlignment = VerticalAlignment.Center;
                strContent.HorizontalAlignment = HorizontalAlignment.Center;
                popupCtr.Add(strContent);

                popupCtr.RaiseToTop();

                // Moving focus onto the popup lets it receive the key and focus events wired
                // above.
                Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(popupCtr);
                // Spoken text joins the title, the message, the focused button's label and the
                // word for button with commas, e.g. title, message, Skip label, button word when
                // skipping is allowed.
                string played = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P + "," + strContent.Text
                    + "," + popupCtr.GetButtonText(popupCtr.FocusedButtonIndex) + "," + TextResources.TextResources.Resources.TV_SID_BUTTON;
                Tts.Play(played);
            }
            catch (Exception err)
            {
                Logger.E("-----error[" + err.Message + "]");
                // A failure while building the label is only logged; the popup stays on screen
                // without its message text.
                return;
            }

        }

        private void focusChangedHandler(object o, Tizen.TV.NUI.Popup.FocusChangedEventArgs args)
        {
            // Reads out the newly focused button's label followed by the word for button each time
            // focus moves between buttons.
            string played = popupCtr.GetButtonText(args.ToIndex) + " " + TextResources.TextResources.Resources.TV_SID_BUTTON;
            Tts.Play(played);
        }

        private void keyEventHandler(object sender, Tizen.TV.NUI.Popup.PopupEventArgs e)
        {
            Logger.E("-----e.ButtonIndex[" + e.ButtonIndex + "]");

            // Only click events are acted on; other popup event types fall through with no effect.
            if (e.PopupEventType == Tizen.TV.NUI.Popup.EventType.ButtonClicked)
            {
                if (skipflag)
                {
                    if (e.ButtonIndex == 0)
                    {
                        Logger.E("-----button 1 clicked");
                        // Each button first navigates back to close this popup, then triggers the
                        // follow-up event.
                        mycontents.Router.GetInstance().Back();
                        if(mycontents.AppStatus.GetInstance().IsDMRMusicPlayerExist){
                            // Skip either reports to a running DMR player with the value 2 or asks
                            // the player to move on to the next track.
                            EventMediator.Trigger("DmrPlayerFiledone", (object)2);
                        }else{
                            EventMediator.Trigger("EventTypePlayNextMusic", null);
                        }
                    }
                    else if (e.ButtonIndex == 1)
                    {
                        Logger.E("-----button 2 clicked");
                        mycontents.Router.GetInstance().Back();
                        // Stop exits the music player app when it is running; otherwise it
                        // navigates back a second time, leaving the screen beneath the popup as
                        // well.
                        if (mycontents.AppStatus.GetInstance().IsMusicPlayerAppExist)
                        {
                            Logger.E("[PopupView] MusicPlayerApp Exit process !");
                            mycontents.MyContentsStatusMachine.ChangeStatus(5);
                            EventMediator.Trigger("ExitMusicplayer", (object)null);
                        }
                        else
                        {
                            mycontents.Router.GetInstance().Back();
                        }

                    }
                    else if (e.ButtonIndex == 2)
                    {
                        Logger.E("-----button 3 clicked");
                        mycontents.Router.GetInstance().Back();
                        // The details button launches a separate app, passing a JSON message with
                        // source, event type and data fields.
                        JsonData msg_content = new JsonData();
                        msg_content["WIDGET_ID_SRC"] = "com.quavilor.tv.mycontents";
                        msg_content["EVENT_TYPE"] = "4201";
                        msg_content["DATA"] = "&menuitem=read_before_playing";
                        bool ret = Tizen.TV.Service.Seal.SealAul.LaunchApp("org.tizen.litewebappservice", msg_content);
                        Logger.E("[music-player] deepLinkEmanual, result = " + ret);

                    }
                }
                else
                {
                    // Without skip, index 0 is Stop: it exits the music player app if running,
                    // else finishes a DMR player, else navigates back again.
                    if (e.ButtonIndex == 0)
                    {
                        Logger.E("-----button 1 clicked");
                        mycontents.Router.GetInstance().Back();
                        if (mycontents.AppStatus.GetInstance().IsMusicPlayerAppExist)
                        {
                            Logger.E("[PopupView] MusicPlayerApp Exit process !");
                            mycontents.MyContentsStatusMachine.ChangeStatus(5);
                            EventMediator.Trigger("ExitMusicplayer", (object)null);
                        }
                        else if (mycontents.AppStatus.GetInstance().IsDMRMusicPlayerExist)
                        {
                            mycontents.MyContentsStatusMachine.ChangeStatus(5);
                            EventMediator.Trigger("DmrPlayerFiledone", (object)2);
                        }
                        else
                        {
                            mycontents.Router.GetInstance().Back();
                        }

                    }
                    else if (e.ButtonIndex == 1)
                    {
                        Logger.E("-----button 2 clicked");
                        mycontents.Router.GetInstance().Back();
                        JsonData msg_content = new JsonData();
                        msg_content["WIDGET_ID_SRC"] = "com.quavilor.tv.mycontents";
                        msg_content["EVENT_TYPE"] = "4201";
                        msg_content["DATA"] = "&menuitem=read_before_playing";
                        bool ret = Tizen.TV.Service.Seal.SealAul.LaunchApp("org.tizen.litewebappservice", msg_content);
                        Logger.E("[music-player] deepLinkEmanual, result = " + ret);

                    }
                }

            }

        }

        private bool onKeyPressedEvent(object source, Tizen.NUI.BaseComponents.View.KeyEventArgs e)
        {
            // Only key-down presses are examined, so each Back press is handled once rather than
            // on both down and up.
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.E("[PopupView]  e.KeyPressedName = " + e.Key.KeyPressedName);

                if (e.Key.KeyPressedName == "XF86Back")
                {
                    // Back mirrors the timeout: with skip it closes the popup and moves on;
                    // without skip it changes status and finishes the DMR player or exits the
                    // music player.
                    if (skipflag)
                    {
                        Logger.E("OnKeyPressed exit popupview");
                        mycontents.Router.GetInstance().Back();
                        if(mycontents.AppStatus.GetInstance().IsDMRMusicPlayerExist){
                            EventMediator.Trigger("DmrPlayerFiledone", (object)2);
                        }else{
                            EventMediator.Trigger("EventTypePlayNextMusic", null);
                        }
                    }
                    else
                    {
                        mycontents.MyContentsStatusMachine.ChangeStatus(5);
                        if(mycontents.AppStatus.GetInstance().IsDMRMusicPlayerExist){
                             EventMediator.Trigger("DmrPlayerFiledone", (object)2);
                        }else{
                            Logger.E("[PopupView] network not stable exit musicplayer!");
                            EventMediator.Trigger("ExitMusicplayer", null);
                        }
                        
                    }

                    // Returning true consumes the Back key; any other key returns false and is
                    // left unconsumed.
                    return true;
                }
            }
            return false;
        }

        public void RenderView(ViewInfo viewInfo = null)

        {
            Logger.E("[PopupView]  RenderView ");
            // Cleared on every render so a missing viewInfo leaves no container from an earlier
            // render.
            this.parentView = null;

            if (viewInfo != null)
            {
                parentView = viewInfo.navigateViewInfo.ParentView;
                JsonData messageParameter = viewInfo.navigateViewInfo.Parameter as JsonData;
                // Without a parameter carrying "msgContent" the popup is not built and the router
                // navigates back at once.
                if (messageParameter != null && messageParameter["msgContent"] != null)
                {
                    Logger.E("-----message Param: " + messageParameter);
                    color = FunctionUtil.Instance.GetColor("#262626", 230);
                    if (FunctionUtil.Instance.Ishightcontrast)
                    {
                        color = FunctionUtil.Instance.GetColor("#ffffff", 255);
                    }
                    CreateBG();
                    string msgContent = messageParameter["msgContent"].ToString();
                    // The "showskip" value is cast directly to bool, so the parameter must hold a
                    // boolean there.
                    skipflag = (bool)messageParameter["showskip"];
                    CreateMsgBox(msgContent);

                    //set timer
                    timer = new Timer(30000);
                    timer.Tick += this.PopupViewTimer_Tick;
                    timer.Start();
                }
                else
                {
                    Logger.E("-----error messageParameter = null");
                    mycontents.Router.GetInstance().Back();
                }
            }
            else
            {
                Logger.E("viewInfo is null");
            }
        }

        private bool PopupViewTimer_Tick(object source, Timer.TickEventArgs e)
        {
            Logger.E("[PopupView] timer Callback PopupViewTimer_Tick");
            // Same outcome as the Back key: with skip, close and go on to the next track or finish
            // the DMR player; without skip, change status and finish the DMR player or exit the
            // player.
            if (skipflag)
            {
                mycontents.Router.GetInstance().Back();
                if (mycontents.AppStatus.GetInstance().IsDMRMusicPlayerExist)
                {
                    EventMediator.Trigger("DmrPlayerFiledone", (object)2);
                }
                else
                {
                    EventMediator.Trigger("EventTypePlayNextMusic", null);
                }
            }
            else
            {
                mycontents.MyContentsStatusMachine.ChangeStatus(5);
                if (mycontents.AppStatus.GetInstance().IsDMRMusicPlayerExist)
                {
                    EventMediator.Trigger("DmrPlayerFiledone", (object)2);
                }
                else
                {
                    Logger.E("[PopupView] network not stable exit musicplayer!");
                    EventMediator.Trigger("ExitMusicplayer", null);
                }
            }
            // Returning true keeps the timer running; StopTimer is what halts it.
            return true;
        }

        /// <summary>
        /// Unsubscribes before disposing and nulls the field, so a second call does nothing.
        /// </summary>
        public void StopTimer()
        {
            Logger.E("[PopupView]StopTimer");
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= this.PopupViewTimer_Tick;
                timer.Dispose();
                timer = null;
            }
        }

        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[PopupView]DestroyView");
            StopTimer();
            EventMediator.Remove("HidePopup", this.HidePopup);//remove event handler
            // Clears the shared popup-shown flag kept by FunctionUtil so other code no longer sees
            // a popup as open.
            if (FunctionUtil.Instance.GetPopupShow())
            {
                FunctionUtil.Instance.SetPopupShow(false);
            }
            // Removal runs from the inside out, label from popup, popup from layer, layer from
            // parent, so each child is detached before its container is disposed.
            if (strContent != null)
            {
                popupCtr.Remove(strContent);
                strContent.Dispose();
                strContent = null;
            }


            if (popupCtr != null)
            {
                // Detaches the click handler before the popup is disposed.
                popupCtr.PopupEvent -= keyEventHandler;
                bgView.Remove(popupCtr);
                popupCtr.Dispose();
                popupCtr = null;
            }

            if (bgView != null)
            {
                parentView.Remove(bgView);
                bgView.Dispose();
                bgView = null;
            }

        }

        /// <summary>
        /// Hides only the layer; the popup, timer and event listener are left in place, so a
        /// timeout can still fire while hidden.
        /// </summary>
        public void HideView(ViewInfo viewInfo = null)
        {
            Logger.E("[PopupView]HideView");
            if (bgView != null)
            {
                bgView.Hide();
            }
        }

        /// <summary>
        /// Pausing and resuming only log; the timer keeps running.
        /// </summary>
        public void PauseView(ViewInfo viewInfo = null)
        {
            Logger.E("[PopupView]PauseView");

        }

        public void ResumeView(ViewInfo viewInfo = null)
        {
            Logger.E("[PopupView]ResumeView");

        }

        /// <summary>
        /// Shows the layer again after HideView; logs instead if the view was never built or was
        /// already destroyed.
        /// </summary>
        public void ShowView(ViewInfo viewInfo = null)
        {
            Logger.E("[PopupView]ShowView");
            if (bgView != null)
            {
                bgView.Show();
            }
            else
            {
                Logger.E("[PopupView]ShowView bgView is null");
            }
        }
        /// <summary>
        /// Handler for the "HidePopup" event; it navigates back only while the popup exists, i.e.
        /// after CreateMsgBox and before DestroyView.
        /// </summary>
        private void HidePopup(object o)
        {
            Logger.E("[music player Popup]HidePopup");
            if (popupCtr != null)
            {              
                mycontents.Router.GetInstance().Back();               
            }
        }

    }

}
