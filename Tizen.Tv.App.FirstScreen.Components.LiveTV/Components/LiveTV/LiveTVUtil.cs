/*
 * Static helpers for the live-TV component. They build source identifier strings, read device
 * settings through ConfigAdapter and the TV service singletons, switch inputs by launching the
 * viewer app with a key/value payload, wait for a switch to finish, send set-top-box keys or HTTP
 * requests, parse flat JSON, and append function component ids to a caller's list. A switch starts
 * at ChangeSource. For broadcast and wired inputs it goes through ChangeSourceWithLastServiceID
 * into ChangeSourceAndServiceID; for any other source it calls SourceManager directly.
 * WaitForSourceChanged can then poll IsCurrentSource until the target is active. The only shared
 * state is the TVPlusStoreID constant; every other value is read fresh on each call.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    /// <summary>
    /// Various methods for LiveTV
    /// </summary>
    public static class LiveTVUtil
    {
        /// <summary>
        /// Store identifier that AddTVPlusStore looks up among installed web apps; the function id
        /// is listed only when an app with this store id is found.
        /// </summary>
        private const string TVPlusStoreID = "3201608010239";

        #region SourceID for SourceManager

        /// <summary>
        /// EParamSource type to string converter
        /// This method will be used for DB, SourceManager.
        /// </summary>
        /// <param name="source">Object of EParamSource</param>
        /// <param name="hdmiPort">hdmi port number</param>
        /// <returns>(Tuple string) to identify source to SourceManager (no MBR)</returns>
        public static string GetLiveTVSourceID(EParamSource source, int hdmiPort, int mbrIndex)
        {
            // Enum names become the text, so HDMI with port 2 and mbrIndex 1 gives "HDMI2/1", and
            // AV with mbrIndex -1 gives "AV1". Only -1 means "no MBR index"; any other value,
            // including 0, is appended after a slash.
            switch (source)
            {
                case EParamSource.AV:
                    if (mbrIndex == -1) 
                    {
                        return ESourceType.AV1.ToString();
                    }
                    else 
                    {
                        return ESourceType.AV1.ToString() + "/" + mbrIndex;
                    }
                case EParamSource.COMP:
                    if (mbrIndex == -1) 
                    {
                        return ESourceType.COMP1.ToString();
                    }
                    else
                    {
                        return ESourceType.COMP1.ToString() + "/" + mbrIndex;
                    }
                case EParamSource.HDMI:
                    if (mbrIndex == -1) 
                    {
                        // The port number is appended directly to the enum name with no separator,
                        // e.g. "HDMI3" for port 3.
                        return source.ToString() + hdmiPort.ToString();
                    }
                    else
                    {
                        return source.ToString() + hdmiPort.ToString() + "/" + mbrIndex;
                    }
                // Sources without an explicit case fall back to their enum name, e.g. RF gives
                // "RF"; unlike GetSourceIDForSourceManager, this never returns null.
                default:
                    return source.ToString();
            }
        }

        #endregion

        #region AppPlayerCommon

        /// <summary>
        /// Legacy API - GetPreviewDBAppId
        /// This method will be removed..
        /// </summary>
        /// <param name="source">Object of EParamSource</param>
        /// <param name="hdmiPort">hdmi port number</param>
        /// <returns>string for preview db</returns>
        public static string GetPreviewDBAppId(EParamSource source, int hdmiPort)
        {
            // RF maps to a fixed key, HDMI port 2 gives "livetv_mbr_2", and every other source
            // returns null, so callers must handle a missing key.
            switch (source)
            {
                case EParamSource.RF:
                    return "livetv_antenna";
                case EParamSource.HDMI:
                    return "livetv_mbr_" + hdmiPort;
                default:
                    return null;
            }
        }

        #endregion

        #region Get System Info

        /// <summary>
        /// Get current UTC timestamp
        /// </summary>
        /// <returns></returns>
        public static int GetCurrentUTCTimeStamp()
        {
            // Whole seconds since the Unix epoch in UTC, narrowed from long to int by the cast.
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Gets the country code.
        /// </summary>
        /// <returns>Country code</returns>
        public static string GetCountryCode()
        {
            string countryCode;
            // The value is whatever ConfigAdapter writes to the out parameter; the return code of
            // GetConfigStr is not checked.
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.CountryCode, out countryCode);
            
            return countryCode;
        }

        /// <summary>
        /// Gets the digital country code.
        /// </summary>
        /// <returns>Digital Country Code</returns>
        public static int GetDigitalCountryCode()
        {
            int countryCode;
            // Unlike GetCountryCode, this reads the integer country setting; AddEPGFunction,
            // AddDataServiceList and AddTVPlusStore compare it against SystemInfoCountryE values.
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.Country, out countryCode);

            return countryCode;
        }

        /// <summary>
        /// Gets the selected MVPD NUM.
        /// </summary>
        /// <returns>
        /// MVPD NUM
        /// </returns>
        public static string GetSelectedMVPD()
        {
            string numMVPD;
            // Returned as the string stored under the SelectedMvpd key, without parsing it as a
            // number.
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.SelectedMvpd, out numMVPD);

            return numMVPD;
        }

        /// <summary>
        /// Get TVPlus channel count.
        /// </summary>
        /// <returns>
        /// TVPlus Channel Count
        /// </returns>
        public static int GetTVPlusChannelCount()
        {
            int numTVPlus;
            // The TV Plus channel count comes from the NumOfVirtualService configuration value
            // rather than from the TV service.
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NumOfVirtualService, out numTVPlus);

            return numTVPlus;
        }

        /// <summary>
        /// Get RF channel count.
        /// </summary>
        /// <returns></returns>
        public static int GetRFChannelCount()
        {
            return Singleton<TVServiceManager>.GetInstance().GetRFChannelCount();
        }

        /// <summary>
        /// Get the number of STB which is added by MBR
        /// </summary>
        /// <returns></returns>
        public static int GetMbrSTBCount()
        {
            int mbrCount = 0;

            // Relies on the HDMI values from HDMI1 to HDMI4 being consecutive in ESourceType, so
            // ++ visits each of the four ports once and the result is between 0 and 4.
            for (ESourceType mbrSource = ESourceType.HDMI1; mbrSource <= ESourceType.HDMI4; ++mbrSource)
            {
                if (Singleton<MbrManager>.GetInstance().IsAvailable(mbrSource))
                {
                    ++mbrCount;
                }
            }

            return mbrCount;
        }

        /// <summary>
        /// Get Antenna Count for KOR model
        /// There are 2 antenna in KOR model.
        /// </summary>
        /// <returns></returns>
        public static int GetAntennaCountForKOR()
        {
            // Each of the two antenna modes counts once if it has at least one Normal-mode
            // service, so the result is 0, 1 or 2. For example, 30 Air services and 0 Cable
            // services give 1.
            int antennaCount = 0;
            int numService = 0;

            // DTV Main Antenna
            numService = Singleton<TVServiceManager>.GetInstance().GetServiceCount(AntennaMode.Air, ServiceMode.Normal);
            antennaCount += (numService == 0) ? 0 : 1; //DoNotKeep + Empty

            // DTV Sub Antenna
            numService = Singleton<TVServiceManager>.GetInstance().GetServiceCount(AntennaMode.Cable, ServiceMode.Normal);
            antennaCount += (numService == 0) ? 0 : 1; //DoNotKeep + Empty

            return antennaCount;
        }

        /// <summary>
        /// EParamSource type to string converter
        /// This method will be used for SourceManager.
        /// </summary>
        /// <param name="source">Object of EParamSource</param>
        /// <param name="hdmiPort">hdmi port number</param>
        /// <returns>string to identify source from component to SourceManager</returns>
        public static string GetSourceIDForSourceManager(EParamSource source, int hdmiPort = 0, int mbrIndex = -1)
        {
            // RF and TVPlus map to fixed upper-case names, so TVPlus becomes "TVPLUS", not the
            // enum name. Any source without a case returns null, and callers such as
            // ChangeSourceAndServiceID substitute an empty string before using it.
            switch (source)
            {
                case EParamSource.RF:
                    return "RF";
                case EParamSource.TVPlus:
                    return "TVPLUS";
                case EParamSource.AV:
                    // AV and COMP get a "/index" suffix unless mbrIndex is -1, matching
                    // GetLiveTVSourceID.
                    return (mbrIndex == -1) ? "AV1" : "AV1/" + mbrIndex;
                case EParamSource.COMP:
                    return (mbrIndex == -1) ? "COMP1" : "COMP1/" + mbrIndex;
                case EParamSource.HDMI:
                    // Port 1 with mbrIndex 2 gives "HDMI1/2". IsCurrentSource compares this exact
                    // string with SourceManager's current id, so the MBR suffix must match too.
                    if (mbrIndex == -1)
                        return "HDMI" + hdmiPort;
                    else
                        return "HDMI" + hdmiPort + @"/" + mbrIndex;
                // RVU has no MBR variant and always maps to the plain name regardless of port or
                // index.
                case EParamSource.RVU:
                    return "RVU";

                default:
                    return null;
            }
        }

        #endregion

        #region ChangeSourceAndServiceID

        /// <summary>
        /// Change Source and Play Media
        ///
        /// 1. Set ESourceActivity value to Viewer AppControl's Extra Data
        /// 2. Call ChangeSource() method of SourceManager instance.
        /// 3. Call Viewer with service ID.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="hdmiPort">The hdmi port.</param>
        /// <param name="mbrIndex">The index of mbr..</param>
        /// <param name="serviceID">The service identifier.</param>
        public static void ChangeSourceAndServiceID(EParamSource source, int hdmiPort, int mbrIndex, string serviceID)
        {
            // Logged at error level so that each source change request shows up in the log.
            Logger.Error("Changing Source / Channel >>>>> " + source + "." + hdmiPort + " (serviceID " + serviceID + ")");

            // Payload for the viewer launch. Along every branch each key is added at most once,
            // which matters because Dictionary.Add throws on a duplicate key.
            Dictionary<string, string> payLoad = new Dictionary<string, string>();

            Tuple<string, string> infos;

            // Set for the wired inputs (AV, COMP, HDMI) whose name, icon and MBR index come from
            // SourceManager's SourceInfo instead of fixed resources.
            bool isNeededToSetMBRInfo = false;

            // A source with no case here (for example RVU) adds no change_source entry. The viewer
            // is still launched, with at most the service id in the payload.
            switch (source)
            {
                // Broadcast sources send the integer value of ESourceType.TV and a fixed name and
                // icon. Their mbrIndex is the Invalid activity index, because no set-top box is
                // involved.
                case EParamSource.RF:
                    infos = ResourceLiveTV.GetLiveTVSourceResource();
                    payLoad.Add("change_source", ((int)ESourceType.TV).ToString());
                    payLoad.Add("sourceName", infos.Item1);
                    payLoad.Add("sourceIcon", infos.Item2);
                    payLoad.Add("mbrIndex", Convert.ToInt32(ESourceMbrActivityIndex.Invalid).ToString());
                    break;
                case EParamSource.TVPlus:
                    infos = ResourceLiveTV.GetTVPlusSourceResource();
                    payLoad.Add("change_source", ((int)ESourceType.TV).ToString());
                    payLoad.Add("sourceName", infos.Item1);
                    payLoad.Add("sourceIcon", infos.Item2);
                    payLoad.Add("mbrIndex", Convert.ToInt32(ESourceMbrActivityIndex.Invalid).ToString());
                    break;
                case EParamSource.AV:
                    isNeededToSetMBRInfo = true;
                    payLoad.Add("change_source", ((int)ESourceType.AV1).ToString());
                    break;
                case EParamSource.COMP:
                    isNeededToSetMBRInfo = true;
                    payLoad.Add("change_source", ((int)ESourceType.COMP1).ToString());
                    break;
                case EParamSource.HDMI:
                    isNeededToSetMBRInfo = true;
                    // The HDMI source value is offset from HDMI1 by the port number, so port 1
                    // sends HDMI1 itself and port 3 sends the value two past HDMI1. A port of 0 or
                    // less would produce a value below HDMI1.
                    payLoad.Add("change_source", ((int)ESourceType.HDMI1 + (hdmiPort - 1)).ToString());
                    break;
                case EParamSource.RVU:
                    Logger.Error("Changing RVU source isn't currently supported. (Not Implemented yet)");
                    break;
            }

            if (isNeededToSetMBRInfo == true)
            {
                SourceManager srcm = SourceManager.GetInstance();
                SourceInfo info;
                // Uses the same identifier format as WaitForSourceChanged and GetLauncherText,
                // e.g. "HDMI2/1". The ?? guard is only reached for sources without a mapping,
                // which never set isNeededToSetMBRInfo.
                srcm.GetSourceInfo(GetSourceIDForSourceManager(source, hdmiPort, mbrIndex) ?? "", out info);

                // Add for setting source name in Title & Color of Border LED
                if (info != null)
                {
                    // Name and icon are added only when present. A source without an edited name
                    // therefore launches the viewer with no sourceName key at all.
                    if (info.EditName != null)
                    {
                        payLoad.Add("sourceName", info.EditName);
                    }

                    if (info.IconPath != null)
                    {
                        payLoad.Add("sourceIcon", info.IconPath);
                    }

                    // Power sync is sent only for HDMI inputs that have a non-negative MBR
                    // activity index, that is, a set-top box registered for that port.
                    if ((source == EParamSource.HDMI) && (info.MbrActivityIndex >= 0))
                    {
                        // PowerSync is for the auto power on function over HDMI - Control the power of STB via TV
                        MbrManager.Powersync((int)info.SourceType);
                    }

                    Logger.Info(string.Format("Set mbrIndex {0} & PowerSync {1}", info.MbrActivityIndex, info.SourceType));
                    // Unlike the RF/TVPlus paths, the MBR index here comes from the source's
                    // stored activity index, not from the mbrIndex argument.
                    payLoad.Add("mbrIndex", Convert.ToInt32(info.MbrActivityIndex).ToString());
                }
                else
                {
                    // Without SourceInfo the payload carries only change_source (plus a valid
                    // service id), and the viewer gets no name, icon or MBR index.
                    Logger.Error(string.Format("Can't find out SourceInfo for '{0}'", GetSourceIDForSourceManager(source, hdmiPort, mbrIndex)));
                }
            }

            if (serviceID != null)
            {
                // The service id is validated against the TV service first. An unknown id is
                // dropped so that the viewer still changes source but does not try to tune to it.
                if (Singleton<TVServiceManager>.GetInstance().GetServiceData(serviceID) == null)
                {
                    Logger.Error(string.Format("Skip service id payload because of invalid serviceID {0}", serviceID));
                }
                else
                {
                    payLoad.Add("change_source_with_svcid", serviceID);
                }
            }

            // Launching the viewer performs the actual switch; this method returns without waiting
            // for it, so WaitForSourceChanged is needed to observe completion.
            AppLauncher.LaunchApp("org.tizen.tv-viewer", payLoad);
        }

        /// <summary>
        /// Change Source and Play Media with last played serviceID
        ///
        /// 1. Get last played serviceID from TVServiceManager
        /// 2. Execute ChangeSourceAndServiceID with serviceID (or null)
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="hdmiPort">The hdmi port.</param>
        /// <param name="mbrIndex">The index of mbr.</param>
        public static void ChangeSourceWithLastServiceID(EParamSource source, int hdmiPort, int mbrIndex)
        {
            // Only broadcast sources have a last-played channel; for AV, COMP, HDMI and others the
            // id stays null and only the source is changed.
            string serviceID = null;

            if (source == EParamSource.RF || source == EParamSource.TVPlus)
            {
                // The boolean picks the channel list: true asks for the latest RF service, false
                // for the latest TV Plus service.
                serviceID = Singleton<TVServiceManager>.GetInstance().GetLatestServiceID(source == EParamSource.RF);
            }

            ChangeSourceAndServiceID(source, hdmiPort, mbrIndex, serviceID);
        }

        #endregion

        #region ChangeSource

        /// <summary>
        /// ChangeSource + GetSourceIDForSourceManager + ChangeSource
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="hdmiPort">The hdmi port.</param>
        /// <param name="mbrIndex">The index of mbr.</param>
        public static void ChangeSource(EParamSource source, int hdmiPort, int mbrIndex)
        {
            try
            {
                // LiveTV App handle 'movement / inputSource / change av' on another flow.
                // RF, TVPlus
                switch (source)
                {
                    case EParamSource.RF:
                    case EParamSource.TVPlus:
                    case EParamSource.AV:
                    case EParamSource.COMP:
                    case EParamSource.HDMI:
                        break;
                    default:
                        string sourceID = GetSourceIDForSourceManager(source, hdmiPort, mbrIndex);
                        SourceManager.GetInstance().ChangeSource(sourceID, null);
                        return;
                }

                // Any exception from either path lands in the catch below, so callers never see a
                // failure from this method, only a log entry.
                ChangeSourceWithLastServiceID(source, hdmiPort, mbrIndex);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Can't change source {0}.{1}", source, hdmiPort));
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Check current source is TV or not.
        /// </summary>
        /// <returns>source type - TV.</returns>
        private static bool IsTVSource()
        {
            // Both values keep their defaults (Undefined, 0) when a TV service query fails, which
            // makes the method return false rather than throw.
            Source sourceType = Source.Undefined;
            int referenceCount = 0;

            using (new CheckDeadlock("TVS: CreateReferenceCount"))
            {
                // Both queries use the Main profile with index 0; the reference count is read
                // first but the two results are only combined at the end.
                IReferenceCount refCount = TVServiceAPI.Instance().CreateReferenceCount(Tizen.TV.Broadcast.TVService.Types.Profile.Main, 0);
                int result = refCount.GetReferenceCount(ref referenceCount);

                if (result != (int)ApiResultCode.Success)
                {
                    Logger.Error(string.Format("Cannot get current source type from CreateReferenceCount!!! result : {0}", result));
                }
            }

            using (new CheckDeadlock("TVS: GetCurrentSourceInfo"))
            {
                ISourceControl sourceCtrl = TVServiceAPI.Instance().CreateSourceControl(Tizen.TV.Broadcast.TVService.Types.Profile.Main, 0);
                int result = sourceCtrl.GetCurrentSourceInfo(ref sourceType);

                if (result != (int)ApiResultCode.Success)
                {
                    Logger.Error(string.Format("Cannot get current source type from GetCurrentSourceInfo!!! result : {0}", result));
                }
            }

            Logger.Debug(string.Format("Current Source : {0}, Refernce Count : {1}", sourceType, referenceCount));
            // True only when the current source is TV and at least one reference is held. A TV
            // source with a zero count is treated as not yet active.
            if (sourceType == Source.TV && referenceCount > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check Current Source
        /// </summary>
        /// <param name="targetSource">The destination source.</param>
        /// <param name="hdmiPort">The hdmi port.</param>
        /// <param name="mbrIndex">The index of mbr.</param>
        /// <returns>bool</returns>
        private static bool IsCurrentSource(EParamSource targetSource, int hdmiPort, int mbrIndex)
        {
            // The identifier is built up front but only compared in the non-broadcast branch; RF
            // and TVPlus are decided by IsTVSource alone.
            string destinationSourceID = GetSourceIDForSourceManager(targetSource, hdmiPort, mbrIndex);

            if (targetSource == EParamSource.RF || targetSource == EParamSource.TVPlus)
            {
                // Both RF and TVPlus are accepted as soon as the TV source is active, without
                // telling the two apart.
                return IsTVSource();
            }
            else
            {
                string currentSourceID;
                SourceManager.GetInstance().GetCurrentSourceID(out currentSourceID);
                Logger.Info(string.Format("CUR {0} == TARGET {1}", currentSourceID, destinationSourceID));
                // An exact string comparison: current "HDMI2" does not match target "HDMI2/1", so
                // the MBR index must agree as well.
                if (currentSourceID == destinationSourceID)
                {
                    if (destinationSourceID == "TV")
                    {
                        try
                        {
                            using (ServiceData curSvcData = Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData(Tizen.TV.Broadcast.TVService.Types.Profile.Main))
                            {
                                // A channel counts as TVPlus only when its type is Virtual. A missing
                                // service (null) is treated as RF.
                                bool isRFSource = !(curSvcData != null && curSvcData.GetChannelType() == ChannelType.Virtual);
                                Logger.Info(string.Format("targetSource {0} / isRFSource {1}", targetSource, isRFSource));
                                if ((isRFSource && targetSource == EParamSource.RF) || (!isRFSource && targetSource == EParamSource.TVPlus))
                                {
                                    return true;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // If the channel type cannot be read, the source is treated as
                            // current, so a waiting caller is not left polling on an error.
                            Logger.Error(string.Format("Can't Check RF / TVPlus channel by TVService {0}", e.Message));
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }

                // Reached when the ids differ, or when a TV source's channel type does not match
                // the requested RF/TVPlus target.
                return false;
            }
        }

        /// <summary>
        /// Wait for Changing Source
        /// </summary>
        /// <param name="targetSource">The destination source.</param>
        /// <param name="hdmiPort">The hdmi port.</param>
        /// <param name="mbrIndex">The index of mbr.</param>
        /// <returns></returns>
        public static async Task WaitForSourceChanged(EParamSource targetSource, int hdmiPort, int mbrIndex)
        {
            // The polling runs on a thread-pool thread via Task.Run, so the blocking sleeps do not
            // stall the caller's thread while it awaits.
            Logger.Info("Start to wait for Changing Source.");

            await Task.Run(() =>
            {
                // There is no time limit: the task completes only after IsCurrentSource returns
                // true, checked every 500 ms. A target that never becomes current keeps the loop
                // running.
                while (true)
                {
                    if (IsCurrentSource(targetSource, hdmiPort, mbrIndex))
                    {
                        break;
                    }

                    System.Threading.Thread.Sleep(500);
                }

                // Wait 2sec more to get complete suppressing launcher output.
                System.Threading.Thread.Sleep(2000);
            });

            Logger.Info("Changing Source is completed.");
        }

        #endregion

        #region Check Recording required Option

        /// <summary>
        /// To Check if PVR Supported or Not.
        /// </summary>
        /// <returns>True, if PVR is supported</returns>
        public static bool IsPVRSupported()
        {
            int pvrSupported;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.PvrSupported, out pvrSupported);
            
            // Any non-zero configuration value counts as supported, and 0 as not supported.
            return pvrSupported != 0;
        }

        /// <summary>
        /// To Check if any USB external storage are connected
        /// </summary>
        /// <returns>True, if any USB external storage are connected</returns>
        public static bool IsUSBDeviceConnected()
        {
            bool isUSBConnected = false;
            List<string> currentList = null;

            // SourceManager fills the list with the ids of the currently connected sources. USB
            // devices are recognised only by an id beginning with "USB".
            SourceManager.GetInstance().GetCurrentList(out currentList);

            Logger.Debug(string.Format("[Cur Source Count] {0}", currentList.Count));

            // Stops at the first match; an empty list returns false.
            foreach (string source in currentList)
            {
                if (source.StartsWith("USB"))
                {
                    isUSBConnected = true;
                    break;
                }
            }

            return isUSBConnected;
        }

        #endregion

        #region Launch App

        /// <summary>
        /// To Launch MiniEPG App.
        /// </summary>
        /// <param name="appPkgName">Application ID</param>
        public static void LaunchApp(string appPkgName)
        {
            // A null package name is logged and then ignored without launching anything.
            Logger.Error("Launching App >>>>> " + appPkgName);

            if (appPkgName != null)
            {
                Dictionary<string, string> payLoad = new Dictionary<string, string>();

                // Every app except the channel list is launched with the relocate key set to this
                // package's name; the channel list gets an empty payload.
                if (appPkgName != "org.tizen.channel-list")
                {
                    // Launch App in Above LiveTV current state 
                    payLoad.Add("__K_RELOCATE_BELOW", Common.DB.PACKAGE_NAME);
                }

                AppLauncher.LaunchApp(appPkgName, payLoad);
            }
        }

        /// <summary>
        /// To Launch MiniEPG App with payload.
        /// </summary>
        /// <param name="appPkgName">Application ID</param>
        /// <param name="payLoad">Payload to Mini EPG</param>
        public static void LaunchApp(string appPkgName, Dictionary<string, string> payLoad)
        {
            Logger.Debug("Launching App >>>>> " + appPkgName);

            // The payload is passed through unchanged, with no relocate key added, unlike the
            // single-argument overload.
            if (appPkgName != null)
            {
                AppLauncher.LaunchApp(appPkgName, payLoad);
            }
        }

        /// <summary>
        /// Launch RVU App
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        public static void LaunchRvu(String type, String value)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            // The RVU app receives this application's package id as caller plus the type/value
            // pair unchanged.
            dic.Add("callerid", Application.Current.ApplicationInfo.PackageId);
            dic.Add("shef_type", type);
            dic.Add("shef_value", value);

            LiveTVUtil.LaunchApp("org.tizen.RVUCApp", dic);
        }

        #endregion

        #region Http Request

        /// <summary>
        /// Declared async void, so callers cannot await it or observe failures. LaunchHttpRequest
        /// continues right after it starts. Sends a GET with a 10-second timeout and logs only the
        /// status code; the response body is not read.
        /// </summary>
        public static async void DoHttpRequestAsync(string url)
        {
            Logger.Error($"[HTTP RequestAsync] {url}");

            try
            {
                using (var httpClient = new HttpClient { Timeout = TimeSpan.FromMilliseconds(10000) })
                using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                {
                    var response = await httpClient.SendAsync(request);

                    Logger.Error($"[HTTP RESPONSE] StatusCode: {response.StatusCode}");
                }
            }
            catch (Exception e)
            {
                // Timeouts, network errors and invalid URLs all end here as a logged message;
                // nothing is rethrown.
                Logger.Error($"{e.Message}");
            }
        }

        #endregion

        #region Voice Guide

        /// <summary>
        /// Get Name for Launcher
        /// </summary>
        /// <param name="source"></param>
        /// <param name="hdmiPort"></param>
        /// <param name="mbrIndex"></param>
        /// <returns></returns>
        public static string GetLauncherText(EParamSource source, int hdmiPort, int mbrIndex)
        {
            // RF and TVPlus return localized text, wired inputs return the set-top box name, RVU
            // returns a fixed name, and any other source returns an empty string.
            switch (source)
            {
                case EParamSource.RF:
                    return ResourceLiveTV.Text(ResourceLiveTV.ETextType.TV_SID_CATEGORY_LIVE_TV);
                case EParamSource.TVPlus:
                    return ResourceLiveTV.Text(ResourceLiveTV.ETextType.TV_SID_NON_TV_PLUS);
                case EParamSource.HDMI:
                case EParamSource.AV:
                case EParamSource.COMP:
                    SourceInfo srcInfo;
                    SourceManager.GetInstance().GetSourceInfo(GetSourceIDForSourceManager(source, hdmiPort, mbrIndex), out srcInfo);

                    // Name fallback order: the user-edited name, then the detected name, then
                    // MbrManager's activity name for the source type, and finally "Unknown STB". A
                    // missing SourceInfo skips straight to the last value.
                    string stbName = srcInfo?.EditName ?? srcInfo?.DetectedName ??
                                     ((srcInfo != null) ? Singleton<MbrManager>.GetInstance().GetActivityName(srcInfo.SourceType) : null) ??
                                     "Unknown STB";

                    Logger.Debug(string.Format("[STB Name] {0} {1} => '{2}'", source, hdmiPort, stbName));

                    return stbName;
                case EParamSource.RVU:
                    return "DirecTV";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Get Voice Guide Name for each source
        /// </summary>
        /// <param name="source"></param>
        /// <param name="hdmiPort"></param>
        /// <returns></returns>
        public static string GetVoiceName(EParamSource source, int hdmiPort, int mbrIndex)
        {
            // RF and TVPlus return resource key names rather than translated text, while the other
            // handled sources reuse GetLauncherText. Unknown sources give null here but an empty
            // string in GetLauncherText.
            switch (source)
            {
                case EParamSource.RF:
                    return "TV_SID_CATEGORY_LIVE_TV";
                case EParamSource.TVPlus:
                    return "TV_SID_NON_TV_PLUS";
                case EParamSource.HDMI:
                case EParamSource.RVU:
                case EParamSource.AV:
                case EParamSource.COMP:
                    return GetLauncherText(source, hdmiPort, mbrIndex);
                default:
                    return null;
            }
        }

        #endregion

        #region Channel Name

        /// <summary>
        /// Returns null when the TV service does not know the id; otherwise returns the channel
        /// number rather than a station name.
        /// </summary>
        public static string GetChannelNameByTVService(string serviceID)
        {
            ServiceData svcData = Singleton<TVServiceManager>.GetInstance().GetServiceData(serviceID);
            if (svcData != null)
            {
                // The service's major and minor numbers, e.g. "7-1".
                return $"{svcData.GetMajor()}-{svcData.GetMinor()}";
            }
            
            return null;
        }

        /// <summary>
        /// The lookup key joins major and minor with a dash, so major 7 and minor 1 look up "7-1".
        /// The result is null if SLive has no entry or the entry has no name.
        /// </summary>
        public static string GetChannelNameBySLive(ESourceType source, int major, int minor)
        {
            SLiveChannelInfo msoChannelInfo = Singleton<SLiveManager>.GetInstance().GetMsoChannelInfo(source, string.Format("{0}-{1}", major, minor));
            return msoChannelInfo?.ChannelName;
        }

        #endregion

        #region MBR

        /// <summary>
        /// MBR Keypad
        /// </summary>
        /// <param name="source"></param>
        /// <param name="hdmiPort"></param>
        /// <param name="mbrIndex"></param>
        /// <param name="isChannelKey"></param>
        /// <param name="action"></param>
        public static void LaunchMbrRequest(EParamSource source, int hdmiPort, int mbrIndex, bool isChannelKey, string action)
        {
            // Read before anything else because, together with the remote type, it decides whether
            // MBR keys may be sent at all.
            int tvModelType;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.TvModelType, out tvModelType);

            Logger.Debug(string.Format("Tv Model Type : {0}", tvModelType));

            // An IR remote blocks MBR keys unless the model type setting equals 3; in the blocked
            // case only a message box is shown and no key is sent.
            if ((BPI.GetInstance().RemoteType() == ERemoteType.IR) && (tvModelType != 3))
            {
                Logger.Debug(string.Format("{0}/{1} => Show Messagebox (MBR function is only working on smart remote.)", source, mbrIndex));
                ExceptionCase.ShowMsgUseMbrRemote();
            }
            else
            {
                // The target source type follows GetSourceType, so HDMI port 2 targets the type
                // one past HDMI1.
                ESourceType targetSourceType = GetSourceType(source, hdmiPort);

                // If the source is not match, App can't get 'mbrActivityIndex' and action will be failed.
                // if current source is not target source, change source firstly.
                if (Singleton<MbrManager>.GetInstance().CheckCurrentSource(targetSourceType) == false)
                {
                    // The source change only launches the viewer, and the key below is sent right
                    // after it without waiting for the switch to finish.
                    ChangeSource(source, hdmiPort, mbrIndex);
                }
                else
                {
                    // To make Viewer(TV App) foreground
                    AppLauncher.LaunchApp("org.tizen.tv-viewer", null);
                }

                if (isChannelKey == true)
                {
                    // Channel keys carry the channel number as text; int.Parse throws on a
                    // non-numeric action, and nothing here catches it.
                    Singleton<MbrManager>.GetInstance().SendSTBChannelKey(targetSourceType, int.Parse(action));
                }
                else
                {
                    Singleton<MbrManager>.GetInstance().SendSTBFunctionKey(targetSourceType, action);
                }

                // Called on both the source-change and already-current paths, after the key has
                // been sent.
                BPI.GetInstance().Pause();
            }
        }

        /// <summary>
        /// To send HttpRequest to MBR
        /// </summary>
        /// <param name="hdmiPort"></param>
        /// <param name="mbrIndex"></param>
        /// <param name="action"></param>
        public static void LaunchHttpRequest(int hdmiPort, int mbrIndex, string action)
        {
            // If the source is not match, App can't get 'mbrActivityIndex' and action will be failed.
            // if current source is not target source, change source firstly.
            if (Singleton<MbrManager>.GetInstance().CheckCurrentSource(GetSourceType(EParamSource.HDMI, hdmiPort)) == false)
            {
                // As in LaunchMbrRequest, the request is sent immediately after starting the
                // source change, without waiting for it to complete.
                ChangeSource(EParamSource.HDMI, hdmiPort, mbrIndex);
            }

            // Returns as soon as the request has started; the HTTP response is only logged later
            // by DoHttpRequestAsync.
            DoHttpRequestAsync(action);

            BPI.GetInstance().Pause();
        }

        #endregion

        #region JSON

        /// <summary>
        /// Parse somple json string to class type object
        /// </summary>
        /// <typeparam name="ClassType"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public static ClassType DeserializeJson<ClassType>(string json)
        {
            // A null input and a JsonException both return default(ClassType), which is null for
            // reference types; other exception types are not caught here.
            if (json != null)
            {
                try
                {
                    return JsonConvert.DeserializeObject<ClassType>(json);
                }
                catch (JsonException e)
                {
                    Logger.Error(string.Format("{0}", e.Message));
                    Logger.Error(string.Format("Failed to deserialize '{0}'", json));
                }
            }

            return default(ClassType);
        }

        /// <summary>
        /// Parse simple json string to Dictionary type object
        /// GetJsonValue("{ "id" : "2", "property" : "SRVC_ID", "value" : "46530904" }", "SRVC_ID") returns '46530904'
        /// GetJsonValue("{ "id" : "2", "property" : "SRVC_ID", "value" : "46530904" }", "PROP_ID") returns 'null'
        /// </summary>
        /// <param name="json">The json.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static string GetJsonValue(string json, string key)
        {
            // Only a flat JSON object of string-convertible values can be read; a nested object or
            // array makes deserialization throw a JsonException, which returns null.
            if (json != null)
            {
                try
                {
                    Dictionary<string, string> jsonDic = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);

                    // Lookup is by key name: for the object in the summary above, key "value"
                    // gives "46530904", key "property" gives "SRVC_ID", and any absent key gives
                    // null.
                    return jsonDic.ContainsKey(key) ? jsonDic[key] : null;
                }
                catch (JsonException e)
                {
                    Logger.Debug("Json could not be deserialized: " + json);
                    Logger.Debug(e.Message);
                }
            }

            return null;
        }

        #endregion

        #region Placeholder

        /// <summary>
        /// The id has the form "s/livetv.func.tv_app" plus "&lt;source&gt;.EPG". It is appended
        /// only when the DTV count setting is non-zero and the digital country is not Vn.
        /// </summary>
        public static void AddEPGFunction(LiveTVParameter param, ref List<string> idList)
        {
            var country_code = GetDigitalCountryCode();
            int numDTV;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NumberOfDtv, out numDTV);

            Logger.Debug($"[Country Code] {country_code} ({(SystemInfoCountryE)country_code}), [NumOfDTV] {numDTV}");

            // Both conditions must hold; a zero DTV count alone is enough to skip the EPG entry.
            if (numDTV != 0 && country_code != (int)SystemInfoCountryE.Vn)
            {
                idList.Add(Component.ComponentID("s/livetv.func.tv_app", $"{param.Source}.{EParamFunction.EPG}"));
            }
        }

        /// <summary>
        /// Exactly one id is always appended: Recording when PVR is supported and a USB storage
        /// source is present, otherwise SchedManager.
        /// </summary>
        public static void AddRecordingOrSM(LiveTVParameter param, ref List<string> idList)
        {
            bool isPVRSupported = LiveTVUtil.IsPVRSupported();
            bool isUSBDeviceConnected = LiveTVUtil.IsUSBDeviceConnected();

            Logger.Debug(string.Format("[isPVRSupported] {0}, [isUSBDeviceConnected] {1}", isPVRSupported, isUSBDeviceConnected));

            if (isPVRSupported && isUSBDeviceConnected)
            {
                idList.Add(Component.ComponentID("s/livetv.func.tv_app", $"{param.Source}.{EParamFunction.Recording}"));
            }
            else
            {
                idList.Add(Component.ComponentID("s/livetv.func.tv_app", $"{param.Source}.{EParamFunction.SchedManager}"));
            }
        }

        public static void AddDataServiceList(LiveTVParameter param, ref List<string> idList)
        {
            var country_code = GetDigitalCountryCode();

            Logger.Debug($"[Country Code] {country_code}");

            // Only the Ae, Tr and Za country values add the data service list id; every other
            // country adds nothing.
            switch (country_code)
            {
                case (int)SystemInfoCountryE.Ae:
                case (int)SystemInfoCountryE.Tr:
                case (int)SystemInfoCountryE.Za:
                    idList.Add(Component.ComponentID("s/livetv.func.tv_app", $"{param.Source}.{EParamFunction.DataServiceList}"));
                    break;
            }
        }

        public static void AddMyTVPlus(LiveTVParameter param, ref List<string> idList)
        {
            string buildPartner;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.OSP_STR_BUILD_PARTNER, out buildPartner);

            // The build partner is compared case-insensitively, so "tvod" and "TVOD" both add the
            // MyTVPlus id.
            if (buildPartner.ToUpperInvariant() == "TVOD")
            {
                idList.Add(Component.ComponentID("s/livetv.func.tv_app", $"{param.Source}.{EParamFunction.MyTVPlus}"));
            }
        }

        public static void AddTVPlusStore(LiveTVParameter param, ref List<string> idList)
        {
            var country_code = GetDigitalCountryCode();

            Logger.Debug($"[Country Code] {country_code}");

            // The store entry is considered only for the Us country value, and then only when the
            // app with TVPlusStoreID is installed.
            if (country_code == (int)SystemInfoCountryE.Us)
            {
                var appInfo = Singleton<FSWebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(TVPlusStoreID);
                bool isInstalled = (appInfo != null);

                Logger.Info($"{TVPlusStoreID} is installed? {isInstalled}");

                if (isInstalled)
                {
                    // Unlike the other functions, this id uses the web_app component prefix rather
                    // than tv_app.
                    idList.Add(Component.ComponentID("s/livetv.func.web_app", $"{param.Source}.{EParamFunction.TVPlusStore}"));
                }
            }
        }

        public static ESourceType GetSourceType(EParamSource source, int hdmiPort = 0)
        {
            // TVPlus has no case and falls through to Undefined along with any other unhandled
            // source.
            switch (source)
            {
                case EParamSource.RF:
                    return ESourceType.TV;
                case EParamSource.AV:
                    return ESourceType.AV1;
                case EParamSource.COMP:
                    return ESourceType.COMP1;
                case EParamSource.HDMI:
                    // HDMI is offset from HDMI1 by the port, so port 1 gives HDMI1 and port 4
                    // gives the value three past HDMI1. The default port 0 gives the value one
                    // below HDMI1.
                    return ESourceType.HDMI1 + (hdmiPort - 1);
                case EParamSource.RVU:
                    return ESourceType.DTVSTB;
            }

            return ESourceType.Undefined;
        }

        #endregion
    }
}
