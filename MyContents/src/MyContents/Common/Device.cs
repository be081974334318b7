/*
 * Integer device-type codes numbered 1 to 7; no member is 0, so a zero value matches no listed
 * device.
 */
namespace MyContents.Common
{
	/// <summary>
	/// Device type definition.
	/// </summary>
	public static class Device
	{
		public const int DEVICE_TYPE_USB = 1;
		public const int DEVICE_TYPE_USB_PVR = 2;
		public const int DEVICE_TYPE_BD_DISC = 3;
		public const int DEVICE_TYPE_DLNA = 4;
		public const int DEVICE_TYPE_MOBILE_SMARTVIEW = 5;
		public const int DEVICE_TYPE_PC_SMARTVIEW = 6;
		public const int DEVICE_TYPE_PTP = 7;
	}
}
