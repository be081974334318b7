/*
 * Builds JSON strings that describe UI items for a setup preview or a plain layer. Data is written
 * into public fields of UIJson objects, which Newtonsoft.Json serializes by field name, so the
 * field names are the JSON keys. Titles and button text come from localized resources for built-in
 * setup types or from a caller dictionary for OtherSetup.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ResourceSetup
    {
        /// <summary>
        /// Produces JSON with type "Layer", an explicit null extension and all other fields null.
        /// </summary>
        public static string GenerateUIJsonLayer()
        {
            UIJsonNoExtension data = new UIJsonNoExtension("Layer");
            return data.ToJson();
        }

        /// <summary>
        /// uiData is read only for OtherSetup; the built-in types ignore it.
        /// </summary>
        public static string GenerateUIJsonPreview(SetupType type, Dictionary<string, string> uiData = null)
        {
            UIJson<ExtSetupTV> data = new UIJson<ExtSetupTV>("SetupPreview");
            // Default background icons, replaced only when OtherSetup supplies "bg_icon".
            data.focused_bg_icon = "Resource/livetv/accelerator/eden_bg_fistscreen_account.png";
            data.unfocused_bg_icon = "Resource/livetv/accelerator/eden_bg_fistscreen_account.png";
            bool hasButtonInfo = true;

            switch (type)
            {
                case SetupType.SetupTV:
                    data.title = ResourceHelper.Text("TV_SID_SET_UP_TV");
                    data.subtitle = ResourceHelper.Text("TV_SID_EDEN_HOME_SETUP_TV_ENJOY_BETTER_VIEWING_EX");
                    data.extension.btn_text = ResourceHelper.Text("COM_STR_SETUP");
                    break;
                case SetupType.TnCAgree:
                    data.title = ResourceHelper.Text("TV_SID_EDEN_TERMS_AND_POLISH_SETUP");
                    data.subtitle = ResourceHelper.Text("TV_SID_AGREE_TERMS_CONDITIONS_FEATURE_NOW");
                    data.extension.btn_text = ResourceHelper.Text("COM_STR_SETUP");
                    break;
                case SetupType.OtherSetup:
                    if (uiData != null)
                    {
                        // The indexer throws KeyNotFoundException if "title" or "subtitle" is
                        // missing; "btn_text" and "bg_icon" are checked first, so they are
                        // optional.
                        data.title = uiData["title"]?.ToString();
                        data.subtitle = uiData["subtitle"]?.ToString();
                        if (uiData.ContainsKey("btn_text"))
                        {
                            data.extension.btn_text = uiData["btn_text"]?.ToString();
                        }
                        else
                        {
                            // Without "btn_text" the button icons are not set, so the whole button
                            // part of the extension serializes as null.
                            hasButtonInfo = false;
                        }

                        if (uiData.ContainsKey("bg_icon"))
                        {
                            data.focused_bg_icon = uiData["bg_icon"]?.ToString();
                            data.unfocused_bg_icon = uiData["bg_icon"]?.ToString();
                        }
                    }
                    else
                    {
                        // Only logs; the JSON is still produced, with null title and subtitle but
                        // with button icons set.
                        FSLogger.Error($"uiData should not be null");
                    }
                    break;
            }

            // True for both built-in types and for OtherSetup whenever uiData is null or contains
            // "btn_text".
            if (hasButtonInfo)
            {
                data.extension.btn_focused_icon = "Resource/livetv/accelerator/eden_btn_option_f.png";
                data.extension.btn_unfocused_icon = "Resource/livetv/accelerator/eden_btn_option_n.png";
            }

            return data.ToJson();
        }

        #region Inner Class
        public enum SetupType
        {
            SetupTV,
            TnCAgree,
            OtherSetup,
        };

        public class ExtSetupTV
        {
            public string btn_text = null;
            public string btn_unfocused_icon = null;
            public string btn_focused_icon = null;
        };

        /// <summary>
        /// The new() constraint lets the constructor create the extension object, so callers can
        /// write extension fields straight away.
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
            public ExtensionType extension = default(ExtensionType);

            public UIJson(string uiJsonType = null)
            {
                type = uiJsonType;
                extension = new ExtensionType();
            }

            public String ToJson()
            {
                // Newtonsoft.Json includes null fields by default, so unset fields appear as null
                // rather than being omitted.
                return JsonConvert.SerializeObject(this);
            }
        }

        public class UIJsonNoExtension : UIJson<object>
        {
            /// <summary>
            /// The base constructor runs first and sets extension to a new object; this constructor
            /// then sets it back to null, so the JSON carries "extension": null.
            /// </summary>
            public UIJsonNoExtension(string uiJsonType = null)
            {
                type = uiJsonType;
                extension = null;
            }
        }
        #endregion
    }
}
