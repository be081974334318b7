/*
 * An icon button that swaps between a normal and a focused image as focus changes, and that can
 * carry a tooltip. The tooltip is created on the first AttachCustomToolTip call, added to the
 * button's parent and placed below the button. It is shown on focus and spoken with
 * text-to-speech, and hidden again on focus loss.
 */
using Com.Quavilor.TV.NotificationApp.Voice;
using TextResources;
using Tizen.NUI;
using Tizen.TV.NUI;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    internal class IconButton : Button
    {
        private string normal;
        private string focused;
        private Tooltip customToolTip = null;
        private bool isShowTooltip = false;

        public IconButton(string iconUrl, string focusedIconUrl)
        {
            Focusable = true;
            // The button starts with the normal icon. The focus callbacks switch between the two
            // stored URLs.
            IconURL = iconUrl;
            normal = iconUrl;
            focused = focusedIconUrl;
        }

        protected override void Dispose(DisposeTypes type)
        {
            customToolTip?.Dispose();
            base.Dispose(type);
        }

        public override void OnFocusLost()
        {
            IconURL = normal;
            base.OnFocusLost();
            if (!isShowTooltip)
            {
                if (customToolTip != null)
                {
                    customToolTip.Hide(true);
                }
            }
        }

        public override void OnFocusGained()
        {
            IconURL = focused;
            base.OnFocusGained();

            if (customToolTip != null)
            {
                if (!isShowTooltip)
                {
                    customToolTip.Show(2000);
                }

                // Once a tooltip exists, its text is announced on every focus gain, whether or not
                // it is shown.
                TtsHelper.Instance.PlayVoiceGuide(customToolTip.Text + "," + Resources.TV_SID_BUTTON);
            }
        }

        public void AttachCustomToolTip(string text)
        {
            DrawTooltip(text);
        }

        private void DrawTooltip(string text)
        {
            if (customToolTip == null)
            {
                // The tooltip is created once. Later calls only replace its text and recompute its
                // position.
                customToolTip = new Tooltip("C_Tooltip_White");
                customToolTip.Hide();
                // The tooltip joins the parent only if one exists at this point, so the button
                // should be added to its parent before a tooltip is attached.
                if (GetParent() != null)
                {
                    GetParent().Add(customToolTip);
                }

                customToolTip.Text = text;
                customToolTip.IsNaturalWidth = true;
                customToolTip.ArrowPosition = Tooltip.ArrowImagePosition.TopCenter;
                customToolTip.PositionUsesPivotPoint = true;
            }
            else
            {
                customToolTip.Text = text;
            }

            SetTooltipPosition();
        }

        /// <summary>
        /// Runs only when a tooltip is attached, so it uses the button's position and size at that
        /// moment, in the parent's coordinates. Example: a PositionY of 100 and a height of 80 give
        /// a y of 100 + 80 - 14 - 19 = 147.
        /// </summary>
        private void SetTooltipPosition()
        {
            float pY = PositionY + SizeHeight - 14.0f;
            float pX;

            // The tooltip's pivot corner and the 43 offset from the button's horizontal center
            // flip sides for right-to-left layouts.
            if (SystemConfig.IsRTL)
            {
                customToolTip.PivotPoint = PivotPoint.TopLeft;
                pX = PositionX + SizeWidth / 2.0f - 43.0f;
            }
            else
            {
                customToolTip.PivotPoint = PivotPoint.TopRight;
                pX = PositionX + SizeWidth / 2.0f + 43.0f;
            }

            if (EnlargeEnable)
            {
                if (EnlargeType == Tizen.TV.NUI.EnlargeType.All)
                {
                    if (SystemConfig.IsEnlarge)
                    {
                        // In enlarge mode the y offset is based on 1.1 times the height instead.
                        // Example: a PositionY of 100 and a height of 80 give 100 + 9.6 + 88 - 19
                        // = 178.6.
                        pY = PositionY + 9.6f + 1.1f * SizeHeight;
                    }
                }
            }

            customToolTip.Position = new Position(pX, pY - 19.0f, 0);
        }
    }
}
