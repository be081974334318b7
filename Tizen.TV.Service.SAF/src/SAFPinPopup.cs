/*
 * Shows a PIN-entry popup and reports the outcome through a command bound by the caller. The
 * constructor measures the body text first, because the text's line count sets the popup height.
 * It then builds a centred background view and places the Tizen.TV.NUI PinPopup inside it. When
 * entry completes, a 500 ms timer decides whether to report PasswordAccepted or PasswordFailed.
 * The Cancel button reports ClickCancel. HideView stops the timer, detaches the handlers, and
 * disposes both views.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    public class SAFPinPopup
    {
        /// <summary>
        /// Of these values, this class raises only ClickCancel, PasswordAccepted and
        /// PasswordFailed.
        /// </summary>
        public enum PinResultEventType
        {
            ClickCancel = 1,
            PasswordAccepted = 2,
            PasswordFailed = 3,
            Return = 4,
            TimeOut = 5
        }

        public class PinPopupParam
        {
            public string title;
            public string contentText;
            public string pin1LineText;
            public string buttonText;
            public string inPutErrorText;
        }

        /// <summary>
        /// Set only by BindCommand. The handlers call Execute on it without a null check, so it
        /// must be bound before the user can press the button or finish entry.
        /// </summary>
        private DelegateCommand pinResultCommand { get; set; }
        public Tizen.TV.NUI.PinPopup pinPopup = null;
        public Tizen.NUI.BaseComponents.View bgView = null;
        private PinPopupParam param = null;
        /// <summary>
        /// Written by the completion handler and read back when the timer fires.
        /// </summary>
        private bool AreInputtedPinsCorrect = false;
        private Tizen.NUI.Timer timer = null;
        /// <summary>
        /// Shared by both render methods, so it must be computed before they run.
        /// </summary>
        private int pinHeight = 0;

        public SAFPinPopup(PinPopupParam pinParam)
        {
            SAFLogger.Log("[SAFPinPopup] SAFPinPopup IN");
            param = pinParam;

            // This label is never shown. It is built with the popup's body width and font only to
            // learn how many lines the content text wraps to.
            TextLabel textContent = new TextLabel();
            textContent.Position = new Tizen.NUI.Position(0, 0, 0);
            textContent.Size2D = new Tizen.NUI.Size2D(838, 280);
            textContent.MultiLine = true;
            textContent.Text = param.contentText;
            textContent.PointSize = 30;
            textContent.VerticalAlignment = VerticalAlignment.Center;
            textContent.HorizontalAlignment = HorizontalAlignment.Center;
            SAFLogger.Log("[SAFPinPopup] textContent.LineCount = " + textContent.LineCount);

            // Adds 38 pixels for each line beyond the first. For example, 3 lines gives 472 + 2 ×
            // 38 = 548.
            pinHeight = 472 + (textContent.LineCount - 1) * 38;
            textContent.Dispose();

            SAFLogger.Log("[SAFPinPopup] pinHeight = " + pinHeight);

            // The background must exist before renderPinPopupView, which adds the popup to it.
            renderBgView();
            renderPinPopupView();
        }

        public void BindCommand(DelegateCommand cmd)
        {
            pinResultCommand = cmd;
        }

        private void renderBgView()
        {
            SAFLogger.Log("[SAFPinPopup] RenderBgView IN");
            bgView = new Tizen.NUI.BaseComponents.View();
            bgView.Focusable = true;
            bgView.Size2D = new Tizen.NUI.Size2D(966, pinHeight);
            bgView.PositionUsesAnchorPoint = true;
            // Centres the background in whatever parent the caller adds it to.
            bgView.ParentOrigin = ParentOrigin.Center;
            bgView.AnchorPoint = AnchorPoint.Center;
        }

        public void renderPinPopupView()
        {
            SAFLogger.Log("[SAFPinPopup] RenderPinPopupView IN");

            pinPopup = new Tizen.TV.NUI.PinPopup("C_PIN1Line_White", 4);
            // The popup is pinned to the background's top-left corner and given the same size, so
            // it exactly covers it.
            pinPopup.PositionUsesAnchorPoint = false;
            pinPopup.ParentOrigin = ParentOrigin.TopLeft;
            pinPopup.AnchorPoint = AnchorPoint.TopLeft;
            pinPopup.Size2D = new Tizen.NUI.Size2D(966, pinHeight);
            pinPopup.EnlargeType = EnlargeType.NoEnlarge;
            pinPopup.TitleText = param.title;
            pinPopup.BodyText = param.contentText;
            pinPopup.ButtonText = param.buttonText;

            // These subscriptions are undone in HideView before the popup is disposed.
            pinPopup.ButtonClickEvent += pinPopup_ButtonClickEvent;
            pinPopup.PinInputCompletedEvent += pinPopup_PinCompleteEvent;

            bgView.Add(pinPopup);
        }

        public void HideView()
        {
            // Any exception during teardown is logged and swallowed. The null checks and resets
            // mean repeat calls do nothing.
            try{
                SAFLogger.Log("[SAFPinPopup] HideView IN");

                // The timer is stopped first, so a pending tick cannot touch a popup that is about
                // to be disposed.
                if (timer != null)
                {
                    timer.Stop();
                    timer.Tick -= timerTick;
                    timer.Dispose();
                    timer = null;
                }
                if (pinPopup != null)
                {
                    pinPopup.Hide();
                    pinPopup.ButtonClickEvent -= pinPopup_ButtonClickEvent;
                    pinPopup.PinInputCompletedEvent -= pinPopup_PinCompleteEvent;
                    // The popup is normally parented to bgView, so this removes it before the
                    // background itself goes.
                    if (pinPopup.GetParent() != null)
                    {
                        pinPopup.GetParent().Remove(pinPopup);
                    }
                    else
                    {
                        SAFLogger.Log("pinpop's parent is null");
                    }
                    pinPopup.Dispose();
                    pinPopup = null;
                }
                if (bgView != null)
                {
                    if(bgView.GetParent()!=null){
                        bgView.GetParent().Remove(bgView);
                    }else
                    {
                        SAFLogger.Log("bg's parent is null");
                    }
                    bgView.Dispose();
                    bgView = null;
                }
                SAFLogger.Log("[SAFPinPopup] HideView END");
            }
            catch (Exception e)
            {
                SAFLogger.Log("[SAFPinPopup] dispose exception e = " + e.Message);
            }

        }

        private void pinPopup_PinCompleteEvent(object sender, PinPopup.PinInputCompletedEventArgs e)
        {
            SAFLogger.Log("[SAFPinPopup] PinInputEventArgs e: " + e.ToString());
            AreInputtedPinsCorrect = e.AreInputtedPinsCorrect;

            // Rather than reporting at once, the result is delivered after 500 ms, from timerTick.
            timer = new Tizen.NUI.Timer(500);
            timer.Tick += timerTick;
            timer.Start();
        }

        private bool timerTick(object source, EventArgs e)
        {
            // Reports the correctness flag stored when entry completed.
            bool bAccepted = isAccepted();
            SAFLogger.Log("[SAFPinPopup] bAccepted: " + bAccepted);

            if (bAccepted)
            {
                CommandEventArgs args = new CommandEventArgs(null, PinResultEventType.PasswordAccepted);
                pinResultCommand.Execute(source, args);
            }
            else
            {
                // On failure, the body text is swapped for the error text and the entered pins are
                // cleared, so the user can try again in the same popup.
                timer.Stop();
                pinPopup.BodyText = param.inPutErrorText;
                pinPopup.ResetPins();
                CommandEventArgs args = new CommandEventArgs(null, PinResultEventType.PasswordFailed);
                pinResultCommand.Execute(source, args);
            }

            // Returning false from a NUI timer tick keeps it from firing again, so each completion
            // yields one result.
            return false;
        }

        private void pinPopup_ButtonClickEvent(object sender, PinPopup.ButtonClickEventArgs e)
        {
            SAFLogger.Log("[SAFPinPopup] PinPopup_ButtonClickEvent IN");

            CommandEventArgs args = new CommandEventArgs(null, PinResultEventType.ClickCancel);
            // The popup's button is always reported as a cancel, passing the popup as sender.
            pinResultCommand.Execute(sender, args);
        }

        private bool isAccepted()
        {
            SAFLogger.Log("[SAFPinPopup] IsAccepted IN");
            return AreInputtedPinsCorrect;
        }

    }
}
