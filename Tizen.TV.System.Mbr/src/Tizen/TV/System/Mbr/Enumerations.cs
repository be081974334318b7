namespace Tizen.TV.System.Mbr
{
    /// <summary>
    /// The numeric values must match the native library because they cross the P/Invoke boundary
    /// unchanged. Negative values are sentinels, and MaxActivityNumber (5) sizes
    /// ActivityInfo.activityInfoUnit.
    /// </summary>
    public enum MbrActivityIndex
    {
        /// <summary>
        /// Indicate error
        /// </summary>
        InvalidActivityIndex = -2,
        /// <summary>
        /// Indicate current activity index
        /// </summary>
        CurrentActivityIndex = -1,
        /// <summary>
        /// Indicate activity index value 0
        /// </summary>
        FirstActivityIndex = 0,
        /// <summary>
        /// Indicate activity index value 1
        /// </summary>
        SecondActivityIndex = 1,
        /// <summary>
        /// Indicate activity index value 2
        /// </summary>
        ThirdActivityIndex = 2,
        /// <summary>
        /// Indicate activity index value 3
        /// </summary>
        FourthActivityIndex = 3,
        /// <summary>
        /// Indicate activity index value 4
        /// </summary>
        FifthActivityIndex = 4,
        /// <summary>
        /// Indicate Maximum Activity Number
        /// </summary>
        MaxActivityNumber = 5
    }

    /// <summary>
    /// Values from 0 upward are implicit and positional, so inserting a member renumbers every
    /// later one and breaks the mapping to the service's ActivityMode integers.
    /// </summary>
    public enum MbrActivityMode
    {
        /// <summary>
        /// Indicate No Mode
        /// </summary>
        ActivityModeNone = -1,
        /// <summary>
        /// Indicate ActivityMode is STB
        /// </summary>
        ActivityModeSTB,
        /// <summary>
        /// Indicate ActivityMode is BD
        /// </summary>
        ActivityModeBD,
        /// <summary>
        /// Indicate ActivityMode is HTS_Out
        /// </summary>
        ActivityModeHTSOut,
        /// <summary>
        /// Indicate ActivityMode is HTS_In
        /// </summary>
        ActivityModeHTSIn,
        /// <summary>
        /// Indicate ActivityMode is STB_HTS
        /// </summary>
        ActivityModeSTBHTS,
        /// <summary>
        /// Indicate ActivityMode is BD_HTS
        /// </summary>
        ActivityModeBDHTS,
        /// <summary>
        /// Indicate ActivityMode is OTT
        /// </summary>
        ActivityModeOTT,
        /// <summary>
        /// Indicate ActivityMode is OTT_HTS
        /// </summary>
        ActivityModeOTTHTS,
        /// <summary>
        /// Indicate Maximum ActivityMode
        /// </summary>
        ActivityModeMax
    }

    /// <summary>
    /// These are capacity constants rather than a set of choices. Only MaxSupportedKeyMapLen (80)
    /// is used in this code, to size the key-map arrays.
    /// </summary>
    public enum MbrActivityValue
    {
        /// <summary>
        /// Indicate Activity Name Size
        /// </summary>
        MaxNameLen = 501,
        /// <summary>
        /// Indicate ProviderSpecial keycode size
        /// </summary>
        MaxProviderSpecialKeySize = 20,
        /// <summary>
        /// Indicate SupportedKeymap Size
        /// </summary>
        MaxSupportedKeyMapLen = 80,
        /// <summary>
        /// Indicate Codeset Name Size
        /// </summary>
        MaxCodesetNameLen = 11,
        /// <summary>
        /// Indicate AKSV Datea Size
        /// </summary>
        MaxAKSVDataSize = 11
    }

    /// <summary>
    /// DeviceSTBSatellite is 0 and the members after it count up, so their order must match the
    /// native device-type numbering.
    /// </summary>
    public enum MbrDeviceType
    {
        /// <summary>
        /// Indicate DevicedType is None
        /// </summary>
        DeviceNone = -2,
        /// <summary>
        /// Indicate DevicedType is TV
        /// </summary>
        DeviceTV = -1,
        /// <summary>
        /// Indicate DevicedType is STB_Satellite
        /// </summary>
        DeviceSTBSatellite = 0,
        /// <summary>
        /// Indicate DevicedType is HTS
        /// </summary>
        DeviceHTS,
        /// <summary>
        /// Indicate DevicedType is BD
        /// </summary>
        DeviceBD,
        /// <summary>
        /// Indicate DevicedType is STB_Cable
        /// </summary>
        DeviceSTBCable,
        /// <summary>
        /// Indicate DevicedType is OTT
        /// </summary>
        DeviceOTT
    }

    public enum MbrEventMessage
    {
        /// <summary>
        /// The messages start above 4096: MessageActivityModified is 4097, and MessageServiceReady
        /// is 4105.
        /// </summary>
        EventMessageMin = 4096,
        /// <summary>
        /// Indicate Message that MBR ends
        /// </summary>
        MessageActivityModified,
        /// <summary>
        /// Indicate Message that ChannelInfo ends
        /// </summary>
        MessageSendChannelInfo,
        /// <summary>
        /// Indicate Message that Activity End
        /// </summary>
        MessageActivityCreateStatus,
        /// <summary>
        /// Indicate Message that OnTV End
        /// </summary>
        MessageOnTVActivityDeleted,
        /// <summary>
        /// Indicate Message that Send Change info
        /// </summary>
        MessageInfoChangeDone,
        /// <summary>
        /// Indicate Message that System Service Prepare is done
        /// </summary>
        MessageServicePrepared,
        /// <summary>
        /// Indicate message that System Service is terminated
        /// </summary>
        MessageServiceTerminated,
        /// <summary>
        /// Indicate message that a system service mode is changed
        /// </summary>
        MessageServiceModeChanged,
        /// <summary>
        /// Indicate message that MBR Service is ready
        /// </summary>
        MessageServiceReady
    }

    /// <summary>
    /// Key names expected in event JSON delivered to MBREventCallBack. Changing a string breaks
    /// lookups against the service's payload.
    /// </summary>
    public static class JsonfileFormatTag
    {
        public const string EventType = "EventType";
        public const string ModifyType = "ModifyType";
        public const string ActivityIndex = "ActivityIndex";
        public const string SourceType = "SourceType";
        public const string OldSourceType = "OldSourceType";
        public const string MajorChannelNum = "MajorChannel";
        public const string MinorChannelNum = "MinorChannel";
        public const string OnTVValue = "OnTVValue";
    };

    /// <summary>
    /// ModifyTypeAdd is 0, and the rest count up in declaration order, matching the service's
    /// ModifyType values.
    /// </summary>
    public enum ActivityModifyType
    {
        ModifyTypeNone = -1,
        ModifyTypeAdd,
        ModifyTypeDelete,
        ModifyTypeSourceChange,
        ModifyTypeInitializeAll,
        ModifyTypeOpticalAdd,
        ModifyTypeOpticalDelete
    }
}
