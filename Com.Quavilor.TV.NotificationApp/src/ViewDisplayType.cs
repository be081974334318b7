using System;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// ViewDisplayType (Common : Popup or Single, Popup : Popup, Dialog: Dialog, Single : Single)
    /// </summary>
    public enum ViewDisplayType
    {
        /// <summary>
        /// Zero, so an uninitialised ViewDisplayType is Common.
        /// </summary>
        Common = 0,
        Single,
        Popup,
        Dialog
    }
}
