/*
 * Shows a modal PIN-entry popup centred over a dimmed screen, reports its outcome to subscribers
 * through UBPinpopupEvent and then gives focus back. Show records the parent and the view to
 * refocus. createMsgBox then renders the dim, builds the SAF pin popup, hooks its command and key
 * events, takes focus, starts a one-minute timeout and speaks a summary. A command result, the
 * Back key and the timeout each end through hideView, which stops the timer, detaches the popup,
 * refocuses and destroys the dim. The single shared instance keeps this state between calls.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.TV.UB.Extension;

namespace com.quavilor.tv.safLaunchBridge
{
    public class UBPinPopupEx
    {
        /// <summary>
        /// bAccepted is true only for PasswordAccepted. keyEv is the Back key event, or else the
        /// last recorded key-down, which is null if none was seen.
        /// </summary>
        public delegate void UBPinpopupEventHdl(bool bAccepted, View.KeyEventArgs keyEv);
        public event UBPinpopupEventHdl UBPinpopupEvent;
        private int BG_W = 1920;
        private int BG_H = 1080;
        private SAFPinPopup pinPopup = null;
        private View lastFocusWgt = null;
        private View parentView = null;
        /// <summary>
        /// Reused object holding the most recent key-down seen by the popup; it is passed to
        /// subscribers on every outcome except Back.
        /// </summary>
        private View.KeyEventArgs lastKeyType = null;
        private SAFPinPopup.PinPopupParam param = null;
        private bool isShowing = false;
        private Timer timer;
        /// <summary>
        /// Spoken after the button text in the voice guide. It stays set across popups until
        /// changed, and null falls back to the word Button.
        /// </summary>
        private string btnTtsText = null;
        /// <summary>
        /// Private constructor, so Instance is the only popup controller.
        /// </summary>
        private UBPinPopupEx()
        {

        }
        private static UBPinPopupEx PinpopupInstance = new UBPinPopupEx();

        public static UBPinPopupEx Instance
        {
            get
            {
                return PinpopupInstance;
            }
        }

        public bool IsShowing
        {
            get { return isShowing; }
        }

        public View LastFocusView
        {
            get { return lastFocusWgt; }
        }

        public void SetBtnTtsText(string ttsText)
        {
            LaunchBridgeLogger.Log("button ttsText = " + ttsText);
            btnTtsText = ttsText;
        }
        //@brief show the message box
        //@PARAM> parent
        //@PARAM> lastFocusWidget
        //@PARAM> title      title
        //@PARAM> contentText contentText
        //@PARAM> pin1LineText password notice
        //@PARAM> button     button display text
        //@PARAM> inPutErrorText setting wrong password display text 
        public void Show(View parent, View lastFocusWidget, SAFPinPopup.PinPopupParam msgParam)
        {
            LaunchBridgeLogger.Log("this.isShowing = " + isShowing.ToString());
            // Showing again while visible first tears down the current popup, which also removes
            // every UBPinpopupEvent subscriber. Handlers attached before this call are therefore
            // lost.
            if (isShowing)
            {
                //already showing
                Destory();
            }
            parentView = parent;
            param = msgParam;
            if (null == lastFocusWidget)
            {
                // With no widget given, the currently focused view is remembered, so hideView can
                // return focus to it.
                lastFocusWidget = SAFFocusMgr.GetInstance().GetFocus();
            }
            lastFocusWgt = lastFocusWidget;
            // parent must be non-null here, since createMsgBox adds the popup's background view to
            // it directly.
            createMsgBox();
            isShowing = true;
            LaunchBridgeLogger.Log();
        }

        /// <summary>
        /// Public teardown that raises no UBPinpopupEvent: it hides the popup, refocuses, drops
        /// every subscriber and forgets the parent and focus target.
        /// </summary>
        public void Destory()
        {
            hideView();
            unRegisterEventCB();
            parentView = null;
            lastFocusWgt = null;
        }

        //@breif createMsgBox
        private void createMsgBox()
        {

            LaunchBridgeLogger.Log();
            //3.render dim view
            UBDimView.Instance.RenderDim(parentView);


            // A fresh parameter object goes to SAFPinPopup, with a blank pin line text. The
            // caller's param is kept separately for the voice guide.
            SAFPinPopup.PinPopupParam msgparam = new SAFPinPopup.PinPopupParam();
            LaunchBridgeLogger.Log();
            string password = SealVconf.GetVconfString("db/menu/system/change_pin");

            int[] pinPassword = new int[4] { 0, 0, 0, 0 };


            for (int i = 0; i < 4; i++)
            {
                pinPassword[i] = int.Parse(password[i].ToString());
            }

            msgparam.title = param.title;
            msgparam.contentText = param.contentText;
            msgparam.pin1LineText = "";
            msgparam.buttonText = param.buttonText;
            msgparam.inPutErrorText = param.inPutErrorText;
            LaunchBridgeLogger.Log("content:" + msgparam.contentText);
            pinPopup = new SAFPinPopup(msgparam);

            DelegateCommand msgHandleCmd = new DelegateCommand(this.ExeMsgBoxCmd);
            // Popup outcomes arrive as commands and are handled by ExeMsgBoxCmd.
            pinPopup.BindCommand(msgHandleCmd);

            //left top 0, 0
            pinPopup.bgView.ParentOrigin = ParentOrigin.TopLeft;
            pinPopup.bgView.PivotPoint = PivotPoint.TopLeft;
            // When DeviceInfo.Instance.Enlarge is set, centring uses 1.2 times the popup's width
            // and height. For example, a width of 800 becomes 960, giving an x position of (1920 -
            // 960) / 2 = 480.
            float needW =   (DeviceInfo.Instance.Enlarge)? (float)(((double)pinPopup.bgView.SizeWidth) * 1.2) : pinPopup.bgView.SizeWidth;
            float needH = (DeviceInfo.Instance.Enlarge)? (float)(((double)pinPopup.bgView.SizeHeight) * 1.2) : pinPopup.bgView.SizeHeight;
            pinPopup.bgView.Position = new Position((BG_W - needW) / 2, (BG_H - needH) / 2, 0);
            LaunchBridgeLogger.Log("safMsgBox.bgView.SizeWidth = " + needW);

            // Key events on the background view drive Back handling and key tracking in
            // OnKeyPressed; hideView detaches this handler.
            pinPopup.bgView.KeyEvent += OnKeyPressed;
            parentView.Add(pinPopup.bgView);

            SAFFocusMgr.GetInstance().SetFocus(pinPopup.pinPopup);
            // Starts the one-minute timeout; if it fires, TimerTick closes the popup and reports
            // false.
            startTimer();
            LaunchBridgeLogger.Log();
            playVoiceGuide();
            LaunchBridgeLogger.Log();

        }

        private void hideView()
        {
            // The timer stops first so no timeout fires after the popup is gone. Then the popup is
            // detached and dropped, focus returns to the saved widget and the dim is removed last.
            // A repeat call skips the popup part but still refocuses and destroys the dim.
            LaunchBridgeLogger.Log();
            stopTimer();
            if (null != pinPopup)
            {
                LaunchBridgeLogger.Log();
                if (null != pinPopup.bgView.GetParent())
                {
                    pinPopup.bgView.GetParent().Remove(pinPopup.bgView);
                }
                pinPopup.bgView.KeyEvent -= OnKeyPressed;
                pinPopup.HideView();
                pinPopup = null;
            }
            isShowing = false;

            SAFFocusMgr.GetInstance().SetFocus(lastFocusWgt);
            UBDimView.Instance.DestroyDim();
        }
        private void unRegisterEventCB()
        {
            LaunchBridgeLogger.Log();
            if (null == UBPinpopupEvent)
            {
                return;
            }
            // Each handler in the invocation list is removed one by one, leaving the event with no
            // subscribers.
            Delegate[] dgts = UBPinpopupEvent.GetInvocationList();

            LaunchBridgeLogger.Log("dgts.length = " + dgts.Length);
            foreach (Delegate dgt in dgts)
            {
                UBPinpopupEventHdl hdl = dgt as UBPinpopupEventHdl;
                UBPinpopupEvent -= hdl;

            }
        }


        /// <summary>
        /// 执行MsgBox 回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExeMsgBoxCmd(object sender, CommandEventArgs e)
        {

            LaunchBridgeLogger.Log("ExeMsgBoxCmd clickedBtnIndex = " + e.Parameter);
            LaunchBridgeLogger.Log(" Parameter = " + e.Parameter);
            // Cancel and accept close the popup before notifying, so handlers run with focus
            // already restored. A failed password leaves the popup open, plays a fixed speech
            // string and reports false. None of these branches unsubscribes handlers, unlike the
            // Back and timeout paths.
            if ((SAFPinPopup.PinResultEventType)e.Parameter == SAFPinPopup.PinResultEventType.ClickCancel)
            {
                LaunchBridgeLogger.Log(" ClickCancel");

                hideView();
                UBPinpopupEvent?.Invoke(false, lastKeyType);

            }
            else if ((SAFPinPopup.PinResultEventType)e.Parameter == SAFPinPopup.PinResultEventType.PasswordAccepted)
            {
                LaunchBridgeLogger.Log("PasswordAccepted");
                hideView();
                UBPinpopupEvent?.Invoke(true, lastKeyType);


            }
            else if ((SAFPinPopup.PinResultEventType)e.Parameter == SAFPinPopup.PinResultEventType.PasswordFailed)
            {
                LaunchBridgeLogger.Log("PasswordFailed");
                TtsWrapper.GetInstance().Play("Errrrrrrrrrrrrrrrrrrrrrrrrrrror", false);
                UBPinpopupEvent?.Invoke(false, lastKeyType);

            }
        }

        private bool OnKeyPressed(object source, View.KeyEventArgs e)
        {
            LaunchBridgeLogger.Log();
            // Back on key-down closes the popup, reports false with this key event, drops all
            // subscribers and returns true, so the key is consumed.
            if ((e.Key.State == Key.StateType.Down) && e.Key.KeyPressedName.Equals("XF86Back"))
            {
                LaunchBridgeLogger.Log();
                hideView();
                LaunchBridgeLogger.Log();
                UBPinpopupEvent?.Invoke(false, e);
                unRegisterEventCB();
                LaunchBridgeLogger.Log();
                return true;
            }
            else
            {
                if (e.Key.State == Key.StateType.Down)
                {
                    LaunchBridgeLogger.Log();
                    if (null == lastKeyType)
                    {
                        // Only the Key is copied into the reused args object; returning false lets
                        // the key continue to the popup.
                        lastKeyType = new View.KeyEventArgs();
                    }
                    lastKeyType.Key = e.Key;
                }
                LaunchBridgeLogger.Log();
                return false;
            }
        }
        private void OnMessageBoxFocusChangeCmd(object sender, CommandEventArgs e)
        {
            LaunchBridgeLogger.Log();
            startTimer();
            SAFMessageBox.FocusChangeIndexArgs focusMsgBoxArg = e.Parameter as SAFMessageBox.FocusChangeIndexArgs;
            if (null != focusMsgBoxArg)
            {
                LaunchBridgeLogger.Fatal("FromIndex = " + focusMsgBoxArg.FromIndex + ",ToIndex = " + focusMsgBoxArg.ToIndex);
                if (focusMsgBoxArg.ToIndex >= 0)
                {
                }
                else
                {
                    LaunchBridgeLogger.Log("toindex < 0, stoptimer");
                    stopTimer();
                }
            }
        }

        private void playVoiceGuide()
        {
            LaunchBridgeLogger.Log();
            if (null != pinPopup && null != param)
            {
                LaunchBridgeLogger.Log();
                // For example, title Enter PIN, content Type your PIN, button OK and no button
                // speech text give "Enter PIN,Type your PIN,OK Button".
                string ttsdata = param.title + "," + param.contentText + "," + param.buttonText + " " + (btnTtsText ?? "Button");
                TtsWrapper.GetInstance().Play(ttsdata, false);
            }
        }

        /// <summary>
        /// Any running timer is replaced, so each call restarts the full 60000 ms countdown.
        /// </summary>
        private void startTimer(uint millisecond = 60000) //一分钟
        {
            stopTimer();
            LaunchBridgeLogger.Log("CreateTimer! ");
            timer = new Timer(millisecond);
            timer.Tick += TimerTick;
            timer.Start();
            LaunchBridgeLogger.Log();
        }

        private void stopTimer()
        {
            LaunchBridgeLogger.Log();
            if (null != timer)
            {
                LaunchBridgeLogger.Log();
                timer.Stop();
                timer.Tick -= TimerTick;
                // Unsubscribing, disposing and nulling the timer means a later startTimer builds a
                // new one and repeated stopTimer calls only log.
                timer.Dispose();
                timer = null;
            }
        }
        private bool TimerTick(object source, EventArgs e)
        {
            LaunchBridgeLogger.Log();
            hideView();
            UBPinpopupEvent?.Invoke(false, lastKeyType);
            unRegisterEventCB();
            LaunchBridgeLogger.Log();
            // The timeout is reported like a cancel, with the last recorded key, and all
            // subscribers are removed. Returning false stops the timer from ticking again.
            return false;
        }
    }
}
