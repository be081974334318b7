using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The body of a PIN popup: a text drawn in the style's font (textStyle, with the enlarge and
    /// high-contrast states of the attributes) and the BodyAttributes on top of it.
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

        private TextLabel bodyText = null;

        public FlexPinPopup(Attributes attrs = null) : base(attrs, "FlexPinPopup")
        {
            Initialize();
        }

        public FlexPinPopup(string style) : base(style, "FlexPinPopup")
        {
            Initialize();
        }

        /// <summary>
        /// The body text.
        /// </summary>
        public string BodyText
        {
            get
            {
                return bodyText.Text;
            }
            set
            {
                bodyText.Text = value;
            }
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs == null)
            {
                return;
            }

            if (newAttrs.textStyle != null)
            {
                ApplyAttributes(bodyText, FontStyle.GetAttribute(newAttrs.textStyle, "Normal", newAttrs.enlargeState ?? false, EnlargeType.TextOnly, newAttrs.highContrastState ?? false));
            }
            ApplyAttributes(bodyText, newAttrs.BodyAttributes);
        }

        private void Initialize()
        {
            bodyText = new TextLabel
            {
                MultiLine = true,
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                MatchSystemLanguageDirection = true,
                Name = "BodyText",
            };
            Add(bodyText);
        }
    }
}
