/*
 * Builds `FlexPinPopup` attributes that do not depend on the style name, size or enlarge type.
 */
using System.Runtime.CompilerServices;

namespace Tizen.TV.NUI
{
    internal class FlexPinPopupStyle : Style
    {
        private static FlexPinPopupStyle instance = null;
        public static FlexPinPopupStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FlexPinPopupStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// Logs a debug line, then returns fresh attributes with a fixed text style key, empty body
        /// text attributes, and the enlarge and high-contrast flags copied through.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            TNLog.D("GetAttr   ++++++++++++++++++++++++");
            FlexPinPopup.Attributes attr = new FlexPinPopup.Attributes();
            attr.textStyle = "R_BLACKTEXT_BODY1";
            attr.BodyAttributes = new TextAttributes();
            attr.enlargeState = enlargeState;
            attr.highContrastState = highContrastState;
            return attr;
        }
    };
}
