using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A row of numbered steps between a left and a right arrow, each arrow with a text. The
    /// current step's number is drawn with the focused text style, the others with the normal one;
    /// a step before the current one shows the check mark (the last check frame).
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

        private Attributes stepAttrs = null;
        private readonly List<TextLabel> stepTexts = new List<TextLabel>();
        private readonly List<ImageView> stepChecks = new List<ImageView>();
        private ImageView leftArrow = null;
        private ImageView rightArrow = null;
        private TextLabel leftText = null;
        private TextLabel rightText = null;
        private int currentStep = 0;

        public StepIndicator(Attributes attrs = null) : base(attrs, "StepIndicator")
        {
            Initialize();
        }

        public StepIndicator(string style) : base(style, "StepIndicator")
        {
            Initialize();
        }

        /// <summary>
        /// The number of steps.
        /// </summary>
        public int StepCount
        {
            get
            {
                return stepTexts.Count;
            }
            set
            {
                int count = value < 0 ? 0 : value;
                while (stepTexts.Count > count)
                {
                    int last = stepTexts.Count - 1;
                    Remove(stepTexts[last]);
                    stepTexts[last].Dispose();
                    stepTexts.RemoveAt(last);
                    Remove(stepChecks[last]);
                    stepChecks[last].Dispose();
                    stepChecks.RemoveAt(last);
                }
                while (stepTexts.Count < count)
                {
                    TextLabel text = new TextLabel { Text = (stepTexts.Count + 1).ToString(), Name = "Step" + stepTexts.Count };
                    Add(text);
                    stepTexts.Add(text);
                    ImageView check = new ImageView { Name = "Check" + stepChecks.Count };
                    Add(check);
                    stepChecks.Add(check);
                }
                UpdateSteps();
            }
        }

        /// <summary>
        /// The current step, from 0; a value outside the steps is ignored.
        /// </summary>
        public int CurrentStep
        {
            get
            {
                return currentStep;
            }
            set
            {
                if (value < 0 || value >= stepTexts.Count)
                {
                    return;
                }
                currentStep = value;
                UpdateSteps();
            }
        }

        public string LeftText
        {
            get
            {
                return leftText.Text;
            }
            set
            {
                leftText.Text = value;
            }
        }

        public string RightText
        {
            get
            {
                return rightText.Text;
            }
            set
            {
                rightText.Text = value;
            }
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs == null)
            {
                return;
            }

            stepAttrs = newAttrs.Clone() as Attributes;
            ApplyAttributes(leftArrow, stepAttrs.LeftArrowIconAttr);
            ApplyAttributes(rightArrow, stepAttrs.RightArrowIconAttr);
            ApplyAttributes(leftText, stepAttrs.LeftTextAttr);
            ApplyAttributes(rightText, stepAttrs.RightTextAttr);
            UpdateSteps();
        }

        private void Initialize()
        {
            leftArrow = new ImageView { Name = "LeftArrow" };
            rightArrow = new ImageView
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.TopRight,
                PivotPoint = Tizen.NUI.PivotPoint.TopRight,
                Name = "RightArrow",
            };
            leftText = new TextLabel { Name = "LeftText" };
            rightText = new TextLabel
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.TopRight,
                PivotPoint = Tizen.NUI.PivotPoint.TopRight,
                Name = "RightText",
            };
            Add(leftArrow);
            Add(rightArrow);
            Add(leftText);
            Add(rightText);
        }

        /// <summary>
        /// Lays the steps out side by side, StepSize apart, centred in the control.
        /// </summary>
        private void UpdateSteps()
        {
            if (stepAttrs == null)
            {
                return;
            }

            float stepWidth = stepAttrs.StepSize?.Width ?? 0;
            float stepHeight = stepAttrs.StepSize?.Height ?? 0;
            float start = (SizeWidth - stepWidth * stepTexts.Count) / 2;
            string checkImage = (stepAttrs.CheckImageArray != null && stepAttrs.CheckImageArray.Length > 0) ? stepAttrs.CheckImageArray[stepAttrs.CheckImageArray.Length - 1] : null;

            for (int i = 0; i < stepTexts.Count; i++)
            {
                ApplyAttributes(stepTexts[i], i == currentStep ? stepAttrs.FocusStepTextAttr : stepAttrs.NormalStepTextAtr);
                stepTexts[i].Position = new Position(start + i * stepWidth, 0);

                stepChecks[i].Size = new Size(stepWidth, stepHeight);
                stepChecks[i].Position = new Position(start + i * stepWidth, 0);
                if (i < currentStep && checkImage != null)
                {
                    stepChecks[i].ResourceUrl = checkImage;
                    stepChecks[i].Show();
                }
                else
                {
                    stepChecks[i].Hide();
                }
            }
        }
    }
}
