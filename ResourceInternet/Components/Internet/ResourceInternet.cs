/*
 * Supplies localized strings and JSON payloads for the internet component's UI. Text maps a
 * TextType to a resource key and looks it up through ResourceHelper. Data picks a builder for each
 * UIType, and each builder fills an InternetElementData and serializes it with Json.NET. The layer
 * builders take their title from resources, while the preview builder copies the title and icon
 * from the caller's InputData. Unknown or unsupported types are logged and return an empty string
 * rather than throwing.
 */
using System;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public partial class ResourceInternet
    {
        #region PUBLIC ENUM
        
        /// <summary>
        /// Selects which localized label Text returns; ClearAllMenu and PopupClearAll resolve to
        /// the same resource key.
        /// </summary>
        public enum TextType
        {
            ClearAllMenu,
            RemoveMenu,
            PopupClearAll,
            Cancel,
            ClearAllMessage,
            PopupRemove,
            RemoveMessage

        }
        
        /// <summary>
        /// Selects the payload that Data builds; RECENT_LAYER and RECOMMEND_LAYER go through the
        /// one-argument overload, and PREVIEW goes only through the overload that takes InputData.
        /// </summary>
        public enum UIType
        {
            RECENT_LAYER,
            RECOMMEND_LAYER,
            PREVIEW
        }
        #endregion
        
        #region PUBLIC STATIC PROPERTY

        #endregion



        #region PUBLIC STATIC METHOD

        /// <summary>
        /// Returns the looked-up string, which can be null when ResourceHelper.Text fails. A value
        /// cast to TextType that is outside the enum reaches the default branch, is logged, and
        /// yields an empty string.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.ClearAllMenu:
                    return ResourceHelper.Text("COM_IDWS_MOIP_CLEAR_ALL"); //전체 삭제

                case TextType.RemoveMenu:
                    return ResourceHelper.Text("IDWS_MOIP_SKYPE_REMOVE_KR_LIST"); //리스트에서 삭제

                case TextType.PopupClearAll:
                    return ResourceHelper.Text("COM_IDWS_MOIP_CLEAR_ALL"); //전체 삭제                

                case TextType.Cancel:
                    return ResourceHelper.Text("UID_CANCEL"); //취소

                case TextType.ClearAllMessage:
                    return ResourceHelper.Text("TV_SID_DO_YOU_WANT_TO_DELETE_ALL_ITEMS"); //모든 항목을 지우시겠습니까?           

                case TextType.PopupRemove:
                    return ResourceHelper.Text("UID_REMOVE"); //삭제

                case TextType.RemoveMessage:
                    return ResourceHelper.Text("TV_SID_MIX_REMOVE_FROM_THIS_LIST_KR_16"); //이 리스트에서 삭제

                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    break;
            }
            return "";
        }

        /// <summary>
        /// PREVIEW is not handled here: it falls out of the switch, is logged, and returns an empty
        /// string.
        /// </summary>
        public static string Data(UIType type)
        {
            switch (type)
            {
                case UIType.RECENT_LAYER:
                    return RecentLayerData();
                case UIType.RECOMMEND_LAYER:
                    return RecommendLayerData();
            }
            FSLogger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }

        /// <summary>
        /// Only PREVIEW is handled, and inputData must be non-null because PreviewData dereferences
        /// it.
        /// </summary>
        public static string Data(UIType type, InputData inputData)
        {
            switch (type)
            {
                case UIType.PREVIEW:
                    return PreviewData(inputData);            
            }
            FSLogger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }
     

        private static string LauncherUIData()
        {
            return "";
        }

        /// <summary>
        /// Json.NET writes public properties and fields. The result therefore holds type "Layer",
        /// the localized title, null for the unset string properties, and an extension object with
        /// its defaults (false, false, 0 and an empty string).
        /// </summary>
        private static string RecentLayerData()
        {
            InternetElementData data = new InternetElementData();
            data.type = "Layer";
            data.title = ResourceHelper.Text("COM_SID_RECENT");

            return JsonConvert.SerializeObject(data);
        }

        private static string RecommendLayerData()
        {
            InternetElementData data = new InternetElementData();
            data.type = "Layer";
            data.title = ResourceHelper.Text("TV_SID_EDEN_RECOMMENDED_FOR_YOU");

            return JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// unfocused_icon and stored_id are never set here, so they stay null in the output.
        /// </summary>
        private static string PreviewData(InputData inputData)
        {
            InternetElementData data = new InternetElementData();
            data.type = "InternetPreview";
            data.title = inputData.title;
            data.focused_icon = inputData.focused_icon;

            return JsonConvert.SerializeObject(data);
        }

        // UI Elements
        public sealed class InternetElementData
        {
            public String title { get; set; }
            public String focused_icon { get; set; }
            public String unfocused_icon { get; set; }
            public String stored_id { get; set; }
            public String type { get; set; }
            /// <summary>
            /// Initialized so that every serialized element carries an extension object, even when
            /// no builder sets it.
            /// </summary>
            public InternetAppElementExtensionData extension = new InternetAppElementExtensionData();
        }

        public class InternetAppElementExtensionData
        {
            public bool is_lock = false;
            public bool dim = false;
            public int percent = 0;
            public string progress_image = "";
        }

        public sealed class InputData
        {
            public String title { get; set; }
            public String focused_icon { get; set; }
        }

#pragma warning restore CS0649
#pragma warning restore CS0169

        #endregion

        #region CONTROL
        /// <summary>
        /// Reading BASE_PATH makes the helper resolve and cache the package resource path up front.
        /// </summary>
        public static void Prepare()
        {
            FSLogger.Debug("ResourceInternet BasePath: " + ResourceHelper.BASE_PATH);
        }
        #endregion
    }
}
