/*
 * A TV notification button shows a count-formatted "view all" label over a stretchable background
 * image and restyles both by button state and by the system high-contrast setting. The overrides
 * create and later restyle the btnText and bgImage fields inherited from the base button, and they
 * do nothing while those fields are still null. Appear plays a fade-in with a slight scale
 * overshoot. It builds that animation once and keeps it in a field, and Dispose releases it before
 * the base cleanup runs.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    public class ViewAllButton : Components.CustomNUIButton
    {
        private int count = 0;
        /// <summary>
        /// Created by the first Appear call and reused by later calls; it is null before then and
        /// again after Dispose.
        /// </summary>
        private Animation viewAllButtonAppearAni = null;
        /// <summary>
        /// Clear drops the animated properties before disposal, and resetting the field to null
        /// keeps a repeated Dispose from touching the released animation.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (viewAllButtonAppearAni != null)
            {
                viewAllButtonAppearAni.Clear();
                viewAllButtonAppearAni.Dispose();
                viewAllButtonAppearAni = null;
            }
            base.Dispose(type);
        }

        /// <summary>
        /// The setter stores the count and rebuilds the label by passing the value as the first
        /// format argument to the resource string. The getter returns the stored count and does not
        /// read Text.
        /// </summary>
        public int NotificationCount
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
                Text = string.Format(TextResources.Resources.TV_SID_NOTIFICATION_MIX_VIEW_ALL, value);
            }
        }

        protected override void CreateText()
        {
            btnText = new TextLabel()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            // Applies the font style to the label before it is centered and added.
            Style.SetFontStyle(btnText, FontStyle.R_BLACKTEXT_BODY2);
            btnText.PositionUsesPivotPoint = true;
            btnText.ParentOrigin = ParentOrigin.Center;
            btnText.PivotPoint = PivotPoint.Center;
            Add(btnText);
        }

        /// <summary>
        /// Starts at the same 554x46 size that UpdateBG gives the Normal state, with a wider border
        /// inset in high contrast that matches its image.
        /// </summary>
        protected override void CreateBgImage()
        {
            bgImage = new ImageView
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                Size2D = new Size2D(554, 46)
            };
            if (SystemConfig.IsHighContrast == true)
            {
                bgImage.ResourceUrl = Resource.Banner.BgViewAllButtonHighContrast;
                bgImage.Border = new Rectangle(6, 6, 7, 7);
            }
            else
            {
                bgImage.ResourceUrl = SystemConfig.IsHighContrast ? Resource.Banner.BgViewAllButtonHighContrast : Resource.Banner.BgViewAllButton;
                bgImage.Border = new Rectangle(4, 4, 5, 5);
            }
            Add(bgImage);
        }

        /// <summary>
        /// Focused swaps to a larger 568x70 image. Because the pivot is centered, it grows 7 px on
        /// each side horizontally ((568-554)/2) and 12 px vertically ((70-46)/2). Selected and
        /// other states leave the previous background in place.
        /// </summary>
        protected override void UpdateBG(Tizen.TV.NUI.Button.States targetState)
        {
            if (bgImage == null)
                return;

            switch (targetState)
            {
                case Tizen.TV.NUI.Button.States.Normal:
                    if (SystemConfig.IsHighContrast == true)
                    {
                        bgImage.ResourceUrl = Resource.Banner.BgViewAllButtonHighContrast;
                        bgImage.Border = new Rectangle(6, 6, 7, 7);
                    }
                    else
                    {
                        bgImage.ResourceUrl = SystemConfig.IsHighContrast ? Resource.Banner.BgViewAllButtonHighContrast : Resource.Banner.BgViewAllButton;
                        bgImage.Border = new Rectangle(4, 4, 5, 5);
                    }
                    bgImage.Size2D = new Size2D(554, 46);
                    break;
                case Tizen.TV.NUI.Button.States.Focused:
                    bgImage.ResourceUrl = Resource.Banner.BgViewAllButtonFocused;
                    bgImage.Border = new Rectangle(14, 14, 20, 20);
                    bgImage.Size2D = new Size2D(568, 70);
                    break;

                case Tizen.TV.NUI.Button.States.Selected:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The high-contrast flag is read once per call. In high contrast, each handled state gets
        /// its own colour. In normal mode, Selected reuses the Focused text colour. States not
        /// listed keep their current colour.
        /// </summary>
        protected override void UpdateButtonText(Tizen.TV.NUI.Button.States targetState)
        {
            if (btnText == null)
                return;

            bool isHighContrast = SystemConfig.IsHighContrast;
            switch (targetState)
            {
                case Tizen.TV.NUI.Button.States.Normal:
                    if (isHighContrast == true)
                    {
                        btnText.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFFFF, 1.0f);
                    }
                    else
                    {
                        btnText.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x262626, 0.9f);
                    }
                    break;

                case Tizen.TV.NUI.Button.States.Focused:
                    if (isHighContrast == true)
                    {
                        btnText.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x0, 1.0f);
                    }
                    else
                    {
                        btnText.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x0, 0.9f);
                    }
                    break;

                case Tizen.TV.NUI.Button.States.Selected:
                    if (isHighContrast == true)
                    {
                        btnText.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0xFFFF00, 1.0f);
                    }
                    else
                    {
                        btnText.TextColor = Tizen.TV.NUI.Utility.Hex2Color(0x0, 0.9f);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Opacity is set to 0 on every call, so each run starts invisible. The animation scales to
        /// 1.02 during 0–400 ms and settles back to 1 during 400–700 ms, while opacity rises to 1
        /// over the full 700 ms.
        /// </summary>
        public void Appear()
        {
            this.Opacity = 0f;
            if (viewAllButtonAppearAni == null)
            {
                viewAllButtonAppearAni = new Animation();
                viewAllButtonAppearAni.DefaultAlphaFunction = Style.GetAlphaFunction(AnimationStyle.Basic);
                viewAllButtonAppearAni.AnimateTo(this, "Scale", new Size(1.02f, 1.02f, 1.02f), 0, 400);
                viewAllButtonAppearAni.AnimateTo(this, "Scale", new Size(1f, 1f, 1f), 400, 700);
                viewAllButtonAppearAni.AnimateTo(this, "Opacity", 1f, 0, 700);
            }
            // A run that is still playing is stopped first, so a repeated call starts the sequence
            // again rather than leaving it mid-run.
            if (viewAllButtonAppearAni.State == Animation.States.Playing)
            {
                viewAllButtonAppearAni.Stop();
            }
            viewAllButtonAppearAni.Play();
        }
    }
}
