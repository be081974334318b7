using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The step indicator, as far as the tree uses it: the attributes its style builds.
    /// </summary>
    public class StepIndicator : Control
    {
        /// <summary>
        /// The attributes of a step indicator.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            public TextAttributes NormalStepTextAtr = null;
            public TextAttributes FocusStepTextAttr = null;
            public ImageAttributes LeftArrowIconAttr = null;
            public ImageAttributes RightArrowIconAttr = null;
            public TextAttributes LeftTextAttr = null;
            public TextAttributes RightTextAttr = null;
            public string[] CheckImageArray = null;
            public Size StepSize = null;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                NormalStepTextAtr = attrs.NormalStepTextAtr?.Clone() as TextAttributes;
                FocusStepTextAttr = attrs.FocusStepTextAttr?.Clone() as TextAttributes;
                LeftArrowIconAttr = attrs.LeftArrowIconAttr?.Clone() as ImageAttributes;
                RightArrowIconAttr = attrs.RightArrowIconAttr?.Clone() as ImageAttributes;
                LeftTextAttr = attrs.LeftTextAttr?.Clone() as TextAttributes;
                RightTextAttr = attrs.RightTextAttr?.Clone() as TextAttributes;
                CheckImageArray = attrs.CheckImageArray?.Clone() as string[];
                StepSize = attrs.StepSize;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
