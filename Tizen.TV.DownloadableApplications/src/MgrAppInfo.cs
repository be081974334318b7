using System;

using Tizen.Applications;
using Tizen.TV.Application.Utility;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// This class represents application information.
    /// </summary>
    public class MgrAppInfo
    {
        private const string Tag = "DownloadableApplications";

        /// <summary>
        /// Get store id of application.
        /// </summary>
        public string StoreId { get; internal set; }
        /// <summary>
        /// Get app icon path of application.
        /// </summary>
        public string AppIcon { get; internal set; }
        /// <summary>
        /// Get app panle icon path of application.
        /// </summary>
        public string AppPanelIcon { get; internal set; }
        /// <summary>
        /// Get firstscreen icon path of application.
        /// </summary>
        public string FirstScreenIcon { get; internal set; }
        /// <summary>
        /// Get title of application.
        /// </summary>
        public string Title { get; internal set; }
        /// <summary>
        /// Get version of application.
        /// </summary>
        public string Version { get; internal set; }
        /// <summary>
        /// Get or set update date of application.
        /// </summary>
        public string UpdateDate { get; set; }
        /// <summary>
        /// Get or set size of application.
        /// </summary>
        public int Size { get; set; }
        /// <summary>
        /// Get/set app feature
        /// 0  : Not a feature app
        /// 1 : A feature app
        /// </summary>
        public int Featured { get; set; }
        /// <summary>
        /// Get/set app state
        /// 0  : Non-installed
        /// 1 : Installed
        /// </summary>
        public int State { get; set; }
        /// <summary>
        /// Get icon clor
        /// </summary>
        public string IconClorPick { get; internal set; }
        /// <summary>
        /// Get font clor
        /// </summary>
        public string FontClorPick { get; internal set; }
        /// <summary>
        /// Get/set is display.
        /// </summary>
        public int IsDisplay { get; set; }
        /// <summary>
        /// Get first screen icon dir
        /// </summary>
        public string FirstScreenIconDir { get; internal set; }

        /// <summary>
        /// Parameterless form leaves every string property null and every int property zero until a
        /// caller or this assembly assigns them.
        /// </summary>
        internal MgrAppInfo()
        { }
        /// <summary>
        /// Copies each field of the native sync record one to one with no checks, so null strings
        /// and out-of-range state or flag values pass through unchanged.
        /// </summary>
        internal MgrAppInfo(Interop.AppSyncListData data)
        {
            Log.Debug(Tag, $"MgrAppInfo in");
            StoreId = data.app_id;
            AppIcon = data.app_icon;
            AppPanelIcon = data.panel_icon;
            FirstScreenIcon = data.firstscreen_icon;
            Title = data.app_title;
            Version = data.app_version;
            // UpdateDate, Size, Featured, State and IsDisplay have public setters and may later
            // differ from the native record, while the other fields stay read-only outside this
            // assembly.
            UpdateDate = data.updated_date;
            Size = data.app_size;
            Featured = data.app_featured;
            State = data.app_state;
            IconClorPick = data.icon_colorpick;
            FontClorPick = data.font_colorpick;
            // Display is kept as the raw int from the record and is not reduced to a bool, so
            // values other than 0 and 1 are preserved.
            IsDisplay = data.display;
            FirstScreenIconDir = data.firstscreen_icon_dir;
        }
    }
}
