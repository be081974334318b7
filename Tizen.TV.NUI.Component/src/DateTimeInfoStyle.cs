/*
 * Supplies the text attributes of the date-time info component from one lazily created instance,
 * reachable only through Instance since the constructor is private.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class DateTimeInfoStyle : Style
    {
        private static DateTimeInfoStyle instance = null;
        public static DateTimeInfoStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DateTimeInfoStyle();
                }

                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            DateTimeInfo.Attributes attribute = new DateTimeInfo.Attributes();

            // newSize is used only in this log line, but it is dereferenced here, so it must not
            // be null.
            TNLog.I("style = " + style + ", width = " + newSize.Width + ", height = " + newSize.Height);

            switch (style)
            {
                case "C_DateTimeInfo":
                    // The text is point size 30 in an opaque dark grey, with each colour channel
                    // at 38/255.
                    attribute.TextAttrs = new TextAttributes
                    {
                        FontFamily = "QuavilorOneUI_200",
                        PointSize = 30,
                        TextColor = new Color(38.0f / 255.0f, 38.0f / 255.0f, 38.0f / 255.0f, 1.0f),
                    };
                    break;
                // Any style name other than C_DateTimeInfo yields null, and the attributes created
                // above are discarded.
                default:
                    return null;
            }

            return attribute;
        }

        private DateTimeInfoStyle() { }
    }
}
