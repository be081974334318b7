namespace MyContents.Common
{
	/// <summary>
	/// The launch's device types as the photo view reads them (LaunchParamters.DeviceType).
	/// </summary>
	public enum DEVICETYPE
	{
		USB = Device.DEVICE_TYPE_USB,
		INTERNAL_USB = Device.DEVICE_TYPE_USB_PVR,
		DLNA = Device.DEVICE_TYPE_DLNA,
		SSM_MCAST = Device.DEVICE_TYPE_MOBILE_SMARTVIEW,
		SEF = Device.DEVICE_TYPE_PC_SMARTVIEW,
		PTP = Device.DEVICE_TYPE_PTP,
		DMP = 8,
	}

	/// <summary>
	/// The launch's device types as the recordings view reads them.
	/// </summary>
	public enum DeviceTypeEnum
	{
		eUSBDevice = Device.DEVICE_TYPE_USB,
		eNetworkDevice = Device.DEVICE_TYPE_DLNA,
	}

	/// <summary>
	/// The device list's kinds (DeviceModel.Type) the device provider asks for; network media
	/// servers come from a content provider.
	/// </summary>
	public static class StorageType
	{
		public const int USB = Device.DEVICE_TYPE_USB;
		public const int FROM_CP = Device.DEVICE_TYPE_DLNA;
		public const int PTP = Device.DEVICE_TYPE_PTP;
	}

	/// <summary>
	/// A folder's FolderType: what its preview shows.
	/// </summary>
	public enum eDirType
	{
		DIR_NOTFOUND = -1,
		DIR_IMAGE = 0,
		DIR_MUSIC = 1,
		DIR_NOCONTENT = 2,
	}
}
