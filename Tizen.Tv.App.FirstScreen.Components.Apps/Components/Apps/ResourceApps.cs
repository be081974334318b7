/*
 * Turns panel UI requests into localized strings and JSON descriptors. Text maps each ETextType to
 * a string from the generated Resources table. The Data overloads route each EUIType to a private
 * builder, which fills a ResourceLauncher or ResourcePreview and serializes its public fields with
 * Json.NET. When an overload gets a type it does not handle, it logs it and returns an empty
 * string, so callers must pick the overload that matches their EUIType.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public sealed class ResourceApps : ResourceCommon
    {
        public enum ETextType
        {
            AddToHome,
            Cancel,
            RemoveAllTitle,
            RemoveAllMessage,
            PopupRemove,
            Remove,
            RemoveMessage,
            ErrorMessage,
            ErrorTitle,
            OK,
        }

        public enum EUIType
        {
            LAUNCHER,
            RECENT_LAYER,
            RECOMMEND_LAYER,
            PREVIEW,
        }

        /// <summary>
        /// All ten ETextType members have a case, so the log-and-empty fallback is reached only for
        /// integer values cast to the enum.
        /// </summary>
        public static string Text(ETextType type)
        {
            switch (type)
            {
                case ETextType.AddToHome: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_ADD_TO_HOME;
                case ETextType.Remove: return Tizen.Tv.App.FirstScreen.Text.Resources.IDWS_MOIP_SKYPE_REMOVE_KR_LIST;
                case ETextType.RemoveAllTitle: return Tizen.Tv.App.FirstScreen.Text.Resources.COM_IDS_3D_DELETE_ALL_FILE_V2;
                case ETextType.Cancel: return Tizen.Tv.App.FirstScreen.Text.Resources.UID_CANCEL;
                case ETextType.RemoveAllMessage: return Tizen.Tv.App.FirstScreen.Text.Resources.COM_TV_SID_DO_YOU_WANT_TO_REMOVE_ALL_ITEMS_FROM_THIS_LIST;
                case ETextType.PopupRemove: return Tizen.Tv.App.FirstScreen.Text.Resources.UID_REMOVE;
                case ETextType.RemoveMessage: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_MIX_REMOVE_FROM_THIS_LIST_KR_16;
                case ETextType.ErrorMessage: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_UNABLE_CONNECT_QUAVILOR_SERVER_TRY_AGIN;
                case ETextType.ErrorTitle: return Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_ERROR;
                case ETextType.OK: return Tizen.Tv.App.FirstScreen.Text.Resources.UID_OK;
            }
            Logger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }

        /// <summary>
        /// Serves LAUNCHER, RECENT_LAYER and RECOMMEND_LAYER. PREVIEW falls through to the empty
        /// result here, because it needs the descriptor or id taken by the other overloads.
        /// highContrast only affects LAUNCHER.
        /// </summary>
        public static string Data(EUIType type, int highContrast = 0) {
            switch (type) {
                case EUIType.LAUNCHER: return LauncherData(highContrast);
                case EUIType.RECENT_LAYER: return RecentLayerData();
                case EUIType.RECOMMEND_LAYER: return RecommendLayerData();
            }
            Logger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }

        /// <summary>
        /// Only PREVIEW is served, and the caller's descriptor is modified in place before it is
        /// serialized.
        /// </summary>
        public static string Data(EUIType type, ResourcePreview uiData) {
            switch (type) {
                case EUIType.PREVIEW: return PreviewData(uiData);
            }
            Logger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }

        public static string Data(EUIType type, string previewId)
        {
            switch (type)
            {
                case EUIType.PREVIEW: return PreviewData(previewId);
            }
            Logger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }

        /// <summary>
        /// Any nonzero highContrast selects the white unfocused icon, while 0, the default, keeps
        /// the normal one. The JSON also carries extension with dim false.
        /// </summary>
        private static string LauncherData(int highContrast) {
            ResourceLauncher uiData = new ResourceLauncher();
            uiData.type = "System";
            uiData.title = Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_APPS_PANEL;
            uiData.focused_icon = "Resource/apps/apps/sysAppsFocus.png";
            if (highContrast == 0)
            {
                uiData.unfocused_icon = "Resource/apps/apps/sysAppsNromal.png";
            }
            else {
                uiData.unfocused_icon = "Resource/apps/apps/white.png";
            }
            return JsonConvert.SerializeObject(uiData);
        }


        /// <summary>
        /// Both icons stay null, so under Json.NET defaults they appear as null properties in the
        /// JSON. RecommendLayerData differs only in its title.
        /// </summary>
        private static string RecentLayerData() {
            ResourcePreview uiData = new ResourcePreview();
            uiData.type = "Layer";
            uiData.title = Tizen.Tv.App.FirstScreen.Text.Resources.UID_SKYPE_RECENT;
            return JsonConvert.SerializeObject(uiData);
        }


        private static string RecommendLayerData() {
            ResourcePreview uiData = new ResourcePreview();
            uiData.type = "Layer";
            uiData.title = Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_EDEN_RECOMMENDED_APPS;
            return JsonConvert.SerializeObject(uiData);
        }


        /// <summary>
        /// An empty type is replaced with ImagePreview, while null or any other value is kept as it
        /// is.
        /// </summary>
        private static string PreviewData(ResourcePreview uiData) {
            uiData.type = uiData.type == "" ? "ImagePreview" : uiData.type;
            Logger.Debug("uiData.focused_icon:" + uiData.focused_icon);
            return JsonConvert.SerializeObject(uiData);
        }

        /// <summary>
        /// previewId becomes one directory of the icon path, so id abc yields
        /// .../FirstScreen/abc/250x250.png. title and unfocused_icon stay null.
        /// </summary>
        private static string PreviewData(string previewId)
        {
            ResourcePreview uiData = new ResourcePreview();
            uiData.type = "ImagePreview";
            uiData.focused_icon = "/opt/share/webappservice/apps_icon/FirstScreen/" + previewId + "/250x250.png";
            return JsonConvert.SerializeObject(uiData);
        }
    }
}
