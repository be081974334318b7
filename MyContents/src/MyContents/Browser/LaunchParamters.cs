/*
 * Holds one process-wide set of launch settings that other code reads and writes through
 * GetInstance: the browsed device's kind, where its content lives, the calling app, and the
 * folder, filter, sort and last-media choices. RootPath is the only derived value; it picks
 * between the mount path and the DLNA id by the stored device type.
 */
namespace MyContents.Browser
{
    using Tizen.Applications;

    public class LaunchParamters
    {
        // What the launch asks for (the launch types) and the browsed device's kind (the device types).
        public const int ENTER_MYCONTENTS = MyContents.Common.LaunchType.LAUNCH_TYPE_MYCONTENT;
        public const int ENTER_USB_MUSICPLAYER = MyContents.Common.LaunchType.LAUNCH_TYPE_MUSICPLAYER;
        public const int ENTER_DMR_MUSICPLAYER = MyContents.Common.LaunchType.LAUNCH_TYPE_DMR;
        public const int DEVICE_USB = MyContents.Common.Device.DEVICE_TYPE_USB;
        public const int DEVICE_DLNA = MyContents.Common.Device.DEVICE_TYPE_DLNA;
        public const int DEVICE_DLNA_MOBILE = MyContents.Common.Device.DEVICE_TYPE_MOBILE_SMARTVIEW;
        public const int DEVICE_DLNA_SMART_VIEW = MyContents.Common.Device.DEVICE_TYPE_PC_SMARTVIEW;
        public const int DEVICE_PTP = MyContents.Common.Device.DEVICE_TYPE_PTP;

        public string LaunchType
        {
            get;
            set;
        }

        public int DeviceType
        {
            get
            {
                return deviceType;
            }
            set
            {
                deviceType = value;
            }
        }
        public string DeviceName
        {
            get;
            set;
        }

        public string MountPath
        {
            get;
            set;
        }

        public string DLNAId
        {
            get;
            set;
        }
        public string CalledApp
        {
            get;
            set;
        }
        public string EntryPoint
        {
            get;
            set;
        }

        public int PtpAddress
        {
            get;
            set;
        }
        public int PtpBus
        {
            get;
            set;
        }
        public string RequestAppId
        {
            get;
            set;
        }

        public string DeviceImage
        {
            get;
            set;
        }
        public string DeviceTypeValue
        {
            get;
            set;
        }


        public string FolderPathList
        {
            get;
            set;
        }

        public string FilterByType
        {
            get;
            set;
        }
        public string SortByType
        {
            get;
            set;
        }

        public string SpecialPath
        {
            get;
            set;
        }

        public string SpecialFolderID
        {
            get;
            set;
        }

        public string LastMediaID
        {
            get;
            set;
        }

        /// <summary>
        /// Device types 1, 2 and 3 resolve to MountPath. Any other value, including the initial -1
        /// before DeviceType is set, resolves to DLNAId, so the type must be set before this is
        /// read.
        /// </summary>
        public string RootPath
        {
            get
            {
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

        /// <summary>
        /// Starts at -1, so an unset type falls through to the DLNAId branch of RootPath.
        /// </summary>
        private int deviceType = -1;
        /// <summary>
        /// Created eagerly at type initialization; every caller of GetInstance shares this one
        /// object and its mutable properties.
        /// </summary>
        private static LaunchParamters instance = new LaunchParamters();


        /// <summary>
        /// Private, so the static instance above is the only one that can exist.
        /// </summary>
        private LaunchParamters()
        {
            
        }

        public static LaunchParamters GetInstance()
        {
            return instance;
        }
    }

}
