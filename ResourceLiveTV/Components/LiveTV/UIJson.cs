/*
 * Defines the shared shape of a serialized preview item, a set of public fields plus a typed
 * extension object, and converts it to JSON with Newtonsoft defaults.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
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
            this.type = uiJsonType;
            // Creating the extension here means it serializes as an object with its default
            // values; the new() constraint is what allows this.
            extension = new ExtensionType();
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    public class UIJsonNoExtension : UIJson<object>
    {
        public UIJsonNoExtension(string uiJsonType = null) : base(null)
        {
            this.type = uiJsonType;
            // The base constructor has already created a plain object; replacing it with null
            // makes extension appear as null in the JSON.
            this.extension = null;
        }
    }
}
