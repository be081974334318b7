namespace MyContents.Browser
{
    using Tizen.Applications;

    /// <summary>
    /// A process-wide singleton holding the launch parameters. The fields are filled in elsewhere,
    /// and the class has no synchronization.
    /// </summary>
    public class LaunchParamters
    {
        public string LaunchType
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to -1 until it is assigned.
        /// </summary>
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
        /// Device types 1, 2 and 3 use the mount path as their root. Every other type, including
        /// the default -1, uses DLNAId, which may be null.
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

        private int deviceType = -1;
        /// <summary>
        /// Created eagerly, so GetInstance never returns null. The private constructor stops any
        /// other instance from being made.
        /// </summary>
        private static LaunchParamters instance = new LaunchParamters();


        private LaunchParamters()
        {
            
        }

        public static LaunchParamters GetInstance()
        {
            return instance;
        }
    }

}
