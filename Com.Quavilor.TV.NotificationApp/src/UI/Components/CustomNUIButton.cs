/*
 * A focusable control that tracks its own button state (Normal, Focused, Selected, Disabled) and
 * drives the text color, the background and the animations from that state. Focus and key
 * callbacks call UpdateState. UpdateState records the new state, refreshes the background and text
 * for it, then looks up the (previous, new) pair in a transition table and runs the matching
 * animation, if there is one. Pressing OK on the focused button moves it to Selected and raises
 * OnClicked. Derived classes supply the text label and background image through the virtual Create
 * and Update hooks. The five animations are created on first use and released on explicit dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.NUI;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    public class CustomNUIButton : Control
    {
        /// <summary>
        /// Every button starts Normal. UpdateState is the only place that changes this value, and
        /// PlayMotion reads the value it replaces.
        /// </summary>
        protected Button.States currentState = Button.States.Normal;
        /// <summary>
        /// Keys are (from, to) state pairs. A transition not in the table, including staying in the
        /// same state, still changes colors but plays no animation.
        /// </summary>
        protected Dictionary<KeyValuePair<Button.States, Button.States>, Action> stateActionTable;

        /// <summary>
        /// Both stay null here. Derived classes create them in CreateText and CreateBgImage, and
        /// Dispose removes and disposes them.
        /// </summary>
        protected TextLabel btnText = null;
        protected ImageView bgImage = null;

        /// <summary>
        /// Each animation is created on first use and reused afterwards, being cleared before new
        /// targets are added. All of them are stopped and disposed on explicit dispose.
        /// </summary>
        protected Animation focusInAni;
        protected Animation focusOutAni;
        protected Animation selectedAni;
        protected Animation dimInAni;
        protected Animation dimOutAni;

        /// <summary>
        /// Raised only from OnKey, and only when the OK key goes down while the button is Focused.
        /// </summary>
        public event EventHandler<Button.ClickEventArgs> OnClicked;

        /// <summary>
        /// Gets or sets the button's text.
        /// </summary>
        public string Text
        {
            get { return btnText.Text; }
            set
            {
                // With no label yet, the whole assignment is dropped, VoiceTexts included.
                if (btnText != null)
                {
                    btnText.Text = value;
                    // Re-applies the text color of the current state, so new text shown while
                    // focused or selected takes that state's color at once.
                    UpdateButtonText(currentState);

                    // The voice text always mirrors the visible text as a single entry.
                    VoiceTexts = new string[] { value };
                }
            }
        }

        /// <summary>
        /// Constructor for custom button.
        /// </summary>
        public CustomNUIButton()
        {
            // Pairs read (from, to). For example, losing focus while Selected goes from Selected
            // to Normal and plays the focus-out motion, and gaining focus goes from Normal to
            // Focused and plays focus-in. Selected to Focused maps to PlaySelectedOutMotion, which
            // does nothing here unless overridden.
            stateActionTable = new Dictionary<KeyValuePair<Button.States, Button.States>, Action>
            {
                // FocusIn, FocusOut Motion
                { new KeyValuePair<Button.States, Button.States>(Button.States.Normal, Button.States.Focused), PlayFocusInMotion },
                { new KeyValuePair<Button.States, Button.States>(Button.States.Focused, Button.States.Normal), PlayFocusOutMotion },
                { new KeyValuePair<Button.States, Button.States>(Button.States.Selected, Button.States.Normal), PlayFocusOutMotion },

                // Dimmed Motion
                { new KeyValuePair<Button.States, Button.States>(Button.States.Normal, Button.States.Disabled), PlayDimInMotion },
                { new KeyValuePair<Button.States, Button.States>(Button.States.Disabled, Button.States.Normal), PlayDimOutMotion },
                { new KeyValuePair<Button.States, Button.States>(Button.States.Selected, Button.States.Disabled), PlayDimInMotion },

                // Selected Motion
                { new KeyValuePair<Button.States, Button.States>(Button.States.Focused, Button.States.Selected), PlaySelectedInMotion },
                { new KeyValuePair<Button.States, Button.States>(Button.States.Selected, Button.States.Focused), PlaySelectedOutMotion }
            };

            // These are virtual calls made from the base constructor, so overrides run before a
            // derived constructor's body and cannot rely on fields that body assigns.
            Init();
            CreateBgImage();
            CreateText();
        }

        /// <summary>
        /// Initialize properties.
        /// </summary>
        protected virtual void Init()
        {
            // Position places the button's top-left corner relative to the parent's top-left. The
            // center pivot makes the Scale animations grow and shrink the button around its
            // middle.
            PositionUsesPivotPoint = false;
            ParentOrigin = ParentOrigin.TopLeft;
            PivotPoint = PivotPoint.Center;
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        /// <param name="type"></param>
        protected override void Dispose(DisposeTypes type)
        {
            // A second dispose returns at once, so the fields nulled below are not touched twice.
            if (disposed)
            {
                return;
            }

            // Only an explicit dispose releases the animations and child views. In either case the
            // base dispose still runs.
            if (type == DisposeTypes.Explicit)
            {
                // Each animation is stopped and cleared before disposal and its field is nulled.
                // The lazy creators then build a new object rather than reuse a disposed one.
                if (focusInAni != null)
                {
                    focusInAni.Stop();
                    focusInAni.Clear();
                    focusInAni.Dispose();
                    focusInAni = null;
                }

                if (focusOutAni != null)
                {
                    focusOutAni.Stop();
                    focusOutAni.Clear();
                    focusOutAni.Dispose();
                    focusOutAni = null;
                }

                if (selectedAni != null)
                {
                    selectedAni.Stop();
                    selectedAni.Clear();
                    selectedAni.Dispose();
                    selectedAni = null;
                }

                if (dimInAni != null)
                {
                    dimInAni.Stop();
                    dimInAni.Clear();
                    dimInAni.Dispose();
                    dimInAni = null;
                }

                if (dimOutAni != null)
                {
                    dimOutAni.Stop();
                    dimOutAni.Clear();
                    dimOutAni.Dispose();
                    dimOutAni = null;
                }

                if (bgImage != null)
                {
                    // Children are detached from this control before being disposed.
                    this.Remove(bgImage);
                    bgImage.Dispose();
                    bgImage = null;
                }

                if (btnText != null)
                {
                    this.Remove(btnText);
                    btnText.Dispose();
                    btnText = null;
                }
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Focus gain event from window manager.
        /// </summary>
        public override void OnFocusGained()
        {
            // The navigation sound plays on every focus gain, before the state change and its
            // animation.
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
            UpdateState(Button.States.Focused);
        }

        /// <summary>
        /// Focus lost event from window manager.
        /// </summary>
        public override void OnFocusLost()
        {
            // Going to Normal from Focused or Selected plays the focus-out motion. From Disabled
            // it plays the dim-out motion.
            UpdateState(Button.States.Normal);
        }

        /// <summary>
        /// Key event from window manager.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public override bool OnKey(Key key)
        {
            // if key is pressed.
            if (key.State == Key.StateType.Down)
            {
                // If key is OK.
                if (key.KeyPressedName == "Return")
                {
                    // The log entry and the sound happen on every OK press, whatever the state.
                    NotiLogger.Info("Clicked");
                    AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                    // The click is only raised from the Focused state, so a second OK press while
                    // Selected (until the focus leaves), or a press while disabled, does not fire
                    // OnClicked again; the sound is played in every case.
                    if (currentState == Button.States.Focused)
                    {
                        // The state changes before OnClicked is raised, so handlers already see
                        // the Selected colors and the selected motion has started.
                        UpdateState(Button.States.Selected);
                        // Raise an event when button clicked.
                        OnClicked?.Invoke(this, new Button.ClickEventArgs()
                        {
                            EventKey = key
                        });
                    }
                }
            }
            // Bubble behavior
            return false;
        }

        /// <summary>
        /// Create button text
        /// </summary>
        protected virtual void CreateText()
        {
        }

        /// <summary>
        /// Create background image for selector
        /// </summary>
        protected virtual void CreateBgImage()
        {
        }

        /// <summary>
        /// Update button text
        /// </summary>
        protected virtual void UpdateButtonText(Button.States targetState)
        {
            // Without a label the method does nothing.
            if (btnText == null)
            {
                return;
            }

            // The setting is read on each call, so a high-contrast switch takes effect the next
            // time the state changes.
            var isHighContrast = SystemConfig.IsHighContrast;
            // Disabled has no case, so the label keeps the color of its previous state. The dim
            // motions change its opacity instead.
            switch (targetState)
            {
                case Button.States.Normal:
                    if (isHighContrast)
                    {
                        btnText.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                    }
                    else
                    {
                        btnText.TextColor = Utility.Hex2Color(0x262626, 1.0f);
                    }
                    break;

                // Focused uses the same color in both contrast modes.
                case Button.States.Focused:
                    btnText.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                    break;

                case Button.States.Selected:
                    if (isHighContrast)
                    {
                        btnText.TextColor = Utility.Hex2Color(0xFFFF00, 1.0f);
                    }
                    else
                    {
                        btnText.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                    }
                    break;
            }
        }

        /// <summary>
        /// Update button background
        /// </summary>
        /// <param name="targetState"></param>
        protected virtual void UpdateBG(Button.States targetState)
        {
        }

        /////////////////////////////////////////////////////////////////////////
        //// Animations
        protected virtual void PlayDimOutMotion()
        {
            // A running dim-in is stopped first so the two opacity animations do not both drive
            // the label.
            if (dimInAni != null && dimInAni.State == Animation.States.Playing)
            {
                dimInAni.Stop();
            }

            if (dimOutAni == null)
            {
                // Created with zero duration. The real duration of 333 is set just before each
                // play.
                dimOutAni = new Animation(0)
                {
                    DefaultAlphaFunction = new AlphaFunction(new Vector2(0.30f, 0.0f), new Vector2(0.15f, 1.0f))
                };
            }

            dimOutAni.Clear();
            // This animates the label, so a derived class needs to have created it in CreateText.
            dimOutAni.AnimateTo(btnText, "Opacity", 1.0f);
            dimOutAni.Duration = 333;
            dimOutAni.Play();
        }

        //// FocusIn/Out Motion
        protected virtual void PlayFocusInMotion()
        {
            // Any selected or focus-out motion is halted first so that only one animation drives
            // Scale at a time.
            StopSelectedMotion();
            StopFocusOutMotion();
            if (focusInAni == null)
            {
                // The curve's first control point has a y of 2.0, above 1, so the scale overshoots
                // its target before settling.
                focusInAni = new Animation(1100)
                {
                    DefaultAlphaFunction = new AlphaFunction(new Vector2(0.21f, 2.00f), new Vector2(0.14f, 1.0f))
                };
            }
            // Stops a focus-in still playing from an earlier focus, so Clear and the new AnimateTo
            // start from the current scale.
            StopFocusInMotion();
            focusInAni.Clear();
            // Enlarge mode scales to 1.296, which is the enlarge factor 1.2 used by the focus-out
            // motion times the normal focus zoom of 1.08.
            if (SystemConfig.IsEnlarge && EnlargeType == Tizen.TV.NUI.EnlargeType.All)
            {
                focusInAni.AnimateTo(this, "Scale", new Vector3(1.2960001f, 1.2960001f, 1.0f),
                    0, 1100);
            }
            else
            {
                // The scale runs across the whole duration, from 0 to 1100, so focusing grows the
                // button by 8 percent.
                focusInAni.AnimateTo(this, "Scale", new Vector3(1.08f, 1.08f, 1.0f),
                    0, 1100);
            }
            focusInAni.Play();
        }

        /// <summary>
        /// Stops focus-in only while it is playing. A null or idle animation is left alone.
        /// </summary>
        protected virtual void StopFocusInMotion(Animation.EndActions action = Animation.EndActions.Cancel)
        {
            if (null != focusInAni)
            {
                if (Animation.States.Playing == focusInAni.State)
                {
                    focusInAni.Stop();
                }
            }
        }

        protected virtual void StopFocusOutMotion(Animation.EndActions action = Animation.EndActions.Cancel)
        {
            if (null != focusOutAni)
            {
                if (Animation.States.Playing == focusOutAni.State)
                {
                    focusOutAni.Stop();
                }
            }
        }

        /// <summary>
        /// Follows the same steps as PlayFocusInMotion: stop the other scale animations, create the
        /// animation once with a duration of 850, stop any running focus-out, then rebuild it.
        /// </summary>
        protected virtual void PlayFocusOutMotion()
        {
            StopSelectedMotion();
            StopFocusInMotion();
            if (focusOutAni == null)
            {
                focusOutAni = new Animation(850)
                {
                    DefaultAlphaFunction = new AlphaFunction(new Vector2(0.19f, 1.00f), new Vector2(0.22f, 1.0f))
                };
            }
            StopFocusOutMotion();
            focusOutAni.Clear();
            if (SystemConfig.IsEnlarge && EnlargeType == Tizen.TV.NUI.EnlargeType.All)
            {
                // With no start and end times, the scale change spans the full 850. Enlarge mode
                // settles at 1.2 instead of 1.0, so an enlarged button stays larger when
                // unfocused.
                focusOutAni.AnimateTo(this, "Scale", new Vector3(1.200f, 1.200f, 1.0f));
            }
            else
            {
                focusOutAni.AnimateTo(this, "Scale", new Vector3(1.000f, 1.000f, 1.0f));
            }
            focusOutAni.Play();
        }

        protected virtual void PlayDimInMotion()
        {
            // Stops a running dim-out so it cannot restore opacity after this motion dims the
            // label.
            if (dimOutAni != null && dimOutAni.State == Animation.States.Playing)
            {
                dimOutAni.Stop();
            }

            if (dimInAni == null)
            {
                dimInAni = new Animation(0)
                {
                    DefaultAlphaFunction = new AlphaFunction(new Vector2(0.30f, 0.0f), new Vector2(0.15f, 1.0f))
                };
            }

            dimInAni.Clear();
            // Disabled text drops to 40 percent opacity over 333. PlayDimOutMotion returns it to
            // 1.0.
            dimInAni.AnimateTo(btnText, "Opacity", 0.4f);
            dimInAni.Duration = 333;
            dimInAni.Play();
        }

        protected virtual void PlaySelectedInMotion()
        {
            // Only focus-in is stopped, because Selected is entered from Focused and that is the
            // scale animation that may still be running.
            StopFocusInMotion();
            if (selectedAni == null)
            {
                selectedAni = new Animation(417)
                {
                    DefaultAlphaFunction = new AlphaFunction(new Vector2(0.30f, 0.0f), new Vector2(0.15f, 1.0f))
                };
            }

            selectedAni.Clear();
            // The motion has two phases over 417. Up to 167 the button fades to 0.8 and shrinks to
            // 1.0. From 167 to 417 it returns to full opacity and the 1.08 focus scale, giving a
            // press-and-release pulse.
            selectedAni.AnimateTo(this, "Opacity", 0.8f, 0, 167);
            selectedAni.AnimateTo(this, "Scale", new Vector3(1.0f, 1.0f, 1.0f), 0, 167);
            selectedAni.AnimateTo(this, "Opacity", 1.0f, 167, 417);
            selectedAni.AnimateTo(this, "Scale", new Vector3(1.08f, 1.08f, 1.08f), 167, 417);

            selectedAni.Play();
        }

        /// <summary>
        /// Unlike the focus stops, this one passes the end action through and clears the animation
        /// after stopping it.
        /// </summary>
        protected virtual void StopSelectedMotion(Animation.EndActions action = Animation.EndActions.Cancel)
        {
            if (null != selectedAni)
            {
                if (Animation.States.Playing == selectedAni.State)
                {
                    selectedAni.Stop(action);
                    selectedAni.Clear();
                }
            }
        }

        /// <summary>
        /// Empty here, so returning from Selected to Focused plays nothing unless a derived class
        /// overrides it.
        /// </summary>
        protected virtual void PlaySelectedOutMotion()
        {
        }

        /// <summary>
        /// Builds the (from, to) key and runs the table action only if one exists, so unlisted
        /// transitions are silently ignored.
        /// </summary>
        protected void PlayMotion(Button.States srcState, Button.States targetState)
        {
            var buttonState = new KeyValuePair<Button.States, Button.States>(srcState, targetState);

            // check if the state transition can cause motion
            if (stateActionTable.ContainsKey(buttonState))
            {
                stateActionTable[buttonState].Invoke();
            }
        }

        /// <summary>
        /// currentState is updated before the visuals, so UpdateBG and UpdateButtonText overrides,
        /// and the animation started by PlayMotion, all see the new state. The old value is kept
        /// only to pick the transition.
        /// </summary>
        protected void UpdateState(Button.States targetState)
        {
            // Play motion
            var prevState = currentState;
            currentState = targetState;
            UpdateBG(targetState);
            UpdateButtonText(targetState);

            PlayMotion(prevState, targetState);
        }
    }
}
