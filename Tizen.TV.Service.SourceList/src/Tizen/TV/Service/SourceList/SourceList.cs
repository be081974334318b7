using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace Tizen.TV.Service.SourceList
{
    /// <summary>
    /// Represents the SourceChangeEventType.
    /// </summary>
    public enum SourceChangedEventType
    {
        /// <summary>
        /// invalid event type value.
        /// </summary>
        invalid = -1,
        /// <summary>
        /// event type change value.
        /// </summary>
        changed = 0
    };

    /// <summary>
    /// Represents the SourcePowerState.
    /// </summary>
    public enum SourcePowerState
    {
        /// <summary>
        /// UnknownState.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// PowerOnState.
        /// </summary>
        On,
        /// <summary>
        /// PowerOffState.
        /// </summary>
        Off,
    };

    /// <summary>
    /// Represents the Type of Source.
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// Invalid Type.
        /// </summary>
        Invalid = 50,

        /// <summary>
        /// OIPF Type.
        /// </summary>
        OIPF,

        /// <summary>
        /// ISP Type.
        /// </summary>
        ISP,

        /// <summary>
        /// USB Type.
        /// </summary>
        USB,

        /// <summary>
        /// PVR Type.
        /// </summary>
        PVR,

        /// <summary>
        /// PTP Type.
        /// </summary>
        PTP,

        /// <summary>
        /// DLNA Type.
        /// </summary>
        DLNA,

        /// <summary>
        /// RVU Type.
        /// </summary>
        RVU,

        /// <summary>
        /// RUI Type.
        /// </summary>
        RUI,

        /// <summary>
        /// WIDI Type.
        /// </summary>
        WIDI,

        /// <summary>
        /// MBRRES Type.
        /// </summary>
        MBRRES,

        /// <summary>
        /// MagicInfoS Type.
        /// </summary>
        MagicInfoS,

        /// <summary>
        /// WebBrowser Type.
        /// </summary>
        WebBrowser,

        /// <summary>
        /// URLLauncher Type.
        /// </summary>
        URLLauncher,

        /// <summary>
        /// BTMusicPlayer Type.
        /// </summary>
        BTMusicPlayer,

        /// <summary>
        /// RemoteWS Type.
        /// </summary>
        RemoteWS,
    };

    /// <summary>
    /// Represents the DeviceType on Source Properties.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// DeviceType Undefined.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// DeviceType VCR.
        /// </summary>
        VCR = 1,

        /// <summary>
        /// DeviceType DVD.
        /// </summary>
        DVD = 2,

        /// <summary>
        /// DeviceType CableSTB.
        /// </summary>
        CableSTB = 3,

        /// <summary>
        /// DeviceType SatiSTB.
        /// </summary>
        SatiSTB = 4,

        /// <summary>
        /// DeviceType PVRSTB.
        /// </summary>
        PVRSTB = 5,

        /// <summary>
        /// DeviceType AVRCV.
        /// </summary>
        AVRCV = 6,

        /// <summary>
        /// DeviceType Game.
        /// </summary>
        Game = 7,

        /// <summary>
        /// DeviceType Cam.
        /// </summary>
        Cam = 8,

        /// <summary>
        /// DeviceType PC.
        /// </summary>
        PC = 9,

        /// <summary>
        /// DeviceType DVI.
        /// </summary>
        DVI = 10,

        /// <summary>
        /// DeviceType DVIPC.
        /// </summary>
        DVIPC = 11,

        /// <summary>
        /// DeviceType DVIDevices.
        /// </summary>
        DVIDevices = 12,

        /// <summary>
        /// DeviceType TV.
        /// </summary>
        TV = 13,

        /// <summary>
        /// DeviceType IPTV.
        /// </summary>
        IPTV = 14,

        /// <summary>
        /// DeviceType BluRay.
        /// </summary>
        BluRay = 15,

        /// <summary>
        /// DeviceType HDDVD.
        /// </summary>
        HDDVD = 16,

        /// <summary>
        /// DeviceType DigitalMediaAdapter.
        /// </summary>
        DigitalMediaAdapter = 17,

        /// <summary>
        /// DeviceType MagicInfo.
        /// </summary>
        MagicInfo = 18,

        /// <summary>
        /// DeviceType DisplayPort.
        /// </summary>
        DisplayPort = 19,

        /// <summary>
        /// DeviceType OPS.
        /// </summary>
        OPS = 20,

        /// <summary>
        /// DeviceType HDBT.
        /// </summary>
        HDBT = 21,

        /// <summary>
        /// DeviceType Disc player.
        /// </summary>
        DiscPlayer = 22,

        /// <summary>
        /// DeviceType STB.
        /// </summary>
        STB = 50,

        /// <summary>
        /// DeviceType BDDVR.
        /// </summary>
        BDDVR = 51,

        /// <summary>
        /// DeviceType HTS(Home Theater System).
        /// </summary>
        HTS = 52,

        /// <summary>
        /// DeviceType OTT.
        /// </summary>
        OTT = 53,

        /// <summary>
        /// DeviceType Other.
        /// </summary>
        Other = 54,
    };

    /// <summary>
    /// Source Item Data encapsulating the Event value. Invoke delegate immediate on child thread.
    /// </summary>
    /// <param name="eventType">Represents whether or not sourcelist changed</param>
    /// <param name="userData">External/user provided data</param>
    public delegate void SourceListChanged(SourceChangedEventType eventType, IntPtr userData);

    /// <summary>
    /// Represents the SourceItem.
    /// </summary>
    public class SourceItem
    {
        /// <summary>
        /// Gets the type of the source.
        /// </summary>
        /// <value>The type of the source.</value>
        public int sourceType
        {
            get;
        }

        /// <summary>
        /// Gets or sets the name of the edit.
        /// </summary>
        /// <value>The name of the edit.</value>
        public string editName
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the name of the detected.
        /// </summary>
        /// <value>The name of the detected.</value>
        public string detectedName
        {
            get; set;
        }

        /// <summary>
        /// Gets the icon path.
        /// </summary>
        /// <value>The icon path.</value>
        public string iconPath
        {
            get;
        }

        /// <summary>
        /// Gets the unique key.
        /// </summary>
        /// <value>The unique key.</value>
        public string uniqueKey
        {
            get;
        }

        /// <summary>
        /// Gets the connection state.
        /// </summary>
        /// <value>The connection state.</value>
        public bool connectionState
        {
            get;
        }


        /// <summary>
        /// Gets the state of the power.
        /// </summary>
        /// <value>The state of the power.</value>
        public int powerState
        {
            get;
        }

        /// <summary>
        /// Gets the index of the mbr activity.
        /// </summary>
        /// <value>The index of the mbr activity.</value>
        public int mbrActivityIndex
        {
            get;
        }

        /// <summary>
        /// Gets the launcher focused icon path.
        /// </summary>
        /// <value>The launcher focused icon path.</value>
        public string launcherFocusedIconPath
        {
            get;
        }

        /// <summary>
        /// Gets the launcher unfocused icon path.
        /// </summary>
        /// <value>The launcher unfocused icon path.</value>
        public string launcherUnfocusedIconPath
        {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tizen.TV.Service.SourceList.SourceItem"/> class.
        /// </summary>
        /// <param name="sourceType">type of source, this can not be given null.</param>
        /// <param name="editName">edit name, this can not be given null.</param>
        /// <param name="detectedName">detected name, this can not be given null.</param>
        /// <param name="iconPath">icon path, this can not be given null.</param>
        /// <param name="uniqueKey">unique key, this can not be given null.</param>
        /// <param name="connectionState">connection state, this can not be given null.</param>
        /// <param name="powerState">power state, this can not be given null.</param>
        /// <param name="mbrActivityIndex">mbr activity index, this can not be given null.</param>
        public SourceItem(int sourceType, string editName, string detectedName, string iconPath, string uniqueKey, bool connectionState, int powerState, int mbrActivityIndex)
        {
            this.sourceType = sourceType;
            this.editName = editName;
            this.detectedName = detectedName;
            this.iconPath = iconPath;
            this.uniqueKey = uniqueKey;
            this.connectionState = connectionState;
            this.powerState = powerState;
            this.mbrActivityIndex = mbrActivityIndex;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tizen.TV.Service.SourceList.SourceItem"/> class.
        /// </summary>
        /// <param name="sourceType">type of source, this can not be given null.</param>
        /// <param name="editName">edit name, this can not be given null.</param>
        /// <param name="detectedName">detected name, this can not be given null.</param>
        /// <param name="iconPath">icon path, this can not be given null.</param>
        /// <param name="uniqueKey">unique key, this can not be given null.</param>
        /// <param name="connectionState">connection state, this can not be given null.</param>
        /// <param name="powerState">power state, this can not be given null.</param>
        /// <param name="mbrActivityIndex">mbr activity index, this can not be given null.</param>
        /// <param name="launcherFocusedIconPath">launcher focused icon path, this can not be given null.</param>
        /// <param name="launcherUnfocusedIconPath">launcher unfocused icon path, this can not be given null.</param>
        [JsonConstructor]
        internal SourceItem(int sourceType, string editName, string detectedName, string iconPath, string uniqueKey, bool connectionState, int powerState, int mbrActivityIndex, string launcherFocusedIconPath, string launcherUnfocusedIconPath)
        {
            this.sourceType = sourceType;
            this.editName = editName;
            this.detectedName = detectedName;
            this.iconPath = iconPath;
            this.uniqueKey = uniqueKey;
            this.connectionState = connectionState;
            this.powerState = powerState;
            this.mbrActivityIndex = mbrActivityIndex;
            this.launcherFocusedIconPath = launcherFocusedIconPath;
            this.launcherUnfocusedIconPath = launcherUnfocusedIconPath;
        }
    }

    /// <summary>
    /// Provides data for USB.
    /// </summary>
     public class USBData
    {
        /// <summary>
        /// Gets the calledApp.
        /// </summary>
        /// <value>calledApp.</value>
        public string calledApp
        {
            get;
        }

        /// <summary>
        /// Gets the devicetype.
        /// </summary>
        /// <value>devicetype.</value>
        public string deviceType
        {
            get;
        }

        /// <summary>
        /// Gets the devicename.
        /// </summary>
        /// <value>devicename.</value>
        public string deviceName
        {
            get;
        }

        /// <summary>
        /// Gets the vendor name.
        /// </summary>
        /// <value>vendor name.</value>
        public string vendorName
        {
            get;
        }

        /// <summary>
        /// Gets the devicepath.
        /// </summary>
        /// <value>devicepath.</value>
        public string devicePath
        {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tizen.TV.Service.SourceList.USBData"/> class.
        /// </summary>
        /// <param name="calledApp">called app, this can not be given null.</param>
        /// <param name="deviceType">device type, this can not be given null.</param>
        /// <param name="deviceName">device name, this can not be given null.</param>
        /// <param name="vendorName">vendor name, this can not be given null.</param>
        /// <param name="devicePath">device path, this can not be given null.</param>
        public USBData(string calledApp, string deviceType, string deviceName, string vendorName, string devicePath)
        {
            this.calledApp = calledApp;
            this.deviceType = deviceType;
            this.deviceName = deviceName;
            this.vendorName = vendorName;
            this.devicePath = devicePath;
        }
    }

    /// <summary>
    /// Provides to manage sourcelist.
    /// </summary>
    public class SourceList
    {
        private const string logTag = "dotnet-sourcelist";
        /// <summary>
        /// One checker is shared by every static method, so Cynara is initialized once per process,
        /// when the SourceList class is first touched.
        /// </summary>
        private static PrivilegeUtil privTest = new PrivilegeUtil();
        /// <summary>
        /// Created lazily on first registration; stays null until then, so removal must tolerate
        /// null.
        /// </summary>
        private static List<SourceListChanged> mCallBack = null;

        /// <summary>
        /// Notification For SourceListChanged.
        /// This can be called by anyone.
        /// </summary>
        /// <param name="callBack">A callBack function that gets called whenever there's a SourceList changed.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when CallBack is null.</exception>
        /// <exception cref="System.Exception">Thrown when an privilege checking fail or receive null value,
        /// or any other exception occurs</exception>
        public static void NotifySourceListChanged(SourceListChanged callBack)
        {
            try
            {
                privTest.PrivilegeChecker();
                if (callBack == null)
                {
                    Log.Info(logTag, "callBack is null!!");
                    throw new ArgumentNullException("Input value is Null");
                }
                // Not synchronized, so concurrent first registrations can race on creating or
                // adding to the list.
                if (mCallBack == null)
                {
                    mCallBack = new List<SourceListChanged>();
                }
                // Keeping the delegate referenced stops the garbage collector from collecting it
                // while native code still holds its function pointer. Adding the same delegate
                // twice keeps two entries, and each unregister removes only one.
                mCallBack.Add(callBack);
                // The function pointer serves as the user data and as the handle that
                // unregistering later looks up, so the same delegate instance must be passed to
                // IgnoreSourceListChanged.
                IntPtr cb = Marshal.GetFunctionPointerForDelegate(callBack);
                Log.Info(logTag, "register_sourcelist_changed_callback: " + cb);
                // Native code calls back on its own thread, so handlers must not assume they run
                // on the UI thread.
                Interop.SourceAPI.register_sourcelist_changed_callback(callBack, cb);
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }

        /// <summary>
        /// Removing Notification for SourceListChanged.
        /// This can be called by anyone.
        /// </summary>
        /// <param name="callBack">A callBack function that gets called whenever there's a SourceList changed.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when CallBack is null.</exception>
        /// <exception cref="System.Exception">Thrown when an privilege checking fail or receive null value,
        /// or any other exception occurs</exception>
        public static void IgnoreSourceListChanged(SourceListChanged callBack)
        {
            try
            {
                privTest.PrivilegeChecker();
                if (callBack == null)
                {
                    Log.Info(logTag, "callBack is null!!");
                    throw new ArgumentNullException("Input value is Null");
                }
                // The pointer is taken from the delegate again, and it matches only when the
                // caller passes the same delegate instance it registered.
                IntPtr cb = Marshal.GetFunctionPointerForDelegate(callBack);
                Log.Info(logTag, "unregister_sourcelist_changed_callback: " + cb);
                Interop.SourceAPI.unregister_sourcelist_changed_callback(cb);
                // The native unregister happens before the managed reference is dropped, so the
                // native side can no longer call back into a collected delegate.
                if (mCallBack != null)
                {
                    mCallBack.Remove(callBack);
                }
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }
        /// <summary>
        /// Gets the information of all the currently available source types.
        /// </summary>
        /// <param name="sourceList">The list of source items.</param>
        /// <exception cref="System.InvalidOperationException">Thrown when sourcelist is null.</exception>
        /// <exception cref="System.Exception">Thrown when an privilege checking fail or receive null value,
        /// or any other exception occurs</exception>
        public static void GetSourceList(out List<SourceItem> sourceList)
        {
            try
            {
                privTest.PrivilegeChecker();
                Log.Info(logTag, "GetSourceList Called!!");
                string strResult = Interop.SourceAPI.get_source_list();
                // A null, empty or whitespace-only result is a failure; the raw JSON is logged
                // only after it passes this check.
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    Log.Info(logTag, "GetSourceList Fail!!");
                    throw new InvalidOperationException("source information is empty");
                }
                else
                {
                    Log.Info(logTag, strResult);
                }
                List<SourceItem> tmpSourceList;
                // Newtonsoft returns null for a JSON literal null, which is handled next;
                // malformed JSON throws JsonException, which is not caught here.
                tmpSourceList = JsonConvert.DeserializeObject<List<SourceItem>>(strResult);
                if (tmpSourceList == null)
                {
                    Log.Info(logTag, "sourceList is NULL!!");
                    throw new InvalidOperationException("sourceList is NULL");
                }
                // Names come URL-escaped from the native side and are unescaped in place on the
                // deserialized list.
                sourceList = DecodeSourceList(tmpSourceList);
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }

        /// <summary>
        /// Gets the USB data.
        /// </summary>
        /// <param name="uniqueKey">Unique key.</param>
        /// <param name="outUSBData">The USB data.</param>
        /// <exception cref="System.ArgumentException">Thrown when unique key is empty.</exception>
        /// <exception cref="System.InvalidOperationException">U\SB data is empty</exception>
        /// <exception cref="System.ArgumentException">uniqueKey
        /// or any other exception occurs</exception>
        public static void GetUsbData(string uniqueKey, out USBData outUSBData)
        {
            try
            {
                privTest.PrivilegeChecker();
                Log.Info(logTag, "GetUsbData Called!!");
                // The key is validated only after the privilege check, so a caller without the
                // privilege gets the access error even when the key is empty.
                if (string.IsNullOrWhiteSpace(uniqueKey))
                {
                    Log.Info(logTag, "uniqueKey is empty!!");
                    throw new ArgumentException("uniqueKey is empty");
                }
                // Calling interop.
                string strResult = Interop.SourceAPI.get_usb_data(uniqueKey);
                if (string.IsNullOrWhiteSpace(strResult))
                {
                    Log.Info(logTag, "GetUsbData Fail!!");
                    throw new InvalidOperationException("usb data is empty");
                }
                else
                {
                    Log.Info(logTag, strResult);
                }
                // A JSON null would give a null outUSBData without an error; only empty or
                // whitespace text is rejected above.
                outUSBData = JsonConvert.DeserializeObject<USBData>(strResult);
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }

        /// <summary>
        /// Changes the source.
        /// </summary>
        /// <param name="sourceType">Source type.</param>
        /// <exception cref="System.ArgumentException">Thrown when source type it less than 0.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when changing source is failed.</exception>
        /// <exception cref="System.Exception">Thrown when an privilege checking fail or receive null value,
        /// or any other exception occurs</exception>
        public static void ChangeSource(int sourceType)
        {
            try
            {
                privTest.PrivilegeChecker();
                // Only negative values are rejected; values that match no SourceType member are
                // passed to native code as they are.
                if (sourceType < 0)
                {
                    throw new ArgumentException("invalid sourceType");
                }
                // Calling interop.
                bool stateFlag;
                stateFlag = Interop.SourceAPI.connect_source(sourceType);
                Log.Info(logTag, "ChangeSource Called!! retValue: " + stateFlag);
                if (!stateFlag)
                {
                    Log.Info(logTag, "Fail to Change Source!!");
                    // The message is empty, so the cause of the failure is visible only in the
                    // log.
                    throw new InvalidOperationException("");
                }
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }

        /// <summary>
        /// Changes the source with unique key.
        /// </summary>
        /// <param name="sourceType">Source type.</param>
        /// <param name="uniqueKey">Unique key.</param>
        /// <exception cref="System.ArgumentException">Thrown when uniqueKey is empty or Invalid input value is given.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when changing source with uniquekey is failed.</exception>
        /// <exception cref="System.Exception">Thrown when an privilege checking fail or receive null value, or any other exception occurs</exception>
        public static void ChangeSourceWithUniqueKey(int sourceType, string uniqueKey)
        {
            try
            {
                privTest.PrivilegeChecker();
                // The source type is checked before the key, so a call where both are invalid
                // reports the source type.
                if (sourceType < 0)
                {
                    throw new ArgumentException("invalid sourceType");
                }
                else if (string.IsNullOrWhiteSpace(uniqueKey))
                {
                    Log.Info(logTag, "uniqueKey is empty!!");
                    throw new ArgumentException("uniqueKey is empty");
                }
                // Calling interop.
                bool stateFlag = Interop.SourceAPI.connect_source_with_uniquekey(sourceType, uniqueKey);
                Log.Info(logTag, "ChangeSourceWithUniqueKey Called!! retValue: " + stateFlag);
                if (!stateFlag)
                {
                    Log.Info(logTag, "Fail to Change Source With UniqueKey!!");
                    throw new InvalidOperationException("");
                }
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }

        /// <summary>
        /// Set user defined source edit name.
        /// </summary>
        /// <param name="sourceType">source type</param>
        /// <param name="editName">user defined name to be stored</param>
        /// <param name="mbrActivityIndex">Activity ID for MBR activity source type</param>
        /// <exception cref="System.ArgumentException">Thrown when Invalid input value is given.
        /// or any other exception occurs</exception>
        /// <exception cref="InvalidOperationException">Thrown when set source edit name is failed.
        /// or any other exception occurs</exception>
        /// <exception cref="Exception">Thrown when an privilege checking fail or receive null value,
        /// or any other exception occurs</exception>
        public static void SetSourceEditName(int sourceType, string editName, int mbrActivityIndex = -2)
        {
            // The default mbrActivityIndex of -2 is passed to native code unchanged; nothing here
            // gives it a meaning.
            try
            {
                privTest.PrivilegeChecker();
                // The edit name is written to the log as it is, so it ends up in the platform log.
                Log.Info(logTag, "SetSourceEditName sourceType[" + sourceType + "] editName[" + editName + "] mbrActivityIndex[" + mbrActivityIndex + "]");
                if (sourceType < 0)
                {
                    Log.Info(logTag, "Invalid SourceType!!");
                    throw new ArgumentException("Invalid SourceType!!");
                }
                // editName is not checked for null or empty here; whatever is passed goes straight
                // to native code.
                bool stateFlag = Interop.SourceAPI.set_edit_name(sourceType, editName, mbrActivityIndex);
                Log.Info(logTag, "SetSourceEditName Called!! retValue: " + stateFlag);
                if (!stateFlag)
                {
                    Log.Info(logTag, "SetSourceEditName Fail!!");
                    throw new InvalidOperationException("SetSourceEditName Fail!!");
                }
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }

        /// <summary>
        /// Set user defined source device type.
        /// </summary>
        /// <param name="sourceType">source type</param>
        /// <param name="deviceType">user defined device type</param>
        /// <param name="mbrActivityIndex">Activity ID for MBR activity source type</param>
        /// <exception cref="ArgumentException">Thrown when Invalid input value is given.
        /// or any other exception occurs</exception>
        /// <exception cref="InvalidOperationException">Thrown when He is not the owner of the resource.
        /// or any other exception occurs</exception>
        /// <exception cref="Exception">Thrown when an privilege checking fail or receive null value,
        /// or any other exception occurs</exception>
        public static void SetSourceDeviceType(int sourceType, int deviceType, int mbrActivityIndex = -2)
        {
            // Same checks as SetSourceEditName; deviceType is not checked against the DeviceType
            // enum, so any int reaches native code.
            try
            {
                privTest.PrivilegeChecker();
                Log.Info(logTag, "SetSourceDeviceType sourceType[" + sourceType + "] deviceType[" + deviceType + "] mbrActivityIndex[" + mbrActivityIndex + "]");
                if (sourceType < 0)
                {
                    Log.Info(logTag, "Invalid SourceType!!");
                    throw new ArgumentException("invalid sourceType");
                }
                bool stateFlag = Interop.SourceAPI.set_device_type(sourceType, deviceType, mbrActivityIndex);
                Log.Info(logTag, "SetSourceDeviceType Called!! retValue: " + stateFlag);
                if (!stateFlag)
                {
                    Log.Info(logTag, "SetSourceDeviceType Fail!!");
                    throw new InvalidOperationException("SetSourceDeviceType Fail!!");
                }
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }

        /// <summary>
        /// Gets user defined source edit name.
        /// </summary>
        /// <param name="sourceType">source type</param>
        /// <param name="editName">user defined source edit name</param>
        /// <param name="mbrActivityIndex">Activity ID for MBR activity source type</param>
        /// <exception cref="System.ArgumentException">Thrown when Invalid input value is given.
        /// or any other exception occurs</exception>
        /// <exception cref="System.Exception">Thrown when an privilege checking fail or receive null value,
        /// or any other exception occurs</exception>
        public static void GetSourceEditName(int sourceType, out string editName, int mbrActivityIndex = -2)
        {
            try
            {
                privTest.PrivilegeChecker();
                Log.Info(logTag, "GetSourceEditName sourceType[" + sourceType + "] mbrActivityIndex[" + mbrActivityIndex + "]");
                if (sourceType < 0)
                {
                    Log.Info(logTag, "Invalid SourceType!!");
                    throw new ArgumentException("invalid sourceType");
                }
                // The string is returned as native code gives it, with no unescaping, unlike the
                // names in GetSourceList, so it may still be URL-escaped.
                editName = Interop.SourceAPI.get_edit_name(sourceType, mbrActivityIndex);
                Log.Info(logTag, "GetSourceEditName success [" + editName + "]");
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }

        /// <summary>
        /// Gets user defined source device type.
        /// </summary>
        /// <param name="sourceType">source type</param>
        /// <param name="deviceType">device type</param>
        /// <param name="mbrActivityIndex"> Activity ID for MBR activity source type</param>
        /// <exception cref="System.ArgumentException">Thrown when Invalid input value is given.
        /// or any other exception occurs</exception>
        /// <exception cref="System.Exception">Thrown when an privilege checking fail or receive null value,
        /// or any other exception occurs</exception>
        public static void GetSourceDeviceType(int sourceType, out int deviceType, int mbrActivityIndex = -2)
        {
            try
            {
                privTest.PrivilegeChecker();
                Log.Info(logTag, "GetSourceDeviceType sourceType[" + sourceType + "] mbrActivityIndex[" + mbrActivityIndex + "]");
                if (sourceType < 0)
                {
                    Log.Info(logTag, "Invalid SourceType!!");
                    throw new ArgumentException("invalid sourceType");
                }
                // The raw int is returned without mapping to DeviceType, so values outside the
                // enum can appear.
                deviceType = Interop.SourceAPI.get_device_type(sourceType, mbrActivityIndex);
                Log.Info(logTag, "GetSourceDeviceType success [" + deviceType + "]");
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }

        /// <summary>
        /// The list is changed in place and the same instance is returned. The privilege is checked
        /// again even though the only caller has already checked it.
        /// </summary>
        private static List<SourceItem> DecodeSourceList(List<SourceItem> sourceList)
        {
            try
            {
                privTest.PrivilegeChecker();
                for (int i = 0; i < sourceList.Count; i++)
                {
                    // Uri.UnescapeDataString throws ArgumentNullException on null, so a source
                    // with a null editName or detectedName makes GetSourceList fail.
                    sourceList[i].editName = System.Uri.UnescapeDataString(sourceList[i].editName);
                    sourceList[i].detectedName = System.Uri.UnescapeDataString(sourceList[i].detectedName);
                }
                return sourceList;
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Deneied", e);
            }
        }
    }
}
