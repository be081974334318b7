namespace MyContents.Common
{
	/// <summary>
	/// The device kinds the foot view's guide tells apart: the launch's device types, the kinds
	/// the device list has no value for after them.
	/// </summary>
	public enum DeviceType
	{
		DeviceUsb = Device.DEVICE_TYPE_USB,
		DeviceUpnp = Device.DEVICE_TYPE_DLNA,
		DevicePtp = Device.DEVICE_TYPE_PTP,
		DeviceStreamAll = 8,
		DeviceMultipleUsb,
		DeviceStreamChannelList,
		DeviceArtik,
	}
}
