using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// DropdownButton is a button with a dropdown icon and a dropdown line, which plays select and dim motions.
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    public class DropdownButton : Button
    {
        /// <summary>
        /// Select motions run on the button itself; dim motions run only on the dropdown icon (see
        /// Initialize). All four players are created in Initialize and released only on explicit
        /// dispose.
        /// </summary>
        private AnimationPlayer selectInAniPlayer;
        private AnimationPlayer selectOutAniPlayer;
        private AnimationPlayer dimInAniPlayer;
        private AnimationPlayer dimOutAniPlayer;
        private ImageView dropdownIcon = null;
        private ImageView dropdownLine = null;
        private Button.States currentState = Button.States.Normal;
        /// <summary>
        /// Copied from Attributes.DropdownIcons on each state update; indexes follow the order
        /// documented there: 0 normal, 1 focused, 4 selected.
        /// </summary>
        private string[] dropdownIcons;

        /// <summary>
        /// Constructor for DropdownButton.
        /// </summary>
        public DropdownButton()
        {
            // Initialize must run before any state update, because UpdateState dereferences
            // dropdownIcon and dropdownLine without a null check.
            Initialize();
        }

        /// <summary>
        /// Constructor for DropdownButton.
        /// </summary>
        /// <param name="attrs">Attributes param.</param>
        /// <since_tizen> 9 </since_tizen>
        /// <example>
        /// <code>
        /// DropdownButton.Attributes dropdownAttr = new DropdownButton.Attributes();
        /// dropdownAttr.DropDownIconAttrs.ResourceURL = "image_path";
        /// dropdownAttr.DropDownIconAttrs.Position = new Tizen.NUI.Position(0f, 0f, 0f);
        /// dropdownAttr.DropDownIconAttrs.Size = new Tizen.NUI.Size2D(25, 25);
        /// dropdownAttr.DropDownLineAttrs.ResourceURL = "image_path";
        /// dropdownAttr.DropDownLineAttrs.Position = new Tizen.NUI.Position(0f, 0f, 0f);
        /// dropdownAttr.DropDownLineAttrs.Size = new Tizen.NUI.Size2D(25, 25);
        /// DropdownButton dropdownBtn = new DropdownButton(dropdownAttr);
        /// window.Add(dropdownBtn);
        /// </code>
        /// </example>
        public DropdownButton(Attributes attrs = null) : base(attrs)
        {
            Initialize();
        }

        /// <summary>
        /// Constructor for DropdownButton.
        /// </summary>
        /// <param name="style">Style Name.</param>
        /// <since_tizen> 9 </since_tizen>
        /// <example>
        /// <code>
        /// DropdownButton dropdownBtn = new DropdownButton("ButtonStyle");
        /// window.Add(dropdownBtn);
        /// </code>
        /// </example>
        public DropdownButton(string style) : base(style)
        {
            Initialize();
        }

        /// <summary>
        /// Dispose any animplayer here.
        /// </summary>
        /// <param name="type">Dispose type.</param>
        /// <since_tizen> 9 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            // Dispose can be reached more than once; the guard keeps the players from being
            // stopped and disposed twice.
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.

                // Dispose animation players
                if (selectInAniPlayer != null)
                {
                    // Each player is stopped with Cancel before Clear and Dispose, so no running
                    // animation is left driving a view that is being torn down. Nulling the field
                    // afterwards lets the motion methods' null checks skip it.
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
            }

            //You must call base.Dispose(type) just before exit.
            base.Dispose(type);
        }

        /// <summary>
        /// Overridable method to update UI layout with assigned or changed attributes.
        /// </summary>
        /// <param name="attrs">Common control attributes or attributes of derived class.</param>
        /// <since_tizen> 9 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.D($"[{Name}] Width: {SizeWidth} Height: {SizeHeight}");
            // A null this.attrs marks the first update; only then is EnsureDim applied, so later
            // updates leave dim opacity to the dim motions.
            if (this.attrs == null)
            {
                // First call by this class constructor, this.attrs is not set yet
                this.attrs = attrs;
                SetAttribute(attrs as DropdownButton.Attributes);
                EnsureDim();
            }
            else
            {
                var oldAttrs = this.attrs as DropdownButton.Attributes;
                var newAttrs = attrs as DropdownButton.Attributes;
                // 1. Handle if attributes are Derived of this class
                // 2. Handle for Multi Update
                if (newAttrs != null && oldAttrs != newAttrs)
                {
                    // Only update if object reference is changed
                    // If object are the same, the attrs has been modified by outside it
                    // In this case, dont need do anything cause CurrentState process will handle it
                    SetAttribute(newAttrs);
                }
            }
        }

        /// <summary>
        /// Overridable method invoked when Control is focused.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        protected override void PlaySelectedInMotion()
        {
            TNLog.D($"[{Name}] ------ enter into DropdownButton playSelectInMotion ------");
            // Focus-in motion is cancelled before select-in starts so the two do not animate the
            // same properties at once.
            StopFocusInMotion(Tizen.NUI.Animation.EndActions.Cancel);
            if (selectOutAniPlayer != null && selectOutAniPlayer.State == AnimationPlayer.States.Playing)
            {
                selectOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }

            // No null check here, unlike the Stop above: this throws if called after explicit
            // Dispose has cleared the player.
            selectInAniPlayer.Play();
        }

        /// <summary>
        /// Overridable method invoked when Control is normal.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        protected override void PlaySelectedOutMotion()
        {
            TNLog.D($"[{Name}] ------ enter into DropdownButton playSelectOutMotion ------");
            // A still-playing select-in is cancelled first, otherwise it could overwrite the
            // select-out end values.
            if (selectInAniPlayer != null && selectInAniPlayer.State == AnimationPlayer.States.Playing)
            {
                selectInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }

            // Like selectInAniPlayer.Play, this assumes the player has not been disposed.
            selectOutAniPlayer.Play();
        }

        /// <summary>
        /// Overridable method to stop motions.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        protected override void StopSelectedMotion(Tizen.NUI.Animation.EndActions action = Tizen.NUI.Animation.EndActions.Cancel)
        {
            TNLog.D($"[{Name}] ------ enter into button StopSelectedMotion ------");
            if (selectInAniPlayer != null && selectInAniPlayer.State == AnimationPlayer.States.Playing)
            {
                selectInAniPlayer.Stop(action);
            }
            if (selectOutAniPlayer != null && selectOutAniPlayer.State == AnimationPlayer.States.Playing)
            {
                selectOutAniPlayer.Stop(action);
            }
        }

        /// <summary>
        /// Overridable method invoked when dropdown is dim in.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        protected override void PlayDimInMotion()
        {
            TNLog.D($"[{Name}] ------ enter into button PlayDimInMotion ------");
            // The base dim motion runs first, then the icon's own dim-in, which is stopped only if
            // dim-out is mid-play.
            base.PlayDimInMotion();
            if (dimOutAniPlayer != null && dimOutAniPlayer.State == AnimationPlayer.States.Playing)
            {
                dimOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }

            // Dim players target dropdownIcon, so this dims the icon in addition to whatever the
            // base class animates.
            dimInAniPlayer.Play();
        }

        /// <summary>
        /// Overridable method invoked when dropdown is dim out.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        protected override void PlayDimOutMotion()
        {
            TNLog.D($"[{Name}] ------ enter into button PlayDimOutMotion ------");
            base.PlayDimOutMotion();
            if (dimInAniPlayer != null && dimInAniPlayer.State == AnimationPlayer.States.Playing)
            {
                dimInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }

            dimOutAniPlayer.Play();
        }

        /// <summary>
        /// Overridable method to request UI update for current state.
        /// </summary>
        /// <param name="targetState">The state has been update to.</param>
        /// <since_tizen> 9 </since_tizen>
        protected override void UpdateState(States targetState)
        {
            TNLog.D($"[{Name}][{ID}] currentState: {currentState} targetState: {targetState}");
            base.UpdateState(targetState);

            var attrs = this.attrs as DropdownButton.Attributes;
            // currentState is recorded after base.UpdateState so the focus and tap handlers below
            // branch on the state this class last applied.
            currentState = targetState;
            if (null != attrs)
            {
                // DropdownIcons must hold at least 5 entries when set, since index 4 is read for
                // Selected; any state other than Focused and Selected, including the disabled
                // ones, shows index 0.
                if (null != attrs.DropdownIcons)
                {
                    dropdownIcons = attrs.DropdownIcons;
                    if (currentState == States.Focused)
                    {
                        dropdownIcon.ResourceUrl = dropdownIcons[1];
                    }
                    else if (currentState == States.Selected)
                    {
                        dropdownIcon.ResourceUrl = dropdownIcons[4];
                    }
                    else
                    {
                        dropdownIcon.ResourceUrl = dropdownIcons[0];
                    }
                }
            }
            // Raising both images after the base update keeps them drawn above children the base
            // class may have added or reordered.
            dropdownIcon.RaiseToTop();
            dropdownLine.RaiseToTop();
        }

        /// <summary>
        /// Internal Method - Submit key event handler.
        /// </summary>
        /// <param name="currentState">Current control state.</param>
        /// <since_tizen> 9 </since_tizen>
        protected override void OnEnterKey(States currentState)
        {
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
            // The parameter is overwritten, so Enter always moves the button to Selected
            // regardless of the state passed in.
            currentState = States.Selected;
            UpdateState(currentState);
        }

        /// <summary>
        /// Internal Method - tap event handler.
        /// </summary>
        /// <param name="currentState">Current control state.</param>
        /// <since_tizen> 10 </since_tizen>
        internal override void OnTap(States currentState)
        {
            TNLog.I($"[{Name}][{ID}] currentState:{currentState} this.currentState: {this.currentState}");
            // Tap toggles: a selected button goes back to Focused without a sound; any other state
            // plays the select sound and becomes Selected.
            if (currentState == States.Selected)
            {
                UpdateState(States.Focused);
            }
            else
            {
                AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                UpdateState(States.Selected);
            }
        }

        /// <summary>
        /// Internal Method - Focus Lost event handler.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public override void OnFocusLost()
        {
            TNLog.I($"[{Name}][{ID}] <<<<<<<<<");
            // Only focused states are demoted; a Selected button keeps its selection when focus
            // leaves.
            if (currentState == States.Focused)
            {
                UpdateState(States.Normal);
            }
            else if (currentState == States.Disabled_focused)
            {
                UpdateState(States.Disabled);
            }

            HideTooltips();
        }

        /// <summary>
        /// Internal Method - Focus Gained event handler.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public override void OnFocusGained()
        {
            TNLog.I($">>>>>>>>> [{Name}][{ID}]");
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
            // Selected also returns to Focused when focus comes back, so selection is dropped on
            // refocus.
            if (currentState == States.Normal)
            {
                UpdateState(States.Focused);
            }
            else if (currentState == States.Disabled)
            {
                UpdateState(States.Disabled_focused);
            }
            else if (currentState == States.Selected)
            {
                UpdateState(States.Focused);
            }

            ShowTooltips();
        }

        /// <summary>
        /// Internal method - Ensure the Component and the Child are set with proper dim/style attribute.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        internal override void EnsureDim()
        {
            base.EnsureDim();
            // A disabled button starts with the icon at dim opacity, since the dim-in motion is
            // not played at construction.
            if (!StateEnable)
            {
                dropdownIcon.Opacity = Constants.OPACITY_DIM;
            }
        }

        /// <summary>
        /// Both images are anchored top-left on the button, so the Position values in the
        /// attributes are offsets from the button's top-left corner.
        /// </summary>
        private void Initialize()
        {
            // Create dropdown icon
            dropdownIcon = new ImageView
            {
                Name = "Icon",
                ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft,
                PivotPoint = Tizen.NUI.PivotPoint.TopLeft,
            };
            Add(dropdownIcon);

            // Create dropdown line
            dropdownLine = new ImageView
            {
                Name = "Line",
                ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft,
                PivotPoint = Tizen.NUI.PivotPoint.TopLeft,
            };
            Add(dropdownLine);

            // Register UIDirect Change Event.
            UIDirectionChangedEvent += OnUIDirectionChagned;

            // Select players animate the whole button, dim players only the icon.
            selectInAniPlayer = new AnimationPlayer(this, TVMotionType.SelectIn, AnimatorType.NUIAnimator);
            selectOutAniPlayer = new AnimationPlayer(this, TVMotionType.SelectOut, AnimatorType.NUIAnimator);

            dimInAniPlayer = new AnimationPlayer(dropdownIcon, TVMotionType.DimIn, AnimatorType.NUIAnimator);
            dimOutAniPlayer = new AnimationPlayer(dropdownIcon, TVMotionType.DimOut, AnimatorType.NUIAnimator);
        }

        // Set Dropdown Attrs
        private void SetAttribute(Attributes attrs)
        {
            TNLog.D($"[{Name}] ------ enter into DropdownButton SetAttributes ------");
            // Base attributes are applied first so SizeWidth is current before the RTL mirroring
            // below uses it.
            SetAttributes(attrs);
            // Set dropdown icon attrs
            if (null != attrs && null != attrs.DropDownIconAttrs)
            {
                if (null != attrs.DropDownIconAttrs.Size)
                {
                    dropdownIcon.Size = attrs.DropDownIconAttrs.Size;
                }

                // In RTL the x offset is measured from the right edge. Example: button width 300,
                // icon width 25, x 10 gives 300 - 25 - 10 = 265. The icon Size is assigned above
                // for this reason; if it has not been set yet, its width is 0 and the mirrored x
                // is off by the icon width.
                if (null != attrs.DropDownIconAttrs.Position)
                {
                    // UIMirror Position calculation
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        // X position for RTL
                        dropdownIcon.Position = new Tizen.NUI.Position(SizeWidth - dropdownIcon.SizeWidth - attrs.DropDownIconAttrs.Position.X, attrs.DropDownIconAttrs.Position.Y, 0f);
                    }
                    else
                    {
                        dropdownIcon.Position = attrs.DropDownIconAttrs.Position;
                    }
                }

                if (null != attrs.DropDownIconAttrs.ResourceURL)
                {
                    dropdownIcon.ResourceUrl = attrs.DropDownIconAttrs.ResourceURL;
                }
            }

            // Set dropdown line attrs
            if (null != attrs && null != attrs.DropDownLineAttrs)
            {
                if (null != attrs.DropDownLineAttrs.Size)
                {
                    dropdownLine.Size = attrs.DropDownLineAttrs.Size;
                }

                // Same mirroring as the icon: the line's right edge ends up x pixels from the
                // button's right edge.
                if (null != attrs.DropDownLineAttrs.Position)
                {
                    // UIMirror Position calculation
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        // X position for RTL
                        dropdownLine.Position = new Tizen.NUI.Position(SizeWidth - dropdownLine.SizeWidth - attrs.DropDownLineAttrs.Position.X, attrs.DropDownLineAttrs.Position.Y, 0f);
                    }
                    else
                    {
                        dropdownLine.Position = attrs.DropDownLineAttrs.Position;
                    }
                }
                if (null != attrs.DropDownLineAttrs.ResourceURL)
                {
                    dropdownLine.ResourceUrl = attrs.DropDownLineAttrs.ResourceURL;
                }
            }
            // Re-running UpdateState with the current state reapplies the state icon, so new
            // DropdownIcons take effect immediately.
            States state = CurrentState;
            UpdateState(state);
        }

        private void OnUIDirectionChagned(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            TNLog.D($"[{Name}] e.ParentUIDirection: {e.ParentUIDirection} e.OwnUIDirection: {e.OwnUIDirection}");
            // Focus for UIMirror
            if (null == this.attrs)
            {
                return;
            }
            var attrs = this.attrs as DropdownButton.Attributes;
            if (null != attrs)
            {
                if (dropdownIcon != null && null != attrs.DropDownIconAttrs?.Position)
                {
                    // The direction here comes from the event's ParentUIDirection, while
                    // SetAttribute reads the system-wide direction; only X is changed, Y keeps its
                    // earlier value. Other direction values leave X untouched.
                    if (e.ParentUIDirection == UIDirection.RTL)
                    {
                        // X position for RTL
                        dropdownIcon.PositionX = SizeWidth - dropdownIcon.SizeWidth - attrs.DropDownIconAttrs.Position.X;
                    }
                    else if (e.ParentUIDirection == UIDirection.LTR)
                    {
                        dropdownIcon.PositionX = attrs.DropDownIconAttrs.Position.X;
                    }
                }
                if (dropdownLine != null && null != attrs.DropDownLineAttrs?.Position)
                {
                    if (e.ParentUIDirection == UIDirection.RTL)
                    {
                        // X position for RTL
                        dropdownLine.PositionX = SizeWidth - dropdownLine.SizeWidth - attrs.DropDownLineAttrs.Position.X;
                    }
                    else if (e.ParentUIDirection == UIDirection.LTR)
                    {
                        dropdownLine.PositionX = attrs.DropDownLineAttrs.Position.X;
                    }
                }
            }
        }

        /// <summary>
        /// DropdownButton attributes.
        /// </summary>
        public class Attributes : Button.Attributes
        {
            /// <summary>
            /// Display image attributes.
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            public ImageAttributes DropDownIconAttrs = new ImageAttributes();
            /// <summary>
            /// Dropdown line attributes.
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            public ImageAttributes DropDownLineAttrs = new ImageAttributes();
            /// <summary>
            /// Dropdown icons attributes.
            /// It Contain 5 string in one array.
            /// No_focus -> Focus -> Disable_focus -> Disable -> Press
            /// </summary>
            internal string[] DropdownIcons = new string[5];

            /// <summary>
            /// The constructor.
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            public Attributes()
            { }

            /// <summary>
            /// Copy constructor.
            /// </summary>
            /// <param name="attrs">New attribute object to assign to the layout attribute.</param>
            /// <since_tizen> 9 </since_tizen>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // A null source leaves the field defaults: empty image attributes and a 5-slot
                // icon array.
                if (null == attrs)
                {
                    return;
                }
                if (null != attrs.DropDownIconAttrs)
                {
                    // Cloned rather than shared so edits to the copy do not change the source,
                    // which would otherwise slip past the reference check in OnUpdate.
                    DropDownIconAttrs = attrs.DropDownIconAttrs.Clone() as ImageAttributes;
                }
                if (null != attrs.DropDownLineAttrs)
                {
                    DropDownLineAttrs = attrs.DropDownLineAttrs.Clone() as ImageAttributes;
                }
                if (null != attrs.DropdownIcons)
                {
                    // Array.Clone is shallow, which is enough here because strings are immutable.
                    DropdownIcons = attrs.DropdownIcons.Clone() as string[];
                }
            }

            /// <summary>
            /// Clones itself. Any inheritance should override this method.
            /// </summary>
            /// <returns>Cloned attributes object.</returns>
            /// <since_tizen> 9 </since_tizen>
            public override Control.Attributes Clone()
            {
                // Uses the copy constructor so the dropdown-specific fields are deep-copied along
                // with the base fields.
                return new Attributes(this);
            }
        }
    }
}
