/*
 * Maps UI enum values to localized strings and resource image paths for menus, message boxes and
 * toast popups. Each method switches on its enum and looks up a fixed resource key through
 * ResourceHelper.Text. A value without a mapping yields a "Wrong Type" diagnostic string instead
 * of an exception. The two-argument MessageBoxContent builds a format string for the app type and
 * fills its placeholder with the tile title.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ResourceBaseComponent
    {
        public enum TextType
        {
            MenuMove,
            MenuRemove,
            BtnOk,
            BtnRemove,
            BtnCancel,
            BtnDisable,
        }

        public enum MessageType
        {
            TooManyItems,
            RemoveTile,
            DisableTile,
        }

        public enum AppType
        {
            FSWebApp,
            Tv,
            TvPlus,
        }

        /// <summary>
        /// Every TextType member has a key. The default branch is reached only by an integer cast
        /// to TextType that matches no member.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.BtnOk:
                    return ResourceHelper.Text("COM_SID_OK");

                case TextType.BtnRemove:
                    return ResourceHelper.Text("UID_REMOVE");

                case TextType.BtnCancel:
                    return ResourceHelper.Text("UID_CANCEL");

                case TextType.MenuMove:
                    return ResourceHelper.Text("COM_SID_MOVE");

                case TextType.MenuRemove:
                    return ResourceHelper.Text("IDWS_MOIP_SKYPE_REMOVE_KR_LIST");

                case TextType.BtnDisable:
                    return ResourceHelper.Text("COM_SID_DISABLE");

                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "Wrong Type:" + type.ToString();
            }
        }

        /// <summary>
        /// DisableTile has no title mapping, so it logs an error and returns
        /// "ResourceBaseComponents.cs:type:DisableTile".
        /// </summary>
        public static string MessageBoxTitle(MessageType type)
        {
            switch (type)
            {
                case MessageType.TooManyItems:
                    return ResourceHelper.Text("COM_SID_TOO_MANY_ITEMS");

                case MessageType.RemoveTile:
                    return ResourceHelper.Text("UID_REMOVE");

                default:
                    FSLogger.Error("Wrong Type" + type.ToString());
                    return "ResourceBaseComponents.cs:type:" + type.ToString();
            }
        }

        /// <summary>
        /// Returns paths relative to the resource root; unlike GetSourceIconPath, no
        /// ResourceManager prefix is added. Tv and TvPlus share one image.
        /// </summary>
        public static string ImagePath(AppType appType)
        {
            string path = null;
            switch (appType)
            {
                case AppType.FSWebApp:
                    path = "Resource/popup/eden_ris_remove_tile_apps.png";
                    break;

                case AppType.Tv:
                case AppType.TvPlus:
                    path = "Resource/popup/eden_ris_remove_tile.png";
                    break;

                default:
                    path = "Wrong Type : " + appType.ToString();
                    break;
            }

            return path;
        }

        /// <summary>
        /// The text depends only on the message type. TooManyItems has no mapping and returns
        /// "Wrong Type:TooManyItems".
        /// </summary>
        public static string ToastPopupMessage(MessageType messageType, string title)
        {
            switch (messageType)
            {   
                case MessageType.RemoveTile:
                    return ResourceHelper.Text("COM_REMOVED_SUCCESSFULLY_KR_REMOVE");

                case MessageType.DisableTile:
                    return ResourceHelper.Text("COM_TV_SID_DELETED_SUCCESSFULLY");
            }

            return "Wrong Type:" + messageType.ToString();
        }
        /// <summary>
        /// Only TooManyItems has content. RemoveTile and DisableTile get a "Wrong Type" string.
        /// </summary>
        public static string MessageBoxContent(MessageType messageType)
        {
            string content = null;
            switch (messageType)
            {
                case MessageType.TooManyItems:
                    content = ResourceHelper.Text("TV_SID_EDEN_NOT_ADD_ITEM_HOME_SCREEN_REMOCE_ITEM_AGAIN");
                    break;
                default:
                    content = "Wrong Type:" + messageType.ToString();
                    break;
            }

            return content;
        }

        /// <summary>
        /// string.Format puts arg into any {0} in the chosen text. For FSWebApp a null title
        /// formats as empty, while Tv and TvPlus fall back to the SID_UNKNOWN text. FSWebApp and
        /// TvPlus join two resource strings with a newline before formatting.
        /// </summary>
        public static string MessageBoxContent(AppType appType, MessageType messageType, string title)
        {
            string format = null;
            string arg = null;
            switch (messageType)
            {
                case MessageType.RemoveTile:
                    switch (appType)
                    {
                        case AppType.FSWebApp:
                            format =
                                ResourceHelper.Text("TV_SID_EDEN_MIX_REMOVE_FROM_HOME_SCREEN")
                                + '\n' +
                                ResourceHelper.Text("TV_SID_EDEN_ADD_IT_AGAIN_LATER_APPS");
                            arg = title;
                            break;

                        case AppType.Tv:
                            format = ResourceHelper.Text("TV_SID_MIX_REMOVE_FROM_HOJME_ADD_AGAIN_SCOURCES");
                            arg = title ?? ResourceHelper.Text("SID_UNKNOWN");
                            break;

                        case AppType.TvPlus:
                            format =
                                ResourceHelper.Text("TV_SID_EDEN_DISABLE_TV_PLUS_CHANNELS")
                                + '\n' +
                                ResourceHelper.Text("TV_SID_EDEN_ADD_IT_AGAIN_SOURCES_MENU");
                            arg = title ?? ResourceHelper.Text("SID_UNKNOWN");
                            break;

                        default:
                            // The diagnostic strings use square brackets, not braces, so
                            // string.Format leaves them unchanged.
                            format = "[" + messageType.ToString() + "] Wrong App Type: [" + appType.ToString() + "]";
                            break;
                    }
                    break;

                default:
                    format = "Wrong Message Type: [" + messageType.ToString() + "]";
                    break;
            }

            return string.Format(format, arg);
        }

        /// <summary>
        /// Both file names are added directly to ResourceManager.Path() with no separator inserted
        /// between them.
        /// </summary>
        public static void GetSourceIconPath(out string iconPath, out string backgroundPath)
        {
            iconPath = Singleton<ResourceManager>.GetInstance().Path() + "Resource/source/launcher/small/eden_lt_icon_hdmi_f.png";
            backgroundPath = Singleton<ResourceManager>.GetInstance().Path() + "Resource/source/launcher/source_launcherBG_f.png";
        }
    }
}
