/*
 * A data object serialized with Newtonsoft.Json: its public fields become JSON properties named
 * exactly as written, underscores included, and extension holds type-specific data.
 * UIJsonNoExtension sets extension to null.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Uix.Bixby;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class UIJson<ExtensionType>
        where ExtensionType : new()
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
            // The new() constraint lets the constructor create an extension, so it is non-null
            // unless a subclass replaces it.
            extension = new ExtensionType();
        }

        public string ToJson()
        {
            // Default serializer settings include null fields, so unset fields appear as null in
            // the output.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }

    public class UIJsonNoExtension : UIJson<object>
    {
        /// <summary>
        /// base() first runs the base constructor with a null type and a new object extension; both
        /// are then overwritten here.
        /// </summary>
        public UIJsonNoExtension(string uiJsonType = null) : base()
        {
            type = uiJsonType;
            extension = null;
        }
    }
}
