using System;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using System.Runtime.CompilerServices;
using Tizen.TV.System.Avoc;
using Tizen.TV.System.Hdmicec;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    /// <summary>
    /// @brief CurrentSourceState
    /// </summary>
    public enum CurrentSourceState
    {
        /// <summary>
        /// Unknown is -1 so that 0 and 1 read as false and true for selection.
        /// </summary>
        Unknown = -1,
        Unselected = 0,
        Selected = 1,
    }

    /// <summary>
    /// @brief SourceCondition
    /// </summary>
    ///
    [Flags]
    public enum SourceCondition
    {
        /// <summary>
        /// Flags can be combined; for example BrandLogo | UltraHD is 0x09.
        /// </summary>
        None = 0x00,
        BrandLogo = 0x01,           /// @brief 0000 0001
        Mbr = 0x02,                 /// @brief 0000 0010
        Edited = 0x04,              /// @brief 0000 0100
        UltraHD = 0x08,             /// @brief 0000 1000
        /// <summary>
        /// MbrChanged is its own bit, so it can be set next to Mbr without changing it.
        /// </summary>
        MbrChanged = 0x10,           /// @brief 0001 0000
        UnregisteredNoConfiguration = 0x20,  // a device not registered and not configured (as FirstScreen's twin)
        NotSupportedVersion = 0x40,          // a device whose version the TV does not support
        DeviceTypeNotDecided = 0x80,         // a device whose type is not decided yet
        NEED_SHOW_ORIGINAL_ICON = 0x100,      /// @brief 1 0000 0000: the live TV tile keeps the source's original icon
    }

    /// <summary>
    /// @brief MBR Activity Mode
    /// </summary>
    public enum SourceMbrActivityMode
    {
        /// <summary>
        /// None is -1 so the real modes start at 0; Max is 8, one past OTTHTS, and is a bound, not
        /// a mode.
        /// </summary>
        None = -1,   /// @brief Current None
        STB = 0,     /// @brief Current STB
        BD = 1,      /// @brief Current BD
        HTSOut = 2,  /// @brief Current DVR STB <-> HTS
        HTSIn = 3,   /// @brief Current DVR HTS <-> STB
        STBHTS = 4,  /// @brief Current STB <-> HTS
        BDHTS = 5,   /// @brief Current BD <-> HTS
        OTT = 6,     /// @brief Current OTT
        OTTHTS = 7,  /// @brief Current OTT <-> HTS
        Max = 8      /// @brief Current Max Value
    }

    /// <summary>
    /// @brief MBR Activity Time Index
    /// </summary>
    public enum SourceMbrActivityIndex
    {
        /// <summary>
        /// Current (-1) and Invalid (-2) are outside the 0 to 4 slots; Max is 5, the number of
        /// stored times.
        /// </summary>
        Invalid = -2,   /// @brief Index Invalid(for Error)
        Current = -1,   /// @brief Current time
        First = 0,      /// @brief 1st time
        Second = 1,     /// @brief 2nd time
        Third = 2,      /// @brief 3rd time
        Fourth = 3,     /// @brief 4th time
        Fifth = 4,      /// @brief 5th time
        Max = 5         /// @brief Max Value
    }

    /// <summary>
    /// @brief source category type
    /// </summary>
    /// <remarks>
    /// Numbers must NOT be changed.
    /// </remarks>
    public enum SourceCategory
    {
        /// <summary>
        /// Per the remark these numbers are fixed, so new categories must take new values.
        /// </summary>
        Invalid = -1,
        None = 0,
        CABLE_BOX = 1,
        GAME_CONSOLE = 2,
        PC = 3,
        DISC_PLAYER = 4,
        HOME_THEATER = 5,
        OTT = 6,
    }

    /// <summary>
    /// @brief source type
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// The values have gaps, such as 3 then 7 and 16 then 29; they must match the platform
        /// numbering and cannot be renumbered.
        /// </summary>
        Undefined = -1,
        TV = 0,
        AV1 = 1,
        AV2 = 2,
        AV3 = 3,
        COMP1 = 7,
        COMP2 = 8,
        COMP3 = 9,
        HDMI1 = 13,
        HDMI2 = 14,
        HDMI3 = 15,
        HDMI4 = 16,
        PLAYBACK = 29,
        USB = 53,
        PTP = 55,
        DLNA = 56,
        RVU = 57,
        WIDI = 59,
    }

    /// <summary>
    /// @brief source service type
    /// </summary>
    public enum SourceServiceType
    {
        /// <summary>
        /// Unknown is -1 and the known services count up from 0.
        /// </summary>
        Unknown = -1,           /// <The service type is unknown
        TvService = 0,          /// <TV Service
        VcService = 1,          /// <VC Service
        Rvu = 2,                /// <RVU Service
        Dlna = 3,               /// <DLNA Service
        Ptp = 4,                /// <PTP Service
        Usb = 5,                /// <USB Service
        Widi = 6,               /// <WIDI Service
        AppSource = 7,          /// <appsource app
        RemoteWorkspace = 8,    /// <Remote Workspace(WoT Music)
    }

    /// <summary>
    /// @brief source power state
    /// </summary>
    public enum SourcePowerState
    {
        /// <summary>
        /// Unlike the other enums here, Unknown is 0, so a default value reads as an unknown power
        /// state.
        /// </summary>
        Unknown = 0,     /// <The power state is unknown.
        On = 1,          /// <The device power state is ON.
        Off = 2,         /// <The device power state is OFF.
    }

    /// <summary>
    /// @brief source receiver connection state
    /// </summary>
    public enum ReceiverConnectionState
    {
        Unknown = -1,    /// <The receiver connection state is unknown.
        HTS1st = 0,      /// <The 1st connection state is HTS
        Receiver = 1,    /// <The 1st connection state is receiver(TV,STB,...)
        HTS2nd = 2,      /// <The 2nd connection state is HTS.
    }

    /// <summary>
    /// @brief Device type.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// Values 0 to 22 follow one numbering and 50 to 54 another; keep the gap when adding
        /// members.
        /// </summary>
        Undefined = 0,      /// @brief 0 - undefined Logical Address
        VCR = 1,            /// @brief 1
        DVD = 2,            /// @brief 2
        CableSTB = 3,       /// @brief 3
        SatiSTB = 4,        /// @brief 4
        PVRSTB = 5,         /// @brief 5
        AVRCV = 6,          /// @brief 6
        Game = 7,           /// @brief 7
        Cam = 8,            /// @brief 8
        PC = 9,             /// @brief 9
        DVI = 10,           /// @brief 10
        DVIPC = 11,         /// @brief 11
        DVIDevices = 12,    /// @brief 12
        TV = 13,            /// @brief 13
        IPTV = 14,          /// @brief 14
        BluRay = 15,        /// @brief 15
        HDDVD = 16,         /// @brief 16
        DigitalMediaAdapter = 17,  /// @brief 17
        MagicInfo = 18,     /// @brief 18
        DisplayPort = 19,   /// @brief 19
        OPS = 20,           /// @brief 20
        HDBT = 21,          /// @brief 21
        DiscPlayer = 22,    /// @brief 22
        STB = 50,           /// @brief 50
        BDDVR = 51,         /// @brief 51
        HTS = 52,           /// @brief 52
        OTT = 53,           /// @brief 53
        Other = 54,         /// @brief 54
    }

    /// <summary>
    /// @brief An interface for MbrState Changed.
    /// </summary>
    public interface IMbrStateChangedListener
    {
        /// <summary>
        /// This is defined a method for chaning mbr state.
        /// </summary>
        /// <param name="args">MbrStateChangedEventArgs</param>
        void OnMbrStateChanged(MbrStateChangedEventArgs args);
    }

    /// <summary>
    /// @brief An interface for ServiceList Changed.
    /// </summary>
    public interface IServiceListChangedListener
    {
        /// <summary>
        /// This is defined a method for chaning service list.
        /// </summary>
        /// <param name="args">ServiceListChangedEventArgs</param>
        void OnServiceListChanged(ServiceListChangedEventArgs args);
    }

    /// <summary>
    /// @brief An interface for TV keypad lock Changed.
    /// </summary>
    public interface ITVKeyStatusListener
    {
        /// <summary>
        /// This is defined a method for notifying TV keypad lock status.
        /// </summary>
        /// <param name="isEnabled">TV keypad lock status(true or false)</param>
        void OnTVKeyStatusChanged(bool isEnabled);
    }

    /// <summary>
    /// @brief An interface for TVS signal.
    /// </summary>
    public interface ITvsSignalListener
    {
        /// <summary>
        /// This is defined a method for TVS signal.
        /// </summary>
        /// <param name="signal">signal type</param>
        void OnTvsSignalReceived(Tizen.TV.Broadcast.TVService.Types.SignalType signal);
    }

    /// <summary>
    /// @brief An interface for Bixby handler.
    /// </summary>
    public interface IBixbyHandler
    {
        /// <summary>
        /// This is defined a method for action request of Bixby.
        /// </summary>
        /// <param name="param">Actions request by Bixby.</param>
        void OnBixbyAction(BixbyActionRequestEventArgs param);
    }

    /// <summary>
    /// @brief Bixby API Methods
    /// </summary>
    internal enum BixbyMethods
    {
        CompleteApplicationStateRequestHandler    = 0,
        CompleteExecutionRequestHandler    = 1,
        Dispose    = 2,
        /// <summary>
        /// NumOfBixbyMethods is a count, not a method, and must stay last.
        /// </summary>
        NumOfBixbyMethods = 3,
    }

    /// <summary>
    /// @brief MBR state event
    /// </summary>
    public enum MbrStateEvent
    {
        ADD,
        DELETE,
        MODIFY,
        OPTICAL_ADD,
        OPTICAL_DELETE,
        /// <summary>
        /// UNDEFINED is 99, away from the events numbered from 0, so new events can be added before
        /// it.
        /// </summary>
        UNDEFINED = 99,
    }
}
