/*
 * Builds JSON strings for a hotel setup layer and its preview card. GenerateUIJsonLayer serializes
 * a bare "Layer" descriptor with no extension data. GenerateUIJsonPreview picks the title,
 * subtitle and button text by SetupType, then adds a shared background image and, unless button
 * icons are switched off, the option button icons, before serializing the result.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Components.Setting;
using Tizen.Tv.App.FirstScreen.Common;
using static Tizen.Tv.App.FirstScreen.HotelText.Resources;
using ExtSetup= Tizen.Tv.App.FirstScreen.Hotel.ResourceHotel.ResourceCommon.ResourceHotelSetup.ExtSetupTV;

namespace Tizen.Tv.App.FirstScreen.Hotel.ResourceHotel.ResourceCommon
{
    public class ResourceHotelSetup
    {
        #region public enum

        /// <summary>
        /// Setup layer type
        /// </summary>
        public enum SetupType
        {
            SetupTV,
            TnCAgree,
            ToHotelAdmin
        }
        #endregion // public enum

        #region public func.
        /// <summary>
        /// Extension payload carried by the preview descriptor; any field a setup type does not set
        /// stays null, so ToHotelAdmin ends with no button text or button icons.
        /// </summary>
        public class ExtSetupTV
        {
            public string btn_text = null;
            public string btn_unfocused_icon = null;
            public string btn_focused_icon = null;

            public ExtSetupTV()
            {
            }
        }

        /// <summary>
        /// Generate layer UI json
        /// </summary>
        /// <returns>Layer json string</returns>
        public static string GenerateUIJsonLayer()
        {
            UIJsonNoExtension setupUiJson = new UIJsonNoExtension("Layer");

            return setupUiJson.ToJson();
        }

        /// <summary>
        /// Generate Ui json object
        /// </summary>
        /// <param name="type">Setup type</param>
        /// <returns></returns>
        public static string GenerateUIJsonPreview(SetupType type)
        {
            UIJson<ExtSetup> setupUiJson = new UIJson<ExtSetup>("SetupPreview");
            // Stays true for every type except ToHotelAdmin, including a value outside the three
            // cases, which also leaves the title, subtitle and button text unset.
            bool isAccelerator = true;

            switch (type)
            {
                case SetupType.SetupTV:
                    setupUiJson.title = TV_SID_SET_UP_TV;
                    setupUiJson.subtitle = COM_SID_CHECK_ANTENNA_CABLE_BOX_CONNECTED;
                    setupUiJson.extension.btn_text = TV_SID_SET_UP_TV;
                    break;
                case SetupType.TnCAgree:
                    setupUiJson.title = TV_SID_EDEN_TERMS_AND_POLISH_SETUP;
                    setupUiJson.subtitle = TV_SID_AGREE_TERMS_CONDITIONS_FEATURE_NOW;
                    setupUiJson.extension.btn_text = SID_SETTINGS;
                    break;
                case SetupType.ToHotelAdmin:
                    setupUiJson.title = TV_SID_SET_UP_TV;
                    setupUiJson.subtitle = TV_SID_EDEN_HOME_SETUP_TV_ENJOY_BETTER_VIEWING_EX;
                    // Turning this off skips the button icons below, so this card gets no option
                    // button graphics.
                    isAccelerator = false;
                    break;
            }

            // The same image is used for the focused and unfocused states and applied to every
            // type after the switch.
            setupUiJson.focused_bg_icon = "Resource/livetv/accelerator/eden_bg_fistscreen_account.png";
            setupUiJson.unfocused_bg_icon = "Resource/livetv/accelerator/eden_bg_fistscreen_account.png";

            if (isAccelerator)
            {
                setupUiJson.extension.btn_focused_icon = "Resource/livetv/accelerator/eden_btn_option_f.png";
                setupUiJson.extension.btn_unfocused_icon = "Resource/livetv/accelerator/eden_btn_option_n.png";
            }

            return setupUiJson.ToJson();
        }
        #endregion // public func.
    }
}
