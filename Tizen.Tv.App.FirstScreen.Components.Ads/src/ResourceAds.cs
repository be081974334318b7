using System;
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.Ads {
    /// <summary>
    /// This is a resource of VurbView which used in Ads Component.
    /// Multiple types are available, and they are all made of strings (JSON).
    /// Before using this, please refer to the guides of each types and check JSON string guide.
    /// Do not use it automatically.
    /// </summary>
    public static class ResourceAds {
        /// <summary>
        /// Composed resource string
        /// It is possible to use InputData
        /// App developer should not control directly. use autogenarated code.
        /// </summary>
        /// <param name="inputData">config param</param>
        /// <returns> vurbview-ad data JSON string </returns>
        public static string Data(InputData inputData) {
            UIData ui = new UIData();
            // select format by type
            switch (inputData.type) {
                case EType.Launcher:
                    ui.type = "AdsLauncher";
                    // For Launcher the tile title is always the localized label, and the input
                    // title is shown as displayText instead.
                    ui.title = Resources.COM_DID_LFD_ADVERTISEMENT;
                    ui.extension = new UIData.Extension();
                    ui.extension.displayText = inputData.title;
                    // A null title becomes "" so displayText is always serialized as a string,
                    // never as null.
                    if(String.IsNullOrEmpty(ui.extension.displayText)) {
						ui.extension.displayText = "";
					}
                    break;
                case EType.Preview:
                    ui.type = "AdsPreview";
                    // The Preview title is not defaulted, so a null input title is serialized as
                    // null.
                    ui.title = inputData.title;
                    ui.extension = new UIData.Extension();
                    ui.extension.videoUrl = inputData.playVideoUrl;
                    break;
                // An InputData of type Layer lands here. It yields JSON with null type, title and
                // extension, and only focused_icon set.
                default:
                    // ignore others
                    break;
            }
            ui.focused_icon = inputData.playImageUrl;
            // Preview and Launcher both fall back to imageUrl when playImageUrl is null or the
            // literal text "null". Other values, including an empty string, are kept as given.
            if(ui.focused_icon == null || ui.focused_icon == "null") {
                ui.focused_icon = inputData.imageUrl;
            }
            return JsonConvert.SerializeObject(ui);
        }

        /// <summary>
        /// App developer should not control directly. use autogenarated code.
        /// </summary>
        /// <param name="type"> EType.Layer in this function</param>
        /// <param name="title"> ad title </param>
        /// <returns> vurbview ad data JSON string </returns>
        public static string Data(EType type, string title) {
            // This overload serves only Layer. Any other type is logged and yields an empty
            // string, not JSON, so callers must check for "".
            if(type != EType.Layer){
                Logger.Error("Wrong Type!!! : " + type.ToString());
                return "";
            }
            UIData ui = new UIData();
            ui.title = title;
            ui.type = "Layer";
            // Both null and empty titles fall back to the localized label.
            if(ui.title == null || ui.title == ""){
                ui.title = Resources.COM_SID_AD;
            }
            return JsonConvert.SerializeObject(ui);
        }
        /// <summary>
        /// This is a private class for json data resource. do not control directly
        /// </summary>
        private sealed class UIData {
            public string title {get; set;}
            public string focused_icon {get; set;}
            public string type {get; set;}
            /// <summary>
            /// Fields left unset are serialized as JSON null, since the default serializer settings
            /// include null members.
            /// </summary>
            public Extension extension = null;

            public class Extension {
                public string videoUrl = null;
                public string displayText = null;
            }
        }

        /// <summary>
        /// This is the input class for json data resource.
        /// If you want to see the configuration, please check the type.
        /// </summary>
        public sealed class InputData {
            public EType type {get; set;}
            public string title {get; set;}
            public string imageUrl {get; set;}
            public string playImageUrl {get; set;}
            public string playVideoUrl {get; set;}
        }

        /// <summary>
        /// types
        /// </summary>
        public enum EType {
		    Launcher,
		    Layer,
		    Preview
	    }
    }
}
