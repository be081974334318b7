using Com.Quavilor.TV.NotificationApp.Utils;
using Com.Quavilor.TV.NotificationApp.Voice;
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    /// <summary>
    /// NotificationPopup class
    /// </summary>
    public abstract class NotificationPopup : Tizen.TV.NUI.Popup
    {
        /// <summary>
        /// Animation object used when Popup appears.
        /// </summary>
        Animation appearAni;

        /// <summary>
        /// Animation object used when Popup disappears.
        /// </summary>
        Animation disappearAni;

        /// <summary>
        /// Callback called after disappear animation is finished.
        /// </summary>
        private Action disappearAction = null;

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <returns></returns>
        public abstract string GetName();

        /// <summary>
        /// Notice that the popup has appeared. Animation playback.
        /// </summary>
        public void Appear()
        {
            // The appear animation is built once and replayed on every call; only its start values
            // are reset each time.
            if (appearAni == null)
            {
                appearAni = new Animation();
                appearAni.AnimateTo(this, "Opacity", 1.0f, 0, 283, Style.GetAlphaFunction(AnimationStyle.Basic));
                appearAni.AnimateTo(this, "Scale", new Size(1f, 1f, 1f), 0, 1100, Style.GetAlphaFunction(AnimationStyle.Elastic));
            }

            /* Set start value for appear animation */
            Opacity = 0;
            // Opacity and scale start at 0 and 0.98 so the animation fades in and grows slightly
            // to full size; without this reset a second Appear would start from the already
            // visible state.
            Scale = new Vector3(0.98f, 0.98f, 1f);

            // Opacity reaches 1 after 283 ms while the elastic scale keeps settling until 1100 ms.
            appearAni.Play();
        }

        /// <summary>
        /// Disappear the popup.
        /// </summary>
        /// <param name="afterAction">disappear animation will be called after animation is finished.</param>
        public void Disappear(Action afterAction)
        {
            // A new disappear animation is created on each call, so the previous one stays
            // subscribed and is not disposed here.
            disappearAni = new Animation();
            disappearAni.AnimateTo(this, "Opacity", 0.0f, 0, 200, Style.GetAlphaFunction(AnimationStyle.Basic));
            // Both tracks run for 200 ms, fading to 0 while shrinking to 0.95.
            disappearAni.AnimateTo(this, "Scale", new Size(0.95f, 0.95f, 0.95f), 0, 200, Style.GetAlphaFunction(AnimationStyle.Out));
            disappearAni.Finished += OnHideAniFinished;
            disappearAni.Play();

            // The callback is stored after Play starts; this holds because Finished is raised
            // later, not inside Play.
            disappearAction = afterAction;
        }

        /// <summary>
        /// Dispose method for IDisposable
        /// </summary>
        /// <param name="type">type of calling dispose</param>
        protected override void Dispose(DisposeTypes type)
        {
            /* Release Event on Popup */
            FocusChangedEvent -= OnFocusChangedEvent;

            /* Release Animation */
            appearAni?.Dispose();
            if (disappearAni != null)
            {
                // The handler is removed before disposal so a finished event cannot release a
                // popup that is already being disposed.
                disappearAni.Finished -= OnHideAniFinished;
                disappearAni.Dispose();
                disappearAni = null;
            }
            appearAni = null;

            /* Release Base class */
            base.Dispose(type);
        }

        /// <summary>
        /// Constructor with style.
        /// </summary>
        /// <param name="style">banner style</param>
        public NotificationPopup(string style) : base(style)
        {
            // Focus moving to a button reads that button's name aloud; the handler is removed
            // again in Dispose.
            FocusChangedEvent += OnFocusChangedEvent;
        }

        /// <summary>
        /// Action gained that focused on the button.
        /// </summary>
        /// <param name="buttonIndex">index of the button</param>
        protected virtual void OnButtonFocusGained(int buttonIndex)
        {
            // Speaks the button text followed by the localized word for button, separated by a
            // comma.
            TtsHelper.Instance.PlayVoiceGuide(GetButtonText(buttonIndex) + ", " + TextResources.Resources.TV_SID_BUTTON);
        }

        /// <summary>
        /// Called when the disappear animation is finished.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">argument</param>
        private void OnHideAniFinished(object sender, EventArgs e)
        {
            // The callback runs once and is cleared so a second Finished event cannot repeat it.
            disappearAction?.Invoke();
            disappearAction = null;

            // The popup releases itself after the callback, so the callback must not rely on the
            // popup still being usable afterwards.
            this.ReleaseObject();
        }

        private void OnFocusChangedEvent(object sender, FocusChangedEventArgs e)
        {
            OnButtonFocusGained(e.ToIndex);
        }
    }
}
