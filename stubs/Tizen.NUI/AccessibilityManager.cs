// Stands in for the TV platform: the accessibility settings of the TV (enlarge, high contrast), off unless device.json's settings turn them on.
using System;
using Tizen.StandIn;

namespace Tizen.NUI
{
    public class AccessibilityManager
    {
        static AccessibilityManager instance;
        bool enlarge;
        bool highContrast;

        AccessibilityManager()
        {
            var settings = Device.Section("settings");
            enlarge = Device.GetString(settings, "enlarge") == "true";
            highContrast = Device.GetString(settings, "highContrast") == "true";
        }

        public static AccessibilityManager Instance => instance ??= new AccessibilityManager();

        public event EventHandler EnlargeChanged;

        public event EventHandler HighContrastChanged;

        public bool Enlarge
        {
            get => enlarge;
            set
            {
                if (enlarge == value)
                    return;
                enlarge = value;
                EnlargeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool HighContrast
        {
            get => highContrast;
            set
            {
                if (highContrast == value)
                    return;
                highContrast = value;
                HighContrastChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
