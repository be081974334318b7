/*
 * Shows a TV button whose text is a number or one entry of a string list. The user steps the value
 * with the Up and Down keys or types digits. Style attributes arrive through OnUpdate and are kept
 * in spinControlAttrs, which is the stored truth for the minimum, maximum, current value and step.
 * Values set through properties earlier wait in private nullable fields until OnUpdate or
 * UpdateTextValue copies them in. Setting CurrentValue runs UpdateTextValue, which clamps and
 * formats the value into the label, and then UpDownEnable, which decides which arrows are active
 * and dims the others. The text labels sit inside a clipping mask label so the old and new text
 * can slide past each other on each step.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// SpinControl
    /// </summary>
    public class SpinControl : Button
    {
        /// <summary>
        /// Attributes
        /// </summary>
        public class Attributes : Button.Attributes
        {
            /// <summary>
            /// minValue
            /// </summary>
            public int? MinValue = default;
            /// <summary>
            /// maxValue
            /// </summary>
            public int? MaxValue = default;
            /// <summary>
            /// currentValue
            /// </summary>
            public int? CurrentValue = default;
            /// <summary>
            /// step
            /// </summary>
            public int? Step = default;
            /// <summary>
            /// textMargin
            /// </summary>
            public float? TextMargin = default;
            /// <summary>
            /// maskTextMargin
            /// </summary>
            public float? MaskTextMargin = default;
            /// <summary>
            /// a string ,default value in spin control
            /// </summary>
            public string DefaultTextValue = null;
            /// <summary>
            /// a string ,default number in spin control
            /// </summary>
            public string DefaultNumberValue = null;
            /// <summary>
            /// upImageAttrs
            /// </summary>
            public ImageAttributes[] UpImageAttrs = new ImageAttributes[5];
            /// <summary>
            /// downImageAttrs
            /// </summary>
            public ImageAttributes[] DownImageAttrs = new ImageAttributes[5];

            /// <summary>
            /// textAttrs mask text Attributes
            /// </summary>
            public TextAttributes MaskTextAttrs = null;

            /// <summary>
            /// textAttrs
            /// </summary>
            public TextAttributes[] TextAttrs = new TextAttributes[5];
            /// <summary> Constructor. </summary>
            public Attributes() : base()
            {
            }

            /// <summary> Constructor. </summary>
            public Attributes(Attributes attrs) : base(attrs)
            {
                TNLog.D("Initalize SpinControl by Attributes!");
                // With a null source the new object keeps its defaults: five empty slots per array
                // and no values set.
                if (attrs == null)
                {
                    return;
                }
                TNLog.D("Initalize SpinControl by Attributes!");
                // The per-state arrays have five slots and are indexed elsewhere by casting a
                // States value to int. Each present entry goes through its own Clone, and empty
                // slots stay null in the copy.
                for (int i = 0; i < 5; i++)
                {
                    if (attrs.UpImageAttrs[i] != null)
                        UpImageAttrs[i] = attrs.UpImageAttrs[i].Clone() as ImageAttributes;
                    if (attrs.DownImageAttrs[i] != null)
                        DownImageAttrs[i] = attrs.DownImageAttrs[i].Clone() as ImageAttributes;
                    if (attrs.TextAttrs != null && attrs.TextAttrs[i] != null)
                        TextAttrs[i] = attrs.TextAttrs[i].Clone() as TextAttributes;
                }
                if (attrs.MaskTextAttrs != null)
                    MaskTextAttrs = attrs.MaskTextAttrs.Clone() as TextAttributes;

                // Only values that are set are copied; since a new object starts with none set, an
                // unset source value stays unset.
                if (attrs.MinValue.HasValue)
                {
                    MinValue = attrs.MinValue;
                }
                if (attrs.MaxValue.HasValue)
                {
                    MaxValue = attrs.MaxValue;
                }
                if (attrs.CurrentValue.HasValue)
                {
                    CurrentValue = attrs.CurrentValue;
                }
                if (attrs.Step.HasValue)
                {
                    Step = attrs.Step;
                }
                if (attrs.TextMargin.HasValue)
                {
                    TextMargin = attrs.TextMargin;
                }
                if (attrs.MaskTextMargin.HasValue)
                {
                    MaskTextMargin = attrs.MaskTextMargin;
                }
                if (attrs.DefaultTextValue != null)
                {
                    DefaultTextValue = attrs.DefaultTextValue;
                }
                if (attrs.DefaultNumberValue != null)
                {
                    DefaultNumberValue = attrs.DefaultNumberValue;
                }
                TNLog.D("Initalize SpinControl by Attributes!");
            }

            /// <summary>Clone </summary>
            public override Control.Attributes Clone()
            {
                // Goes through the copy constructor, so the result has its own freshly created
                // per-state arrays rather than sharing the source's arrays.
                return new Attributes(this);
            }
        };

        /// <summary>
        /// spinTypes
        /// </summary>
        public enum SpinTypes
        {
            /// <summary>
            /// A number undecided
            /// </summary>
            NONE,
            /// <summary>
            /// A string text
            /// </summary>
            Text,
            /// <summary>
            /// A Number
            /// </summary>
            Number
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="style">style</param>
        public SpinControl(string style) : base(style)
        {
            TNLog.D("Initalize SpinControl by style!");
            // Runs after the base constructor; from here on the child views and the fixed
            // animation players exist.
            Initialize();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="attributes">attributes</param>
        public SpinControl(Attributes attributes = null) : base(attributes)
        {
            TNLog.D("Initalize SpinControl by Attributes!");
            Initialize();
        }

        /// <summary>
        /// Text shown before the most recent TextValue assignment. The step animations put it on
        /// previousTextContent so the old value can slide out while the new one slides in.
        /// </summary>
        string previousTextValue;
        /// <summary>
        /// Sets/Gets the format string used to show the number, like "D", "D4", etc.
        /// It is passed to int.ToString(format).
        /// </summary>
        public string TextFormat { get; set; }
        /// <summary>
        /// Attributes from the latest OnUpdate. The public MinValue, MaxValue, CurrentValue and
        /// Step getters read from here, and it stays null until OnUpdate receives an object of this
        /// class's Attributes type.
        /// </summary>
        private SpinControl.Attributes spinControlAttrs = null;
        /// <summary>
        /// Values set through properties, kept so OnUpdate and UpdateTextValue can copy them into
        /// spinControlAttrs; null means nothing is pending and the attribute value is left as it
        /// is.
        /// </summary>
        private int? minValue = default;
        private int? maxValue = default;
        private int? currentValue = default;
        private int? stepValue = default;
        /// <summary>
        /// Null until SpinType is set; OnKey ignores every key while it is null, and the SpinType
        /// getter reports NONE for it.
        /// </summary>
        private SpinControl.SpinTypes? spinType = default;
        /// <summary>
        /// Starts empty; the focus-loss and Return handlers treat empty text as nothing typed and
        /// show the stored value again.
        /// </summary>
        private string textValue = "";
        /// <summary>
        /// Entries shown in Text mode, picked by the current value used as an index.
        /// </summary>
        private string[] textArray = null;
        private Tizen.NUI.BaseComponents.ImageView upImage = null;
        private Tizen.NUI.BaseComponents.ImageView downImage = null;
        /// <summary>
        /// textContent shows the current text and previousTextContent the text before the last
        /// change. Both are children of maskTextContent, whose clipping hides whatever part slides
        /// outside its bounds.
        /// </summary>
        private Tizen.NUI.BaseComponents.TextLabel textContent = null;
        private Tizen.NUI.BaseComponents.TextLabel previousTextContent = null;
        private Tizen.NUI.BaseComponents.TextLabel maskTextContent = null;

        /// <summary>
        /// The select, dim and arrow-dim players are built in Initialize. The four press players
        /// are built only the first time an arrow key steps the value, so they can still be null at
        /// disposal.
        /// </summary>
        private AnimationPlayer selectInAniPlayer;
        private AnimationPlayer selectOutAniPlayer;
        private AnimationPlayer dimInAniPlayer;
        private AnimationPlayer dimOutAniPlayer;
        private AnimationPlayer arrowDimInAniPlayer;
        private AnimationPlayer arrowDimOutAniPlayer;
        private AnimationPlayer upPressArrowAniPlayer;
        private AnimationPlayer downPressArrowAniPlayer;
        private AnimationPlayer upPressTextAniPlayer;
        private AnimationPlayer downPressTextAniPlayer;

        /// <summary>
        /// Whether an Up or Down press may step the value. UpDownEnable recomputes both from the
        /// current value and bounds, and Initialize starts them at false.
        /// </summary>
        private bool upEnable = true;
        private bool downEnable = true;
        /// <summary>
        /// Sets/Gets SpinTypes
        /// </summary>
        public SpinTypes SpinType
        {
            get => spinType ?? SpinTypes.NONE;
            set
            {
                // UpdateTextValue runs before the pending minimum, maximum and step are cleared,
                // so values set earlier still reach spinControlAttrs when it exists. Clearing them
                // afterwards stops a later OnUpdate from writing them over the attributes again.
                spinType = value;
                UpdateTextValue();
                minValue = null;
                maxValue = null;
                stepValue = null;
                UpDownEnable();
            }
        }
        /// <summary>
        /// TextArray
        /// </summary>
        public string[] TextArray
        {
            get
            {
                // Returns a shallow copy, so replacing entries in the returned array does not
                // change what the control shows.
                return (string[])textArray.Clone();
            }
            set
            {
                // A list of n entries makes the range 0 to n-1 with step 1; for three entries
                // maxValue becomes 2, and a null list leaves maxValue null. UpdateTextValue then
                // pushes these values into spinControlAttrs and redraws the text.
                textArray = value;
                minValue = 0;
                maxValue = textArray?.Length - 1;
                stepValue = 1;
                UpdateTextValue();
            }
        }
        /// <summary>
        /// TextValue
        /// </summary>
        public string TextValue
        {
            get
            {
                return textValue;
            }
            set
            {

                // The old text is saved before overwriting so the step animations can show it
                // leaving. A null value is stored but leaves the label's text as it was.
                previousTextValue = textValue;
                textValue = value;
                if (textValue != null)
                {
                    textContent.Text = textValue;

                }
            }
        }
        /// <summary>
        /// Sets/Gets minValue
        /// </summary>
        public int? MinValue
        {
            get
            {
                // Reads the attribute value, not the pending field, so a value set before any
                // OnUpdate is not seen here until it has been copied into the attributes.
                return spinControlAttrs.MinValue;
            }
            set
            {
                // The pending field always changes. The attribute changes at once only in Number
                // mode with attributes present; otherwise it waits for OnUpdate or UpdateTextValue
                // to copy it.
                minValue = value;
                if (spinType == SpinTypes.Number && spinControlAttrs != null)
                {
                    spinControlAttrs.MinValue = value;
                    UpDownEnable();
                }
            }
        }

        /// <summary>
        /// Sets/Gets maxValue
        /// </summary>
        public int? MaxValue
        {
            get
            {
                return spinControlAttrs.MaxValue;
            }
            set
            {
                // Follows the same rule as MinValue: the attribute and the arrow state are updated
                // right away only in Number mode.
                maxValue = value;
                if (spinType == SpinTypes.Number && spinControlAttrs != null)
                {
                    spinControlAttrs.MaxValue = value;
                    UpDownEnable();
                }
            }
        }

        /// <summary>
        /// Sets/Gets CurrentValue
        /// </summary>
        public int? CurrentValue
        {
            get
            {
                return spinControlAttrs.CurrentValue;
            }
            set
            {
                // Unlike the bounds, the value reaches spinControlAttrs in every mode.
                // UpdateTextValue then clamps it and redraws the text, and UpDownEnable refreshes
                // the arrows. Other methods assign the stored value to itself to bring back its
                // text after a rejected entry.
                currentValue = value;
                if (spinControlAttrs != null)
                {
                    spinControlAttrs.CurrentValue = value;
                    UpdateTextValue();
                    UpDownEnable();
                }
            }
        }
        /// <summary>
        /// Sets/Gets Step
        /// </summary>
        public int? Step
        {
            get
            {
                return spinControlAttrs.Step;
            }
            set
            {
                // Stored for OnUpdate and UpdateTextValue and copied straight into the attributes
                // only in Number mode. Setting it neither redraws the text nor refreshes the
                // arrows.
                stepValue = value;
                if (spinType == SpinTypes.Number && spinControlAttrs != null)
                    spinControlAttrs.Step = value;
            }
        }
        /// <summary>
        /// Sets/Gets whether the state changes to Selected once a complete number is typed
        /// </summary>
        public bool AutoJumpEnable { get; set; } = false;
        /// <summary>
        /// Kept here because StateEnable hides the base property; focus and key handling read this
        /// field.
        /// </summary>
        private bool isEnable = true;

        /// <summary>
        /// Sets/Gets whether the button is enable
        /// </summary>
        public new bool StateEnable
        {
            set
            {

                isEnable = value;
                // Forwards to the hidden base property, then refreshes the arrows for the new
                // flag.
                base.StateEnable = value;
                UpDownEnable();
            }
            get
            {
                return isEnable;
            }
        }

        /// <summary>
        /// When the SpinType is Number, verifies that the typed value is in the range [MinValue, MaxValue].
        /// If it is, CurrentValue takes the typed value; otherwise the previous CurrentValue is restored.
        /// </summary>
        /// <returns> return true or false </returns>
        public bool VerifyData()
        {
            // Only Number mode is checked. With bounds 1 and 12, typed "15" fails and CurrentValue
            // is reassigned its stored value, which rewrites the text, while "7" passes and
            // becomes CurrentValue. A null bound rejects nothing, because a lifted comparison with
            // null is false.
            if (spinType == SpinTypes.Number)
            {
                int num;
                // Text that does not parse, including the empty text left after deleting every
                // digit, brings back the stored value.
                if (!int.TryParse(TextValue, out num))
                {
                    CurrentValue = spinControlAttrs.CurrentValue;
                    return false;
                }
                if (num > MaxValue)
                {
                    CurrentValue = spinControlAttrs.CurrentValue;
                    return false;
                }
                else if (num < MinValue)
                {
                    CurrentValue = spinControlAttrs.CurrentValue;
                    return false;
                }
                else
                {
                    CurrentValue = num;
                    return true;
                }
            }
            else
                return true;
        }

        /// <summary>
        /// Called when this gains the keyboard focus. Will change state to FOCUSED
        /// </summary>
        public override void OnFocusGained()
        {
            TNLog.D("OnFocusGained enable flag is " + isEnable);
            // The navigation sound plays whether or not the control is enabled.
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
            if (isEnable)
            {
                UpdateState(States.Focused);
            }
            else
            {
                UpdateState(States.Disabled_focused);
            }
            // Makes the next digit replace the shown text instead of appending to it.
            firstInsert = true;
            UpDownEnable();

        }

        /// <summary>
        /// Called when this loses the keyboard focus. Will revert state to NORMAL
        /// </summary>
        public override void OnFocusLost()
        {
            TNLog.D("OnFocusLost enable flag is " + isEnable);

            if (isEnable)
            {
                UpdateState(States.Normal);
            }
            else
            {

                UpdateState(States.Disabled);
            }
            // Leaving focus commits typed digits. Text that parses becomes CurrentValue, and
            // UpdateTextValue clamps it: with maximum 12, "40" becomes 12. Empty text, text that
            // does not parse and Text mode all reassign the stored value so the label shows it
            // again.
            if (textValue != "" && spinType == SpinTypes.Number)
            {
                try
                {
                    CurrentValue = int.Parse(textValue);
                }
                catch (Exception)
                {
                    CurrentValue = spinControlAttrs?.CurrentValue;
                }
            }
            else
            {
                CurrentValue = spinControlAttrs?.CurrentValue;
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="type">dispose type</param>
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }
            // Child views and players are released only on explicit disposal. Each player is
            // stopped with Cancel and cleared before it is disposed, and every field is set to
            // null afterwards.
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                if (selectInAniPlayer != null)
                {
                    selectInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    selectInAniPlayer.Clear();
                    selectInAniPlayer.Dispose();
                    selectInAniPlayer = null;
                }

                if (selectOutAniPlayer != null)
                {
                    selectOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    selectOutAniPlayer.Clear();
                    selectOutAniPlayer.Dispose();
                    selectOutAniPlayer = null;
                }

                if (arrowDimInAniPlayer != null)
                {
                    arrowDimInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    arrowDimInAniPlayer.Clear();
                    arrowDimInAniPlayer.Dispose();
                    arrowDimInAniPlayer = null;
                }

                if (arrowDimOutAniPlayer != null)
                {
                    arrowDimOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    arrowDimOutAniPlayer.Clear();
                    arrowDimOutAniPlayer.Dispose();
                    arrowDimOutAniPlayer = null;
                }

                if (dimInAniPlayer != null)
                {
                    dimInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    dimInAniPlayer.Clear();
                    dimInAniPlayer.Dispose();
                    dimInAniPlayer = null;
                }

                if (dimOutAniPlayer != null)
                {
                    dimOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    dimOutAniPlayer.Clear();
                    dimOutAniPlayer.Dispose();
                    dimOutAniPlayer = null;
                }

                if (upPressArrowAniPlayer != null)
                {
                    upPressArrowAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    upPressArrowAniPlayer.Clear();
                    upPressArrowAniPlayer.Dispose();
                    upPressArrowAniPlayer = null;
                }

                if (downPressArrowAniPlayer != null)
                {
                    downPressArrowAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    downPressArrowAniPlayer.Clear();
                    downPressArrowAniPlayer.Dispose();
                    downPressArrowAniPlayer = null;
                }

                if (upPressTextAniPlayer != null)
                {
                    upPressTextAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    upPressTextAniPlayer.Clear();
                    upPressTextAniPlayer.Dispose();
                    upPressTextAniPlayer = null;
                }

                if (downPressTextAniPlayer != null)
                {
                    downPressTextAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    downPressTextAniPlayer.Clear();
                    downPressTextAniPlayer.Dispose();
                    downPressTextAniPlayer = null;
                }

                if (upImage != null)
                {
                    this.Remove(upImage);
                    upImage.Dispose();
                    upImage = null;
                }

                if (downImage != null)
                {
                    this.Remove(downImage);
                    downImage.Dispose();
                    downImage = null;
                }

                if (textContent != null)
                {
                    // Both text labels are children of maskTextContent, so they are taken out of
                    // it before the mask itself is removed and disposed.
                    maskTextContent.Remove(textContent);
                    textContent.Dispose();
                    textContent = null;
                }

                if (previousTextContent != null)
                {
                    maskTextContent.Remove(previousTextContent);
                    previousTextContent.Dispose();
                    previousTextContent = null;
                }

                if (maskTextContent != null)
                {
                    this.Remove(maskTextContent);
                    maskTextContent.Dispose();
                    maskTextContent = null;
                }
            }

            base.Dispose(type);
        }


        /// <summary>
        /// update
        /// </summary>
        /// <param name="attrs">attrs</param>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.D("OnUpdate();");
            // Attributes of any other type leave spinControlAttrs null; UpdateState,
            // ApplyAttributes and UpdateTextValue then return early or defer to the base class.
            spinControlAttrs = attrs as Attributes;
            if (spinControlAttrs == null)
            {
                TNLog.D("spinControlAttrs is null! ");
                return;
            }

            // Values set through properties before this call override the style's values,
            // including a pending current value.
            if (minValue.HasValue)
            {
                spinControlAttrs.MinValue = minValue;
            }
            if (maxValue.HasValue)
            {
                spinControlAttrs.MaxValue = maxValue;
            }
            if (currentValue.HasValue)
            {
                spinControlAttrs.CurrentValue = currentValue;
            }
            if (stepValue.HasValue)
            {
                spinControlAttrs.Step = stepValue;
            }
            // The base update runs first; ApplyAttributes then sizes and fills the labels and
            // restyles the arrows from the new attributes.
            base.OnUpdate(spinControlAttrs);
            ApplyAttributes();
        }

        /// <summary>
        /// update state
        /// </summary>
        /// <param name="targetState">target state</param>
        protected override void UpdateState(States targetState)
        {
            TNLog.D("targetState is " + targetState);
            if (spinControlAttrs == null)
            {
                TNLog.D("spinControlAttrs is null.");
                base.UpdateState(targetState);
                return;
            }
            // Both labels get the target state's text style so the sliding old text matches the
            // new text.
            Control.ApplyAttributes(textContent, spinControlAttrs.TextAttrs[(int)targetState]);
            Control.ApplyAttributes(previousTextContent, spinControlAttrs.TextAttrs[(int)targetState]);
            // CurrentState still holds the state being left, because it changes only in
            // base.UpdateState below. previousTextContent is moved one text height above the
            // visible label; a height of 40 gives -40.
            if (spinControlAttrs.TextAttrs[(int)CurrentState]?.Size != null)
                previousTextContent.PositionY = -spinControlAttrs.TextAttrs[(int)CurrentState].Size.Height;
            UpDownEnable();
            base.UpdateState(targetState);
        }

        private void UpdateUpImageAttrs(States targetState)
        {
            // A per-state arrow style is applied only if one is defined; a missing entry leaves
            // the last applied style in place.
            if (spinControlAttrs?.UpImageAttrs[(int)targetState] != null)
            {
                Control.ApplyAttributes(upImage, spinControlAttrs.UpImageAttrs[(int)targetState]);
            }
        }
        private void UpdateDownImageAttrs(States targetState)
        {
            if (spinControlAttrs?.DownImageAttrs[(int)targetState] != null)
            {
                Control.ApplyAttributes(downImage, spinControlAttrs.DownImageAttrs[(int)targetState]);
            }
        }

        /// <summary>
        /// Animate this button to some target state, over a specified time.
        /// </summary>
        /// <remarks>
        /// Plays selectInAniPlayer if this button is currently playing selectOutAniPlayer.
        /// </remarks>
        protected override void PlaySelectedInMotion()
        {
            TNLog.D(" [------enter into SpinCpntrol playSelectInMotion ------]");
            // A running select-out is cancelled first so the two motions do not drive the view at
            // the same time.
            if (selectOutAniPlayer != null && selectOutAniPlayer.State == AnimationPlayer.States.Playing)
            {
                TNLog.D(" [------enter into SpinCpntrol selectOutAniPlayer ------]");
                selectOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }
            selectInAniPlayer.Play();
            TNLog.D(" [------enter into SpinCpntrol playSelectInMotion selectInAniPlayer Play end ------]");
        }

        /// <summary>
        /// Animate this button to some target state, over a specified time.
        /// </summary>
        /// <remarks>
        /// Plays selectOutAniPlayer if this button is currently playing selectInAniPlayer.
        /// </remarks>
        protected override void PlaySelectedOutMotion()
        {
            TNLog.D(" [------enter into SpinCpntrol playSelectOutMotion ------]");
            if (selectInAniPlayer != null && selectInAniPlayer.State == AnimationPlayer.States.Playing)
            {
                TNLog.D(" [------enter into SpinCpntrol playSelectOutMotion ------]");
                selectInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }

            selectOutAniPlayer.Play();
            TNLog.D(" [------enter into SpinCpntrol playSelectOutMotion selectOutAniPlayer Play ------]");
        }

        /// <summary>
        /// Stop playSelectInMotion and playSelectOutMotion.
        /// </summary>
        /// <param name="action">The enumeration to control the end action.</param>
        /// <remarks>This API will process exit immediately.</remarks>
        protected override void StopSelectedMotion(Tizen.NUI.Animation.EndActions action = Tizen.NUI.Animation.EndActions.Cancel)
        {

            // Only a player that is playing is stopped and cleared; an idle player keeps its
            // animations.
            if (selectInAniPlayer != null && selectInAniPlayer.State == AnimationPlayer.States.Playing)
            {
                selectInAniPlayer.Stop(action);
                selectInAniPlayer.Clear();
            }

            if (selectOutAniPlayer != null && selectOutAniPlayer.State == AnimationPlayer.States.Playing)
            {
                selectOutAniPlayer.Stop(action);
                selectOutAniPlayer.Clear();
            }
        }

        /// <summary>
        /// Animate this button dim-in motion
        /// </summary>
        protected override void PlayDimInMotion()
        {
            TNLog.D(" [------enter into spinControl PlayDimInMotion ------]");
            // StopPlayer ends a running opposite motion at its final values before this motion
            // starts.
            StopPlayer(dimOutAniPlayer);
            dimInAniPlayer.Play();
        }

        /// <summary>
        /// Animate this button dim-out motion
        /// </summary>
        protected override void PlayDimOutMotion()
        {
            TNLog.D(" [------enter into spinControl PlayDimOutMotion ------]");
            StopPlayer(dimInAniPlayer);
            dimOutAniPlayer.Play();
        }

        private void ApplyAttributes()
        {
            if (spinControlAttrs == null)
            {
                TNLog.D("spinControlAttrs is null");
                return;
            }

            if (spinControlAttrs.TextAttrs != null)
            {
                // Auto scroll turns on only when the text's natural width is wider than the label;
                // a natural width of 320 in a 240-wide label scrolls. The flag is written into the
                // state's text attributes before they are applied.
                if (textContent.NaturalSize.Width <= textContent.Size.Width)
                {
                    spinControlAttrs.TextAttrs[(int)CurrentState]?.EnableAutoScroll = false;
                }
                else
                {
                    spinControlAttrs.TextAttrs[(int)CurrentState]?.EnableAutoScroll = true;
                }

                Control.ApplyAttributes(textContent, spinControlAttrs.TextAttrs[(int)CurrentState]);
                Control.ApplyAttributes(previousTextContent, spinControlAttrs.TextAttrs[(int)CurrentState]);
                // Same one-height offset as in UpdateState, here for the current state.
                if (spinControlAttrs.TextAttrs[(int)CurrentState]?.Size != null)
                    previousTextContent.PositionY = -spinControlAttrs.TextAttrs[(int)CurrentState].Size.Height;
            }
            if (spinControlAttrs.MaskTextAttrs != null)
            {
                // The mask label's scroll flag follows textContent's widths, not the mask's own.
                if (textContent.NaturalSize.Width <= textContent.Size.Width)
                {
                    spinControlAttrs.MaskTextAttrs.EnableAutoScroll = false;
                }
                else
                {
                    spinControlAttrs.MaskTextAttrs.EnableAutoScroll = true;
                }

                Control.ApplyAttributes(maskTextContent, spinControlAttrs.MaskTextAttrs);
            }
            // Widths are the control width minus the margin; width 300 with TextMargin 60 gives
            // 240 for both text labels.
            if (spinControlAttrs.TextMargin.HasValue)
            {
                textContent.Size.Width = Size.Width - spinControlAttrs.TextMargin.Value;
                previousTextContent.Size.Width = Size.Width - spinControlAttrs.TextMargin.Value;
            }
            if (spinControlAttrs.MaskTextMargin.HasValue)
            {
                maskTextContent.Size.Width = Size.Width - spinControlAttrs.MaskTextMargin.Value;
            }
            // A Text in the state's text attributes is shown first and may then be replaced by the
            // current value or a default below.
            if (spinControlAttrs.TextAttrs != null && spinControlAttrs.TextAttrs[(int)CurrentState]?.Text != null)
            {
                TextValue = spinControlAttrs.TextAttrs[(int)CurrentState].Text;
            }

            // A stored current value goes through the CurrentValue setter, which clamps, formats
            // and refreshes the arrows. Without one, the mode's default string is shown as given,
            // without the digit padding that UpdateTextValue applies.
            if (spinControlAttrs.CurrentValue != null)
            {
                CurrentValue = spinControlAttrs.CurrentValue;
            }
            else
            {
                if (spinType == SpinTypes.Text && spinControlAttrs.DefaultTextValue != null)
                {
                    TextValue = spinControlAttrs.DefaultTextValue;
                }
                else if (spinType == SpinTypes.Number && spinControlAttrs.DefaultNumberValue != null)
                {
                    TextValue = spinControlAttrs.DefaultNumberValue;
                }
                TNLog.D(" TextValue is " + TextValue);
            }
            // Re-applies the current state's styles so the labels and arrows match the new
            // attributes.
            UpdateState(CurrentState);
            // The mask is raised among the control's children and textContent among the mask's.
            // The arrows are raised last so they sit above the mask.
            maskTextContent.RaiseToTop();
            textContent.RaiseToTop();
            upImage.RaiseToTop();
            downImage.RaiseToTop();

        }
        private void CreateUpImage()
        {
            // The arrow starts with no image; its look comes from the per-state attributes applied
            // in UpdateUpImageAttrs and UpdateDownImageAttrs.
            upImage = new Tizen.NUI.BaseComponents.ImageView
            {
                Name = "spinControl upImage",
            };
            Add(upImage);
        }
        private void CreateDownImage()
        {
            downImage = new Tizen.NUI.BaseComponents.ImageView
            {
                Name = "spinControl downImage",
            };
            Add(downImage);
        }
        private void CreateTextContent()
        {
            maskTextContent = new Tizen.NUI.BaseComponents.TextLabel
            {
                MatchSystemLanguageDirection = true
            };
            textContent = new Tizen.NUI.BaseComponents.TextLabel
            {
                MatchSystemLanguageDirection = true
            };

            previousTextContent = new Tizen.NUI.BaseComponents.TextLabel
            {
                MatchSystemLanguageDirection = true

            };

            maskTextContent.Name = "spinControl maskTextContent";
            textContent.Name = "spinControl textContent";
            previousTextContent.Name = "spincontrol previousTextContent";
            maskTextContent.Add(textContent);
            maskTextContent.Add(previousTextContent);
            // Clipping to the bounding box hides the label that slides in or out during a step
            // once it leaves the mask.
            maskTextContent.ClippingMode = Tizen.NUI.ClippingModeType.ClipToBoundingBox;
            Add(maskTextContent);
        }

        /// <summary>
        /// When true, the next digit replaces the shown text. It is set on focus gain, on entering
        /// Selected with Return, after the last digit is deleted, and once a full-length number has
        /// been judged.
        /// </summary>
        private bool firstInsert = false;
        /// <summary>
        /// on Key
        /// </summary>
        /// <param name="key">key</param>
        public override bool OnKey(Key key)
        {
            // Keys are handled only while enabled and after SpinType is set, and only on key-down;
            // anything else returns false so the key is passed on.
            if (isEnable && spinType != null)
            {
                if (key.State == Key.StateType.Down)
                {
                    // Up and Down change the value only in Focused state. The key is consumed even
                    // at a bound so it is not passed on; in other states it falls through and
                    // returns false.
                    if (key.KeyPressedName == "Down" && CurrentState == States.Focused)
                    {
                        if (downEnable)
                        {
                            // The value changes first, so the TextValue setter has saved the old
                            // text before the text motion copies it into previousTextContent. With
                            // Step 5, a value of 10 becomes 5.
                            CurrentValue = CurrentValue - Step;
                            PlayDownImageMotion();
                            PlayDownTextMotion();
                            UpDownEnable();

                        }
                        return true;
                    }
                    else if (key.KeyPressedName == "Up" && CurrentState == States.Focused)
                    {

                        if (upEnable)
                        {
                            CurrentValue = CurrentValue + Step;
                            PlayUpImageMotion();
                            PlayUpTextMotion();
                            UpDownEnable();
                        }
                        return true;
                    }

                    // Return toggles between Focused and Selected. Entering Selected sets
                    // firstInsert so typing starts fresh, and leaving it commits the typed text
                    // the same way focus loss does.
                    if (key.KeyPressedName == "Return")
                    {
                        AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                        if (CurrentState == States.Focused)
                        {
                            UpdateState(States.Selected);
                            firstInsert = true;
                        }
                        else if (CurrentState == States.Selected)
                        {

                            UpdateState(States.Focused);
                            if (textValue != "" && spinType == SpinTypes.Number)
                            {
                                try
                                {
                                    CurrentValue = int.Parse(textValue);
                                }
                                catch (Exception)
                                {
                                    CurrentValue = spinControlAttrs.CurrentValue;
                                }
                            }
                            else
                            {
                                CurrentValue = spinControlAttrs.CurrentValue;
                            }
                        }
                        return true;
                    }
                    else if (key.KeyPressedName == "d")
                    {
                        // Deletes the last typed character only in Selected state and only after
                        // typing has begun; "127" becomes "12". Deleting the final character
                        // leaves empty text and sets firstInsert again.
                        if (CurrentState == States.Selected)
                        {
                            if (!firstInsert)
                            {
                                if (textValue.Length == 1)
                                {
                                    TextValue = "";
                                    firstInsert = true;
                                }
                                else
                                {
                                    TextValue = textValue.Substring(0, textValue.Length - 1);
                                }
                            }
                        }
                        return true;

                    }
                    else if (key.KeyPressedName != null && key.KeyPressedName.Length == 1 && key.KeyPressedName.CompareTo("0") >= 0 && key.KeyPressedName.CompareTo("9") <= 0)
                    {
                        // A single character from 0 to 9 counts as a digit. Digits are accepted in
                        // any state, not only Selected.
                        int num = int.Parse(key.KeyPressedName);
                        // The first digit after firstInsert replaces the whole text, so typing 7
                        // over a shown "12" gives "7".
                        if (firstInsert)
                        {
                            TextValue = num.ToString();
                            firstInsert = false;
                        }
                        else
                        {
                            // In Number mode a digit is appended only while the text is shorter
                            // than MaxValue's digit count; with MaxValue 255 at most three digits
                            // are kept.
                            if (spinType != SpinTypes.Number || (spinType == SpinTypes.Number && textValue.Length < MaxValue.ToString().Length))
                            {
                                TextValue = textValue + num.ToString();
                            }
                            // Once the text reaches that count it is judged. With bounds 0 and
                            // 255, "127" becomes CurrentValue, and with AutoJumpEnable the state
                            // moves to Selected. "300" is out of range, so assigning CurrentValue
                            // to itself redraws the stored value over the typed digits. Either way
                            // firstInsert is set so the next digit starts a new number.
                            if (TextValue.Length == MaxValue.ToString().Length)
                            {
                                int result = int.Parse(TextValue);
                                if (result > MaxValue)
                                {
                                    CurrentValue = CurrentValue;
                                }
                                else if (result < MinValue)
                                {
                                    CurrentValue = CurrentValue;
                                }
                                else
                                {
                                    CurrentValue = result;

                                    if (AutoJumpEnable)
                                    {
                                        UpdateState(States.Selected);
                                    }
                                }
                                firstInsert = true;
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        private void UpDownEnable()
        {
            // Both flags start true and stay true while no current value is stored. Otherwise a
            // missing bound disables its arrow, and reaching a bound disables the arrow toward it.
            // With bounds 0 and 10, a value of 10 disables Up and keeps Down, and 0 does the
            // reverse.
            upEnable = true;
            downEnable = true;
            if (spinControlAttrs?.CurrentValue != null)
            {
                if (spinControlAttrs?.MaxValue != null)
                {
                    if (CurrentValue >= MaxValue && CurrentValue != null && MaxValue != null)
                    {
                        upEnable = false;
                    }
                    else
                    {
                        upEnable = true;
                    }
                }
                else
                {
                    upEnable = false;
                }
                if (spinControlAttrs?.MinValue != null)
                {
                    if (CurrentValue <= MinValue && CurrentValue != null && MinValue != null)
                    {
                        downEnable = false;
                    }
                    else
                    {
                        downEnable = true;
                    }
                }
                else
                {
                    downEnable = false;
                }
            }
            // Both arrows are restyled for the current state and dimmed or restored to match the
            // new flags.
            UpdateArrowImageAttrs(upImage);
            UpdateArrowImageAttrs(downImage);

        }
        private void UpdateArrowImageAttrs(Tizen.NUI.BaseComponents.ImageView arrowImage)
        {
            // Tells the arrows apart by reference. An enabled arrow gets the dim-out motion toward
            // the original opacity, and a disabled one gets the dim-in motion toward the dim
            // opacity.
            if (arrowImage != null && arrowImage == upImage)
            {
                UpdateUpImageAttrs(CurrentState);
                if (upEnable)
                {
                    PlayArrowImageDimOutMotion(upImage);
                }
                else
                {
                    PlayArrowImageDimInMotion(upImage);
                }
                upImage.RaiseToTop();
            }
            else if (arrowImage != null && arrowImage == downImage)
            {
                UpdateDownImageAttrs(CurrentState);
                if (downEnable)
                {
                    PlayArrowImageDimOutMotion(downImage);
                }
                else
                {
                    PlayArrowImageDimInMotion(downImage);
                }
                downImage.RaiseToTop();
            }
        }
        private void StopPlayer(AnimationPlayer player)
        {
            // Stops only a running player and ends it at its final values; a null or idle player
            // is left alone.
            if (player != null && player.State == AnimationPlayer.States.Playing)
            {
                player.Stop(AnimationPlayer.EndActions.StopFinal);
            }
        }
        private void PlayUpImageMotion()
        {
            TNLog.D(" [------enter into SpinControl PlayUpImageMotion ------]");
            // The press player is built once, on the first step, with a press move followed by a
            // release move. Later presses stop it if it is running and play it again.
            if (upPressArrowAniPlayer == null)
            {
                upPressArrowAniPlayer = new AnimationPlayer(AnimatorType.NUIAnimator);
                upPressArrowAniPlayer.AnimateTo(upImage, "position", new Vector3(-14, -7, 0), 0, Constants.DURATION_SPINCONTROL_PRESS, AnimationCurve.Linear);
                upPressArrowAniPlayer.AnimateTo(upImage, "position", new Vector3(-14, -4, 0), Constants.DURATION_SPINCONTROL_PRESS, Constants.DURATION_SPINCONTROL_RELEASE, AnimationCurve.Linear);
            }

            StopPlayer(upPressArrowAniPlayer);

            upPressArrowAniPlayer.Play();
        }
        private void PlayDownImageMotion()
        {
            TNLog.D(" [------enter into SpinControl PlayDownImageMotion ------]");
            if (downPressArrowAniPlayer == null)
            {
                downPressArrowAniPlayer = new AnimationPlayer(downImage, TVMotionType.UserDefine, AnimatorType.NUIAnimator);
                downPressArrowAniPlayer.AnimateTo(downImage, "position", new Vector3(-14, 7, 0), 0, Constants.DURATION_SPINCONTROL_PRESS, AnimationCurve.Linear);
                downPressArrowAniPlayer.AnimateTo(downImage, "position", new Vector3(-14, 4, 0), Constants.DURATION_SPINCONTROL_PRESS, Constants.DURATION_SPINCONTROL_RELEASE, AnimationCurve.Linear);
            }

            StopPlayer(downPressArrowAniPlayer);
            downPressArrowAniPlayer.Play();
        }
        private void PlayUpTextMotion()
        {
            TNLog.D(" [------enter into SpinControl PlayUpTextMotion ------]");
            // The old text is placed at the resting position and the new text starts 45 above it.
            // The animation moves the new text to the origin and the old text to the offset, so
            // both slide together through the clipping mask.
            previousTextContent.PositionY = 0;
            previousTextContent.Text = previousTextValue;
            textContent.PositionY = -45f;
            StopPlayer(upPressTextAniPlayer);
            // Built once with its targets and end positions; later steps only reset the start
            // positions above and play it again.
            if (upPressTextAniPlayer == null)
            {
                upPressTextAniPlayer = new AnimationPlayer(Constants.DURATION_20FRAME, AnimatorType.NUIAnimator);
                upPressTextAniPlayer.AnimateTo(textContent, "PositionY", Constants.ORIGIN_POSITIONY, AnimationCurve.Basic);
                upPressTextAniPlayer.AnimateTo(previousTextContent, "PositionY", Constants.SPINCONTROL_POSITIONY_OFFSET, AnimationCurve.Basic);
            }
            upPressTextAniPlayer.Play();
        }
        private void PlayDownTextMotion()
        {
            TNLog.D(" [------enter into SpinControl PlayDownTextMotion ------]");
            previousTextContent.PositionY = 0;
            previousTextContent.Text = previousTextValue;
            // Mirrors the up motion: the new text starts 45 below, and the old text leaves toward
            // the negated offset.
            textContent.PositionY = 45f;

            StopPlayer(downPressTextAniPlayer);
            if (downPressTextAniPlayer == null)
            {
                downPressTextAniPlayer = new AnimationPlayer(Constants.DURATION_20FRAME, AnimatorType.NUIAnimator);
                downPressTextAniPlayer.AnimateTo(textContent, "PositionY", Constants.ORIGIN_POSITIONY, AnimationCurve.Basic);
                downPressTextAniPlayer.AnimateTo(previousTextContent, "PositionY", -Constants.SPINCONTROL_POSITIONY_OFFSET, AnimationCurve.Basic);
            }
            downPressTextAniPlayer.Play();
        }
        private void PlayArrowImageDimInMotion(Tizen.NUI.BaseComponents.ImageView image)
        {
            // The same two arrow players serve both arrows, so each call clears the player and
            // targets the given arrow again. The opposite motion is ended first so opacity is not
            // driven by both at once.
            StopPlayer(arrowDimOutAniPlayer);
            arrowDimInAniPlayer.Clear();
            arrowDimInAniPlayer.AnimateTo(image, "Opacity", Constants.OPACITY_DIM, 0, Constants.DURATION_DIM_IN, AnimationCurve.Basic);
            arrowDimInAniPlayer.Play();
        }
        private void PlayArrowImageDimOutMotion(Tizen.NUI.BaseComponents.ImageView image)
        {
            StopPlayer(arrowDimInAniPlayer);
            arrowDimOutAniPlayer.Clear();
            arrowDimOutAniPlayer.AnimateTo(image, "Opacity", Constants.OPACITY_ORIGINAL, 0, Constants.DURATION_DIM_OUT, AnimationCurve.Basic);
            arrowDimOutAniPlayer.Play();
        }
        private void Initialize()
        {
            // The arrows start disabled until the first UpDownEnable call. The views are created
            // before any player because the players below are given them as targets.
            previousTextValue = textValue;
            upEnable = false;
            downEnable = false;
            CreateDownImage();
            CreateUpImage();
            CreateTextContent();

            selectInAniPlayer = new AnimationPlayer(this, TVMotionType.SelectIn, AnimatorType.NUIAnimator);
            selectOutAniPlayer = new AnimationPlayer(this, TVMotionType.SelectOut, AnimatorType.NUIAnimator);

            // One list is filled, handed to a pair of players and cleared, twice. The full dim
            // pair covers the text and both arrows, and the arrow pair covers only the arrows.
            List<Tizen.NUI.BaseComponents.View> targetViews = new List<Tizen.NUI.BaseComponents.View>();
            targetViews.Add(textContent);
            targetViews.Add(upImage);
            targetViews.Add(downImage);
            dimInAniPlayer = new AnimationPlayer(targetViews, TVMotionType.DimIn, AnimatorType.NUIAnimator);
            dimOutAniPlayer = new AnimationPlayer(targetViews, TVMotionType.DimOut, AnimatorType.NUIAnimator);
            targetViews.Clear();
            targetViews.Add(upImage);
            targetViews.Add(downImage);
            arrowDimInAniPlayer = new AnimationPlayer(targetViews, TVMotionType.DimIn, AnimatorType.NUIAnimator);
            arrowDimOutAniPlayer = new AnimationPlayer(targetViews, TVMotionType.DimOut, AnimatorType.NUIAnimator);
            targetViews.Clear();

        }
        private void UpdateTextValue()
        {
            if (spinControlAttrs == null)
            {
                TNLog.D("spinControlAttrs is null.");
                return;
            }

            // Pending bounds and step are pushed into the attributes before the text is worked
            // out, so the clamping below uses them. A pending current value is not pushed here,
            // because the CurrentValue setter already writes it.
            if (minValue.HasValue)
            {
                spinControlAttrs.MinValue = minValue;
            }
            if (maxValue.HasValue)
            {
                spinControlAttrs.MaxValue = maxValue;
            }
            if (stepValue.HasValue)
            {
                spinControlAttrs.Step = stepValue;
            }

            switch (spinType)
            {
                case SpinTypes.Number:
                    if (spinControlAttrs.CurrentValue == null)
                    {
                        string defaultNumberText = spinControlAttrs.DefaultNumberValue;
                        if (spinControlAttrs.MaxValue != null)
                        {
                            // Repeats DefaultNumberValue once per extra digit of MaxValue, into a
                            // local text so the attribute stays as given; with MaxValue 999 and
                            // "0", num goes 999, 99, 9 and the text becomes "000".
                            int num = (int)spinControlAttrs.MaxValue;
                            while (num / 10 > 0)
                            {
                                defaultNumberText += spinControlAttrs.DefaultNumberValue;
                                num = num / 10;
                            }
                        }
                        TNLog.D("DefaultNumberValue is " + defaultNumberText);
                        TextValue = defaultNumberText;
                    }
                    else
                    {
                        // A stored value is clamped into the bounds and written back; bounds 1 and
                        // 12 turn 15 into 12 and 0 into 1. A null bound does not clamp, because a
                        // lifted comparison with null is false.
                        if (spinControlAttrs.CurrentValue < MinValue)
                        {
                            spinControlAttrs.CurrentValue = MinValue;
                        }
                        else if (spinControlAttrs.CurrentValue > MaxValue)
                        {
                            spinControlAttrs.CurrentValue = MaxValue;
                        }
                        // Formatted with TextFormat, so "D2" shows 1 as "01"; with no TextFormat
                        // the value prints in general form.
                        TextValue = spinControlAttrs.CurrentValue.Value.ToString(TextFormat);
                    }
                    break;
                case SpinTypes.Text:
                    // Text mode shows the entry at the current index when it is below the list
                    // length, and the default text otherwise; index 3 of a three-entry list falls
                    // back to DefaultTextValue.
                    if (spinControlAttrs.CurrentValue != null && textArray != null && spinControlAttrs.CurrentValue < textArray.Length)
                    {
                        TextValue = textArray[(int)spinControlAttrs.CurrentValue];
                    }
                    else
                    {
                        TextValue = spinControlAttrs.DefaultTextValue;
                    }
                    break;
            }
        }
    }
}
