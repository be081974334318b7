using System;
using Tizen.Multimedia;
using NativeDisplay = Interop.NativeDisplay;

namespace Tizen.TV.Multimedia
{
    public class PlayerDisplaySettings : Tizen.Multimedia.PlayerDisplaySettings
    {
        private const string LogTag = "Tizen.Multimedia.Player";

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerDisplaySettings"/> class.
        /// </summary>
        protected internal PlayerDisplaySettings(Player player) : base(player)
        {
        }

        internal static PlayerDisplaySettings Create(Player player)
        {
            return new PlayerDisplaySettings(player);
        }

        /// <summary>
        /// Gets a value indicating the player is rotatable or not.
        /// </summary>
        public bool IsRotatable
        {
            get
            {
                bool state;
                PlayerErrorCodeExtensions.ThrowIfFailed(NativeDisplay.IsRotatable(Player.Handle, out state),
                   "Failed to get IsRotatable");
                return state;
            }
        }

        /// <summary>
        /// Sets/Gets whether UHD content should be scaled to fit the display or display it in its original resolution with cropping.
        /// </summary>
        /// <param name="fit">
        /// <c>true</c> if UHD content should be fit to the display; otherwise <c>false</c> to display UHD content in its original resolution.
        /// </param>
        public void SetUHDFit(bool fit)
        {
            PlayerErrorCodeExtensions.ThrowIfFailed(Interop.NativeDisplay.SetUhdFit(Player.Handle, fit),
                "Failed to set UHD Fit");
        }

        /// <summary>
        /// Sets/Gets whether the video frame of 1st frame decode should be displayed or not at the PREPARE state.
        /// <para>If you want to skip some unwanted logos or noisy display issues of beginning of video, set this property false and seek to accurate position of video</para>
        /// <para>Default value is true</para>
        /// </summary>
        /// <param name="visible">
        /// <c>true</c> if see the 1st frame decode after preparing; otherwise <c>false</c> if see after seek during preparing.
        /// </param>
        public void SetVisibleAtPreparing(bool visible)
        {
            PlayerErrorCodeExtensions.ThrowIfFailed(NativeDisplay.DisplayVideoAtPaused(this.Player.Handle, visible),
                "Failed to set visible video at preparing");
        }

        public Tizen.TV.NUI.VideoWindowControl.IVideoWindowControl GetVideoWindowControl()
        {
            // Each call creates a new control, and each creation switches the display mode to ROI.
            return new VideoWindowControl(this);
        }

        internal class VideoWindowControl : Tizen.TV.NUI.VideoWindowControl.IVideoWindowControl
        {
            private PlayerDisplaySettings displaySettings;

            internal VideoWindowControl(PlayerDisplaySettings displaySettings)
            {
                this.displaySettings = displaySettings;
                // Switching to ROI here lets SetDisplayArea apply its rectangle right away.
                displaySettings.Mode = PlayerDisplayMode.Roi;
            }

            public void SetDisplayArea(int x, int y, int width, int height)
            {
                // If the mode was changed away from ROI after construction, the area is ignored
                // with only a warning.
                if (displaySettings.Mode == PlayerDisplayMode.Roi)
                {
                    displaySettings.SetRoi(new Tizen.Multimedia.Rectangle(x, y, width, height));
                }
                else
                {
                    Log.Warn(LogTag, "Display Mode is not set to ROI");
                }
            }

            public void SetEcoreWindowHandle(IntPtr handle)
            {
            }
        }
    }
}
