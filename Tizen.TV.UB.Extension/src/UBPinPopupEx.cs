/*
 * A singleton that puts an SAF PIN entry popup on a parent view the caller passes in, centres it
 * on a 1920x1080 surface and reports results to subscribers of UBPinpopupEvent. Show removes any
 * earlier popup through hideView, then createMsgBox builds a new one. It binds ExeMsgBoxCmd as the
 * popup's command, hooks the key and focus handlers, starts a 60-second timer and speaks the title
 * and content. Results come back through ExeMsgBoxCmd (cancel, accepted, failed), OnKeyPressed
 * (Back) and TimerTick (timeout). Every result except PasswordFailed hides the popup before
 * subscribers hear of it. Destory hides the popup and drops every subscriber.
 */
using System;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;

namespace Tizen.TV.UB.Extension
{ 
    public class UBPinPopupEx
    {
        // create singleton instance
        private static UBPinPopupEx PinpopupInstance = new UBPinPopupEx();

        public static UBPinPopupEx Instance
        {
            get
            {
                return PinpopupInstance;
            }
        }

        public delegate void UBPinpopupEventHdl(SAFPinPopup.PinResultEventType eventType, Tizen.NUI.BaseComponents.View.KeyEventArgs keyEv);

        /// <summary>
        /// The accessors go straight to the private eventCallbacks delegate, so unRegisterEventCB
        /// can walk its invocation list and clear it.
        /// </summary>
        public event UBPinpopupEventHdl UBPinpopupEvent
        {
            add
            {
                eventCallbacks += value;
            }
            remove
            {
                eventCallbacks -= value;
            }
        }

        /// <summary>
        /// Logical screen size, used only to centre the popup in createMsgBox.
        /// </summary>
        private int BG_W = 1920;
        private int BG_H = 1080;

        private SAFPinPopup pinPopup = null;

        private Tizen.NUI.BaseComponents.View parentView = null;

        /// <summary>
        /// Holds the most recent key-down seen by OnKeyPressed and is passed with every result. It
        /// stays null until the first key-down, so subscribers can receive null.
        /// </summary>
        private Tizen.NUI.BaseComponents.View.KeyEventArgs lastKeyType = null;

        private SAFPinPopup.PinPopupParam param = null;

        private Timer timer;

        private UBPinpopupEventHdl eventCallbacks;

        /// <summary>
        /// Spoken after the button label when focus moves to index 4, and also set for the message
        /// box through UBPopupCtrl.SetConfig.
        /// </summary>
        private string btnTtsText = null;

        public void SetBtnTtsText(string ttsText)
        {
            UBFLogger.Log("button ttsText = " + ttsText);
            btnTtsText = ttsText;
        }

        /// <summary>
        /// hideView runs first so a second Show removes the earlier popup and its timer. parentView
        /// and param are set before createMsgBox because it reads both.
        /// </summary>
        public void Show(Tizen.NUI.BaseComponents.View parent, SAFPinPopup.PinPopupParam msgParam)
        {
            hideView();
            parentView = parent;
            param = msgParam;
            createMsgBox();
            UBFLogger.Log("");
        }

        /// <summary>
        /// Unlike the result handlers, this removes every subscriber, so a caller must subscribe
        /// again before the next Show.
        /// </summary>
        public void Destory()
        {
            hideView();
            unRegisterEventCB();
            parentView = null;
        }

        private void createMsgBox()
        {
            UBFLogger.Log("");
            // A new parameter object is filled from the caller's one. Only the title, content,
            // button and error texts are copied, and pin1LineText is forced empty.
            SAFPinPopup.PinPopupParam paramPop = new SAFPinPopup.PinPopupParam();
            string pinCode = SealVconf.GetVconfString("db/menu/system/change_pin");
            UBFLogger.Log("system pin code loaded");
            int[] pinPassword = new int[4];
            for (int i = 0; i < 4; i++)
            {
               pinPassword[i] = int.Parse(pinCode[i].ToString());
               UBFLogger.Log("pinPassword["+i+"] parsed");
            }

            // param must not be null here; a null msgParam passed to Show throws at this line.
            paramPop.title = param.title;
            paramPop.contentText = param.contentText;
            paramPop.pin1LineText = "";
            paramPop.buttonText = param.buttonText;
            paramPop.inPutErrorText = param.inPutErrorText;
            UBFLogger.Log("content:" + paramPop.contentText);
            pinPopup = new SAFPinPopup(paramPop);
            DelegateCommand cmdMsgBox = new DelegateCommand(ExeMsgBoxCmd);

            // The popup reports cancel, accepted and failed results through this command to
            // ExeMsgBoxCmd.
            pinPopup.BindCommand(cmdMsgBox);
            pinPopup.bgView.ParentOrigin = ParentOrigin.TopLeft;
            pinPopup.bgView.PivotPoint = PivotPoint.TopLeft;

            pinPopup.pinPopup.FocusChangedEvent += FocusChangedEvent;

            // With Enlarge, the size is scaled by 1.2 only for centring. For example, width 800
            // becomes 960, giving x = (1920 - 960) / 2 = 480; bgView's own size is left unchanged.
            float w = DeviceInfo.Instance.Enlarge? (float)(pinPopup.bgView.SizeWidth * 1.2):pinPopup.bgView.SizeWidth;
            float h = DeviceInfo.Instance.Enlarge? (float)(pinPopup.bgView.SizeHeight * 1.2):pinPopup.bgView.SizeHeight;
            pinPopup.bgView.Position = new Position((BG_W - w) / 2, (BG_H - h) / 2, 0);
            UBFLogger.Log("safMsgBox.bgView.SizeWidth = " + w);
            // Detached again in hideView, so a replaced popup no longer reports keys here.
            pinPopup.bgView.KeyEvent += OnKeyPressed;
            parentView.Add(pinPopup.bgView);
            SAFFocusMgr.GetInstance().SetFocus(pinPopup.pinPopup);

            // Uses the 60000 ms default; if it expires, TimerTick closes the popup as a timeout.
            startTimer();
            UBFLogger.Log("");
            playVoiceGuide();
            UBFLogger.Log("");
        }

        private void FocusChangedEvent(object sender, Tizen.TV.NUI.PinPopup.FocusChangedEventArgs e)
        {
            UBFLogger.Log("FromIndex:" + e.FromIndex +" ,ToIndex:" + e.ToIndex);
            // Ignores a focus change that does not move or that reports a negative target. Only a
            // move onto index 4 is spoken, using the caller's button text plus btnTtsText.
            if(e.FromIndex == e.ToIndex || e.ToIndex < 0)
            {
                return;
            }
            else if(e.ToIndex == 4)
            {
                string tts = "";
                tts = param.buttonText + " " + btnTtsText;
                TtsWrapper.GetInstance().Play(tts, false);
            }
        }

        private void hideView()
        {
            UBFLogger.Log("");
            // The timer is stopped and disposed first, so TimerTick does not fire for a popup that
            // has already been removed.
            stopTimer();
            if (pinPopup != null)
            {
                UBFLogger.Log("");
                // The popup is detached only if it still has a parent, so calling this twice does
                // not fail.
                if (pinPopup.bgView.GetParent() != null)
                {
                    pinPopup.bgView.GetParent().Remove(pinPopup.bgView);
                }
                pinPopup.bgView.KeyEvent -= OnKeyPressed;
                pinPopup.HideView();
                // Clearing the reference makes later calls (from Show, Destory or a result
                // handler) skip this block.
                pinPopup = null;
            }
        }

        private void unRegisterEventCB()
        {
            UBFLogger.Log("");
            if (eventCallbacks != null)
            {
                // Removes the delegates one at a time from a copy of the invocation list, so
                // changing eventCallbacks does not disturb the loop.
                Delegate[] dgts = eventCallbacks.GetInvocationList();
                UBFLogger.Log("dgts.length = " + dgts.Length);
                if (dgts.Length > 0)
                {
                    foreach (Delegate myEvent in dgts)
                    {
                        UBPinpopupEventHdl ubMyEvent = myEvent as UBPinpopupEventHdl;
                        eventCallbacks -= ubMyEvent;
                    }
                }
            }
        }

        private void ExeMsgBoxCmd(object sender, CommandEventArgs e)
        {
            UBFLogger.E("ExeMsgBoxCmd clickedBtnIndex = " + e.Parameter);
            UBFLogger.Log(" Parameter = " + e.Parameter);
            // Cancel and accepted hide the popup but keep subscribers, so a caller that stays
            // subscribed also gets later popups' results.
            if ((SAFPinPopup.PinResultEventType)e.Parameter == SAFPinPopup.PinResultEventType.ClickCancel)
            {
                // when click cancel button
                UBFLogger.Log(" ClickCancel");
                hideView();
                eventCallbacks?.Invoke(SAFPinPopup.PinResultEventType.ClickCancel, lastKeyType);
            }
            else if ((SAFPinPopup.PinResultEventType)e.Parameter == SAFPinPopup.PinResultEventType.PasswordAccepted)
            {
                UBFLogger.Log("PasswordAccepted");
                hideView();
                eventCallbacks?.Invoke(SAFPinPopup.PinResultEventType.PasswordAccepted, lastKeyType);
            }
            else if ((SAFPinPopup.PinResultEventType)e.Parameter == SAFPinPopup.PinResultEventType.PasswordFailed)
            {
                UBFLogger.Log("PasswordFailed");
                // PasswordFailed leaves the popup and its timer running so the user can try again.
                // Only the error text is spoken before subscribers are told.
                TtsWrapper.GetInstance().Play(param.inPutErrorText, false);
                eventCallbacks?.Invoke(SAFPinPopup.PinResultEventType.PasswordFailed, lastKeyType);
            }
        }

        private bool OnKeyPressed(object source, Tizen.NUI.BaseComponents.View.KeyEventArgs e)
        {
            UBFLogger.Log("");

            // Back is handled on key-down only and returns true, so the key is consumed. Every
            // other key returns false and passes on to the popup, with its key-down recorded
            // first.
            if (e.Key.State == Key.StateType.Down && e.Key.KeyPressedName.Equals("XF86Back"))
            {
                UBFLogger.Log("");
                hideView();
                UBFLogger.Log("");
                // Subscribers are removed before they are told, so one that shows a new popup
                // keeps its new subscription.
                UBPinpopupEventHdl callbacks = eventCallbacks;
                unRegisterEventCB();
                callbacks?.Invoke(SAFPinPopup.PinResultEventType.Return, e);
                UBFLogger.Log("");
                return true;
            }
            else
            {
                if (e.Key.State == Key.StateType.Down)
                {
                    UBFLogger.Log("");
                    if (lastKeyType == null)
                    {
                        // Created once, then only its Key is replaced, so subscribers receive the
                        // same object on each later event.
                        lastKeyType = new Tizen.NUI.BaseComponents.View.KeyEventArgs();
                    } 

                    lastKeyType.Key = e.Key;
                }
                UBFLogger.Log("");
                return false;
            }
        }

        private void OnMessageBoxFocusChangeCmd(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null)
            {
                return;
            }
            var  focusArgs = e.Parameter as SAFMessageBox.FocusChangeIndexArgs;
            if (focusArgs == null)
            {
                UBFLogger.Log("focusArgs is null, return");
                return;
            }
            UBFLogger.E("FromIndex = " + focusArgs?.FromIndex + ",ToIndex = " + focusArgs?.ToIndex);
            startTimer();
            if (focusArgs.ToIndex >= 0)
            {
                string tts = pinPopup.pinPopup.GetButtonText(focusArgs.ToIndex) + " " + btnTtsText;
                TtsWrapper.GetInstance().Play(tts, false);
            }
            else
            {
                UBFLogger.Log("toindex < 0, stoptimer");
            }
        }

        private void playVoiceGuide()
        {
            UBFLogger.Log("");
            // Speaks only while a popup and its parameters exist, joining the title and content
            // with a comma.
            if (pinPopup != null && param != null)
            {
                UBFLogger.Log("");
                string tts = param.title + "," + param.contentText;
                TtsWrapper.GetInstance().Play(tts, false);
            }
        }

        /// <summary>
        /// An existing timer is restarted rather than recreated. Its interval is fixed at creation,
        /// so a different millisecond value has no effect while the timer exists.
        /// </summary>
        private void startTimer(uint millisecond = 60000)
        {
            UBFLogger.Log("CreateTimer! ");
            if (timer == null)
            {
                timer = new Timer(millisecond);
                timer.Tick += TimerTick;
            }
            else
            {
                timer.Stop();
            }
            timer.Start();
            UBFLogger.Log("");
        }

        private void stopTimer()
        {
            UBFLogger.Log("");
            if (timer != null)
            {
                UBFLogger.Log("");
                timer.Stop();
                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }
        }

        private bool TimerTick(object source, EventArgs e)
        {
            UBFLogger.Log("");
            // Uses the same order as the Back key: hide, take a copy of the subscribers, clear
            // them, then notify the copy.
            hideView();
            UBPinpopupEventHdl callbacks = eventCallbacks;
            unRegisterEventCB();
            callbacks?.Invoke(SAFPinPopup.PinResultEventType.TimeOut, lastKeyType);
            UBFLogger.Log("");
            // Returning false stops the NUI timer from repeating.
            return false;
        }

    }
}
