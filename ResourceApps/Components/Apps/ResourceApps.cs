/*
 * Builds the localized strings and JSON payloads that describe the apps panel to its host UI. Text
 * and GetAppsTitle turn fixed string IDs into localized text through the nested ResourceHelper.
 * The Data overloads pick a private builder by UIType, fill a ResourceLauncher or ResourcePreview,
 * and serialize it with Json.NET. Each Data overload accepts only some UIType values; any other
 * value is logged and answered with an empty string. Prepare can be called early so the package
 * base path is resolved before the first icon path is built.
 */
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public partial class ResourceApps : ResourceCommon
    { 
        public enum TextType
        {
            AddToHome,
            Cancel,
            RemoveAllTitle,
            RemoveAllMessage,
            PopupRemove,
            Remove,
            RemoveMessage,
            Uninstall
        }

        public enum UIType
        {
            LAUNCHER,
            RECENT_LAYER,
            RECOMMEND_LAYER,
            PREVIEW
        }

        /// <summary>
        /// Maps each TextType to its string ID and returns the localized value from
        /// ResourceHelper.Text, which may be null when the lookup fails. Every enum member has a
        /// case, so the default branch only catches values cast from out-of-range integers, and it
        /// returns an empty string.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.AddToHome:
                    /*Add to Home*/
                    return ResourceHelper.Text("TV_SID_ADD_TO_HOME");

                case TextType.Remove:
                    /*Remove from ... Kids mode */
                    return ResourceHelper.Text("IDWS_MOIP_SKYPE_REMOVE_KR_LIST");
                case TextType.RemoveAllTitle:
                    /*Remove All*/
                    return ResourceHelper.Text("COM_IDS_3D_DELETE_ALL_FILE_V2");
                case TextType.Uninstall:
                    /* Uninstall */
                    return ResourceHelper.Text("TV_UNINSTALL");
                case TextType.Cancel:
                    /*Cancel*/
                    return ResourceHelper.Text("COM_SID_CANCEL");
                case TextType.RemoveAllMessage:
                    /*Do you want to remove all items from this List?*/
                    return ResourceHelper.Text("COM_TV_SID_DO_YOU_WANT_TO_REMOVE_ALL_ITEMS_FROM_THIS_LIST");
                case TextType.PopupRemove:
                    /*Remove*/
                    return ResourceHelper.Text("UID_REMOVE");
                case TextType.RemoveMessage:
                    /*Remove from this list?*/
                    return ResourceHelper.Text("TV_SID_MIX_REMOVE_FROM_THIS_LIST_KR_16");
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        /// <summary>
        /// Handles the three non-preview types. Passing PREVIEW here reaches the default branch and
        /// yields an empty string, because previews go through the overloads that take a
        /// ResourcePreview or an id. A nonzero highContrast only affects LAUNCHER.
        /// </summary>
        public static string Data(UIType type, int highContrast = 0)
        {
            switch (type)
            {
                case UIType.LAUNCHER:
                    return LauncherData(highContrast);

                case UIType.RECENT_LAYER:
                    return RecentLayerData();

                case UIType.RECOMMEND_LAYER:
                    return RecommendLayerData();

                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        /// <summary>
        /// Only PREVIEW is accepted, and the given object is modified in place before it is
        /// serialized.
        /// </summary>
        public static string Data(UIType type, ResourcePreview uiData)
        {
            switch (type)
            {
                case UIType.PREVIEW:
                    return PreviewData(uiData);
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        /// <summary>
        /// Only PREVIEW is accepted; the id selects an icon folder under the shared FirstScreen
        /// directory.
        /// </summary>
        public static string Data(UIType type, string previewId)
        {
            switch (type)
            {
                case UIType.PREVIEW:
                    return PreviewData(previewId);

                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        public static string GetAppsTitle()
        {
            return ResourceHelper.Text("TV_SID_NON_APPS_PANEL");
        }

        private static string LauncherData(int highContrast)
        {
            ResourceLauncher uiData = new ResourceLauncher();

            uiData.type = "System";
            uiData.title = ResourceHelper.Text("TV_SID_NON_APPS_PANEL");
            uiData.focused_icon = ResourceHelper.BASE_PATH + "Resource/apps/apps/sysAppsFocus.png";

            // The white unfocused icon is used when highContrast is any nonzero value, for example
            // 1, or when FSSystemProperty.IsTheWall is true. Otherwise the normal icon is used,
            // and the focused icon is the same in both cases.
            if (highContrast != 0 || FSSystemProperty.IsTheWall)
            {
                uiData.unfocused_icon = ResourceHelper.BASE_PATH + "Resource/apps/apps/white.png";
            }
            else
            {
                uiData.unfocused_icon = ResourceHelper.BASE_PATH + "Resource/apps/apps/sysAppsNromal.png";
            }

            // The JSON carries every public field, so extension appears with dim false alongside
            // title, type and both icons.
            return JsonConvert.SerializeObject(uiData);
        }

        private static string RecentLayerData()
        {
            ResourcePreview uiData = new ResourcePreview();

            uiData.type = "Layer";
            uiData.title = ResourceHelper.Text("COM_SID_RECENT");
            return JsonConvert.SerializeObject(uiData);
        }

        private static string RecommendLayerData()
        {
            ResourcePreview uiData = new ResourcePreview();

            uiData.type = "Layer";
            uiData.title = ResourceHelper.Text("TV_SID_EDEN_RECOMMENDED_APPS");
            return JsonConvert.SerializeObject(uiData);
        }

        private static string PreviewData(ResourcePreview uiData)
        {
            // Only an explicit empty type is replaced. The constructor default is already
            // ImagePreview, and a null type stays null. The caller's object is changed, not
            // copied.
            uiData.type = uiData.type == "" ? "ImagePreview" : uiData.type;

            FSLogger.Debug("uiData.focused_icon:" + uiData.focused_icon);
            return JsonConvert.SerializeObject(uiData);
        }

        private static string PreviewData(string previewId)
        {
            ResourcePreview uiData = new ResourcePreview();

            uiData.type = "ImagePreview";
            // For example, previewId abc gives .../FirstScreen/abc/250x250.png. A null id
            // concatenates as empty, which leaves a double slash before 250x250.png.
            uiData.focused_icon = "/opt/share/webappservice/apps_icon/FirstScreen/" + previewId + "/250x250.png";

            return JsonConvert.SerializeObject(uiData);
        }

        public static void Prepare()
        {

            // Reading BASE_PATH here forces its one-time lookup, so later icon paths reuse the
            // cached value.
            FSLogger.Debug("ResourceApps BasePath: " + ResourceHelper.BASE_PATH);
        }
    }
}
