/*
 * Shows a four-digit PIN entry popup over PopupManager's shared dimmed background and reports a
 * correct PIN to the rest of the app through EventMediator. ShowPopup builds the popup, hooks its
 * input, focus and button events, moves focus onto it and speaks the title and content. When entry
 * completes, a 500 ms timer delays the result. A correct PIN hides the popup and raises one of two
 * events; a wrong one clears the digits and shows a retry message. HidePopup unhooks and disposes
 * the popup and timer, removes the background, restores the earlier focus and clears
 * PopupManager's current type so the same popup may be created again.
 */
using System;

using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.NUI.BaseComponents;
using SearchTextResources;

namespace Tizen.TV.Service.CommonSearch
{
    internal class PinPopupView : PopupBaseView
    {
        private PinPopup pinPopup = null;
        private View lastFocusedView = null;

        private View bgView;

        private Tizen.NUI.Timer timer;

        /// <summary>
        /// Set only by a correct completion and cleared only in HidePopup, so TimerTick reads the
        /// latest outcome.
        /// </summary>
        private bool isInputtedPinsCorrect = false;

        public PinPopupView()
        {
        }

        public override void ShowPopup(string msgType, string title, string content, int btnCount, string btn1, string btn2)
        {
            SearchLogger.Log("begin");
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_HIGH_CONTRAST, ChangeHighConstract);

            // CreateBg returns the existing background if one is already shown, so the popup is
            // attached to the single full-screen dimming view.
            bgView = PopupManager.Instance.CreateBg();
            if (pinPopup == null)
            {
                // A 960x540 popup at (480, 270) is centred on the 1920x1080 background: (1920 -
                // 960) / 2 = 480 and (1080 - 540) / 2 = 270.
                pinPopup = new PinPopup("C_PIN1Line_White", 4)
                { ParentOrigin = ParentOrigin.TopLeft, Size2D = new Tizen.NUI.Size2D(960, 540), Position2D = new Tizen.NUI.Position2D(480, 270), TitleText = title, BodyText = content, ButtonText = btn1 };

                bgView.Add(pinPopup);
                pinPopup.RaiseToTop();
            }

            // Handlers are added on every call and removed in HidePopup, which also disposes the
            // popup.
            pinPopup.ButtonClickEvent += ButtonClickEvent;
            pinPopup.PinInputEvent += PinInputEvent;
            pinPopup.PinInputCompletedEvent += PinInputCompletedEvent;
            pinPopup.FocusChangedEvent += FocusGainedEvent;

            pinPopup.Show();
            // Applies the current contrast at once, since the subscription above reacts only to
            // later changes.
            ChangeHighConstract(TVStatusGetter.Instance.GetHighContrast());

            // Read before SetFocus below so HidePopup can return focus to whatever held it before
            // the popup.
            lastFocusedView = SAFFocusMgr.GetInstance().GetFocus();
            if (lastFocusedView != null)
            {
                SearchLogger.Log("-----last focus[" + lastFocusedView.Name + "]");
            }

            SearchLogger.Log("set focus");
            SAFFocusMgr.GetInstance().SetFocus(pinPopup);

            String voiceGuide = title + ", " + content + ", ";
            FunctionProvider.Instance.VoiceGuide(voiceGuide, false);
        }

        private void FocusGainedEvent(object sender, PinPopup.FocusChangedEventArgs e)
        {
            SearchLogger.Log("begin");
            // Treats focus index 4 as the cancel button and speaks its label; other indices are
            // not announced.
            if (e.ToIndex == 4)
            {
                SearchLogger.Log("Cancel button focused");
                FunctionProvider.Instance.VoiceGuide(SearchTextResources.TextResources.Resources.COM_TV_SID_CANCEL + ", " + SearchTextResources.TextResources.Resources.COM_TV_SID_BUTTON, false);
            }
        }


        private void ButtonClickEvent(object sender, PinPopup.ButtonClickEventArgs e)
        {
            SearchLogger.Log("begin");
            // Any button click closes the popup without reporting a PIN result.
            HidePopup();
        }

        private void PinInputEvent(object sender, PinPopup.PinInputEventArgs e)
        {
            SearchLogger.Log("begin");
            SearchLogger.Log("NumberOfPins: " + e.NumberOfPins);
            SearchLogger.Log("NumberOfPinsPerRow: " + e.NumberOfPinsPerRow);
            SearchLogger.Log("PinIndex: " + e.PinIndex);
            SearchLogger.Log("PinNumber: " + e.PinNumber);
        }

        private void PinInputCompletedEvent(object sender, PinPopup.PinInputCompletedEventArgs e)
        {
            SearchLogger.Log("AreInputtedPinsCorrect: " + e.AreInputtedPinsCorrect);

            if (e.AreInputtedPinsCorrect)
            {
                isInputtedPinsCorrect = true;
            }

            // The result is acted on in TimerTick 500 ms later rather than here.
            timer = new Tizen.NUI.Timer(500);
            timer.Tick += TimerTick;
            timer.Start();
        }

        /// <summary>
        /// Returning false means the NUI timer does not fire again, so each completion is handled
        /// once. On success, HidePopup stops and disposes this timer. On failure, the popup stays
        /// open with cleared digits, the retry message as body text and a spoken prompt.
        /// </summary>
        private bool TimerTick(object source, EventArgs e)
        {
            SearchLogger.Log("isInputtedPinsCorrect: " + isInputtedPinsCorrect);
            if (isInputtedPinsCorrect)
            {
                HidePopup();
                // ChooserView.isNormalChooserViewShowed picks which event announces the success:
                // CHOOSER_VIEW_PINS_CORRECT or PINS_CORRECT.
                if (ChooserView.isNormalChooserViewShowed) 
                {
                    EventMediator.Trigger(CommonDefine.Event.CHOOSER_VIEW_PINS_CORRECT, null);
                }
                else
                {
                    EventMediator.Trigger(CommonDefine.Event.PINS_CORRECT, null);
                }

            }
            else
            {
                timer.Stop();

                pinPopup.ResetPins();
                pinPopup.BodyText = SearchTextResources.TextResources.Resources.COM_TV_SID_INCORRECT_PIN_TRY_MSG;
                FunctionProvider.Instance.VoiceGuide(SearchTextResources.TextResources.Resources.COM_TV_SID_INCORRECT_PIN_TRY_MSG, false);
            }
            return false;
        }
        public override void HidePopup()
        {
            SearchLogger.Log("begin");
            // Reset first so a later PIN entry does not start out as correct.
            isInputtedPinsCorrect = false;

            if (pinPopup != null)
            {
                pinPopup.ButtonClickEvent -= ButtonClickEvent;
                pinPopup.PinInputEvent -= PinInputEvent;
                pinPopup.PinInputCompletedEvent -= PinInputCompletedEvent;
                pinPopup.FocusChangedEvent -= FocusGainedEvent;

                pinPopup.ResetPins();

                bgView.Remove(pinPopup);
                pinPopup.Dispose();
                pinPopup = null;
            }
            // RemoveBg also clears PopupManager's current popup and created flag.
            PopupManager.Instance.RemoveBg();

            if (lastFocusedView != null)
            {
                SAFFocusMgr.GetInstance().SetFocus(lastFocusedView);
            }

            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }

            PopupManager.Instance.currentPopupType = "";
        }

        private void ChangeHighConstract(object o)
        {
            // Unboxes the contrast value; anything other than a boxed int makes this cast throw.
            int value = (int)o;
            SearchLogger.Log("value = " + value);
            // Returns early when the contrast event fires after the popup has been disposed.
            if (pinPopup == null)
            {
                return;
            }
            // High contrast gets white body text; every other value gets black.
            if ((int)CommonDefine.TVStatus.HighContrast.High == value)
            {
                pinPopup.BodyTextProperty.TextColor = Color.White;
            }
            else
            {
                pinPopup.BodyTextProperty.TextColor = Color.Black;
            }

        }
    }
}
