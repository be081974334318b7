using System;
using System.Globalization;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The system values the toolkit's controls follow: the UI direction of the system language,
    /// the accessibility settings, and facts about the device model.
    /// </summary>
    public class SystemProperty
    {
        private static SystemProperty instance;

        private SystemProperty()
        {
        }

        /// <summary>
        /// Gets the instance, made on first use.
        /// </summary>
        public static SystemProperty Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SystemProperty();
                }
                return instance;
            }
        }

        /// <summary>
        /// RTL when the system language is written right to left, otherwise LTR.
        /// </summary>
        public UIDirection UIDirection
        {
            get
            {
                return CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? UIDirection.RTL : UIDirection.LTR;
            }
        }

        /// <summary>
        /// Whether the high contrast accessibility setting is on.
        /// </summary>
        public bool HighContrast { get; internal set; }

        /// <summary>
        /// Whether the enlarge accessibility setting is on.
        /// </summary>
        public bool Enlarge { get; internal set; }

        /// <summary>
        /// Whether the device is a modular wall display.
        /// </summary>
        public static bool IsTheWall { get; internal set; }

        /// <summary>
        /// Whether the device runs the lite profile.
        /// </summary>
        public static bool IsTizenLite { get; internal set; }

        /// <summary>
        /// Whether the device is in developer mode.
        /// </summary>
        public static bool IsDevelopMode { get; internal set; }

        /// <summary>
        /// Whether the application runs on the SDK emulator.
        /// </summary>
        public static bool IsSdkEmulator { get; internal set; }

        /// <summary>
        /// The number of broadcast tuners of the device.
        /// </summary>
        public static int NumberOfTuner { get; internal set; }

        /// <summary>
        /// The platform year of the device, as text.
        /// </summary>
        public static string TizenYear { get; internal set; } = "";

        /// <summary>
        /// Called when the application terminates. The next Instance starts anew.
        /// </summary>
        public void CleanUp()
        {
            instance = null;
        }
    }
}
