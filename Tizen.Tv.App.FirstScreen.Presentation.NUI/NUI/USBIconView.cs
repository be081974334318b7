/*
 * Builds a view that stacks a background image and a foreground icon, both centered on the view
 * and shown at their natural sizes. Each image is created only when its URL is non-null and
 * non-empty.
 */
using System;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    class USBIconView : Tizen.NUI.BaseComponents.View
    {
        /// <summary>
        /// Either field stays null when its URL was null or empty.
        /// </summary>
        private FSEdenImageView bg = null;
        private FSEdenImageView icon = null;

        public USBIconView(string bgURL, string iconURL)
        {
            if (bgURL != null && bgURL != String.Empty)
            {
                bg = new FSEdenImageView(bgURL);
                bg.PositionUsesPivotPoint = true;
                bg.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
                bg.PivotPoint = Tizen.NUI.PivotPoint.Center;
                bg.WidthResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
                bg.HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
                bg.Position = new Tizen.NUI.Position(0, 0.0f, 0.0f);
                Add(bg);
            }
            // Added after the background, so the icon is layered over it at the same center point.
            if (iconURL != null && iconURL != String.Empty)
            {
                icon = new FSEdenImageView(iconURL);
                icon.PositionUsesPivotPoint = true;
                icon.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
                icon.PivotPoint = Tizen.NUI.PivotPoint.Center;
                icon.WidthResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
                icon.HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize;
                icon.Position = new Tizen.NUI.Position(0, 0.0f, 0.0f);
                Add(icon);
            }
        }

        /// <summary>
        /// Images are released only on explicit disposal, with null checks for any image that was
        /// skipped, and base.Dispose always runs.
        /// </summary>
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                if (bg != null)
                {
                    bg.Dispose();
                    bg = null;
                }
                if (icon != null)
                {
                    icon.Dispose();
                    icon = null;
                }
            }

            base.Dispose(type);
        }
    }
}
