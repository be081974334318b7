/*
 * Holds a text string together with the FontStyleName to draw it in. Both are plain get/set
 * properties with no checks, so either may be left unset or null.
 */
namespace Tizen.TV.Service.SAF
{
    public class TextImageAttributes
    {
        private FontStyleName textStyle;
        public FontStyleName TextStyle
        {
            get
            {
                return textStyle;
            }
            set
            {
                textStyle = value;
            }
        }
        private string text;
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }
    }
}
