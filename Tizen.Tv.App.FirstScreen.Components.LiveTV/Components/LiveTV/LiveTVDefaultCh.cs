/*
 * Builds JSON strings that describe live TV preview items for the UI. UIJson holds the fields
 * shared by every item plus a typed extension object, and serializes itself with Newtonsoft.Json,
 * so its public field names become the JSON keys. ResourceDefaultCh turns a UIDataDefaultCh into a
 * "LiveTVDefaultChPreview" item, picking the title, subtitle and icons from the channel number,
 * name and logo. It also maps its text enum to localized resource strings.
 */
using System;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    /// <summary>
    /// Generic item description; the new() constraint lets the constructor create an empty
    /// extension, so callers can set extension fields right after construction.
    /// </summary>
    public class UIJson<ExtensionType> where ExtensionType : new()
    {
        public string title = null;
        public string subtitle = null;
        public string focused_icon = null;
        public string unfocused_icon = null;
        public string focused_bg_icon = null;
        public string unfocused_bg_icon = null;
        public string type = null;
        public bool item_separator = false;

        public ExtensionType extension = default(ExtensionType);

        public UIJson(string uiJsonType = null)
        {
            type = uiJsonType;
            extension = new ExtensionType();
        }

        /// <summary>
        /// Serializes every public field, including the extension object, so fields left unset show
        /// up as null in the output.
        /// </summary>
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// Item without extension data. The base constructor creates an object instance, which is then
    /// replaced by null, so the serialized extension is null.
    /// </summary>
    public class UIJsonNoExtension : UIJson<object>
    {
        public UIJsonNoExtension(string uiJsonType = null) : base()
        {
            type = uiJsonType;
            extension = null;
        }
    }

    public class ExtDefaultCh
    {
        public string channel_name = null;
    }

    public class UIDataDefaultCh
    {
        public int ChMajor = 0;
        public int ChMinor = 0;
        public string ChName = null;
        public string ChLogoPath = null;
    }

    public static class ResourceDefaultCh
    {
        public enum ETextType
        {
          RemoveItemInList = 0,
          Delete,
          Cancel,
          Remove,
          WantToRemoveChannel,
        }

        /// <summary>
        /// Any value outside the enum falls to the default branch and yields an empty string.
        /// </summary>
        public static string Text(ETextType type)
        {
            switch (type)
            {
                case ETextType.RemoveItemInList: return Tizen.Tv.App.FirstScreen.Text.Resources.IDWS_MOIP_SKYPE_REMOVE_KR_LIST;
                case ETextType.Delete: return Tizen.Tv.App.FirstScreen.Text.Resources.SID_DELETE;
                case ETextType.Cancel: return Tizen.Tv.App.FirstScreen.Text.Resources.UID_CANCEL;
                case ETextType.Remove: return Tizen.Tv.App.FirstScreen.Text.Resources.UID_REMOVE;
                case ETextType.WantToRemoveChannel: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_MIX_SURE_WANT_TO_REMOVE_CHANNEL;
                default: return "";
            }
        }

        /// <summary>
        /// This function return UI json of the default channel preview
        /// </summary>
        /// <returns></returns>
        public static string GenerateDefaultCh(UIDataDefaultCh defaultChData)
        {
            if(defaultChData == null)
            {
                return null;
            }

            UIJson<ExtDefaultCh> uiJsonDefaultCh = new UIJson<ExtDefaultCh>("LiveTVDefaultChPreview");

			// The number text starts as the major number. For example, ChMajor 7 with ChMinor 1
			// gives "7-1", while ChMinor 65534 or 65535 leaves just "7".
			string strformat = defaultChData.ChMajor.ToString();
            if (defaultChData.ChMinor != 65534 && defaultChData.ChMinor != 65535)
			{
				strformat = strformat + "-" + defaultChData.ChMinor;
            }

            // With no name, the number becomes the title and the subtitle stays null. With a name,
            // the name is the title and the number moves to the subtitle.
            if (defaultChData.ChName == null || defaultChData.ChName.Equals(""))
            {
                uiJsonDefaultCh.title = strformat;
            }
            else
            {
                uiJsonDefaultCh.title = defaultChData.ChName;
                uiJsonDefaultCh.subtitle = strformat;
            }

            // Only null counts as a missing logo, so an empty path is still used as the icon. With
            // no logo, the default icon is shown and the major number is passed as channel_name;
            // with a logo, channel_name is empty.
            if (defaultChData.ChLogoPath != null)
            {
                uiJsonDefaultCh.focused_icon = defaultChData.ChLogoPath;
                uiJsonDefaultCh.unfocused_icon = defaultChData.ChLogoPath;
                uiJsonDefaultCh.extension.channel_name = "";
            }
            else
            {
                uiJsonDefaultCh.focused_icon = "Resource/livetv/accelerator/eden_acc_default_icon_ch_bg_n.png";
                uiJsonDefaultCh.unfocused_icon = "Resource/livetv/accelerator/eden_acc_default_icon_ch_bg_n.png";
                uiJsonDefaultCh.extension.channel_name = defaultChData.ChMajor.ToString();
            }

            uiJsonDefaultCh.focused_bg_icon = "Resource/livetv/accelerator/eden_funtion_icon_bg_f.png";
			uiJsonDefaultCh.unfocused_bg_icon = "Resource/livetv/accelerator/icon_circle_bg.png";

            return uiJsonDefaultCh.ToJson();
        }
    }
}
