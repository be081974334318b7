namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Serialized field names become the JSON keys, so renaming a field changes the contract the
    /// panel reads. Null fields are written as JSON null unless the serializer settings say
    /// otherwise.
    /// </summary>
    public class ResourceCommon
    {
        public string title = null;
        public string subtitle = null;
        public string focused_icon = null;
        public string unfocused_icon = null;
        public string focused_bg_icon = null;
        public string unfocused_bg_icon = null;
        public string type = null;

        // default value of item_separator is false. here is setting code explicitly.
        public bool item_separator = false;
        public bool default_focus = false;
    }
}
