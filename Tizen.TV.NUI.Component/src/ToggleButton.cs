using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The toggle button, as far as the tree uses it: its states and the attributes its style builds.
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
    }
}
