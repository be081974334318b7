/*
 * Wraps one DeviceData with a Selected flag, false on construction, which the list bridge copies
 * into each row's selected state.
 */
namespace Tizen.Tv.App.CoBA.Widget.Source
{
    internal class DeviceListItemData
    {
        private DeviceData data;

        public DeviceListItemData(DeviceData data)
        {
            this.data = data;
            this.Selected = false;
        }

        public DeviceData GetDeviceData()
        {
            return data;
        }

        public bool Selected
        {
            get;
            set;
        }
    }
}
