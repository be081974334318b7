/*
 * Holds one list entry's fields as strings. DeserializeObjectFromJson fills them by matching JSON
 * keys to these property names and storing each value's ToString, so any new property must also be
 * a string.
 */
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.NUI.Components;
using Tizen.TV;
using Tizen.TV.NUI.MVP;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Chooser.Common
{
    public class BaseModel
    {
        public string index { get; set; }
        public string text1 { get; set; }
        public string text2 { get; set; }
        public string text3 { get; set; }
        public string text4 { get; set; }
        public string progress { get; set; }
        public string icon { get; set; }
        public string screenshot { get; set; }
    }
}
