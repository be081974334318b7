using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// This makes a progress display and user can know the situtation effectively.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    /// This will be deprecated after API7.
    /// Use Tizen.NUI.Components instead.
    /// @cond TIZEN_PRIVATE
    [Obsolete("Deprecated in API7. Use Tizen.NUI.Components instead")]
    public class ProgressCircle : Control
    {
        // attributes
        private ProgressCircle.Attributes progressCircleAttrs = null;

        // a track image view
        private ImageView imageView = null;
        // a text label
        private TextLabel textLabel = null;

        /// <summary>
        /// These nullable fields hold values set through the public properties; while one is null,
        /// the getters and ValueChanged fall back to the matching field in progressCircleAttrs.
        /// </summary>
        private bool? isTextEnabled = null;
        private uint? maxValue = null;
        private uint? currentValue = null;

        private static ProgressCircle CreateInstance()
        {
            TNLog.I("static CreateInstance()");

            return new ProgressCircle();
        }

        static ProgressCircle()
        {
            TNLog.I("static ProgressCircle()");
        }

        /// <summary>
        /// A constructor used to create a ProgressCircle instance.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public ProgressCircle()
        {
            // set attrs
            if (progressCircleAttrs == null)
            {
                // progressCircleAttrs is still null at this point, because field initializers run
                // first, so this check always creates a new Attributes with an empty ImageList and
                // TextAttrs.
                progressCircleAttrs = new ProgressCircle.Attributes();
            }
            // initialize components
            Initialize();
        }

        /// <summary>
        /// The paramerized constructor.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="style">Style of the ProgressCircle.</param>
        public ProgressCircle(string style) : base(style, typeof(ProgressCircle).Name)
        {
            TNLog.I("style = " + style + ";");

            // set attrs
            if (progressCircleAttrs == null)
            {
                progressCircleAttrs = new ProgressCircle.Attributes();
            }
            // initialize components
            Initialize();
        }

        /// <summary>
        /// The paramerized constructor.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="attrs">Attributes of the ProgressCircle.</param>
        public ProgressCircle(ProgressCircle.Attributes attrs = null) : base(attrs, typeof(ProgressCircle).Name)
        {
            TNLog.I("ProgressCircle(attrs)");

            // set attrs
            if (progressCircleAttrs == null)
            {
                // The attrs argument is passed to the base constructor only; this local copy
                // starts empty and is filled later through OnUpdate.
                progressCircleAttrs = new ProgressCircle.Attributes();
            }
            // initialize components
            Initialize();
        }

        /// <summary>
        /// Attributes of the ProgressCircle.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Attribute about state text.
            /// </summary>
            public bool? StateTextEnable;

            /// <summary>
            /// Attribute about max value.
            /// </summary>
            public uint? MaxValue;

            /// <summary>
            /// Attribute about current value.
            /// </summary>
            public uint? CurrentValue;

            /// <summary>
            /// Attribute about image url list.
            /// </summary>
            public List<string> ImageList = null;

            /// <summary>
            /// Attribute about text.
            /// </summary>
            public TextAttributes TextAttrs = null;

            /// <summary>
            /// A constructor used to create a Attributes instance.
            /// </summary>
            public Attributes() : base()
            {
                TNLog.I("Attributes()");

                ImageList = new List<string>();
                TextAttrs = new TextAttributes();
            }

            /// <summary>
            /// A constructor used to create a Attributes instance.
            /// </summary>
            /// <param name="attrs">Attributes</param>
            public Attributes(ProgressCircle.Attributes attrs) : base(attrs)
            {
                TNLog.I("Attributes(attrs)");

                // A null source leaves every field at its default, so ImageList and TextAttrs stay
                // null here, unlike in the parameterless constructor.
                if (attrs == null)
                {
                    return;
                }

                MaxValue = attrs.MaxValue;
                CurrentValue = attrs.CurrentValue;
                StateTextEnable = attrs.StateTextEnable;
                if (attrs.ImageList != null)
                {
                    int count = attrs.ImageList.Count;
                    TNLog.I("count = " + count);
                    // An empty source list is not copied, so ImageList stays null rather than
                    // becoming an empty list.
                    if (count > 0)
                    {
                        if (ImageList != null)
                        {
                            ImageList.Clear();
                        }
                        else
                        {
                            ImageList = new List<string>();
                        }

                        for (int i = 0; i < count; i++)
                        {
                            ImageList.Add(attrs.ImageList[i]);
                        }
                    }
                }

                if (attrs.TextAttrs != null)
                {
                    if (TextAttrs == null)
                    {
                        TextAttrs = new TextAttributes();
                    }

                    // The clone replaces the TextAttributes object created just above, so the copy
                    // never shares TextAttrs with the source.
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
                }
            }

            /// <summary>
            /// The function clones the Attributes.
            /// </summary>
            /// <returns>A new instance of the Attributes</returns>
            public override Control.Attributes Clone()
            {
                TNLog.I("Clone Attributes");

                return new ProgressCircle.Attributes(this);
            }
        }

        /// <summary>
        /// Gets/Sets state text enable.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public bool StateTextEnable
        {
            set
            {
                TNLog.I("value = " + value.ToString());
                this.isTextEnabled = value;
                ValueChanged();
            }

            get
            {
                // A value set on the property takes priority over the attribute value; with
                // neither set, the text counts as disabled.
                if (this.isTextEnabled != null)
                {
                    return this.isTextEnabled.Value;
                }
                else
                {
                    if (progressCircleAttrs.StateTextEnable == null)
                    {
                        return false;
                    }

                    return progressCircleAttrs.StateTextEnable.Value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets max value.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public uint MaxValue
        {
            set
            {
                // Zero is rejected because ValueChanged divides by the max value and treats zero
                // as "no progress to show".
                if (value == 0)
                {
                    TNLog.E("The max value is 0.");
                    throw new ArgumentOutOfRangeException("Wrong max value. It should be greater than 0!");
                }

                TNLog.I("value = " + value);
                this.maxValue = value;
                ValueChanged();
            }

            get
            {
                if (maxValue != null)
                {
                    return maxValue.Value;
                }
                else
                {
                    // This throws InvalidOperationException when neither the property nor the
                    // attributes have set a max value.
                    return progressCircleAttrs.MaxValue.Value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets current value.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public uint CurrentValue
        {
            set
            {
                // The check compares against a max set through MaxValue, or else the attribute
                // max; when neither is set, the lifted comparison is false and any
                // value is accepted.
                if(value > (maxValue ?? progressCircleAttrs.MaxValue))
                {
                    TNLog.E("Current value is greater than the Max value. value = " + value + ";");
                    throw new ArgumentOutOfRangeException("Wrong Current value. It shoud be less than the Max value!");
                }

                TNLog.I("value = " + value);
                this.currentValue = value;
                ValueChanged();
            }

            get
            {
                if (this.currentValue != null)
                {
                    return this.currentValue.Value;
                }
                else
                {
                    // This throws InvalidOperationException when neither the property nor the
                    // attributes have set a current value.
                    return progressCircleAttrs.CurrentValue.Value;
                }
            }
        }

        /// <summary> Dispose of all resources used by the ProgressCircle.
        /// </summary>
        /// <remarks>
        /// When the ProgressCircle type is DisposeTypes.Implicit, not Explicit, dispose() has been called in DisposeQueue.
        /// </remarks>
        /// <param name="type">Dispose type.</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            // Children are detached and disposed only on explicit disposal; on implicit disposal
            // they are left for the base class and the dispose queue.
            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                if (imageView != null)
                {
                    this.Remove(imageView);
                    imageView.Dispose();
                    imageView = null;
                }

                if (textLabel != null)
                {
                    this.Remove(textLabel);
                    textLabel.Dispose();
                    textLabel = null;
                }
            }

            //You must call base.Dispose(type) just before exit.
            base.Dispose(type);
        }

        /// <summary>
        /// This method is called when style has changed.
        /// </summary>
        /// <param name="attrs">Control attributes</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.I("update ProgressCircle");

            Attributes pcAttrs = attrs as ProgressCircle.Attributes;
            if (pcAttrs != null)
            {
                // The order matters: the attributes are merged first, so the text style and the
                // frame are computed from the updated values.
                UpdateAttributes(pcAttrs);
                ApplyTextAttributes();
                ValueChanged();
            }
        }

        /// <summary>
        /// This method is to create all childs and apply attributes.
        /// </summary>
        private void Initialize()
        {
            TNLog.I("initialize components");

            // create a track icon
            imageView = new ImageView
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center
            };
            this.Add(imageView);

            // create a text label
            textLabel = new TextLabel
            {
                WidthResizePolicy = ResizePolicyType.UseNaturalSize,
                HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                MatchSystemLanguageDirection = true
            };
            this.Add(textLabel);
        }

        /// <summary>
        /// This method is called when value has changed.
        /// </summary>
        private void ValueChanged()
        {
            TNLog.I("value changed");

            if ((this.imageView == null) || (progressCircleAttrs.ImageList == null))
            {
                return;
            }

            // Without both a current and a max value, no frame can be chosen, so the image and
            // text are left as they are.
            if ((progressCircleAttrs.CurrentValue == null && currentValue == null)
                || (progressCircleAttrs.MaxValue == null && maxValue == null))
            {
                return;
            }

            int curVal = -1;
            if (currentValue != null)
            {
                curVal = (int)currentValue.Value;
            }
            else if(progressCircleAttrs.CurrentValue != null)
            {
                curVal = (int)progressCircleAttrs.CurrentValue.Value;
            }

            TNLog.I("curVal = " + curVal);
            // This never happens once the null checks above pass, but it guards a uint current
            // value above int.MaxValue, which the cast turns negative.
            if (curVal < 0)
            {
                return;
            }

            int maxVal = -1;
            if (maxValue != null)
            {
                maxVal = (int)maxValue.Value;
            }
            else if(progressCircleAttrs.MaxValue != null)
            {
                maxVal = (int)progressCircleAttrs.MaxValue.Value;
            }

            TNLog.I("maxVal = " + maxVal);
            if (maxVal <= 0)
            {
                return;
            }
            // An out-of-range current value, which can get in through attributes or a property-set
            // max, leaves the display unchanged instead of indexing past the list.
            if (curVal > maxVal)
            {
                return;
            }

            int imageCount = progressCircleAttrs.ImageList.Count;
            TNLog.I("imageCount = " + imageCount);
            if (imageCount <= 0)
            {
                return;
            }

            int rateIndex = 0;
            int imageIndex = 0;
            // The endpoints are pinned: zero always shows the first frame and the max always shows
            // the last frame with 100 percent.
            if (curVal == 0)
            {
                rateIndex = 0;
                imageIndex = 0;
            }
            else if (curVal == maxVal)
            {
                rateIndex = 100;
                imageIndex = imageCount - 1;
            }
            else
            {
                // This is the percentage rounded to nearest, for example cur 1 of max 3 gives
                // 33.83, which becomes 33.
                rateIndex = (int)((float)curVal / (float)maxVal * 100 + 0.5f);

                if (imageCount == 1)
                {
                    imageIndex = 0;
                }
                else
                {
                    // The range is split into imageCount-1 steps. With max 100 and 5 images, the
                    // interval is 25, so cur 60 gives index 2. Because curVal is below maxVal
                    // here, the index stays under imageCount-1.
                    float interval = (float)maxVal / (imageCount - 1);
                    imageIndex = (int)(curVal / interval);
                }
            }

            TNLog.I("imageIndex = " + imageIndex + ", image URL = " + progressCircleAttrs.ImageList[imageIndex]);
            imageView.SetImage(progressCircleAttrs.ImageList[imageIndex]);

            if (this.textLabel != null)
            {
                // Check the text is enable or not.
                bool textEnabled = false;
                // The property value wins over the attribute, the same as in the StateTextEnable
                // getter.
                if (isTextEnabled != null)
                {
                    textEnabled = isTextEnabled.Value;
                }
                else if (progressCircleAttrs.StateTextEnable != null)
                {
                    textEnabled = progressCircleAttrs.StateTextEnable.Value;
                }

                TNLog.I("textEnabled = " + textEnabled.ToString() + ", rateIndex = " + rateIndex);
                if (textEnabled)
                {
                    // The label shows the bare number, with no percent sign.
                    this.textLabel.Text = rateIndex.ToString();
                    this.textLabel.Show();
                }
                else
                {
                    this.textLabel.Hide();
                }
            }
        }

        /// <summary>
        /// This method is to update attributes.
        /// </summary>
        /// <param name="attrs">attrs</param>
        private void UpdateAttributes(Attributes attrs)
        {
            TNLog.I("update attributes");

            if (attrs == null)
            {
                return;
            }

            // update max value
            if (attrs.MaxValue != null)
            {
                progressCircleAttrs.MaxValue = attrs.MaxValue;
            }

            // update current value
            if (attrs.CurrentValue != null)
            {
                progressCircleAttrs.CurrentValue = attrs.CurrentValue;
            }

            // update image list
            if (attrs.ImageList != null)
            {
                int count = attrs.ImageList.Count;
                TNLog.I("attrs.ImageList.Count = " + count);
                // An empty incoming list is ignored, so the current frames are kept rather than
                // cleared.
                if (count > 0)
                {
                    progressCircleAttrs.ImageList.Clear();

                    for (int i = 0; i < count; i++)
                    {
                        progressCircleAttrs.ImageList.Add(attrs.ImageList[i]);
                    }
                }
            }

            // update "state text enable" attributes
            if (attrs.StateTextEnable != null)
            {
                progressCircleAttrs.StateTextEnable = attrs.StateTextEnable;
            }

            // update "text attributes" attributes
            if (attrs.TextAttrs != null)
            {
                // Text attributes are merged field by field, so only the fields that are non-null
                // in the update replace the stored ones.
                if (attrs.TextAttrs.FontFamily != null)
                    progressCircleAttrs.TextAttrs.FontFamily = attrs.TextAttrs.FontFamily;

                if (attrs.TextAttrs.PointSize != null)
                    progressCircleAttrs.TextAttrs.PointSize = attrs.TextAttrs.PointSize;

                if (attrs.TextAttrs.TextColor != null)
                    progressCircleAttrs.TextAttrs.TextColor = attrs.TextAttrs.TextColor;
            }
        }

        /// <summary>
        /// This method is to apply the TextAttributes to TextLabel.
        /// </summary>
        private void ApplyTextAttributes()
        {
            TNLog.I("apply attributes");

            // Unset text attributes leave the label's own defaults in place.
            if (progressCircleAttrs.TextAttrs.FontFamily != null)
            {
                textLabel.FontFamily = progressCircleAttrs.TextAttrs.FontFamily;
            }

            if (progressCircleAttrs.TextAttrs.PointSize != null)
            {
                textLabel.PointSize = progressCircleAttrs.TextAttrs.PointSize.Value;
            }

            if (progressCircleAttrs.TextAttrs.TextColor != null)
            {
                textLabel.TextColor = progressCircleAttrs.TextAttrs.TextColor;
            }
        }
    }
    /// @endcond
}
