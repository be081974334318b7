/*
 * Shows a modal SAF message box centred on a 1920x1080 canvas, speaks its contents through
 * text-to-speech, and reports the outcome to subscribers. Show replaces any open box, builds a new
 * one under the given parent and focuses it. A button press, the Back key or a timer that restarts
 * on every button focus move each dismiss the box through the same sequence. That sequence hides
 * it, clears all subscribers and then notifies them with a button index, or -1 for Back and
 * timeout.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.UB.Extension
{
    public class UBMessageBoxEx
    {
        /// <summary>
        /// btnIndex is the index of the pressed button, or -1 when the box closed through Back or
        /// the timeout.
        /// </summary>
        public delegate void UBMsgBoxEventHdl(object sender, int btnIndex);

        /// <summary>
        /// Shared single instance; a second Show before dismissal hides the first box.
        /// </summary>
        public static UBMessageBoxEx Instance = new UBMessageBoxEx();

        /// <summary>
        /// Canvas size used only to centre the box; the box size is subtracted from these values.
        /// </summary>
        private int BG_W = 1920;
        private int BG_H = 1080;

        private SAFMessageBox safMsgBox = null;
        private View parentView = null;
        private SAFMessageBox.MessageBoxParam param = null;
        private Timer timer;
        private String btnTtsText = null;

        /// <summary>
        /// Backing multicast delegate for UBMsgBoxEvent; every dismissal path empties it, so
        /// subscribers must re-subscribe for each box.
        /// </summary>
        private UBMsgBoxEventHdl eventCallbacks;

        public event UBMsgBoxEventHdl UBMsgBoxEvent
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
        /// The stored text is appended after the button label in both the opening announcement and
        /// each focus-change announcement; a null value concatenates as empty.
        /// </summary>
        public void SetBtnTtsText(String ttsText)
        {
            UBFLogger.Log("button ttsText = " + ttsText);
            btnTtsText = ttsText;
        }

        public void Show(View parent, SAFMessageBox.MessageBoxParam msgParam)
        {
            // Tears down any box still open, along with its timer, before the new one replaces it;
            // subscribers are kept.
            hideView();
            parentView = parent;
            param = msgParam;

            createMsgBox();
        }

        /// <summary>
        /// Unlike a normal dismissal, this notifies no one; it just drops the box, the subscribers
        /// and the parent reference.
        /// </summary>
        public void Destory()
        {
            hideView();
            unRegisterEventCB();
            parentView = null;
        }

        private void createMsgBox()
        {
            SAFLogger.Log("");

            safMsgBox = new SAFMessageBox(param);
            DelegateCommand exeCmd = new DelegateCommand(ExeMsgBoxCmd);
            DelegateCommand focusChangeCmd = new DelegateCommand(OnMessageBoxFocusChangeCmd);

            safMsgBox.BindCommand(exeCmd);
            safMsgBox.BindFocusChangeCommand(focusChangeCmd);

            safMsgBox.ParentOrigin = ParentOrigin.TopLeft;
            safMsgBox.PivotPoint = PivotPoint.TopLeft;

            // The 1.2 factor only affects the centring maths, not the box size itself. For
            // example, a width of 800 becomes 960, so x = (1920 - 960) / 2 = 480, against 560
            // without enlarge.
            float width = DeviceInfo.Instance.Enlarge ? (float)(safMsgBox.SizeWidth * 1.2) : safMsgBox.SizeWidth;
            float height = DeviceInfo.Instance.Enlarge ? (float)(safMsgBox.SizeHeight * 1.2) : safMsgBox.SizeHeight;

            safMsgBox.Position = new Position((BG_W - width) / 2, (BG_H - height) / 2, 0);

            UBFLogger.Log("safMsgBox.bgView.SizeWidth = " + width);
            safMsgBox.KeyEvent += OnKeyPressed;

            // The box is attached to the parent before focus and speech are applied to it.
            parentView.Add(safMsgBox);

            SAFFocusMgr.GetInstance().SetFocus(safMsgBox.msgBoxPopup);

            playVoiceGuide();
        }

        private void hideView()
        {
            UBFLogger.Log("");

            stopTimer();

            // This is a no-op when no box is showing, so Show, Destory and the dismissal handlers
            // can all call it repeatedly.
            if (safMsgBox != null)
            {
                if (safMsgBox.GetParent() != null)
                {
                    safMsgBox.GetParent().Remove(safMsgBox);
                }

                safMsgBox.KeyEvent -= OnKeyPressed;
                safMsgBox.HideView();
                safMsgBox = null;
            }
        }

        private void unRegisterEventCB()
        {
            UBFLogger.Log("");

            if (eventCallbacks != null)
            {
                // The invocation list is a snapshot array, so removing delegates from
                // eventCallbacks while iterating it does not disturb the loop.
                Delegate[] dgts = eventCallbacks.GetInvocationList();
                UBFLogger.Log("dgts.length = " + dgts.Length);
                if (dgts.Length > 0)
                {
                    foreach (Delegate d in dgts)
                    {
                        try
                        {
                            UBMsgBoxEventHdl delegateObj = d as UBMsgBoxEventHdl;
                            eventCallbacks -= delegateObj;
                        }
                        catch (Exception ex)
                        {
                            SAFLogger.Log("unRegisterEventCB exception = " + ex.Message);
                        }
                    }
                }
            }
        }

        private void ExeMsgBoxCmd(Object sender, CommandEventArgs e)
        {
            UBFLogger.E("ExeMsgBoxCmd clickedBtnIndex = " + e.Parameter);
            int clickedBtnIndex = (int)e.Parameter;

            hideView();
            // Callbacks are cleared before the invoke, so a handler that reopens the dialog from
            // inside the callback keeps its new subscription.
            UBMsgBoxEventHdl callbacks = eventCallbacks;
            unRegisterEventCB();
            callbacks?.Invoke(sender, clickedBtnIndex);
        }

        private bool OnKeyPressed(Object source, View.KeyEventArgs e)
        {
            UBFLogger.Log("");

            // Only the key-down of Back is handled, and it is reported as index -1. Returning true
            // consumes the key, while false lets every other key propagate.
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName.Equals("XF86Back"))
                {
                    hideView();
                    int clickedBtnIndex = -1;
                    UBMsgBoxEventHdl callbacks = eventCallbacks;
                    unRegisterEventCB();
                    callbacks?.Invoke(source, clickedBtnIndex);

                    return true;
                }
            }
            return false;
        }

        private void OnMessageBoxFocusChangeCmd(Object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null)
            {
                return;
            }
            SAFMessageBox.FocusChangeIndexArgs focusArgs = (e.Parameter) as SAFMessageBox.FocusChangeIndexArgs;
            if (focusArgs == null)
            {
                SAFLogger.Log("focusArgs is null, return");

                return;
            }

            SAFLogger.E("FromIndex = " + focusArgs.FromIndex + ",ToIndex = " + focusArgs.ToIndex);

            // A negative ToIndex means no button holds focus, so the inactivity timeout is
            // cancelled rather than restarted.
            if (focusArgs.ToIndex < 0)
            {
                UBFLogger.Log("toindex < 0, stoptimer");
                stopTimer();

                return;
            }

            // Each move to a button restarts the timeout. The box therefore closes 60 seconds
            // after the last focus change, and it never times out if focus never moves.
            startTimer();

            string text = safMsgBox.msgBoxPopup.GetButtonText(focusArgs.ToIndex) + " " + btnTtsText;
            TtsWrapper.GetInstance().Play(text, false);
        }

        private void playVoiceGuide()
        {
            if (safMsgBox == null || param == null || safMsgBox.msgBoxPopup == null)
            {
                return;
            }

            // The announcement uses the default-focused button, because no focus-change event has
            // fired yet at this point.
            string btnText = safMsgBox.msgBoxPopup.GetButtonText(param.defaultfocus);
            string str = param.title + "," + param.contentText + "," + btnText + " " + btnTtsText;
            TtsWrapper.GetInstance().Play(str, false);
        }

        private void startTimer(uint millisecond = 60000)
        {
            UBFLogger.Log("");

            // stopTimer always leaves timer null, so the check below always creates a fresh timer
            // with the full interval.
            stopTimer();

            if (timer == null)
            {
                timer = new Timer(millisecond);
                timer.Tick += TimerTick;
                timer.Start();
            }
            UBFLogger.Log("");
        }

        private void stopTimer()
        {
            UBFLogger.Log("");

            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }
        }

        private bool TimerTick(Object source, EventArgs e)
        {
            UBFLogger.Log("");

            hideView();
            int clickedBtnIndex = -1;
            // Any dismissal path (button, Back or timeout) hides the box first, drops every
            // subscription, then notifies the listeners it had, so each subscriber hears at most
            // one result per dialog.
            UBMsgBoxEventHdl callbacks = eventCallbacks;
            unRegisterEventCB();
            callbacks?.Invoke(source, clickedBtnIndex);

            // Returning false stops the NUI timer after this single tick.
            return false;
        }
    }
}
