/*
 * A toast popup made of three children added in order: a nine-patch background, one line of text
 * and a loading animation. Both constructors call Initialize, which builds the children, so Text
 * and the show/hide helpers can rely on them. The Attributes type carries image and text
 * attributes plus margins, and deep-copies them when cloned. destroy hides the popup with a short
 * animation.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using static Tizen.TV.Service.SAF.SAFLogger;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// Represents a Popup item with attributes.
    /// In general, the backgroundAttrs and contentAttrs need to be pre-defined before create a popup.
    /// </summary>
    public class SAFToastPopup : Control
    {
        /// <summary>
        /// Each is created once by Initialize during construction and added as a child of the
        /// popup.
        /// </summary>
        private TextLabel textContent = null;
        private ImageView backgroundImage = null;
        private Loading loading = null;

        /// <summary>
        /// define SAFToastPopup's attrubutes
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// define backgroudImage's attrubutes
            /// </summary>
            public ImageAttributes BackgroundAttrs = null;
            /// <summary>
            /// define text content's attrubutes
            /// </summary>
            public TextAttributes TextAttrs = null;

            public float LeftMargin;
            public float RightMargin;

            public Attributes()
            {
            }

            /// <summary>
            /// The nested image and text attributes are cloned, so the copy and its source never
            /// share those objects.
            /// </summary>
            public Attributes(Attributes attrs)
                : base(attrs)
            {
                // A null source leaves every field of this level at its default after the base
                // copy runs.
                if (null == attrs) return;

                if (null != attrs.BackgroundAttrs)
                {
                    BackgroundAttrs = attrs.BackgroundAttrs.Clone() as ImageAttributes;
                }
                if (null != attrs.TextAttrs)
                {
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
                }

                LeftMargin = attrs.LeftMargin;
                RightMargin = attrs.RightMargin;
            }

            /// <returns>a copy of SAFToastPopup's Attributes</returns>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>
        /// constructor wtih attribuates
        /// </summary>
        /// <param name="attrs"></param>
        public SAFToastPopup(Attributes attrs = null) : base(attrs)
        {
            Log("SAF.ToastPopup Initalize ToastPopup by Attributes! ");
            Initialize();
        }

        /// <summary>
        /// constructor with style
        /// </summary>
        /// <param name="style"></param>
        public SAFToastPopup(string style) : base(style)
        {
            Log("SAF.ToastPopup Initalize ToastPopup by style! ");
            // The style name is stored before Initialize builds the children.
            this.style = style;
            Initialize();
        }

        private static SAFToastPopup CreateInstance()
        {
            return new SAFToastPopup();
        }

        /// <summary>
        /// set Text
        /// </summary>
        public string Text
        {
            get
            {
                // Reads and writes go straight to the inner label, which the constructor has
                // already created.
                return textContent.Text;
            }
            set
            {
                Log("SAF.ToastPopup Text string is called! ");
                textContent.Text = value;
            }
        }

        public void ShowWithLoading()
        {
            // The popup is shown before the animation starts; HideWithLoading stops the animation
            // before hiding.
            this.Show();
            loading.Play();
        }

        public void HideWithLoading()
        {
            loading.Stop();
            this.Hide();
        }

        /// <summary>
        /// Destroy SAFToastPopup Instance
        /// </summary>
        public void destroy(bool isAutoDestroy = false)
        {
            Log("Destory the ToastPopup func in~");
            // Both time pairs evaluate to 0 and 200, because (int)(0.2 * 1000.0) is 200;
            // isAutoDestroy is passed through unchanged.
            this.HideWithAnimation
            ("Basic"
                , (int)(0.0 * 1000.0), (int)(0.2 * 1000.0)
                , 1.0f
                , 0.5f
                , "Out"
                , (int)(0.0 * 1000.0), (int)(0.2 * 1000.0)
                , 1.0f
                , 0.95f
                , isAutoDestroy);
        }

        protected override void Dispose(DisposeTypes type)
        {
            Log("SAFToastPopup dispose function in");
            if (disposed)
            {
                return;
            }

            base.Dispose(type);
            Log("SAFToastPopup dispose function out");
        }

        private void Initialize()
        {
            // This call order sets the order of the children, with the background added first.
            CreateBackgroundImage();

            CreateTextContent();

            CreateLoading();
        }

        private void CreateBackgroundImage()
        {
            backgroundImage = new ImageView();
            backgroundImage.Name = "MyBackgroundImageView";
            backgroundImage.ParentOrigin = ParentOrigin.Center;
            backgroundImage.PositionUsesAnchorPoint = true;

            backgroundImage.ResourceUrl = "/usr/share/resources/image/component/c_popupbasic/c_popup_bg_9patch.png";
            Add(backgroundImage);
        }

        private void CreateTextContent()
        {
            textContent = new TextLabel();
            textContent.ParentOrigin = ParentOrigin.TopLeft;
            textContent.AnchorPoint = AnchorPoint.TopLeft;
            textContent.PositionUsesAnchorPoint = true;
            textContent.MultiLine = false;
            // Text reads back from the label just created, so this assigns the label its own
            // current text.
            textContent.Text = Text;
            textContent.TextColor = Utility.Hex2Color(0x262626, 1.0f);
            textContent.FontFamily = "QuavilorOneUI_400";
            textContent.PointSize = 30.0f;

            // The width is taken from the popup's width at construction time; a 600-wide popup,
            // for example, gives a label 524 wide (600 - 40 - 36) and 84 high.
            textContent.Size = new Size(SizeWidth - 40.0f - 36.0f, 84.0f);
            textContent.Position = new Position(56.0f, 0.0f);

            textContent.HorizontalAlignment = HorizontalAlignment.Begin;
            textContent.VerticalAlignment = VerticalAlignment.Center;
            Add(textContent);
        }

        private void CreateLoading()
        {
            loading = new Loading("C_Loading_WhiteXsmall");
            loading.ParentOrigin = ParentOrigin.TopLeft;
            loading.AnchorPoint = AnchorPoint.TopLeft;
            loading.PositionUsesAnchorPoint = true;
            // At x 20 and 36 wide, the spinner ends at x 56, where the text begins; at y 24 and 36
            // high, its centre is at 42, half of the label's 84 height.
            loading.Position = new Position(20.0f, 24.0f);
            loading.Size = new Size(36.0f, 36.0f);
            Add(loading);
        }
    }
}
