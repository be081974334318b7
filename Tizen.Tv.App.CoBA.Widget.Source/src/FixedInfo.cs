/*
 * Holds the popup strings popupTitle, deviceIcon, editName, ok, bgImage and mixItems, each
 * starting null.
 */
namespace Tizen.Tv.App.CoBA.Widget.Source
{
    internal class FixedInfo
    {
        public string popupTitle = null;
        public string deviceIcon = null;
        public string editName = null;
        public string ok = null;
        public string bgImage = null;
        public string mixItems = null;
    };
}
