/*
 * Plain record holding one device's type, display name, icon path and index.
 */
namespace Tizen.Tv.App.CoBA.Widget.Source
{
    internal class DeviceData
    {
        public string enumType;
        public string name;
        public string iconPath;
        public int index;
    }
}
