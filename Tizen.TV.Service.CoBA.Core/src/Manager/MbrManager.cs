using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Mbr;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    /// <summary>
    /// This class supports management to connect the HDMI peripheral devices, such as Blu-ray, audio system, Set-Top-Box(STB).
    /// </summary>
    public sealed partial class MbrManager : Singleton<MbrManager>, IConfigStrListener
    {
        #region private classes
        /// <summary>
        /// Holds one key request made while the TV was on another input. Only one is kept, so a
        /// newer request replaces an older one that was never sent.
        /// </summary>
        private class DeferredSendKey
        {
            public SourceType SourceType { get; set; }
            public SendKeyType Type { get; set; } = SendKeyType.None;
            /// <summary>
            /// Param[0] is the payload. For StbFunction, Param[1] is the tag "functionName" or
            /// "MbrKeyIndex", which tells OnChange which overload to replay. For StbChannel it is
            /// the minor channel number.
            /// </summary>
            public object[] Param { get; set; } = new object[2];
        }
        #endregion
        #region constants
        private enum SendKeyType
        {
            StbFunction,
            StbChannel,
            None
        }
#endregion

        #region Private variables
        private MbrCache cache = null;
        /// <summary>
        /// Written by the send methods and read by OnChange with no lock, so the caller thread and
        /// the config thread both touch it.
        /// </summary>
        private DeferredSendKey deferredJob = null;
        private MBREventCallBack cbMbrStateChanged = null;

        /// <summary>
        /// Weak references let a listener that never unregisters still be collected. Dead entries
        /// are pruned only in UnregisterEventHandler.
        /// </summary>
        private List<WeakReference<IMbrStateChangedListener>> listMbrStateChangedNotify
            = new List<WeakReference<IMbrStateChangedListener>>();
        #endregion

        #region public methods
        /// <summary>
        /// Register to listen mbr state changed event.
        /// </summary>
        /// <param name="handler">
        /// [in] Delegate to notify the mbr state
        /// </param>
        public void RegisterEventHandler(IMbrStateChangedListener handler)
        {
            lock (listMbrStateChangedNotify)
            {
                // Adding the same handler twice stores two entries, and that handler is then
                // notified twice per event.
                listMbrStateChangedNotify.Add(new WeakReference<IMbrStateChangedListener>(handler));
                FSLogger.Debug(String.Format("RegisterEventHandler {0} Total : {1}", handler, listMbrStateChangedNotify.Count));
            }
        }

        /// <summary>
        /// Unregister the supplied callback.
        /// </summary>
        /// <param name="handler">
        /// [in] Delegate
        /// </param>
        public void UnregisterEventHandler(IMbrStateChangedListener handler)
        {
            lock (listMbrStateChangedNotify)
            {
                // Remove if id matches or can't retrieve existing one (already released by GC).
                listMbrStateChangedNotify.RemoveAll(item => item.Get<IMbrStateChangedListener>() == handler);
                // A second pass also drops entries whose targets were already collected, so each
                // unregister call doubles as a cleanup of the list.
                listMbrStateChangedNotify.RemoveAll(item => item.Get<IMbrStateChangedListener>() == null);

                FSLogger.Debug(String.Format("UnregisterEventHandler {0} Total : {1}", handler, listMbrStateChangedNotify.Count));
            }
        }

        /// <summary>
        /// Get availability of the mbr source as formed as like 'can it connect it if it's requested'.
        /// </summary>
        /// <param name="source">
        /// [in] Mbr TV source. Unique value to indentify a STB which has been connected.
        /// </param>
        /// <returns>
        /// The availability of the STB.
        /// </returns>
        public bool IsAvailable(SourceType source)
        {
            // Reads only the cache, which is rebuilt on MBR events. A device counts as available
            // only when the last Build gave it an entry.
            MbrCacheEntry entry = cache.Get(source);
            if (entry != null)
            {
                FSLogger.Debug($"[IsAvailable] {source} is available !!!!");
                return true;
            }
            FSLogger.Debug($"[IsAvailable] {source} is NOT available !!!!");
            return false;
        }

        /// <summary>
        /// Get the availability of the mbr HDMI source in CoBA format.
        /// </summary>
        /// <param name="hdmiPort">
        /// [in] HDMI port. Its value can be 1 ~ 4.
        /// </param>
        /// <returns>
        /// The availability of the STB.
        /// </returns>
        public bool IsAvailable(int hdmiPort)
        {
            // Port 1 maps to HDMI1, so port 3 maps to HDMI1 + 2. Nothing checks the range, so 0 or
            // 5 becomes a source outside HDMI1..HDMI4 and simply finds no entry.
            return IsAvailable((SourceType)((int)SourceType.HDMI1 + (hdmiPort - 1)));
        }

        /// <summary>
        /// Get the name of activity of the supplied source.
        /// </summary>
        /// <param name="source">
        /// [in] Mbr TV source. Unique value to indentify a STB which has been connected.
        /// </param>
        /// <returns>
        /// The name of Activity which this source supplies.
        /// Example:SourceType.STB1 : Set-Top-Box #1
        /// null if activity information doesn't exist for the supplied source.
        /// </returns> 
        public string GetActivityName(SourceType source)
        {
            return cache.GetActivityName(source);
        }

        /// <summary>
        /// Get the name of activity of the supplied HDMI port.
        /// </summary>
        /// <param name="hdmiPort">
        /// [in] 1 ~ 4.
        /// </param>
        /// <returns>
        /// The name of Activity which this source supplies.
        ///     Example:SourceType.STB1 : Set-Top-Box #1
        ///     null if activity information doesn't exist for the supplied source.
        /// </returns> 
        public string GetActivityName(int hdmiPort)
        {
            return GetActivityName((SourceType)((int)SourceType.HDMI1 + (hdmiPort - 1)));
        }

        /// <summary>
        /// Gets the activity index of the supplied TV source using mbr interface.
        /// </summary>
        /// <param name="source">
        /// [in] Specified TV source which MBR device is connected 
        /// </param>
        /// <returns>
        /// The activity index value of a mbr device.
        /// (USER:0, CATV:1, CADTV:2, CS1:3, CS2:4, BS:5, GND:6, TERR:7, DVD:8, MEDIA HUB:9, FAMILY STORY:10,
        /// PHOTO GALLERY:11, SMART CALENDAR:12, SOCIAL WEATHER:13, MEDIA CONTENT:14, ANALOG TV:15, DIGITAL TV:16,
        /// OS TUNER:17, SPORTS:18, TALK TV:19, MOVIE CHANNEL:20, MUSIC CHANNEL:21GAME:22, DIGITAL VIDEO:23,
        /// DIGITAL PHOTO:24, DIGITAL MUSIC:25, BD:26, DIGITAL INFO:27, STB DVR:28, ETC:29, MAX:30)
        /// </returns>
        public int GetActivityIndex(SourceType source)
        {
            return cache.GetActivityIndex(source);
        }

        /// <summary>
        /// Gets the activity index of the supplied TV HDMI port using mbr interface.
        /// </summary>
        /// <param name="hdmiPort">
        /// [in] Specified HDMI port which MBR device is connected 
        /// </param>
        /// <returns>
        /// The activity index value of a mbr device.
        /// (USER:0, CATV:1, CADTV:2, CS1:3, CS2:4, BS:5, GND:6, TERR:7, DVD:8, MEDIA HUB:9, FAMILY STORY:10,
        /// PHOTO GALLERY:11, SMART CALENDAR:12, SOCIAL WEATHER:13, MEDIA CONTENT:14, ANALOG TV:15, DIGITAL TV:16,
        /// OS TUNER:17, SPORTS:18, TALK TV:19, MOVIE CHANNEL:20, MUSIC CHANNEL:21GAME:22, DIGITAL VIDEO:23,
        /// DIGITAL PHOTO:24, DIGITAL MUSIC:25, BD:26, DIGITAL INFO:27, STB DVR:28, ETC:29, MAX:30)
        /// </returns>
        public int GetActivityIndex(int hdmiPort)
        {
            // Same 1-based port mapping as IsAvailable(int).
            return GetActivityIndex((SourceType)((int)SourceType.HDMI1 + (hdmiPort - 1)));
        }

        /// <summary>
        /// Gets a supported function list by source.   
        /// </summary>
        /// <remarks>
        /// 3 functions below can be checked as a supporting or not.
        /// 1. Home
        /// 2. EPG
        /// 3. Recording(PVR)
        /// </remarks>
        /// <param name="source">
        /// A mbr supplied source type. 
        /// </param>
        /// <returns>
        /// The supporting functions for the supplied source.
        /// </returns>
        public bool[] GetSTBSupportedKeyMap(SourceType source)
        {
            // Returns whatever the cache holds for this source. Any null or empty handling is
            // decided by the cache.
            return cache.GetSupportedKeyMap(source);
        }

        /// <summary>
        /// Gets a supported functions.
        /// </summary>
        /// <param name="source">
        /// A mbr supplied source type. 
        /// </param>
        /// <returns>
        /// The supporting functions for the supplied source as string.
        /// </returns>
        public string[] GetSTBSupportedFunctions(SourceType source)
        {
            // An unknown source gives an empty array, not null.
            List<string> functions = new List<string>();

            MbrCacheEntry entry = cache.Get(source);
            if (entry != null)
            {
                FSLogger.Debug(String.Format("[{0}] MbrKeyIndex.STBMenu => {1}",
                    source, entry.SupportedKeyMap[(int)MbrKeyIndex.STBMenu]));
                // The order of the checks fixes the output order: Home, then EPG, then Recording.
                // The names match what SendSTBFunctionKey(string) accepts, ignoring case.
                if (entry.SupportedKeyMap[(int)MbrKeyIndex.STBMenu])
                {
                    functions.Add("Home");
                }

                FSLogger.Debug(String.Format("[{0}] MbrKeyIndex.STBGuide => {1}",
                    source, entry.SupportedKeyMap[(int)MbrKeyIndex.STBGuide]));
                if (entry.SupportedKeyMap[(int)MbrKeyIndex.STBGuide])
                {
                    functions.Add("EPG");
                }

                FSLogger.Debug(String.Format("[{0}] MbrKeyIndex.STBDVR => {1}",
                    source, entry.SupportedKeyMap[(int)MbrKeyIndex.STBDVR]));
                if (entry.SupportedKeyMap[(int)MbrKeyIndex.STBDVR])
                {
                    functions.Add("Recording");
                }
            }

            return functions.ToArray();
        }

        /// <summary>
        /// Gets a supported functions.   
        /// </summary>
        /// <param name="hdmiPort">
        /// A mbr supplied source type. 
        /// </param>
        /// <returns>
        /// The supporting functions for the supplied HDMI source port as string.
        /// </returns>
        public string[] GetSTBSupportedFunctions(int hdmiPort)
        {
            // Same 1-based port mapping as IsAvailable(int).
            return GetSTBSupportedFunctions((SourceType)((int)SourceType.HDMI1 + (hdmiPort - 1)));
        }

        /// <summary>
        /// Gets a supported function list by hdmi port.   
        /// </summary>
        /// <remarks>
        /// 3 functions below can be checked as a supporting or not.
        /// 1. Home
        /// 2. EPG
        /// 3. Recording(PVR)
        /// </remarks>
        /// <param name="hdmiPort">
        /// CoBA format hdmi port. 
        /// </param>
        /// <returns>
        /// The boolean array to show the status of supporting function. 
        /// </returns>
        public bool[] GetSTBSupportedKeyMap(int hdmiPort)
        {
            return GetSTBSupportedKeyMap((SourceType)((int)SourceType.HDMI1 + (hdmiPort - 1)));
        }

        /// <summary>
        /// Gets a optical source name.
        /// </summary>
        /// <returns>
        /// The optical Service Name
        /// </returns>
        public string GetOpticalSourceName()
        {
            try
            {
                using (new CheckTime("Mbr.GetActivityInfoBySource"))
                {
                    ActivityInfoUnit tempActivityInfo = null;
                    // Queries the MBR service with the fixed source id 99 used for the optical
                    // activity.
                    int opticalSource = 99;
                    Mbr.GetActivityInfoBySource(opticalSource, out tempActivityInfo);

                    FSLogger.Debug("Brand Name: " + tempActivityInfo?.firstBrand);

                    // Null when the service filled no info or gave no brand.
                    return tempActivityInfo?.firstBrand;
                }
            }
            catch (Exception)
            {
                FSLogger.Debug("FAILED to get MBR GetActivityInfoBySource Info");
            }
            // Any exception from the MBR call is logged and turns into null.
            return null;
        }
        /// <summary>
        /// Gets recently configured Set Top Box.
        /// </summary>
        /// <returns>
        /// The last CoBA of configured Set Top Box Coba Type.
        /// 
        /// </returns>
        public SourceType GetLastConfiguredSTB()
        {
            ActivityInfoUnit info = null;

            try
            {
                using (new CheckTime("Mbr.GetActivityInfoForLastStb"))
                {
                    Mbr.GetActivityInfoForLastStb(out info);
                }
            }
            catch (Exception)
            {
                FSLogger.Debug("FAILED to get MBR Activity Info => source : Last STB");
                return SourceType.Undefined;
            }

            // A failed call returns Undefined. When the call succeeds, the raw video source number
            // is cast straight to SourceType.
            return (SourceType)info.videoSource;
        }

        public void GetLastCOnfiguredSTBInfo(out SourceType sourceType, out SourceMbrActivityIndex activityIndex)
        {
            ActivityInfoUnit info = null;

            try
            {
                using (new CheckTime("Mbr.GetActivityInfoForLastStb"))
                {
                    Mbr.GetActivityInfoForLastStb(out info);
                }

                // Both outputs are assigned inside the try, so each path leaves them in a
                // consistent pair. A failure gives Undefined with Invalid.
                sourceType = (SourceType)info.videoSource;
                activityIndex = (SourceMbrActivityIndex)info.activityIndex;
            }
            catch (Exception)
            {
                FSLogger.Debug("FAILED to get MBR Activity Info => source : Last STB");
                sourceType = SourceType.Undefined;
                activityIndex = SourceMbrActivityIndex.Invalid;
            }
        }

        /// <summary>
        /// Gets recently configured Set Top Box.
        /// </summary>
        /// <returns>
        /// The last connected STB's hdmi port. (0: No STB has been connected before.)
        /// </returns>
        public int GetLastConfiguredSTBPort()
        {
            SourceType source = GetLastConfiguredSTB();
            // Accepts only HDMI1..HDMI4. For example, HDMI1 + 2 gives port 3. Undefined or any
            // non-HDMI source gives 0.
            if((int)source >= (int)SourceType.HDMI1 && (int)source <= (int)SourceType.HDMI1 + 3)
            {
                return (int)source - (int)SourceType.HDMI1 + 1;
            }

            return 0;
        }

        /// <summary>
        /// Send STB function key
        /// </summary>
        /// <param name="source">
        /// STB's TV source type
        /// </param>
        /// <param name="functionName">
        /// STB 's functions Home/EPG/Recording included function
        /// </param>
        /// <returns>
        /// NONE
        /// </returns>
        public void SendSTBFunctionKey(SourceType source, string functionName)
        {
            // When the TV is not showing this source, the key is parked instead of sent. OnChange
            // replays it once the SourceID config reports the switch.
            if (!CheckCurrentSource(source))
            {
                FSLogger.Error("Source is changing. Set deferred job to wait for source changed.");
                deferredJob = new DeferredSendKey()
                {
                    Type = SendKeyType.StbFunction,
                    SourceType = source
                };
                deferredJob.Param[0] = functionName;
                // The tag string must match the literal compared in OnChange, or the replay casts
                // Param[0] to MbrKeyIndex and throws.
                deferredJob.Param[1] = "functionName";   // For find deferred param type in onChange event

                return;
            }

            // Clear deferred job
            deferredJob = null;

            ActivityInfoUnit info = GetMbrActivityInfo(source);

            if (info == null)
            {
                FSLogger.Error("[STB send function key] FAILED to get MbrActivityInfo.");
                return;
            }

            MbrKeyIndex keyIndex = MbrKeyIndex.STBMenu;
            // Matching is case-insensitive. Any other name is logged and nothing is sent. A null
            // name throws here.
            switch (functionName.ToUpperInvariant())
            {
                case "HOME":
                    keyIndex = MbrKeyIndex.STBMenu;
                    break;
                case "EPG":
                    keyIndex = MbrKeyIndex.STBGuide;
                    break;
                case "RECORDING":
                    keyIndex = MbrKeyIndex.STBDVR;
                    break;
                default:
                    FSLogger.Error("[STB send function key] FAILED to map from function name to key index.");
                    return;
            }
            using (new CheckTime("Mbr.SendKeyIndex"))
            {
                MbrDeviceType device;
                // In single-click mode the key goes to the first device of the activity. Otherwise
                // it goes to the second device.
                if (info.activityMode == MbrActivityMode.ActivityModeSTB)
                {
                    device = info.firstDeviceType;
                }
                else
                {
                    device = info.secondDeviceType;
                }
                // Exceptions from SendKeyIndex are not caught here and reach the caller, or
                // OnChange when the key is replayed.
                Mbr.SendKeyIndex(keyIndex, device, false);
            }

            FSLogger.Error($"[STB send function key] Success ({source}, {functionName})");
        }

        /// <summary>
        /// Send STB function key 
        /// </summary>
        /// <param name="source">
        /// STB's TV source type
        /// </param>
        /// <param name="keyIndex">
        /// STB 's functions Home/EPG/Recording included function
        /// </param>
        /// <returns>
        /// NONE
        /// </returns>
        public void SendSTBFunctionKey(SourceType source, MbrKeyIndex keyIndex)
        {
            if (!CheckCurrentSource(source))
            {
                FSLogger.Error("Source is changing. Set deferred job to wait for source changed.");
                deferredJob = new DeferredSendKey()
                {
                    Type = SendKeyType.StbFunction,
                    SourceType = source
                };
                deferredJob.Param[0] = keyIndex;
                // Tag read by OnChange to pick this overload on replay.
                deferredJob.Param[1] = "MbrKeyIndex";   // For find deferred param type in onChange event
                return;
            }

            // Clear deferred job
            deferredJob = null;

            ActivityInfoUnit info = GetMbrActivityInfo(source);

            if (info == null)
            {
                FSLogger.Error("[STB send function key] FAILED to get MbrActivityInfo.");
                return;
            }

            using (new CheckTime("Mbr.SendKeyIndex"))
            {
                MbrDeviceType device;
                if (info.activityMode == MbrActivityMode.ActivityModeSTB)
                {
                    device = info.firstDeviceType;
                }
                else
                {
                    device = info.secondDeviceType;
                }
                // Same device choice as the string overload. Only keyIndex is passed through,
                // unchecked.
                Mbr.SendKeyIndex(keyIndex, device, false);
            }

            FSLogger.Error($"[STB send function key] Success ({source}, {keyIndex})");
        }

        /// <summary>
        /// Send STB channel key
        /// </summary>
        /// <param name="source">
        /// STB's TV source type
        /// </param>
        /// <param name="channelMajor">
        /// Major channel number
        /// </param>
        /// <param name="channelMinor">
        /// Minor channel number
        /// </param>
        public void SendSTBChannelKey(SourceType source, int channelMajor, int channelMinor = 0)
        {
            if (!CheckCurrentSource(source))
            {
                FSLogger.Error("Source is changing. set deferred job.");
                deferredJob = new DeferredSendKey()
                {
                    Type = SendKeyType.StbChannel,
                    SourceType = source
                };
                deferredJob.Param[0] = channelMajor;
                // Param[1] holds the minor channel number here, not a type tag. OnChange tells the
                // kinds apart by Type.
                deferredJob.Param[1] = channelMinor;

                return;
            }

            // Clear deferred job
            deferredJob = null;

            using (new CheckTime("Mbr.GetActivityInfoBySourceForStb"))
            {
                // The channel goes out by source type, with no activity lookup or device
                // selection.
                Mbr.SendChannelNumberWithSourceType(channelMajor, channelMinor, (int)source);
            }

            FSLogger.Error($"[STB send channel key] Success ({source}, {channelMajor}-{channelMinor})");
        }

        /// <summary>
        /// A substring match of the enum name against the current source id. If one source name is
        /// contained in another, say HDMI1 in a longer id, both match. Failing to read the id
        /// counts as not current, so the key is deferred.
        /// </summary>
        public bool CheckCurrentSource(SourceType source)
        {
            string currentSource;
            if (SourceManager.GetInstance().GetCurrentSourceID(out currentSource))
            {
                FSLogger.Error("Check Source " + source.ToString() + ", GetCurrentSourceID " + currentSource);
                if (currentSource.Contains(source.ToString()))
                {
                    return true;
                }
                FSLogger.Info("Need to change source.");
                return false;
            }

            FSLogger.Error("Failed to GetCurrentSourceID");
            return false;
        }

        /// <summary>
        /// Gets the number of STBs which is registered by MBR Service.
        /// </summary>
        /// <returns>
        /// The number of STBs which is registered by MBR Service.
        /// </returns>
        public int MbrSTBCount()
        {
            int count = 0;
            // Counts only HDMI1..HDMI4 entries present in the cache.
            for (SourceType s = SourceType.HDMI1; (int)s <= (int)SourceType.HDMI1 + 3; s++)
            {
                if (IsAvailable(s))
                {
                    count++;
                }
            }

            return count;
        }
        #endregion

        #region public static methods

        /// <summary>
        /// Get MBR activity information by specific source
        /// </summary>
        /// <param name="source">
        /// [in] A mbr supplied TV source type. 
        /// </param>
        /// <returns>
        /// The activity information for the supplied source.  
        /// </returns>
        public static ActivityInfoUnit GetMbrActivityInfo(SourceType source)
        {
            ActivityInfoUnit info = null;
            try
            {
                using (new CheckTime("Mbr.GetActivityInfoBySourceForStb"))
                {
                    Mbr.GetActivityInfoBySourceForStb((int)source, out info);
                }
            }
            catch (Exception)
            {
                FSLogger.Debug($"FAILED to get MBR Activity Info => source :{source}");
            }

            // Null when the MBR call throws or fills nothing. Callers treat null as "cannot send".
            return info;
        }

        public static SourceMbrActivityIndex GetActivityIndexBySource(SourceType source)
        {
            try
            {
                ActivityInfoUnit info;
                // Exceptions, including a null info, are logged and give Invalid.
                Mbr.GetActivityInfoBySource((int)source, out info);

                return (SourceMbrActivityIndex)info.activityIndex;
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
            }

            return SourceMbrActivityIndex.Invalid;
        }

        /// <summary>
        /// Let MBR device know the source is changed.
        /// </summary>
        /// <param name="sourceType">
        /// [in] A mbr supplied TV source type. 
        /// </param>
        public static void Powersync(int sourceType)
        {
            try
            {
                using (new CheckTime("Mbr.Powersync"))
                {
                    Mbr.Powersync(sourceType);
                }
            }
            catch (Exception)
            {
                FSLogger.Error($"FAILED to Powersync => source :{sourceType}");
            }
        }
        #endregion
    }
}
