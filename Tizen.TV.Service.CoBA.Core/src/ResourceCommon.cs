/*
 * Maps each TextType value to a localized display string by passing a fixed resource key to
 * ResourceHelper.Text. Two cases do more than a plain lookup. NetworkWarning picks one of two keys
 * from a system property. DrmWarning fills a placeholder in the looked-up string. Any value
 * outside the declared members gets a diagnostic string instead of a resource lookup.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Application.Utility;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ResourceCommon
    {
        /// <summary>
        /// Names the strings this class can produce; a value added here also needs a case in Text,
        /// or it falls through to the "Wrong Type:" result.
        /// </summary>
        public enum TextType
        {
            Dynamic,
            Standard,
            Natural,
            Movie,
            Game,
            HdrPlus,
            Unknown,
            Error,
            NetworkWarning,
            TroubleShoot,
            Cancel,
            Information,
            DrmWarning,
            Ok,
            TermAndPolish,
            AgreeTerms,
            NoLongerAvailableMix,
            ConfirmDelete,
            Yes,
            No,
            UpdateingTryAgain,
            COM_SID_UPDATE,
            COM_SID_TERMS_AND_CONDITIONS_UPDATED_OK_FESURES_SERVICE,
            TV_SID_EDEN_1_TERM_BEEN_UPDATED,
            TV_SID_EDEN_MIX_TERMS_UPDATED,
            ClearAll,
            Remove,
            PopupRemove,
            RemoveMessage,
            RemoveAllTitle,
            RemoveAllMessage,
            ChannelSeparatorDash,
            ChannelSeparatorDot,
        };

        /// <summary>
        /// Returns whatever ResourceHelper.Text returns for the chosen key, so the result can be
        /// null when the lookup finds nothing or fails.
        /// </summary>
        public static string Text(TextType type)
        {
            // Every declared member is handled by the switch below, so this initial value is
            // always overwritten.
            string text = "";

            switch (type)
            {
                case TextType.Dynamic: text = ResourceHelper.Text("COM_SID_DYNAMIC"); break;
                case TextType.Standard: text = ResourceHelper.Text("COM_SID_STANDARD_KR_PICTURE_MALEID"); break;
                case TextType.Natural: text = ResourceHelper.Text("COM_SID_NATURAL"); break;
                case TextType.Movie: text = ResourceHelper.Text("COM_SID_MOVIE"); break;
                case TextType.Game: text = ResourceHelper.Text("COM_SID_GAME"); break;
                case TextType.HdrPlus: text = ResourceHelper.Text("TV_SID_HDR_PLUS"); break;
                case TextType.Unknown: text = ResourceHelper.Text("SID_UNKNOWN"); break;
                case TextType.Error: text = ResourceHelper.Text("COM_SID_ERROR"); break;
                case TextType.NetworkWarning:
                    // Wall displays use a different resource key for the same warning; the result
                    // depends on the device, not only on the type.
                    if (FSSystemProperty.IsTheWall)
                        text = ResourceHelper.Text("WALL_SID_PRINCIPLE_NETWORK_NOT_CONNECTED_GUIDE_MSG");
                    else
                        text = ResourceHelper.Text("TV_SID_PRINCIPLE_NETWORK_NOT_CONNECTED_GUIDE_MSG");
                    break;
                case TextType.TroubleShoot: text = ResourceHelper.Text("TV_SID_TROUBLESHOOT"); break;
                case TextType.Cancel: text = ResourceHelper.Text("UID_CANCEL"); break;
                case TextType.Information: text = ResourceHelper.Text("TV_SID_EDEN_INFORMATION"); break;
                // The looked-up text is used as a format string whose {0} placeholder receives the
                // literal "Smart Hub".
                case TextType.DrmWarning: text = string.Format(ResourceHelper.Text("TV_SID_EDEN_MIX_UPDATING_WAIT_UNTIL"), "Smart Hub"); break;
                case TextType.Ok: text = ResourceHelper.Text("COM_SID_OK"); break;
                case TextType.TermAndPolish: text = ResourceHelper.Text("TV_SID_EDEN_TERMS_AND_POLISH_SETUP"); break;
                case TextType.AgreeTerms: text = ResourceHelper.Text("TV_SID_AGREE_TERMS_CONDITIONS_FEATURE_NOW"); break;
                case TextType.NoLongerAvailableMix: text = ResourceHelper.Text("TV_SID_MIX_TERMINATED_NO_LONGER_AVAIL"); break;
                case TextType.ConfirmDelete: text = ResourceHelper.Text("COM_TV_SID_DO_YOU_WANT_TO_DELETE_THE_SELECTED_ITEMS"); break;
                case TextType.Yes: text = ResourceHelper.Text("COM_TV_SID_YES"); break;
                case TextType.No: text = ResourceHelper.Text("COM_TV_SID_NO"); break;
                case TextType.UpdateingTryAgain: text = ResourceHelper.Text("COM_TV_SID_SMART_HUB_UPDATED_TRY_AGAIN_LATER_KR_SMARTHUB"); break;
                case TextType.COM_SID_UPDATE: text = ResourceHelper.Text("COM_SID_UPDATE"); break;
                case TextType.COM_SID_TERMS_AND_CONDITIONS_UPDATED_OK_FESURES_SERVICE: text = ResourceHelper.Text("COM_SID_TERMS_AND_CONDITIONS_UPDATED_OK_FESURES_SERVICE"); break;
                case TextType.TV_SID_EDEN_1_TERM_BEEN_UPDATED: text = ResourceHelper.Text("TV_SID_EDEN_1_TERM_BEEN_UPDATED"); break;
                case TextType.TV_SID_EDEN_MIX_TERMS_UPDATED: text = ResourceHelper.Text("TV_SID_EDEN_MIX_TERMS_UPDATED"); break;
                case TextType.ClearAll: text = ResourceHelper.Text("COM_IDWS_MOIP_CLEAR_ALL"); break;
                case TextType.Remove: text = ResourceHelper.Text("IDWS_MOIP_SKYPE_REMOVE_KR_LIST"); break;
                case TextType.PopupRemove: text = ResourceHelper.Text("UID_REMOVE"); break;
                case TextType.RemoveMessage: text = ResourceHelper.Text("TV_SID_MIX_REMOVE_FROM_THIS_LIST_KR_16"); break;
                case TextType.RemoveAllTitle: text = ResourceHelper.Text("COM_IDS_3D_DELETE_ALL_FILE_V2"); break;
                case TextType.RemoveAllMessage: text = ResourceHelper.Text("COM_TV_SID_DO_YOU_WANT_TO_REMOVE_ALL_ITEMS_FROM_THIS_LIST"); break;
                case TextType.ChannelSeparatorDash: text = ResourceHelper.Text("TV_SID_DASH_TTS"); break;
                case TextType.ChannelSeparatorDot: text = ResourceHelper.Text("TV_SID_DOT_TTS"); break;
                // Reached only for values cast from integers that match no member; for example
                // (TextType)99 yields "Wrong Type:99", since Enum.ToString prints the number for
                // undefined values.
                default:
                    text = "Wrong Type:" + type.ToString();
                    break;
            }

            return text;
        }
    }
}
