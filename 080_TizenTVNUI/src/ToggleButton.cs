using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A button that is switched on and off by Return. Its background follows its state (normal,
    /// focused, or on while unfocused); while focused it shows its tooltip, TooltipGapToButton
    /// above it.
    /// </summary>
    public class ToggleButton : Control
    {
        /// <summary>
        /// The state slots of the background attributes.
        /// </summary>
        public enum ButtonStates
        {
            NORMAL = 0,
            FOCUSED,
            SELECTED,
            MAX
        }

        /// <summary>
        /// The attributes of a toggle button.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            public ImageAttributes[] BackgroundAttrsArry = new ImageAttributes[(int)ButtonStates.MAX];
            public Tooltip.Attributes TooltipAttrs = null;
            public float? TooltipGapToButton = null;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                if (attrs.BackgroundAttrsArry != null)
                {
                    for (int i = 0; i < BackgroundAttrsArry.Length && i < attrs.BackgroundAttrsArry.Length; i++)
                    {
                        BackgroundAttrsArry[i] = attrs.BackgroundAttrsArry[i]?.Clone() as ImageAttributes;
                    }
                }
                TooltipAttrs = attrs.TooltipAttrs?.Clone() as Tooltip.Attributes;
                TooltipGapToButton = attrs.TooltipGapToButton;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        private Attributes toggleAttrs = null;
        private ImageView background = null;
        private Tooltip tooltip = null;
        private bool isOn = false;

        public ToggleButton(Attributes attrs = null) : base(attrs, "ToggleButton")
        {
            Initialize();
        }

        public ToggleButton(string style) : base(style, "ToggleButton")
        {
            Initialize();
        }

        /// <summary>
        /// Raised when Return has switched the button over.
        /// </summary>
        public event EventHandler StateChangedEvent;

        /// <summary>
        /// Whether the button is on.
        /// </summary>
        public bool IsOn
        {
            get
            {
                return isOn;
            }
            set
            {
                isOn = value;
                UpdateBackground();
            }
        }

        /// <summary>
        /// The text of the tooltip.
        /// </summary>
        public string TooltipText
        {
            get
            {
                return tooltip.Text;
            }
            set
            {
                tooltip.Text = value;
            }
        }

        public override bool OnKey(Key key)
        {
            if (key.State == Key.StateType.Down && key.KeyPressedName == "Return")
            {
                IsOn = !isOn;
                StateChangedEvent?.Invoke(this, EventArgs.Empty);
                return true;
            }
            return false;
        }

        public override void OnFocusGained()
        {
            UpdateBackground();
            tooltip.Show();
        }

        public override void OnFocusLost()
        {
            UpdateBackground();
            tooltip.Hide(false);
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs == null)
            {
                return;
            }

            toggleAttrs = newAttrs.Clone() as Attributes;
            if (toggleAttrs.TooltipAttrs != null)
            {
                tooltip.Update(toggleAttrs.TooltipAttrs);
            }
            // The tooltip stands above the button, TooltipGapToButton away from its top edge.
            tooltip.PositionY = -(toggleAttrs.TooltipGapToButton ?? 0);
            UpdateBackground();
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                if (tooltip != null)
                {
                    Remove(tooltip);
                    tooltip.Dispose();
                    tooltip = null;
                }
                if (background != null)
                {
                    Remove(background);
                    background.Dispose();
                    background = null;
                }
            }
            base.Dispose(type);
        }

        private void Initialize()
        {
            background = new ImageView
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                Name = "Background",
            };
            Add(background);

            tooltip = new Tooltip((Tooltip.Attributes)null)
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.TopCenter,
                PivotPoint = Tizen.NUI.PivotPoint.BottomCenter,
            };
            Add(tooltip);
            tooltip.Hide(false);
        }

        /// <summary>
        /// Focus wins over the on state: a focused button shows the focused background either way.
        /// </summary>
        private void UpdateBackground()
        {
            if (toggleAttrs == null || background == null)
            {
                return;
            }

            ButtonStates state = IsFocused ? ButtonStates.FOCUSED : (isOn ? ButtonStates.SELECTED : ButtonStates.NORMAL);
            ImageAttributes imageAttrs = toggleAttrs.BackgroundAttrsArry[(int)state] ?? toggleAttrs.BackgroundAttrsArry[(int)ButtonStates.NORMAL];
            ApplyAttributes(background, imageAttrs);
        }
    }
}
