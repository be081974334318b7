using Tizen.Applications;


namespace MyContents.Musicplayer
{
    /// <summary>
    /// Process-wide holder for values passed in at launch; one instance is created eagerly and
    /// shared through GetInstance.
    /// </summary>
    public class LaunchParamters
    {
        private static LaunchParamters instance = new LaunchParamters();
        /// <summary>
        /// -1 marks a device type that has not been set yet; the name likewise starts empty rather
        /// than null.
        /// </summary>
        private int deviceType = -1;
        private string deviceName = "";
        LaunchParamters()
        {
        }

        public static LaunchParamters GetInstance()
        {
            return instance;
        }

        public int DeviceType
        {
            get { return deviceType; }
            set { deviceType = value; }
        }

        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        public string MountPath { get; set; }

        public string DLNAId { get; set; }

        public string CalledApp { get; set; }


        public string DeviceTypeValue { get; set; }


    }
}
