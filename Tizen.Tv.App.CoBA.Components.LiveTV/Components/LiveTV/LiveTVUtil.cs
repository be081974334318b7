/*
 * Static helpers for the live TV component. They turn a ParamSource plus HDMI port and index into
 * source ID strings and SourceType values, switch the TV to a source or channel, and launch
 * related apps. ChangeSourceAndServiceID builds a key/value payload and launches
 * org.tizen.tv-viewer with it. ChangeSource uses that path for RF, TVPlus and the JTV sources, and
 * SourceManager for the rest. WaitForSourceChanged then polls IsCurrentSource until the switch is
 * seen. The antenna count lives in the shared static lastAntennaCnt: it is loaded from a cache
 * file, recomputed on a worker thread and, when it changes, saved and reported to the registered
 * callback through an FSEventManager event.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Core.Manager;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.BPI;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.TV.System.Manager;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.System.Mbr;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    static public class LiveTVUtil
    {
        /// <summary>
        /// Receives the recomputed antenna count, which AntennaCountThreadFunc keeps in the range 0
        /// to 2.
        /// </summary>
        public delegate void DelegateAntenaCountChanged(int antennaCount);

        /// <summary>
        /// Holds only the callback from the latest GetAntennaCountForKOR call; an earlier
        /// registration is replaced, not added to.
        /// </summary>
        static private DelegateAntenaCountChanged AntennaCountChangedCallback = null;
        /// <summary>
        /// Shared between the caller's thread, the worker thread and the event handlers: the cache
        /// load sets it, the worker overwrites it, and the save writes it out.
        /// </summary>
        static private int lastAntennaCnt = 0;
        /// <summary>
        /// File name appended to DB.PATH_DATA to form the cache path used by both
        /// LoadAntennaCountCache and SaveAntennaCountCache.
        /// </summary>
        static readonly private string ANTENNA_COUNT_CACHE = ".antennaCount";

        #region source / serviceid
        /// <summary>
        /// AV and COMP use the SourceType enum name (AV1, COMP1), HDMI appends the port to the
        /// ParamSource name, and any other source returns its bare ParamSource name. An mbrIndex of
        /// -1 means no suffix; otherwise "/index" is added, e.g. HDMI, port 2, index 1 gives
        /// "HDMI2/1".
        /// </summary>
        static public string GetLiveTVSourceID(ParamSource source, int hdmiPort, int mbrIndex)
        {
            switch (source)
            {
                case ParamSource.AV:
                    return (mbrIndex == -1) ? SourceType.AV1.ToString() : SourceType.AV1.ToString() + "/" + mbrIndex;
                case ParamSource.COMP:
                    return (mbrIndex == -1) ? SourceType.COMP1.ToString() : SourceType.COMP1.ToString() + "/" + mbrIndex;
                case ParamSource.HDMI:
                    return (mbrIndex == -1) ? (source.ToString() + hdmiPort.ToString()) : source.ToString() + hdmiPort.ToString() + "/" + mbrIndex;
                default:
                    return source.ToString();
            }
        }

        /// <summary>
        /// RF maps to the fixed id "livetv_antenna" and HDMI to "livetv_mbr_" plus the port, e.g.
        /// port 3 gives "livetv_mbr_3"; every other source gives null.
        /// </summary>
        static public string GetPreviewDBAppId(ParamSource source, int hdmiPort)
        {
            switch (source)
            {
                case ParamSource.RF:
                    return "livetv_antenna";

                case ParamSource.HDMI:
                    return "livetv_mbr_" + hdmiPort;
            }

            return null;
        }

        static public int GetCurrentUTCTimeStamp()
        {
            // Whole seconds since the Unix epoch in UTC, narrowed to int by the cast.
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        static public string GetCountryCode()
        {
            string countryCode;
            // The value comes straight from the out parameter; the call's own result is not
            // checked here.
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CountryCode, out countryCode);
            return countryCode;
        }

        static public int GetDigitalCountryCode()
        {
            int countryCode;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.Country, out countryCode);
            return countryCode;
        }

        static public string GetSelectedMVPD()
        {
            string selectedMVPD;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SelectedMvpd, out selectedMVPD);
            return selectedMVPD;
        }

        static public int GetTVPlusChannelCount()
        {
            int TVPlusChannelCnt;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumOfVirtualService, out TVPlusChannelCnt);
            return TVPlusChannelCnt;
        }

        static public int GetRFChannelCount()
        {
            return TVServiceManager.GetInstance().GetRFChannelCount();
        }

        /// <summary>
        /// Counts each SourceType value from HDMI1 to HDMI4 inclusive for which MbrManager reports
        /// availability, so the result is 0 when none are available.
        /// </summary>
        static public int GetMbrSTBCount()
        {
            int mbrStbCnt = 0;
            for (var i = SourceType.HDMI1; i <= SourceType.HDMI4; i++)
            {
                if (MbrManager.GetInstance().IsAvailable(i))
                    mbrStbCnt++;
            }
            return mbrStbCnt;
        }

        /// <summary>
        /// Returns the cached count at once, so the first answer can be stale. The real count
        /// arrives later through the callback, and only if it differs from that cached value.
        /// </summary>
        static public int GetAntennaCountForKOR(DelegateAntenaCountChanged callback)
        {
            FSLogger.Debug("");
            // Loading first means the value returned below, and the value the worker compares
            // against, is the count saved by an earlier run.
            LoadAntennaCountCache();
            AntennaCountChangedCallback = callback;
            // Starting the thread from inside a high priority event, rather than directly, moves
            // the start onto the FSEventManager handler.
            FSEventManager.Send(delegate (FSEventManager.Object obj)
            {
                Thread thread = new Thread(AntennaCountThreadFunc);
                thread.Start();
            }, new FSEventManager.Object(null), FSEventManager.Priority.High);
            return lastAntennaCnt;
        }

        /// <summary>
        /// Counts antenna kinds that carry services: one for Air and one for Cable, each added only
        /// when its normal service count is nonzero. E.g. 5 Air services and 0 Cable services give
        /// 1.
        /// </summary>
        static private void AntennaCountThreadFunc()
        {
            FSLogger.Debug("");
            int cnt = 0;
            int serviceCnt = 0;

            serviceCnt = TVServiceManager.GetInstance().GetServiceCount(AntennaMode.Air, ServiceMode.Normal);
            FSLogger.Debug("serviceCnt = " + serviceCnt);
            cnt += (serviceCnt == 0) ? 0 : 1;

            serviceCnt = TVServiceManager.GetInstance().GetServiceCount(AntennaMode.Cable, ServiceMode.Normal);
            FSLogger.Debug("serviceCnt = " + serviceCnt);
            cnt += (serviceCnt == 0) ? 0 : 1;

            // An unchanged count triggers neither a save nor a callback.
            if (cnt != lastAntennaCnt)
            {
                lastAntennaCnt = cnt;
                // Saving and notifying run inside an event rather than on this worker thread; the
                // count travels as the event's first parameter.
                FSEventManager.Send(delegate (FSEventManager.Object obj)
                {
                    SaveAntennaCountCache();
                    // Reads the count packed into the event object, i.e. lastAntennaCnt as it was
                    // when the event was posted.
                    var antennaCount = (int)obj.param[0];
                    AntennaCountChangedCallback?.Invoke(antennaCount);

                }, new FSEventManager.Object(null, lastAntennaCnt), FSEventManager.Priority.High);
            }
            FSLogger.Debug(cnt + " vs " + lastAntennaCnt);
        }

        /// <summary>
        /// Any failure falls back to 0: a missing file, a first line that is not an integer, or an
        /// exception while reading.
        /// </summary>
        static private void LoadAntennaCountCache()
        {
            FSLogger.Debug("LoadAntennaCountCache");
            string cacheFilePath = DB.PATH_DATA + ANTENNA_COUNT_CACHE;
            if (FSFile.Exists(cacheFilePath) == false)
            {
                lastAntennaCnt = 0;
                return;
            }

            try
            {
                using (FSStreamReader sr = new FSStreamReader(cacheFilePath))
                {
                    string line;
                    int antennaCount;
                    line = sr.ReadLine();
                    if (Int32.TryParse(line, out antennaCount) == false)
                    {
                        FSLogger.Debug("Cannot parse DATA Count ---> return!!!");
                        lastAntennaCnt = 0;
                        return;
                    }
                    lastAntennaCnt = antennaCount;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                lastAntennaCnt = 0;
            }
        }
        /// <summary>
        /// Writes lastAntennaCnt as one line of decimal text, the format LoadAntennaCountCache
        /// parses back.
        /// </summary>
        static private void SaveAntennaCountCache()
        {
            FSLogger.Debug("SaveAntennaCountCache");
            string cacheFilePath = DB.PATH_DATA + ANTENNA_COUNT_CACHE;

            using (FSStreamWriter sw = new FSStreamWriter(cacheFilePath))
            {
                sw.WriteLine(lastAntennaCnt.ToString());
            }
        }

        /// <summary>
        /// AV, COMP and HDMI carry the "/index" suffix unless mbrIndex is -1.
        /// Unmapped sources give null.
        /// </summary>
        static public string GetSourceIDForSourceManager(ParamSource source, int hdmiPort = 0, int mbrIndex = -1)
        {
            // Unlike GetLiveTVSourceID, the strings are fixed literals, so RF and TVPlus become
            // "RF" and "TVPLUS", e.g. HDMI, port 4, index 2 gives "HDMI4/2".
            switch (source)
            {
                case ParamSource.RF:
                    return "RF";
                case ParamSource.TVPlus:
                    return "TVPLUS";
                case ParamSource.AV:
                    return (mbrIndex == -1) ? "AV1" : "AV1/" + mbrIndex;
                case ParamSource.COMP:
                    return (mbrIndex == -1) ? "COMP1" : "COMP1/" + mbrIndex;
                case ParamSource.HDMI:
                    if (mbrIndex == -1)
                        return "HDMI" + hdmiPort.ToString();
                    else
                        return "HDMI" + hdmiPort + "/" + mbrIndex;
                case ParamSource.RVU:
                    return "RVU";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the viewer payload for the chosen source, adds the channel when serviceID names a
        /// known service, and launches org.tizen.tv-viewer. "change_source" carries the integer
        /// SourceType value.
        /// </summary>
        public static void ChangeSourceAndServiceID(ParamSource source, int hdmiPort, int mbrIndex, string serviceID, bool noChannelBannerOption = false)
        {
            FSLogger.Error("Changing Source / Channel >>>>> " + source + "." + hdmiPort + " (serviceID " + serviceID + ")");

            Dictionary<string, string> payload = new Dictionary<string, string>();
            Tuple<string, string> sourceInfo = null;
            bool useMbrFlag = false;

            switch (source)
            {
                case ParamSource.RF:
                    // RF and TVPlus take their name and icon from ResourceLiveTV and always send
                    // the invalid index value.
                    sourceInfo = ResourceLiveTV.GetLiveTVSourceResource();
                    payload.Add("change_source", ((int)SourceType.TV).ToString());
                    payload.Add("sourceName", sourceInfo.Item1);
                    payload.Add("sourceIcon", sourceInfo.Item2);
                    payload.Add("mbrIndex", Convert.ToInt32(SourceMbrActivityIndex.Invalid).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // The banner flag is only added for the RF and TVPlus paths; the other sources
                    // ignore noChannelBannerOption.
                    if (noChannelBannerOption)
                    {
                        payload.Add("noChannelBanner", "1");
                    }
                    break;
                case ParamSource.TVPlus:
                    sourceInfo = ResourceLiveTV.GetTVPlusSourceResource();
                    payload.Add("change_source", ((int)SourceType.TV).ToString());
                    payload.Add("sourceName", sourceInfo.Item1);
                    payload.Add("sourceIcon", sourceInfo.Item2);
                    payload.Add("mbrIndex", Convert.ToInt32(SourceMbrActivityIndex.Invalid).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    if (noChannelBannerOption)
                    {
                        payload.Add("noChannelBanner", "1");
                    }
                    break;
                case ParamSource.AV:
                    useMbrFlag = true;
                    payload.Add("change_source", ((int)SourceType.AV1).ToString());
                    break;
                case ParamSource.COMP:
                    useMbrFlag = true;
                    payload.Add("change_source", ((int)SourceType.COMP1).ToString());
                    break;
                case ParamSource.HDMI:
                    useMbrFlag = true;
                    // Ports count from 1, so port 1 sends HDMI1 itself and port 3 sends the value
                    // two above HDMI1.
                    payload.Add("change_source", ((int)SourceType.HDMI1 + hdmiPort - 1).ToString());
                    break;
                case ParamSource.RVU:
                    FSLogger.Error("Changing RVU source isn't currently supported. (Not Implemented yet)");
                    break;
            }
            // Only AV, COMP and HDMI reach this block. Their name, icon and index come from the
            // SourceManager entry for the ID built with the same port and index.
            if (useMbrFlag)
            {
                // An unmapped source yields null; the empty string stands in so the lookup still
                // receives a string.
                var targetSourceID = GetSourceIDForSourceManager(source, hdmiPort, mbrIndex) ?? "";
                SourceManager.GetInstance().GetSourceInfo(targetSourceID, out var sourceInfo_Shared);
                if (sourceInfo_Shared != null)
                {
                    if (sourceInfo_Shared.EditName != null)
                    {
                        payload.Add("sourceName", sourceInfo_Shared.EditName);
                    }
                    if (sourceInfo_Shared.IconPath != null)
                    {
                        payload.Add("sourceIcon", sourceInfo_Shared.IconPath);
                    }

                    // Power sync is requested only for HDMI entries whose activity index is zero
                    // or above.
                    if (source == ParamSource.HDMI && sourceInfo_Shared.MbrActivityIndex >= 0)
                        MbrManager.Powersync(Convert.ToInt32(sourceInfo_Shared.SourceType));

                    FSLogger.Info(String.Format("Set mbrIndex {0} & PowerSync {1}", sourceInfo_Shared.MbrActivityIndex, sourceInfo_Shared.SourceType));
                    payload.Add("mbrIndex", Convert.ToInt32(sourceInfo_Shared.MbrActivityIndex).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    // Without a SourceManager entry, the payload carries only "change_source",
                    // with no name, icon or index.
                    FSLogger.Error("Can't find out SourceInfo for '" + GetSourceIDForSourceManager(source, hdmiPort, mbrIndex) + "'");
                }
            }
            if (serviceID != null)
            {
                // Check serviceID
                var data = TVServiceManager.GetInstance().GetServiceData(serviceID);
                if (data == null)
                {
                    FSLogger.Error("Skip service id payload because of invalid serviceID " + serviceID);
                }
                else
                {
                    FSLogger.Debug("Add serviceID");
                    payload.Add("change_source_with_svcid", serviceID);
                }
            }
            AppLauncher.LaunchApp("org.tizen.tv-viewer", payload);
        }

        /// <summary>
        /// Only RF and TVPlus look up a latest service ID; the flag passed to GetLatestServiceID is
        /// true for RF and false for TVPlus. Every other source is changed with a null serviceID.
        /// </summary>
        static public void ChangeSourceWithLastServiceID(ParamSource source, int hdmiPort, int mbrIndex, bool noChannelBannerOption)
        {
            string serviceID = null;
            if (source == ParamSource.RF || source == ParamSource.TVPlus)
            {
                serviceID = TVServiceManager.GetInstance().GetLatestServiceID(source == ParamSource.RF);
            }

            ChangeSourceAndServiceID(source, hdmiPort, mbrIndex, serviceID, noChannelBannerOption);
        }

        static public void ChangeSource(ParamSource source, int hdmiPort, int mbrIndex, bool noChannelBannerOption = false)
        {
            try
            {
                // RF, TVPlus and both JTV values go through the viewer launch path; everything
                // else is switched through SourceManager using the ID from
                // GetSourceIDForSourceManager.
                switch (source)
                {
                    case ParamSource.RF:
                    case ParamSource.TVPlus:
                    case ParamSource.JTVNextScene:
                    case ParamSource.JTVReturn:
                        ChangeSourceWithLastServiceID(source, hdmiPort, mbrIndex, noChannelBannerOption);
                        break;
                    default:
                        var targetSourceID = GetSourceIDForSourceManager(source, hdmiPort, mbrIndex);
                        SourceManager.GetInstance().ChangeSource(targetSourceID, null);
                        break;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(String.Format("Can't change source {0}.{1}", source, hdmiPort));
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// True only when the main profile's current source is TV and its reference count is above
        /// zero. Both values start at (Source)(-1) and 0, so a failed query keeps its starting
        /// value and the check leans towards false.
        /// </summary>
        static private bool IsTVSource()
        {
            Source source = (Source)(-1);
            int referenceCount = 0;

            using (new CheckDeadlock("TVS: CreateReferenceCount"))
            {
                var refCount = Tizen.TV.Broadcast.TVService.TVServiceAPI.Instance().CreateReferenceCount(Profile.Main, 0);
                // A failed query is only logged, and the method carries on to the next query.
                var result = refCount.GetReferenceCount(ref referenceCount);
                if(result != (int)ApiResultCode.Success)
                    FSLogger.Error(String.Format("Cannot get current source type from CreateReferenceCount!!! result : {0}", result));
            }

            using (new CheckDeadlock("TVS: GetCurrentSourceInfo"))
            {
                var sourceControl = Tizen.TV.Broadcast.TVService.TVServiceAPI.Instance().CreateSourceControl(Profile.Main, 0);
                var result = sourceControl.GetCurrentSourceInfo(ref source);
                if (result != (int)ApiResultCode.Success)
                    FSLogger.Error(String.Format("Cannot get current source type from GetCurrentSourceInfo!!! result : {0}", result));
            }
            FSLogger.Debug(String.Format("Current Source : {0}, Refernce Count : {1}", source, referenceCount));

            if (source == Source.TV && referenceCount > 0)
                return true;

            return false;
        }

        /// <summary>
        /// RF and TVPlus are judged only by IsTVSource. Other targets compare SourceManager's
        /// current ID with the ID this class builds for the target, so both must use the same
        /// format.
        /// </summary>
        static private bool IsCurrentSource(ParamSource targetSource, int hdmiPort, int mbrIndex)
        {
            var targetSourceId = GetSourceIDForSourceManager(targetSource, hdmiPort, mbrIndex);

            if (targetSource == ParamSource.RF || targetSource == ParamSource.TVPlus)  // RF / TVPlus는 TV Source로 변경 되었는지로 확인.
                return IsTVSource();

            SourceManager.GetInstance().GetCurrentSourceID(out string currentSourceId);
            FSLogger.Info("CUR " + currentSourceId + " == TARGET " + targetSourceId);

            if (currentSourceId == targetSourceId) // TV / RF / TVPLUS를 구별할 수 없기 때문에 RF / TVPLUS Channel 여부도 추가로 확인해줘야함.
            {
                // Any matching ID other than "TV" counts as reached at once; only "TV" needs the
                // channel check below.
                if (targetSourceId != "TV")
                {
                    return true;
                }
                else
                {
                    try
                    {
                        using (var serviceData = TVServiceManager.GetInstance().GetCurrentServiceData())
                        {
                            // The flag is true only when current service data exists and its
                            // channel type is Virtual. Null service data makes it false, which
                            // matches a TVPlus target.
                            bool isRFSource = !(serviceData == null || serviceData.GetChannelType() != ChannelType.Virtual);

                            FSLogger.Info(String.Format("targetSource {0} / isRFSource {1}", targetSource, isRFSource));

                            if ((isRFSource && targetSource == ParamSource.RF) ||
                                (!isRFSource && targetSource == ParamSource.TVPlus)) // Target Source는 TV인데 RF/TVplus Channel이 현재 Channel일때.
                                return true;
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error("Can't Check RF / TVPlus channel by TVService " + e.Message);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Polls IsCurrentSource every 50 ms on a thread pool thread. The task completes only once
        /// that check returns true, since the loop has no other exit.
        /// </summary>
        static public async Task WaitForSourceChanged(ParamSource targetSource, int hdmiPort, int mbrIndex)
        {
            FSLogger.Info("Start to wait for Changing Source.");
            await Task.Run(() =>
            {
                while (true)
                {
                    if (IsCurrentSource(targetSource, hdmiPort, mbrIndex))
                        break;
                    Thread.Sleep(50);
                }
            });
            FSLogger.Info("Changing Source is completed.");
        }
        #endregion

        #region general check
        static public bool IsPVRSupported()
        {
            int iPVRAvailable;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.PvrSupported, out iPVRAvailable);
            // Any nonzero config value counts as supported.
            return iPVRAvailable != 0;
        }

        static public bool IsUSBDeviceConnected()
        {
            bool isUSBDeviceConnected = false;
            List<string> curSourceList = null;
            // Any current source whose ID starts with "USB" counts as a connected device; the loop
            // stops at the first match.
            SourceManager.GetInstance().GetCurrentList(out curSourceList);
            FSLogger.Debug(string.Format("[Cur Source Count] {0}", curSourceList.Count));

            foreach (var curSourceID in curSourceList)
            {
                if (curSourceID.StartsWith("USB"))
                {
                    isUSBDeviceConnected = true;
                    break;
                }
            }
            return isUSBDeviceConnected;
        }
        #endregion

        #region aul
        /// <summary>
        /// Launches only when the device power state is NORMAL or SUSPEND, and skips a null package
        /// name. The channel list app gets an empty bundle; every other app gets the relocate key
        /// set to this package's name.
        /// </summary>
        static public void LaunchApp(string appPkgName)
        {
            FSLogger.Error("Launching App >>>>> " + appPkgName);
            var devicedPowerState = Deviced.DevicePowerGetState();
            if (devicedPowerState != PowerState.NORMAL && devicedPowerState != PowerState.SUSPEND)
            {
                FSLogger.Error(String.Format("devicedPowerState is not Normal. current devicedPowerState:{0}", devicedPowerState));
                return;
            }
            if (appPkgName != null)
            {
                Dictionary<string, string> bundleData;
                if (appPkgName == "org.tizen.channel-list")
                {
                    bundleData = new Dictionary<string, string>();
                }
                else
                {
                    bundleData = new Dictionary<string, string>
                    {
                        { "__K_RELOCATE_BELOW", DB.PACKAGE_NAME }
                    };
                }
                AppLauncher.LaunchApp(appPkgName, bundleData);
            }
        }

        /// <summary>
        /// Unlike the single-argument overload, this one checks no power state and adds no relocate
        /// key; the payload is passed on as given.
        /// </summary>
        static public void LaunchApp(string appPkgName, Dictionary<string, string> payLoad)
        {
            FSLogger.Debug("Launching App >>>>> " + appPkgName);

            if (appPkgName != null)
            {
                AppLauncher.LaunchApp(appPkgName, payLoad);
            }
        }

        /// <summary>
        /// Tags the request with this application's package ID as caller ID, then launches the RVU
        /// app through the payload overload.
        /// </summary>
        static public void LaunchRvu(string type, string value)
        {
            Dictionary<string, string> bundleData = new Dictionary<string, string>();
            bundleData.Add("callerid", Tizen.Applications.Application.Current.ApplicationInfo.PackageId);
            bundleData.Add("shef_type", type);
            bundleData.Add("shef_value", value);
            LaunchApp("org.tizen.RVUCApp", bundleData);
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or see its outcome. The request times
        /// out after 10 seconds, and timeouts and network errors end in the catch and are only
        /// logged.
        /// </summary>
        static async public void DoHttpRequestAsync(string url)
        {
            FSLogger.Error("[HTTP RequestAsync] " + url);
            try
            {
                using (var httpClient = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromMilliseconds(10000) })
                {
                    using (var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, url))
                    {
                        var response = await httpClient.SendAsync(request);
                        // Only the status code is logged; the response body is not read.
                        FSLogger.Error(string.Format("[HTTP RESPONSE] StatusCode: {0}", response.StatusCode));
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e.Message ?? "");
            }
        }
        #endregion

        #region launcher widget
        /// <summary>
        /// RF and TVPlus return localized resource text, and RVU returns a fixed name. For HDMI, AV
        /// and COMP the name falls back from the edited name to the detected name, then the MBR
        /// activity name for the source type, then "Unknown STB". Any other source gives an empty
        /// string.
        /// </summary>
        static public string GetLauncherText(ParamSource source, int hdmiPort, int mbrIndex)
        {
            switch (source)
            {
                case ParamSource.RF:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_CATEGORY_LIVE_TV);
                case ParamSource.TVPlus:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_QUAVILOR_TV_PLUS);
                case ParamSource.HDMI:
                case ParamSource.AV:
                case ParamSource.COMP:
                    SourceManager.GetInstance().GetSourceInfo(GetSourceIDForSourceManager(source, hdmiPort, mbrIndex), out var sourceInfo);
                    // The null-conditional reads make a missing SourceManager entry fall through
                    // to "Unknown STB" instead of throwing.
                    string stbName = sourceInfo?.EditName ?? sourceInfo?.DetectedName;
                    if (stbName == null)
                    {
                        if (sourceInfo != null)
                            stbName = MbrManager.GetInstance().GetActivityName(sourceInfo.SourceType);
                    }
                    if (stbName == null)
                        stbName = "Unknown STB";

                    FSLogger.Error(String.Format("[STB Name] {0} {1} / {2} => '{3}'", source, hdmiPort, mbrIndex, stbName));

                    return stbName;
                case ParamSource.RVU:
                    return "DirecTV";
                default:
                    return "";
            }
        }

        /// <summary>
        /// RF and TVPlus return the resource key names themselves rather than translated text.
        /// HDMI, RVU, AV and COMP reuse GetLauncherText, and any other source gives null.
        /// </summary>
        static public string GetVoiceName(ParamSource source, int hdmiPort, int mbrIndex)
        {
            switch (source)
            {
                case ParamSource.RF:
                    return "TV_SID_CATEGORY_LIVE_TV";
                case ParamSource.TVPlus:
                    return "TV_SID_QUAVILOR_TV_PLUS";
                case ParamSource.HDMI:
                    return GetLauncherText(source, hdmiPort, mbrIndex);
                case ParamSource.RVU:
                    return GetLauncherText(source, hdmiPort, mbrIndex);
                case ParamSource.AV:
                case ParamSource.COMP:
                    return GetLauncherText(source, hdmiPort, mbrIndex);
                default:
                    return null;
            }
        }
        #endregion

        #region TVService Channel Data
        static public string GetChannelNameByTVService(string serviceID)
        {
            var serviceData = TVServiceManager.GetInstance().GetServiceData(serviceID);
            if (serviceData != null)
            {
                // The service name can carry NUL characters at either end; trimming them keeps the
                // returned name printable.
                return ((string)serviceData.GetServiceName()).Trim('\0');
            }
            return null;
        }

        static public string GetChannelNameBySLive(SourceType source, int major, int minor)
        {
            // The lookup key is "major-minor", e.g. major 7 and minor 2 give "7-2". A missing
            // channel gives null.
            SLiveChannelInfo channelInfo = SLiveManager.GetInstance().GetMsoChannelInfo(source, string.Format("{0}-{1}", major, minor));
            return channelInfo?.ChannelName;
        }

        #endregion

        #region SMAEU request
        /// <summary>
        /// Sends one key to the set-top box behind the given source. On IR remotes the request is
        /// refused with a message unless IR blasting or the IR one-remote option is enabled.
        /// </summary>
        static public void LaunchMbrRequest(ParamSource source, int hdmiPort, int mbrIndex, bool isChannelKey, string action)
        {
            if (BPIFactory.GetInstance().RemoteType() == RemoteType.IR)
            {
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.IR_Blaster, out bool isEnableIRBlasting);
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CxCoreIrOneRemote, out bool isEnableIROneRemote);
                FSLogger.Debug(string.Format("IR Blasting Support: {0}, IR One Remote Support: {1}", isEnableIRBlasting, isEnableIROneRemote));
                if (!(isEnableIRBlasting || isEnableIROneRemote))
                {
                    FSLogger.Debug(string.Format("{0}/{1} => Show Messagebox (MBR function is only working on smart remote.)", source, mbrIndex));
                    ExceptionCase.ShowMsgUseMbrRemote();
                    return;
                }
            }

            var sourceType = GetSourceType(source, hdmiPort);
            // Switches to the target source when it is not current; otherwise it only brings the
            // viewer forward. The key is sent right after either step, without waiting for the
            // switch to finish.
            if (!MbrManager.GetInstance().CheckCurrentSource(sourceType))
            {
                ChangeSource(source, hdmiPort, mbrIndex);
            }
            else
            {
                AppLauncher.LaunchApp("org.tizen.tv-viewer", null);
            }

            if (isChannelKey)
            {
                // For channel keys, action must be decimal integer text, since Int32.Parse throws
                // on anything else.
                MbrManager.GetInstance().SendSTBChannelKey(sourceType, Int32.Parse(action), 0);
            }
            else
            {
                if (LiveTVFunctions.MbrFunctionKeyList.ContainsValue(action))
                {
                    // Reverse lookup: the function list maps key index to name, so the key is
                    // found by its value. FirstOrDefault returns the first key whose name matches
                    // action.
                    MbrKeyIndex mbrFunctionKey = LiveTVFunctions.MbrFunctionKeyList.FirstOrDefault(x => x.Value == action).Key;
                    FSLogger.Debug(string.Format("{0}'s Mbr Key index is {1}", action, mbrFunctionKey));
                    MbrManager.GetInstance().SendSTBFunctionKey(sourceType, mbrFunctionKey);
                }
                else
                {
                    FSLogger.Error(action + " is invalid not Mbr function name");
                }
            }

            // Runs on every path that reaches the end, including when the function name is not
            // found.
            BPIFactory.GetInstance().Pause(); // close volume and mute osd
        }

        // WA : USB Only SMAEU request.
        static public void LaunchHttpRequest(int hdmiPort, int mbrIndex, string action)
        {
            if (!MbrManager.GetInstance().CheckCurrentSource(GetSourceType(ParamSource.HDMI, hdmiPort)))
            {
                ChangeSource(ParamSource.HDMI, hdmiPort, mbrIndex);
            }
            DoHttpRequestAsync(action);

            BPIFactory.GetInstance().Pause(); // close volume and mute osd
        }
        #endregion

        #region json
        /// <summary>
        /// Returns default(ClassType) (null for reference types) for null input or for JSON that
        /// fails with a JsonException; the failure is only logged.
        /// </summary>
        static public ClassType DeserializeJson<ClassType>(string json)
        {
            if (json != null)
            {
                try
                {
                    return JsonConvert.DeserializeObject<ClassType>(json);
                }
                catch (JsonException e)
                {
                    FSLogger.Error(e.Message ?? "");
                    FSLogger.Error("Failed to deserialize '" + json + "'");
                }
            }

            return default(ClassType);
        }

        /// <summary>
        /// Parses json as a flat object of string values and returns the value for key. Missing
        /// keys, null input and JSON that raises a JsonException all give null.
        /// </summary>
        static public string GetJsonValue(string json, string key)
        {
            if (json != null)
            {
                try
                {
                    var dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                    if (dic.ContainsKey(key) == true)
                    {
                        return dic[key];
                    }
                }
                catch (JsonException e)
                {
                    FSLogger.Debug("Json could not be deserialized: " + json);
                    FSLogger.Debug(e.Message);
                }
            }
            return null;
        }
        #endregion

        #region UIAutomation function
        /// <summary>
        /// Adds the EPG component ID, formatted as "{Source}.EPG", only when the DTV count is
        /// nonzero and the digital country code is not the UK.
        /// </summary>
        static public void AddEPGFunction(LiveTVParameter param, ref List<string> idList)
        {
            var countryCode = GetDigitalCountryCode();
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumberOfDtv, out int numOfDtv);
            FSLogger.Debug(string.Format("[Country Code] {0} ({1}), [NumOfDTV] {2}", countryCode, (Tizen.TV.System.Config.SystemInfoCountryE)countryCode, numOfDtv));
            if (numOfDtv != 0 && countryCode != (int)Tizen.TV.System.Config.SystemInfoCountryE.Uk)
            {
                idList.Add(Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", param.Source, ParamFunction.EPG)));
            }
        }

        static public void AddAntennaType(LiveTVParameter param, ref List<string> idList)
        {
            // The antenna type entry is offered only when TVKeyManager reports an installed
            // operator.
            if (TVKeyManager.GetInstance().IsinstalledOperatorExist())
            {
                FSLogger.Debug("Add AntennaType function");
                idList.Add(Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", param.Source, ParamFunction.AntennaType)));
            }
        }

        /// <summary>
        /// Always adds exactly one entry: Recording when PVR is supported and a USB device is
        /// connected, SchedManager otherwise.
        /// </summary>
        static public void AddRecordingOrSM(LiveTVParameter param, ref List<string> idList)
        {
            var isPVRSupported = IsPVRSupported();
            var isUSBDeviceConnected = IsUSBDeviceConnected();
            FSLogger.Debug(string.Format("[isPVRSupported] {0}, [isUSBDeviceConnected] {1}", isPVRSupported, isUSBDeviceConnected));
            if (isPVRSupported && isUSBDeviceConnected)
            {
                idList.Add(Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", param.Source, ParamFunction.Recording)));
            }
            else
            {
                idList.Add(Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", param.Source, ParamFunction.SchedManager)));
            }
        }

        static public void AddDataServiceList(LiveTVParameter param, ref List<string> idList)
        {
            var countryCode = GetDigitalCountryCode();
            FSLogger.Debug(string.Format("[Country Code] {0}", countryCode));
            // Only Australia, New Zealand and Norway get the data service list entry; any other
            // country code adds nothing.
            switch (countryCode)
            {
                case (int)Tizen.TV.System.Config.SystemInfoCountryE.DVB_Australia:
                case (int)Tizen.TV.System.Config.SystemInfoCountryE.DVB_NewZealand:
                case (int)Tizen.TV.System.Config.SystemInfoCountryE.DVB_Norway:
                    {
                        idList.Add(Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", param.Source, ParamFunction.DataServiceList)));
                    }
                    break;
            }
        }

        static public void AddMyTVPlus(LiveTVParameter param, ref List<string> idList)
        {
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.TP_COUNTRY_CODE_CURRENT, out string tpCountryCode);
            // The comparison ignores case, so "tvod" also matches.
            if (tpCountryCode.ToUpperInvariant() == "TVOD")
            {
                idList.Add(Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", param.Source, ParamFunction.MyTVPlus)));

            }
        }
        static public void AddTVPlusStore(LiveTVParameter param, ref List<string> idList)
        {
            int countryCode = GetDigitalCountryCode();
            FSLogger.Debug(string.Format("[Country Code] {0}", countryCode));
            // Only digital country code 0 is checked, and only when the store app with that ID is
            // installed. The entry goes under the web_app component, not tv_app.
            switch (countryCode)
            {
                case 0:
                    var installedApplicationInfo = WebAppCommon.GetInstance().GetInstalledApplicationByStoreId("3201608010239");
                    var installed = (installedApplicationInfo != null);
                    FSLogger.Error(string.Format("{0} is installed? {1}", "3201608010239", installed));
                    if (installed)
                    {
                        idList.Add(Component.ComponentID("s/livetv.func.web_app", string.Format("{0}.{1}", param.Source, ParamFunction.TVPlusStore)));
                    }
                    break;
                default:
                    break;
            }

        }
        #endregion

        #region LivTV related Func
        /// <summary>
        /// HDMI port 1 maps to HDMI1, and each higher port adds one, e.g. port 2 gives the value
        /// just after HDMI1. TVPlus and any other unlisted source give SourceType.Undefined.
        /// </summary>
        static public SourceType GetSourceType(ParamSource source, int hdmiPort = 0)
        {
            switch (source)
            {
                case ParamSource.RF:
                    return SourceType.TV;
                case ParamSource.AV:
                    return SourceType.AV1;
                case ParamSource.COMP:
                    return SourceType.COMP1;
                case ParamSource.HDMI:
                    return SourceType.HDMI1 + (hdmiPort - 1);
                case ParamSource.RVU:
                    return SourceType.RVU;
            }
            return SourceType.Undefined;
        }
        #endregion
    }
}
