/*
 * Holds the identifiers, device type, name and device data of the source being edited; every field
 * starts null.
 */
namespace Tizen.Tv.App.CoBA.Widget.Source
{
    internal class EditSourceInfo
    {
        public string sourceId = null;
        public string sourceNumber = null;
        public string mbrIndex = null;
        public string deviceType = null;
        public string sourceName = null;
        public DeviceData sourceData = null;
    };
}
