/*
 * Builds the serialized preview item for a live TV default channel and maps a small enum of text
 * keys to localized strings. GenerateDefaultCh reads a UIDataDefaultCh and asks the shared
 * ChannelInfo singleton for the formatted channel number. It then fills a UIJson<ExtDefaultCh>,
 * whose extension carries a channel_name and a width of 163, and serializes it.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class ExtDefaultCh
    {
        /// <summary>
        /// Left null by default; GenerateDefaultCh sets it to an empty string when a logo path
        /// exists and to the major number otherwise.
        /// </summary>
        public string channel_name = null;
        public int width = 163;
    }

    public class UIDataDefaultCh
    {
        public int ChMajor = 0;
        public int ChMinor = 0;
        public string ChName = null;
        public string ChLogoPath = null;
        public ServiceMode ServiceMode = ServiceMode.Unknown;
        public ChannelType ChannelType = ChannelType.Unknown;
    }

    public static class ResourceDefaultCh
    {
        public enum TextType
        {
            RemoveItemInList,
            Delete,
            Cancel,
            Remove,
            WantToRemoveChannel
        }

        /// <summary>
        /// Resolves each TextType through ResourceHelper.Text; a value outside the enum yields an
        /// empty string rather than null.
        /// </summary>
        public static string Text(TextType type)
        {
            switch(type)
            {
                case TextType.RemoveItemInList: return ResourceHelper.Text("IDWS_MOIP_SKYPE_REMOVE_KR_LIST");
                case TextType.Delete: return ResourceHelper.Text("SID_DELETE");
                case TextType.Cancel: return ResourceHelper.Text("UID_CANCEL");
                case TextType.Remove: return ResourceHelper.Text("UID_REMOVE");
                case TextType.WantToRemoveChannel: return ResourceHelper.Text("TV_SID_MIX_SURE_WANT_TO_REMOVE_CHANNEL");
                default: return "";
            }
        }

        public static string GenerateDefaultCh(UIDataDefaultCh defaultChData)
        {
            if (defaultChData == null)
                return null;
            var defaultChUIJson = new UIJson<ExtDefaultCh>("LiveTVDefaultChPreview");
            // Service mode, channel type, major and minor are all handed to the shared ChannelInfo
            // instance, which produces the number text used below as title or subtitle.
            string chNumberText = Singleton<ChannelInfo>.GetInstance().ChannelNumberString(defaultChData.ServiceMode, defaultChData.ChannelType, defaultChData.ChMajor, defaultChData.ChMinor);
            FSLogger.Debug("chNumberText: " + chNumberText);
            // A null or empty name puts the number in the title and leaves subtitle null;
            // otherwise the name becomes the title and the number moves to the subtitle.
            if (defaultChData.ChName == null || defaultChData.ChName.Equals(""))
            {
                defaultChUIJson.title = chNumberText;
            }
            else
            {
                defaultChUIJson.title = defaultChData.ChName;
                defaultChUIJson.subtitle = chNumberText;
            }

            if (defaultChData.ChLogoPath != null)
            {
                defaultChUIJson.focused_icon = defaultChData.ChLogoPath;
                defaultChUIJson.unfocused_icon = defaultChData.ChLogoPath;
                defaultChUIJson.extension.channel_name = "";
            }
            else
            {
                // Without a logo, a generic background image is used and the major number goes
                // into channel_name, e.g. ChMajor 7 gives channel_name "7"; the minor number is
                // not included.
                defaultChUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/eden_acc_default_icon_ch_bg_n.png";
                defaultChUIJson.unfocused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/eden_acc_default_icon_ch_bg_n.png";
                defaultChUIJson.extension.channel_name = defaultChData.ChMajor.ToString();
            }

            defaultChUIJson.focused_bg_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/eden_funtion_icon_bg_f.png";
            defaultChUIJson.unfocused_bg_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/icon_circle_bg.png";

            return defaultChUIJson.ToJson();
        }

    }
}
