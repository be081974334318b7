/*
 * Keeps the parameters the app was launched with in one shared instance, filled in by setters and
 * read elsewhere, such as Global's device-type checks. RootPath picks the browse root from the
 * device type.
 */
namespace org.tizen.mycontents
{
    public class LaunchParamters
    {
        private static LaunchParamters instance = new LaunchParamters();

        /// <summary>
        /// Stays -1 until a caller sets DeviceType, so checks against device constants fail until
        /// launch data is stored.
        /// </summary>
        int deviceType = -1;

        private LaunchParamters()
        {
            //do nothing
        }

        public string LaunchType { get; set; }
        public int DeviceType
        {
            set
            {
                deviceType = value;
            }
            get
            {
                return deviceType;
            }
        }

        public string MountPath { get; set; }
        public string DeviceName { get; set; }
        public string DLNAId { get; set; }
        public string CalledApp { get; set; }
        public string EntryPoint { get; set; }
        public int PtpAddress { get; set; }
        public int PtpBus { get; set; }

        public string RequestAppId { get; set; }

        public string DeviceImage { get; set; }
        public string DeviceTypeValue { get; set; }
        public string DateTakenValue { get; set; }

        public string FolderPathList { get; set; }
        public string FilterByType{ get; set; }
        public string SortByType { get; set; }

        public string SpecialPath { get; set; }
        public string SpecialFolderID { get; set; }
        public string LastMediaID { get; set; }


        /// <summary>
        /// BD disc, USB and USB keyboard devices browse from MountPath. Every other type, including
        /// PTP and an unset -1, returns DLNAId.
        /// </summary>
        public string RootPath
        {
            get
            {
                if (deviceType == BaseAccessor.DevConstType.BD_DISC
                    || deviceType == BaseAccessor.DevConstType.USB
                    || deviceType == BaseAccessor.DevConstType.USBKEYBOARD)
                {
                    return MountPath;
                }
                else
                {
                    return DLNAId;
                }
            }
        }

        public static LaunchParamters GetInstance()
        {
            return instance;
        }
    }
}
