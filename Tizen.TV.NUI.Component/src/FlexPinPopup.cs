using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The PIN popup body, as far as the tree uses it: the attributes its style builds.
    /// </summary>
    public class FlexPinPopup : Control
    {
        /// <summary>
        /// The attributes of a PIN popup body.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            public TextAttributes BodyAttributes = null;
            internal string textStyle = null;
            internal bool? enlargeState = null;
            internal bool? highContrastState = null;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                BodyAttributes = attrs.BodyAttributes?.Clone() as TextAttributes;
                textStyle = attrs.textStyle;
                enlargeState = attrs.enlargeState;
                highContrastState = attrs.highContrastState;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
