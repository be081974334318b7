/*
 * Holds the player's launch settings in one shared instance that can only be reached through
 * GetInstance. Callers set the properties; DeviceType starts at -1 and DeviceName at "". RootPath
 * gives the location to browse, chosen by device type.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace org.tizen.musicplayer
{
	public class LaunchParamters
	{
		private int deviceType = -1;
		private string deviceName = "";

		private LaunchParamters()
        {

        }
        public string LaunchType { get; set; }
		public int DeviceType
		{
			get { return this.deviceType; }
			set { this.deviceType = value; }
        }
		public string DeviceName
        {
			get { return this.deviceName; }
			set { this.deviceName = value; }
        }
		public string MountPath { get; set; }
		public string DLNAId { get; set; }
		public string CalledApp { get; set; }
		public string EntryPoint { get; set; }
		public int PtpAddress { get; set; }
		public int PtpBus { get; set; }
		public string RequestAppId { get; set; }
		public string DeviceImage { get; set; }
		public string DeviceTypeValue { get; set; }

		public string RootPath
        {
			get
            {
				// Device types 1, 2 and 3 browse from MountPath. Any other type, including the
				// default -1, uses DLNAId instead.
				if (deviceType == 3 || deviceType == 1 || deviceType == 2)
				{	
					return MountPath;
				}
				else
				{
					return DLNAId;
				}
			}
        }


		static LaunchParamters instance = new LaunchParamters();

		public static LaunchParamters GetInstance()
		{
			return instance;
		}
 	}
}
