namespace MyContents.Common
{
	/// <summary>
	/// The device list's kinds of device, the USB device classes it tells apart, and the action that
	/// ends the browser when the browsed device goes away.
	/// </summary>
	public static class Constant
	{
		public enum DeviceType
		{
			DEVICE_TYPE_USB = Device.DEVICE_TYPE_USB,
			DEVICE_TYPE_BD = Device.DEVICE_TYPE_BD_DISC,
			DEVICE_TYPE_DLNA = Device.DEVICE_TYPE_DLNA,
			DEVICE_TYPE_MOBILE = Device.DEVICE_TYPE_MOBILE_SMARTVIEW,
			DEVICE_TYPE_DLNA_DMP = Device.DEVICE_TYPE_PC_SMARTVIEW,
			DEVICE_TYPE_PTP = Device.DEVICE_TYPE_PTP,
		}

		/// <summary>
		/// USB interface classes: still image (PTP cameras) and mass storage.
		/// </summary>
		public enum UsbClassType
		{
			CLASS_PTP = 6,
			CLASS_MASS = 8,
		}

		public enum ActionType
		{
			FORCE_EXIT = StatusMachine_Action.DISCONNECT_CURRENT_BROWSER_DEVICE,
		}
	}
}
