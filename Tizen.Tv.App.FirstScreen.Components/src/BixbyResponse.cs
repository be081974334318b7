/*
 * Builds NLG requests and sends them to the path-rule client. Each request names "EdenHome" as the
 * requested state and carries one screen parameter, a name with an attribute and value, and
 * sometimes a result parameter holding the component name. NLGCompNotFound chooses between a
 * tile-type reply for system components and a generic not-exist reply by comparing the name
 * against localized system names.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Text;
using Tizen.Uix.Bixby;
using VoiceMenuType = Tizen.Tv.App.FirstScreen.Presentation.MenuItem.VoiceMenuType;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /// <summary>
    /// The Bixby Response class.
    /// </summary>
    public static class BixbyResponse
    {
        /// <summary>
        /// Resource keys or literal names; IsSystemComponent looks each one up for the voice locale
        /// and falls back to the entry itself when there is no resource.
        /// </summary>
        static List<string> systemCompSID = new List<string>
        {
            "COM_SID_VOICE_NOTIFICATION",
            "COM_TV_SID_SETTINGS",
            "UID_SOURCE",
            "TV_SID_NON_APPS_PANEL",
            "COM_TV_SID_SEARCH",
            "Ambient",
            "Ambient Mode"
        };

        /// <summary>
        /// CREATE a pathrule information object with a parameter
        /// </summary>
        /// <param name="requestedStateId">ID of a state that requests to fill slot.</param>
        /// <param name="parameterName">Name of the parameter to pass.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="attributeValue">Value of the attributer.</param>
        public static NlgRequestInfo CreateNLGReqeustInfo(string requestedStateId, string parameterName, string attributeName, string attributeValue)
        {
            var info = new NlgRequestInfo(requestedStateId);
            info.AddScreenParameter(parameterName, attributeName, attributeValue);
            return info;
        }

        /// <summary>
        /// Compares exactly and case-sensitively against each localized name, fetching the locale
        /// on every pass. A null compName never matches, so it returns false. Example: with no
        /// resource for "Ambient", the name "Ambient" matches the literal entry.
        /// </summary>
        private static bool IsSystemComponent(string compName)
        {
            foreach (var item in systemCompSID)
            {
                var locale = Singleton<VoiceLocale>.GetInstance().CurrentCultureInfo();
                var sysName = Resources.ResourceManager.GetString(item, locale);
                if (string.IsNullOrEmpty(sysName))
                {
                    sysName = item;
                }

                Logger.Debug(string.Format("[system component] {0}", sysName));
                if (sysName.Equals(compName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Types without a case here build no request, so nothing is sent.
        /// </summary>
        public static void NLGNoMenuAction(VoiceMenuType type, string name)
        {
            Logger.Info(string.Format("{0}", type));
            NlgRequestInfo info = null;
            switch (type)
            {
                case VoiceMenuType.Remove:
                    info = CreateNLGReqeustInfo("EdenHome", "TileType", "Removable", "No");
                    break;

                case VoiceMenuType.Move:
                    info = CreateNLGReqeustInfo("EdenHome", "TileType", "Movable", "No");
                    break;

                case VoiceMenuType.AddToHome:
                    info = CreateNLGReqeustInfo("EdenHome", "TileType", "Addible", "No");

                    // request NLG won't go to precondition if contain parameter.
                    if (string.IsNullOrEmpty(name))
                    {
                        // An empty name is replaced by the external-device text, so the result
                        // parameter always carries a value.
                        name = ResourceBaseComponent.Text(ResourceBaseComponent.ETextType.ExternalDevice);
                    }
                    info.AddResultParameter("LauncherTileNameParam", name);
                    break;

                case VoiceMenuType.ClearAll:
                    info = CreateNLGReqeustInfo("EdenHome", "AppListType", "Removable", "No");
                    break;

                default:
                    break;
            }

            if (info != null)
            {
                PathRuleClient.SendCommand(new NlgRequestCommand(info, NlgParamMode.NONE));
            }
        }

        public static void NLGCompNotFound(EBixbyAction action, string name)
        {
            Logger.Info(string.Format("{0}", name));

            if (IsSystemComponent(name) == true)
            {
                string attrValue;
                switch (action)
                {
                    case EBixbyAction.CompAddToHome: attrValue = "Addible"; break;
                    case EBixbyAction.CompRemove: attrValue = "Removable"; break;
                    case EBixbyAction.CompMove: attrValue = "Movable"; break;
                    // Actions without a mapping, such as NoAction, send an empty attribute name.
                    default: attrValue = ""; break;
                }

                NlgRequestInfo info = CreateNLGReqeustInfo("EdenHome", "TileType", attrValue, "No");
                // request NLG won't go to precondition if contain parameter.
                info.AddResultParameter("LauncherTileNameParam", name);
                PathRuleClient.SendCommand(new NlgRequestCommand(info, NlgParamMode.NONE));
            }
            else
            {
                // For a name that is not a system component, the reply says the tile name does not
                // exist and passes the name as a result parameter.
                NlgRequestInfo info = CreateNLGReqeustInfo("EdenHome", "LauncherTileNameParam", "Exist", "No");
                info.AddResultParameter("LauncherTileNameParam", name);
                PathRuleClient.SendCommand(new NlgRequestCommand(info, NlgParamMode.NONE));
            }
        }

        /// <summary>
        /// Reports that the named tile is already present; ContentChooserEntity calls it when
        /// adding a component that exists.
        /// </summary>
        public static void NLGCompAlreadyExist(string name)
        {
            Logger.Info(string.Format("{0}", name));
            NlgRequestInfo info = CreateNLGReqeustInfo("EdenHome", "TileStatus", "Valid", "No");
            info.AddResultParameter("LauncherTileNameParam", name);
            PathRuleClient.SendCommand(new NlgRequestCommand(info, NlgParamMode.NONE));
        }
    }
}
