/*
 * A centered dialog built from a PopupViewModel. The model supplies the title, the message, the
 * button labels and an action for each button. The message label can make the dialog taller, and
 * only after that is the popup centered in the window. When a button is clicked, its action runs
 * and the view manager's dialog is destroyed. Focus on the buttons drives text-to-speech guidance.
 */
using Com.Quavilor.TV.NotificationApp.Voice;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Com.Quavilor.TV.NotificationApp.Models;
using TextResources;
using Tizen.TV.NUI;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    internal class DialogPopup : NotificationPopup
    {
        private PopupViewModel model;
        private TextLabel messageText = null;
        private bool isFirstEntered = true;

        public DialogPopup(PopupViewModel viewModel) : base("C_PopupBasic_WhiteBottom")
        {
            // A null model fails at once, since every later step reads from it.
            model = viewModel ?? throw new System.ArgumentNullException("model is null");

            // The order matters. SetDefaultAttributes sets the base size of 966 by 440,
            // CreateMessage may then add height, and the centering below uses the final size.
            SetDefaultAttributes();
            CreateMessage(model.Message);

            // Example: in a 1920 by 1080 window with the default size, the popup sits at x (1920 -
            // 966) / 2 = 477 and y (1080 - 440) / 2 = 320.
            Position = new Position((Window.Instance.Size.Width - SizeWidth) / 2, (Window.Instance.Size.Height - SizeHeight) / 2, 0);
            PopupEvent += PopupButtonEvent;
        }

        private void SetDefaultAttributes()
        {
            Name = "Information";
            Focusable = true;
            TitleText = model.Title;
            ButtonCount = model.ButtonCount;

            if (model.buttons != null)
            {
                for (int i = 0; i < model.buttons.Count; i++)
                {
                    // Item1 of each model button is its label. Item2, used on click, is its
                    // action.
                    SetButtonText(i, model.buttons[i].Item1);
                }
            }

            Size2D = new Size2D(966, 440);
            // Focus starts on the first button, which matches the first-focus announcement that
            // names button 0.
            FocusedButtonIndex = 0;
        }

        public override string GetName()
        {
            return null;
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (!disposed)
            {
                // The handler is detached first so it is not called while the model is being
                // cleared.
                PopupEvent -= PopupButtonEvent;
                messageText.ReleaseObject();
                messageText = null;

                model?.Clear();
                model = null;

                base.Dispose(type);
            }
        }

        protected override void OnButtonFocusGained(int buttonIndex)
        {
            // The first focus reads the whole dialog: the title, the message and the first button.
            // Later focus changes read only the focused button's label.
            if (isFirstEntered)
            {
                isFirstEntered = false;
                if (SystemConfig.IsTTSON)
                {
                    TtsHelper.Instance.PlayVoiceGuide($"{model.Title}, {model.Message}, {model.GetButton(0)?.Item1} {TextResources.Resources.TV_SID_BUTTON}");
                }
            }
            else
            {
                if (SystemConfig.IsTTSON)
                {
                    TtsHelper.Instance.PlayVoiceGuide($"{GetButtonText(buttonIndex)}, {TextResources.Resources.TV_SID_BUTTON}");
                }
            }
        }

        private void CreateMessage(string t)
        {
            messageText = new TextLabel(t)
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                MultiLine = true,
                PositionUsesPivotPoint = true
            };
            Style.SetFontStyle(messageText, FontStyle.R_BLACKTEXT_BODY1);
            messageText.ParentOrigin = ParentOrigin.Center;
            messageText.PivotPoint = ParentOrigin.Center;
            messageText.SizeWidth = 820;

            // Only messages over two lines grow the dialog, by one line's height plus 27. Example:
            // a 3-line message measured at 150 adds 150 / 3 + 27 = 77.
            if (messageText.LineCount > 2)
            {
                SizeHeight += messageText.GetHeightForWidth(820) / messageText.LineCount + 27;
            }
            Add(messageText);
        }

        private void PopupButtonEvent(object sender, PopupEventArgs e)
        {
            try
            {
                if (e.PopupEventType == Tizen.TV.NUI.Popup.EventType.ButtonClicked)
                {
                    NotiLogger.Info("PopupButtonClicked");
                    model?.GetButton(e.ButtonIndex)?.Item2?.Invoke();
                    // The dialog is destroyed through the view manager after any click, even when
                    // the button has no action. Exceptions from the action or the destroy are
                    // logged and not rethrown.
                    ViewManager.Instance.DialogPopup?.Destroy(null);
                }
            }
            catch (System.Exception ex)
            {
                NotiLogger.Error(ex.Message);
            }
        }
    }
}
