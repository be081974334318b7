/*
 * Drives a single modal message box over a caller-supplied parent view and reports how it closed
 * to the SAFMsgBoxEvent listeners. Show builds a SAFMessageBox from the parameters, centres it on
 * the background, gives focus to its popup, starts a 60-second inactivity timer and speaks the
 * title, content and default button. A button command closes it with that button's index, while
 * the Back key and timer expiry both close it with -1. Each close path hides the box, takes a copy
 * of the listeners, clears them, then invokes the copy. Each focus move between buttons restarts
 * the timer and speaks the button that gained focus.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    ///	Common function class for message box
    /// </summary>
    public class SAFMessageBoxEx
    {
        /// <summary>
        /// btnIndex is the chosen button's index, or -1 when the box closed through the Back key or
        /// the timeout.
        /// </summary>
        public delegate void SAFMsgBoxEventHdl(object sender, int btnIndex);

        public event SAFMsgBoxEventHdl SAFMsgBoxEvent
        {
            add
            {
                // Listeners are one-shot: every close path clears them, so a caller must subscribe
                // again for each box it shows.
                eventCallbacks += value;
            }

            remove
            {
                eventCallbacks -= value;
            }
        }

        public void SetBtnTtsText(string ttsText)
        {
            SAFLogger.Log("button ttsText = " + ttsText);
            // While this is null, spoken prompts end with the word "Button" after the button text.
            btnTtsText = ttsText;
        }

        /// <summary>
        /// 显示MessageBox
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="msgParam"></param>
        public void Show(View parent, SAFMessageBox.MessageBoxParam msgParam)
        {
            // Show closes an earlier box first, so only one box is ever displayed.
            hideView();
            parentView = parent;
            param = msgParam;
            createMsgBox();
        }

        public void Destory()
        {
            // Unlike Show, this also drops all listeners; the instance stays usable for a later
            // Show.
            hideView();
            unRegisterEventCB();
            parentView = null;
        }

        /// <summary>
        /// Create MessageBox
        /// </summary>
        private void createMsgBox()
        {
            SAFLogger.Log("");
            // A fresh box is built every time, because hideView released the previous one.
            safMsgBox = new SAFMessageBox(param);
            DelegateCommand msgboxCmd = new DelegateCommand(ExeMsgBoxCmd);
            DelegateCommand msgboxFocusChangeCmd = new DelegateCommand(OnMessageBoxFocusChangeCmd);
            safMsgBox.BindCommand(msgboxCmd);
            safMsgBox.BindFocusChangeCommand(msgboxFocusChangeCmd);
            safMsgBox.ParentOrigin = ParentOrigin.TopLeft;
            safMsgBox.PivotPoint = PivotPoint.TopLeft;
            // Enlargement scales the measured size by 1.2 only for centring; a width of 800
            // becomes 960, giving x = (BG_W - 960) / 2.
            float width = AccessibilityManager.Instance.Enlarge ? (float)(safMsgBox.SizeWidth * 1.2) : safMsgBox.SizeWidth;
            float height = AccessibilityManager.Instance.Enlarge ? (float)(safMsgBox.SizeHeight * 1.2) : safMsgBox.SizeHeight;
            safMsgBox.Position = new Position((CommonDefine.BG_W - width) / 2, (CommonDefine.BG_H - height) / 2, 0);
            SAFLogger.Log("safMsgBox.bgView.SizeWidth = " + width);
            // The matching removal is in hideView, so the handler lives only as long as the box.
            safMsgBox.KeyEvent += new EventHandlerWithReturnType<object, View.KeyEventArgs, bool>(OnKeyPressed);
            parentView.Add(safMsgBox);
            SAFFocusMgr.GetInstance().SetFocus(safMsgBox.msgBoxPopup);

            // The timer and voice guide start only after the box is attached and focused.
            startTimer();
            playVoiceGuide();
        }

        /// <summary>
        /// Hide MessageBox
        /// </summary>
        private void hideView()
        {
            SAFLogger.Log("");
            // Stopping the timer first means no tick can fire for a box that has already closed.
            stopTimer();
            if (safMsgBox != null)
            {
                if (safMsgBox.GetParent() != null)
                {
                    safMsgBox.GetParent().Remove(safMsgBox);
                }

                // A new delegate over the same instance method compares equal to the one added in
                // createMsgBox, so this removes it.
                safMsgBox.KeyEvent -= new EventHandlerWithReturnType<object, View.KeyEventArgs, bool>(OnKeyPressed);
                safMsgBox.HideView();
                safMsgBox = null;
            }
        }

        /// <summary>
        /// Dispose the event callbacks
        /// </summary>
        private void unRegisterEventCB()
        {
            if (eventCallbacks == null)
            {
                return;
            }

            // GetInvocationList returns a separate array, so removing entries while looping over
            // it is allowed, and eventCallbacks ends up null.
            Delegate[] dgts = eventCallbacks.GetInvocationList();
            SAFLogger.Log("dgts.length = " + dgts.Length);
            foreach (Delegate d in dgts)
            {
                try
                {
                    SAFMsgBoxEventHdl eventfunc = d as SAFMsgBoxEventHdl;
                    eventCallbacks -= eventfunc;
                }
                catch (Exception ex)
                {
                    SAFLogger.Log("unRegisterEventCB exception = " + ex.Message);
                }
            }

            SAFLogger.Log("unRegisterEventCB end");
        }

        private void ExeMsgBoxCmd(object sender, CommandEventArgs e)
        {
            SAFLogger.E("ExeMsgBoxCmd clickedBtnIndex = " + e.Parameter);
            // The parameter must be a boxed int, or this cast throws.
            int btnIndex = (int)e.Parameter;
            // The box is hidden before listeners run, so a listener can safely open a new message
            // box; listeners are cleared before they are invoked.
            hideView();
            // Because of the copy, a listener that subscribes from inside its callback is kept for
            // the next box instead of being cleared.
            SAFMsgBoxEventHdl callbacks = eventCallbacks;
            unRegisterEventCB();
            callbacks?.Invoke(sender, btnIndex);
        }

        /// <summary>
        /// Key event handler
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private bool OnKeyPressed(object source, View.KeyEventArgs e)
        {
            SAFLogger.Log("");
            // Only a Back key press is handled and consumed by returning true; key releases and
            // other keys return false so they pass on.
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName.Equals("XF86Back"))
                {
                    hideView();
                    int btnIndex = -1;
                    SAFMsgBoxEventHdl callbacks = eventCallbacks;
                    unRegisterEventCB();
                    callbacks?.Invoke(source, btnIndex);
                    return true;
                }
            }

            return false;
        }

        private void OnMessageBoxFocusChangeCmd(object sender, CommandEventArgs e)
        {
            // Events without a parameter, or with a parameter of another type, are ignored.
            if (e == null || e.Parameter == null)
                return;
            SAFMessageBox.FocusChangeIndexArgs focusArgs = e.Parameter as SAFMessageBox.FocusChangeIndexArgs;
            if (focusArgs == null)
            {
                SAFLogger.Log("focusArgs is null, return");
                return;
            }

            SAFLogger.E("FromIndex = " + focusArgs.FromIndex + ",ToIndex = " + focusArgs.ToIndex);
            // Any focus move restarts the full 60-second window.
            startTimer();
            // A negative ToIndex means focus left the buttons; the timer then stops and the box
            // stays until a button or Back closes it.
            if (focusArgs.ToIndex >= 0)
            {
                // The prompt is the button text plus the suffix, so with no suffix set, "OK" is
                // spoken as "OK Button".
                string voicetext = safMsgBox.msgBoxPopup.GetButtonText(focusArgs.ToIndex) + " " + (btnTtsText ?? "Button");
                TtsWrapper.GetInstance().Play(voicetext);
            }
            else
            {
                SAFLogger.Log("toindex < 0, stoptimer");
                stopTimer();
            }
        }

        /// <summary>
        /// Play guide voice
        /// </summary>
        private void playVoiceGuide()
        {
            if (safMsgBox != null)
            {
                //By set disable, the msgbox maybe not create the Popup view (popup create only show in focus mode)
                if (param != null && (safMsgBox.msgBoxPopup != null))
                {
                    // defaultfocus picks the button that is read; with title "Delete", content
                    // "Remove item?" and button "OK", the speech is "Delete,Remove item?,OK
                    // Button".
                    string buttonText = safMsgBox.msgBoxPopup.GetButtonText(param.defaultfocus);
                    string str = param.title + "," + param.contentText + "," + buttonText + " " + (btnTtsText ?? "Button");
                    TtsWrapper.GetInstance().Play(str);
                }
            }
        }

        /// <summary>
        /// Start timer
        /// </summary>
        /// <param name="millisecond"></param>
        private void startTimer(uint millisecond = 60000)
        {
            // Stopping first ensures only one timer runs, since each call replaces the previous
            // one.
            stopTimer();
            SAFLogger.Log("CreateTimer! ");
            // The interval is in milliseconds, so the default of 60000 is one minute.
            timer = new Timer(millisecond);
            timer.Tick += TimerTick;
            timer.Start();
        }

        /// <summary>
        /// Stop timer
        /// </summary>
        private void stopTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Timer tick handler function
        /// </summary>
        private bool TimerTick(object source, EventArgs e)
        {
            SAFLogger.Log("");
            hideView();
            int btnIndex = -1;
            SAFMsgBoxEventHdl callbacks = eventCallbacks;
            unRegisterEventCB();
            callbacks?.Invoke(source, btnIndex);
            // Returning false keeps the timer from firing again.
            return false;
        }

        /// <summary>
        /// 单例对象
        /// </summary>
        public static SAFMessageBoxEx Instance = new SAFMessageBoxEx();

        private Timer timer;
        private SAFMessageBox safMsgBox = null;
        private View parentView = null;
        private SAFMessageBox.MessageBoxParam param = null;
        private string btnTtsText = null;
        /// <summary>
        /// Multicast backing field for SAFMsgBoxEvent; null whenever no listener is subscribed.
        /// </summary>
        private SAFMessageBoxEx.SAFMsgBoxEventHdl eventCallbacks;
    }
}
