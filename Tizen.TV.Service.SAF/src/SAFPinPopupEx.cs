/*
 * Wraps a SAFPinPopup as a shared singleton. It centres the popup on a fixed 1920x1080 area, gives
 * it focus, speaks its text and closes it when 60 seconds pass without a restart. Show builds a
 * fresh popup from the caller's parameters and replaces any open one. Results reach
 * SAFPinpopupEvent subscribers from three paths: the popup's bound command (cancel, accepted,
 * failed), the Back key handler (Return) and the timer tick (TimeOut). Return and TimeOut also
 * clear every subscriber, while cancel and accept leave them registered.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.Service.Seal;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// SAFPinPopupEx extends SAF pin popup by adding feature:
    /// 1. vioce guide when popup is displayed or UI state is changed
    /// 2. time-out auto-close
    /// </summary>
    public class SAFPinPopupEx
    {
        /// <summary>
        /// Fixed screen size used to centre the popup; the parent view's real size is not
        /// consulted.
        /// </summary>
        private int BG_W = 1920;
        private int BG_H = 1080;
        /// <summary>
        /// Created eagerly, so every caller of Instance shares one popup, one timer and one
        /// subscriber list.
        /// </summary>
        static private SAFPinPopupEx PinpopupInstance = new SAFPinPopupEx();
        public static SAFPinPopupEx Instance => PinpopupInstance;

        private SAFPinPopup pinPopup = null;
        private View parentView = null;
        /// <summary>
        /// Holds the most recent non-Back key-down seen by the popup and is passed with cancel,
        /// accept, fail and timeout results. It stays null until a key arrives and is not cleared
        /// on close, so a later popup can report a key from an earlier one.
        /// </summary>
        private View.KeyEventArgs lastKeyType = null;
        private SAFPinPopup.PinPopupParam param = null;
        private Timer timer;
        public delegate void SAFPinpopupEventHdl(SAFPinPopup.PinResultEventType eventType, View.KeyEventArgs keyEv);
        private SAFPinpopupEventHdl eventCallbacks;
        public event SAFPinpopupEventHdl SAFPinpopupEvent
        {
            add => eventCallbacks += value;
            remove => eventCallbacks -= value;
        }

        /// <summary>
        /// Spoken after a button label; when null the word "Button" is used instead. It persists
        /// across popups until changed.
        /// </summary>
        private string btnTtsText = null;
        public void SetBtnTtsText(string ttsText)
        {
            SAFLogger.Log("button ttsText = " + ttsText);
            btnTtsText = ttsText;
        }

        /// <summary>
        /// construct and show SAF pin popup
        /// </summary>
        public void Show(View parent, SAFPinPopup.PinPopupParam msgParam)
        {   
            // An earlier popup is closed first, so only one is ever displayed.
            hideView();
            // Both arguments must be non-null: createMsgBox reads the texts from msgParam and adds
            // the popup to parent.
            parentView = parent;
            param = msgParam;
            createMsgBox();
            SAFLogger.Log("");
        }

        /// <summary>
        /// destory pin popup and stop timer
        /// </summary>
        public void Destory()
        {
            // Besides closing, this drops every subscriber and the parent, so callers must
            // subscribe again before a later Show.
            hideView();
            unRegisterEventCB();
            parentView = null;
        }
        
        # region priavte methods
        private void createMsgBox()
        {
            SAFLogger.Log("");
            // This local shadows the field; it receives copies of the field's texts, with the pin
            // line left blank.
            SAFPinPopup.PinPopupParam param = new SAFPinPopup.PinPopupParam();

            SAFLogger.Log("");

            //extract pin raw code
            string pinRawCode = SealVconf.GetVconfString("db/menu/system/change_pin");
            SAFLogger.Log("system pin code read");

            //get pin numbers from single character
            int[] pinPassword = new int[4];
            for (int i = 0; i < 4; i++)
            {
                pinPassword[i] = int.Parse(pinRawCode[i].ToString());
                SAFLogger.Log("pinPassword[" + i + "] parsed");
            }

            //set param for popup
            param.title = this.param.title;
            param.contentText = this.param.contentText;
            param.pin1LineText = "";
            param.buttonText = this.param.buttonText;
            param.inPutErrorText = this.param.inPutErrorText;
            SAFLogger.Log("content:" + param.contentText);
            pinPopup = new SAFPinPopup(param);

            //process message box command
            DelegateCommand mMessageBoxCmd = new DelegateCommand(ExeMsgBoxCmd);
            pinPopup.BindCommand(mMessageBoxCmd);

            pinPopup.bgView.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            pinPopup.bgView.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;

            //set pos of popup's position
            float width = AccessibilityManager.Instance.Enlarge ? (float)(pinPopup.bgView.SizeWidth * 1.2) : pinPopup.bgView.SizeWidth;
            float height = AccessibilityManager.Instance.Enlarge ? (float)(pinPopup.bgView.SizeHeight * 1.2) : pinPopup.bgView.SizeHeight;
            pinPopup.bgView.Position = new Tizen.NUI.Position((float)(BG_W - width) / 2, (float)(BG_H - height) / 2, 0);
            SAFLogger.Log("safMsgBox.bgView.SizeWidth = " + width);

            // Removed again in hideView so a discarded view no longer calls OnKeyPressed.
            pinPopup.bgView.KeyEvent += OnKeyPressed;

            parentView.Add(pinPopup.bgView);
            SAFFocusMgr.GetInstance().SetFocus(pinPopup.pinPopup);

            // The timeout starts only once the popup is attached and focused.
            startTimer();

            SAFLogger.Log("");
            playVoiceGuide();
            SAFLogger.Log("");
        }

        /// <summary>
        /// Safe to call repeatedly: with no popup it only stops the timer.
        /// </summary>
        private void hideView()
        {
            SAFLogger.Log("");
            stopTimer();
            if (pinPopup != null)
            {
                SAFLogger.Log("");
                if (pinPopup.bgView.GetParent() != null)
                {
                    pinPopup.bgView.GetParent().Remove(pinPopup.bgView);
                }
                pinPopup.bgView.KeyEvent -= OnKeyPressed;
                pinPopup.HideView();
                pinPopup = null;
            }
        }

        private void unRegisterEventCB()
        {
            SAFLogger.Log("");
            if (eventCallbacks == null)
            {
                return;
            }
            // Works on a snapshot of the invocation list and removes each entry, leaving
            // eventCallbacks null.
            Delegate[] dgts = eventCallbacks.GetInvocationList();
            SAFLogger.Log("dgts.length = " + dgts.Length);
            foreach (Delegate dg in dgts)
            {
                SAFPinpopupEventHdl hdl = dg as SAFPinpopupEventHdl;
                eventCallbacks -= hdl;
            }
        }

        private void ExeMsgBoxCmd(object sender, CommandEventArgs e)
        {
            SAFLogger.E("ExeMsgBoxCmd clickedBtnIndex = " + e.Parameter);
            SAFLogger.Log(" Parameter = " + e.Parameter);
            // Cancel and accept close the popup before notifying, so a handler that calls Show
            // gets a fresh popup; subscribers stay registered.
            if ((SAFPinPopup.PinResultEventType)e.Parameter == SAFPinPopup.PinResultEventType.ClickCancel)
            {
                SAFLogger.Log(" ClickCancel");
                hideView();
                eventCallbacks?.Invoke(SAFPinPopup.PinResultEventType.ClickCancel, lastKeyType);
            }
            else if ((SAFPinPopup.PinResultEventType)e.Parameter == SAFPinPopup.PinResultEventType.PasswordAccepted)
            {
                SAFLogger.Log("PasswordAccepted");
                hideView();
                eventCallbacks?.Invoke(SAFPinPopup.PinResultEventType.PasswordAccepted, lastKeyType);
            }
            else if ((SAFPinPopup.PinResultEventType)e.Parameter == SAFPinPopup.PinResultEventType.PasswordFailed)
            {
                // A failed pin leaves the popup open and the timeout running, plays a spoken cue
                // and notifies subscribers.
                SAFLogger.Log("PasswordFailed");
                TtsWrapper.GetInstance().Play("Errrrrrrrrrrrrrrrrrrrrrrrrrrror", false);
                eventCallbacks?.Invoke(SAFPinPopup.PinResultEventType.PasswordFailed, lastKeyType);
            }
        }

        private bool OnKeyPressed(object source, View.KeyEventArgs e)
        {
            SAFLogger.Log("");
            // Back is acted on at key-down only and is consumed by returning true.
            if (e.Key.State == Key.StateType.Down && e.Key.KeyPressedName.Equals("XF86Back"))
            {
                SAFLogger.Log("");
                hideView();
                SAFLogger.Log("");
                // Subscribers are removed before they are told about Return, so one that shows a
                // new popup keeps its new subscription.
                SAFPinpopupEventHdl callbacks = eventCallbacks;
                unRegisterEventCB();
                callbacks?.Invoke(SAFPinPopup.PinResultEventType.Return, e);
                SAFLogger.Log("");
                return true;
            }
            else
            {
                // Only key-down events are recorded; returning false leaves the key unconsumed so
                // the popup can still handle digits and navigation.
                if (e.Key.State == Key.StateType.Down)
                {
                    SAFLogger.Log("");
                    if (lastKeyType == null)
                    {
                        lastKeyType = new View.KeyEventArgs();
                    }
                    // One args object is reused, so each down key overwrites the previous one.
                    lastKeyType.Key = e.Key;
                }
                SAFLogger.Log("");
                return false;
            }
        }

        /// <summary>
        /// Restarts the 60-second timeout on each focus move and speaks the newly focused button. A
        /// negative target index stops the timer entirely, so the popup then stays open with no
        /// timeout.
        /// </summary>
        private void OnMessageBoxFocusChangeCmd(object sender, CommandEventArgs e)
        {
            SAFLogger.Log("");
            if (e == null || e.Parameter == null)
            {
                return;
            }

            SAFMessageBox.FocusChangeIndexArgs focusArgs = e.Parameter as SAFMessageBox.FocusChangeIndexArgs;
            if (focusArgs == null)
            {
                SAFLogger.Log("focusArgs is null, return");
                return;
            }
            SAFLogger.E("FromIndex = " + focusArgs?.FromIndex + ",ToIndex = " + focusArgs?.ToIndex);

            startTimer();
    
            if (focusArgs.ToIndex >= 0)
            {
                // Example: a button labelled "OK" with btnTtsText null is spoken as "OK Button".
                string ttsMsg = pinPopup.pinPopup.GetButtonText(focusArgs.ToIndex) + " " + (btnTtsText ?? "Button");
                TtsWrapper.GetInstance().Play(ttsMsg, false);
            }
            else
            {
                SAFLogger.Log("toindex < 0, stoptimer");
                stopTimer();
            }

        }

        private void playVoiceGuide()
        {
            SAFLogger.Log("");
            if (pinPopup != null && param != null)
            {
                SAFLogger.Log("");
                // Example: title "PIN", content "Enter PIN", button "Cancel" and btnTtsText null
                // give "PIN,Enter PIN,Cancel Button".
                string ttsMsg = param.title + "," + param.contentText + "," + param.buttonText + " " + (btnTtsText ?? "Button");

                TtsWrapper.GetInstance().Play(ttsMsg, false);
            }
        }

        /// <summary>
        /// Default of 60000 ms is 60 seconds; any running timer is stopped first so only one can
        /// fire.
        /// </summary>
        private void startTimer(uint millisecond = 60000)
        {
            stopTimer();
            SAFLogger.Log("CreateTimer! ");
            timer = new Timer(millisecond);
            timer.Tick += TimerTick;
            timer.Start();
            SAFLogger.Log("");
        }

        private void stopTimer()
        {
            SAFLogger.Log("");
            if (timer != null)
            {
                SAFLogger.Log("");
                timer.Stop();
                timer.Tick -= TimerTick;
                // Disposed and nulled so a stopped timer cannot tick again and stopTimer can be
                // called any number of times.
                timer.Dispose();
                timer = null;
            }
        }

        //close pin message box
        private bool TimerTick(object source, EventArgs e)
        {
            SAFLogger.Log("");
            hideView();
            // Subscribers are snapshotted and cleared before notifying, as in the Back key path.
            SAFPinpopupEventHdl callbacks = eventCallbacks;
            unRegisterEventCB();
            callbacks?.Invoke(SAFPinPopup.PinResultEventType.TimeOut, lastKeyType);
            SAFLogger.Log("");
            // Returning false ends the timer's repeats; hideView has already disposed it.
            return false;
        }
        #endregion
    }
}
