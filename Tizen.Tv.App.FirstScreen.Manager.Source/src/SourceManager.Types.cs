using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.SourceList;
using Tizen.TV.System.Mbr;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
  public interface ITVKeyStatusListener
  {
    void OnTVKeyStatusChanged(bool isEnabled);
  };

  public interface IMbrStateChangedListener
  {
    void OnMbrStateChanged(MbrStateChangedEventArgs args);
  };

  public interface IServiceListChangedListener
  {
    void OnServiceListChanged(ServiceListChangedEventArgs args);
  };

  public interface ITvsSignalListener
  {
    void OnTvsSignalReceived(SignalType signal);
  };

  public enum ESourceServiceType
  {
    Unknown = -1,
    TvService,
    VcService,
    Rvu,
    Dlna,
    Ptp,
    Usb,
    Widi,
    AppSource,
    SOURCE_TYPE_SECURE_SOURCE
  };

  public enum ESourceType
  {
    Undefined = -1,
    TV,
    AV1,
    AV2,
    AV3,
    /// <summary>
    /// Values jump after AV3, so they cannot be treated as a contiguous range or used as array
    /// indexes without a lookup.
    /// </summary>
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
    DP = 33,    // the display port, numbered as the TV service's sources are
    // The live TV tile's sources that the tree gives no number: the set-top box and DVB operator sources and
    // the media sources (STORAGE to VIDEOS in this order, which the context-aware cache counts on).
    DTVSTB = 60,
    DVB,
    STORAGE,
    IMAGES,
    AUDIO,
    VIDEOS,
    // The source tile's add-to-home report names the kinds of input by these, which the tree gives no number.
    AV,
    Component,
    PC,
    DVI,
    HDMI,
    Composite,
    DisplayPort,
    SVideo,
    Scart
  };

  public enum ESourcePowerState
  {
    /// <summary>
    /// Unknown is zero, so a default-initialized state reads as Unknown.
    /// </summary>
    Unknown = 0,
    On,
    Off
  };

  public enum ESourceMbrActivityMode
  {
    None = -1,
    STB,
    BD,
    HTSOut,
    HTSIn,
    STBHTS,
    BDHTS,
    OTT,
    OTTHTS,
    /// <summary>
    /// Max follows OTTHTS as a count of real modes and is not itself a mode.
    /// </summary>
    Max
  };

  public enum ESourceMbrActivityIndex
  {
    /// <summary>
    /// Invalid and Current are negative sentinels, so only First through Fifth index a slot.
    /// </summary>
    Invalid = -2,
    Current = -1,
    First = 0,
    Second,
    Third,
    Fourth,
    Fifth,
    /// <summary>
    /// Max equals the slot count of five, not a slot.
    /// </summary>
    Max = 5
  };
}
