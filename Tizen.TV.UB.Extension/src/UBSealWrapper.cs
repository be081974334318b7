/*
 * Wraps the Seal service APIs for the web engine, on-TV config, vconf settings, tuning, app
 * launching and timers in static methods that add logging and map replies onto simple return
 * values. GetRemoteContentConfig is the shared entry point: it sends {"activityID":0}, treats the
 * literal reply "error" or a false "ret" flag as failure, and returns parsed JSON or null.
 * GetTVSource and GetSourceName both build on it, GetChannelType combines the TV source with two
 * vconf strings, and GetMsoName and GetProviderSource both end in GetSourceName. No state is kept
 * between calls, so every query goes back to the service. Failures are reported differently per
 * method: null, false, -1, an empty string or the "error" string.
 */
using LitJson;
using System;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
namespace Tizen.TV.UB.Extension
{
    public class UBSealWrapper
    {
        public static void Init()
        {
        }

        /// <summary>
        /// Get web browser debug info
        /// </summary>
        /// <returns></returns>
        public static JsonData GetDebugInfo()
        {
            UBFLogger.Log("");
            JsonData model = null;
            // Exceptions from the debug-info call are logged and swallowed, so a failure reaches
            // the caller only as a null result.
            try
            {
                 model = SealWas.GetDebugInfo();
            }
            catch (Exception e)
            {
                UBFLogger.E(e.Message);
            }
           // The null-conditional keeps this log line from throwing when the call above failed.
           UBFLogger.Log(model?.ToString());
            return model;
        }

        public static string GetUsedMemoryByte()
        {
            UBFLogger.Log("");
            // Unlike GetDebugInfo, nothing here catches exceptions, so a failing service call
            // reaches the caller.
            string memoryData = SealWas.GetUsedMemoryByte();
            if (memoryData != null && memoryData != "")
            {
                // Commas become slashes, so a reply of "120,512" is returned as "120/512"; null or
                // empty replies pass through unchanged.
                memoryData = memoryData.Replace(",", "/");
            }
            UBFLogger.Log("ret: " + memoryData);
            return memoryData;
        }

        public static string GetInfolinkVer()
        {
            UBFLogger.Log("");
            string ver = SealWas.GetInfolinkVer();
            UBFLogger.Log("ret: " + ver);
            return ver;
        }

        /// <summary>
        /// Gets the remote content config by
        /// using Tizen.TV.Service.Seal.SealOntv.GetRemoteContentConfig
        /// </summary>
        public static JsonData GetRemoteContentConfig()
        {
            UBFLogger.Log("");
            JsonData inputData = new JsonData() ;
            inputData["activityID"] = 0 ;
            // The request body is the JSON text of a single-field object with activityID set to 0.
            string inputText = inputData.ToString();
            string result = SealOntv.GetRemoteContentConfig(inputText);
            UBFLogger.Log(result);
            // The service signals failure with the literal string "error" rather than JSON, so
            // that case must be caught before parsing.
            if (result == "error")
            {
                return null;
            }

            // A reply that is neither "error" nor valid JSON makes JsonMapper.ToObject throw, and
            // nothing here or in its callers catches it.
            JsonData resultData = JsonMapper.ToObject(result);

            // Convert.ToBoolean parses the text case-insensitively, so {"ret":false} yields null
            // while {"ret":true} is returned; a "ret" whose text is not a boolean throws
            // FormatException.
            if (resultData == null || (resultData["ret"] != null && !Convert.ToBoolean(resultData["ret"].ToString())))
            {
                UBFLogger.E("error");
                return null;
            }
            return resultData;
        }//end of GetRemoteContentConfig

        //Get Tv Source by GetRemoteContentConfig
        public static int GetTVSource()
        {
            UBFLogger.Log("");
            JsonData remoteContentConfig = GetRemoteContentConfig();

            //Default TV source
            int tv_source = -1;
            // The source is read through its text form, so a value of 3 becomes 3; text that is
            // not an integer makes Convert.ToInt32 throw.
            if (remoteContentConfig != null && remoteContentConfig["config"] != null && remoteContentConfig["config"]["source"] != null)
            {
                tv_source = Convert.ToInt32(remoteContentConfig["config"]["source"].ToString());
            }
            UBFLogger.Log("source = " + tv_source);
            return tv_source;
        }//end of GetTVSource

        public static JsonData GetAppInfo(string appID)
        {
            UBFLogger.Log("appID: " + appID);
            JsonData model = SealWas.GetAppInfo(appID);
            UBFLogger.Log("ret: " + model);
            return model;

        }

        public static bool IsInstalledApp(string appID)
        {
            UBFLogger.Log("appID = " + appID);
            if (appID == null || appID == "")
            {
                return false;
            }
            JsonData data = GetAppInfo(appID);
            UBFLogger.Log("ret = " + (data != null));
            return (data != null);
        }

        public static bool GetTCServiceIdForVC(ref JsonData model)
        {
            UBFLogger.Log("in");
            // The model must already hold service_id and provider_id. It is changed in place and
            // never reassigned, so the caller's object simply gains a TCServiceId entry.
            string service_id = model["service_id"].ToString();
            string provider_id = model["provider_id"].ToString();
            JsonData inputData = new JsonData();
            inputData["onTvProviderId"] = provider_id;
            inputData["onTvServiceId"] = service_id;

            UBFLogger.Log("GetServiceIdFromOnTVProviderAndService inputData: " +
                JsonHelper.Convert2Json(inputData));
            string ret = SealOntv.GetServiceIdFromOnTVProviderAndService(
                JsonHelper.Convert2Json(inputData));

            UBFLogger.Log("GetServiceIdFromOnTVProviderAndService output: " + ret);
            // Only the "error" sentinel returns false before parsing; a parse exception also
            // returns false, through the catch below.
            if (ret == "error")
            {
                return false;
            }
            try
            {
                JsonData retD = JsonHelper.ParseJson(ret);
                // A parsed reply without TCServiceId still returns true and leaves the model
                // unchanged, so true means the exchange worked, not that an id was found.
                if (retD != null && retD.ContainsKey("TCServiceId"))
                {
                    UBFLogger.Log("");
                    string tcServiceId = retD["TCServiceId"].ToString();
                    model["TCServiceId"] = tcServiceId;
                }
            }
            catch (Exception e)
            {
                UBFLogger.E("error: " + e);
                return false;
            }

            return true;
        }

        public static string GetTCServiceId(string provider_id, string service_id)
        {
            JsonData inputData = new JsonData();
            inputData["onTvProviderId"] = provider_id;
            inputData["onTvServiceId"] = service_id;

            UBFLogger.Log("GetServiceIdFromOnTVProviderAndService inputData: " +
                JsonHelper.Convert2Json(inputData));
            string ret = SealOntv.GetServiceIdFromOnTVProviderAndService(
                JsonHelper.Convert2Json(inputData));

            UBFLogger.Log("GetServiceIdFromOnTVProviderAndService output: " + ret);
            if (ret == "error")
            {
                return "error";
            }
            try
            {
                JsonData retD = JsonHelper.ParseJson(ret);
                // When the reply lacks TCServiceId, the raw reply text is returned as-is, so the
                // caller may receive JSON instead of an id.
                if (retD != null && retD.ContainsKey("TCServiceId"))
                {

                    string tcServiceId = retD["TCServiceId"].ToString();
                    ret = tcServiceId;
                }
            }
            catch (Exception e)
            {
                UBFLogger.E("error: " + e);
                return "error";
            }
            return ret;
        }

        public static string GetChannelType()
        {
            // "RF" is the fallback whenever no branch below matches.
            string channelType = "RF";
            int tv_source = GetTVSource();
            string strConnectionType = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_MVPD_IS_IPCONTROL);
            string strConnectionTypeDetail = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_MVPD_SELECTED_MVPD);
            
            UBFLogger.Log("strConnectionType : " + strConnectionType);
            UBFLogger.Log("strConnectionTypeDetail : " + strConnectionTypeDetail);

            // The IP test runs first and does not consult tv_source, so an IP connection with an
            // unrecognised detail string keeps the "RF" default even when the source is HDMI.
            if (strConnectionType == "IP")
            {
                // Only these three detail strings map to their own channel types.
                if (strConnectionTypeDetail == "livetv_directv")
                {
                    UBFLogger.Log("directv");
                    channelType = "directv";
                }
                else if (strConnectionTypeDetail == "livetv_dish")
                {
                    UBFLogger.Log("dish");
                    channelType = "dish";
                }
                else if (strConnectionTypeDetail == "livetv_twc")
                {
                    UBFLogger.Log("twc");
                    channelType = "twc";
                }
            }
            else if (strConnectionType == "RF" || tv_source == Convert.ToInt32(UBCommonDefine.Source_e.SOURCE_TYPE_TV))
            {
                channelType = "RF";
            }
            else if (strConnectionType == "MBR" || tv_source == Convert.ToInt32(UBCommonDefine.Source_e.SOURCE_TYPE_HDMI1)
                    || tv_source == Convert.ToInt32(UBCommonDefine.Source_e.SOURCE_TYPE_HDMI2)
                    || tv_source == Convert.ToInt32(UBCommonDefine.Source_e.SOURCE_TYPE_HDMI3)
                    || tv_source == Convert.ToInt32(UBCommonDefine.Source_e.SOURCE_TYPE_HDMI4))
            {
                channelType = "MBR";
            }
            UBFLogger.Log("channelType : " + channelType);

            return channelType;
        }//end of GetChannelType

        public static string GetSourceName()
        {
            string result = "";
            JsonData remoteContentConfig = GetRemoteContentConfig();
            // A config carrying errorRet set to true is treated like a missing config, and an
            // empty string is returned.
            if (remoteContentConfig == null || (remoteContentConfig["errorRet"] != null &&
                    Convert.ToBoolean(remoteContentConfig["errorRet"].ToString())))
            {
                UBFLogger.Log("remoteContentConfig error");
                return result;
            }

            if (remoteContentConfig.ContainsKey("config") && remoteContentConfig["config"] != null &&
                remoteContentConfig["config"].ContainsKey("str_additional_info_with_json_format")
                && remoteContentConfig["config"]["str_additional_info_with_json_format"] != null)
            {
                UBFLogger.Log("begin to parse str_additional_info_with_json_format");
                // The MSO name sits inside a JSON string embedded in the config, so that string
                // needs a second parse of its own.
                string jString = remoteContentConfig["config"]["str_additional_info_with_json_format"].ToString();
                JsonData jObject = JsonHelper.ParseJson(jString);
                if (jObject != null)
                {
                    result = jObject.GetValue("strMsoName").ToString();
                }
            }
            UBFLogger.Log("value: " + result);
            return result;
        }

        public static string GetMsoName()
        {
            UBFLogger.Log("");
            string MsoName = "";
            // GetMsoName adds only logging around GetSourceName, so an empty result means the
            // config was missing or had no usable embedded info.
            MsoName = GetSourceName();
            UBFLogger.Log("GetMsoName out, MsoName = " + MsoName);
            return MsoName;
        }
        //The same Info, just return MsoName
        public static string GetProviderSource()
        {
            return GetMsoName();
        }

        /// <summary>
        // Called to switch to the given channel.
        /// </summary>
        /// <param name="channel">Channel information.(current)</param>
        /// <param name="major">Channel major number.</param>
        /// <param name="minor">Channel minor number.</param>
        /// <param name="serviceId">Channel Seal service id.</param>
        /// <returns>The specific error type if failed, NULL if succeeded.</returns>
        public static string SetAntenna(string channel, int major, int minor, int serviceId)
        {
            UBFLogger.Log("SetAntenna");
            // The mode label passed to the tune helper is fixed by each Set method. The log only
            // shows whether a result came back, so "ret = True" means an error string was
            // returned.
            string result =  SealTuneHelper.SetAntenna("Antenna", major,minor,serviceId);
            UBFLogger.Log("ret = " + (result != null));
            return result;
        }

        /// <summary>
        // Called to switch to the given channel.
        /// </summary>
        /// <param name="channel">Channel information.(current)</param>
        /// <param name="major">Channel major number.</param>
        /// <param name="minor">Channel minor number.</param>
        /// <param name="source">HDMI source.</param>
        /// <returns>The specific error type if failed, NULL if succeeded.</returns>
        public static string SetMBR(string channel, int major, int minor, int source)
        {
            UBFLogger.Log("SetMBR");
            string result = SealTuneHelper.SetMBR("MBR",major,minor,source);
            UBFLogger.Log("ret = " + (result != null));
            return result;
        }

        /// <summary>
        // Called to switch to the given channel.
        /// </summary>
        /// <param name="channel">Channel information.(current)</param>
        /// <param name="url">MVPD app url.</param>
        /// <returns>The specific error type if failed, NULL if succeeded.</returns>
        public static string SetMVPD(string channel, string url)
        {
            UBFLogger.Log("SetMVPD");
            string result = SealTuneHelper.SetMVPD("MVPD",url);
            UBFLogger.Log("ret = " + (result != null));
            return result;
        }

        /// <summary>
        // Called to switch to the given channel.
        /// </summary>
        /// <param name="channel">Channel information.(current)</param>
        /// <param name="chNum">RVU channel number.</param>
        /// <returns>The specific error type if failed, NULL if succeeded.</returns>
        public static string SetRVU(string channel, string chNum)
        {
            UBFLogger.Log("SetRVU");
            string result = SealTuneHelper.SetRVU("RVU",chNum);
            UBFLogger.Log("ret = " + (result != null));
            return result;
        }

        /// <summary>
        /// Set timer to repeat the callback
        /// </summary>
        /// <param name="type"> timer type : SECOND/MILLISEC/MICROSEC</param>
        /// <param name="delay">time interval, </param>
        //* Type : Int
        //* Required : Yes
        //* Use SetTimerType.SECOND
        //  If type is set as SECOND, then this value indicates seconds.
        //* Use SetTimerType.MILLISEC
        //  If type is set as MILLISEC, then this value indicates
        //  millisec.
        //* Use SetTimerType.MICROSEC
        //  If type is set as MICROSEC, then this value indicates
        //  microsecond.
        /// <param name="cb"> delegate to accept callback</param>
        /// <returns> timer id </returns>
        public static int SetTimer(int type, int delay, SealUtil.CallbackDelegate cb)
        {
            UBFLogger.Log("SetTimer");
            JsonData result = SealUtil.SetTimer(type, delay, cb);
            UBFLogger.Log("ret = " + result);

            // The timer id is parsed from the reply's text, so a reply without a numeric timerID
            // makes this throw instead of returning.
            return int.Parse(result["timerID"].ToString());
        }

        /// <summary>
        /// Called to stop the timer
        /// </summary>
        /// <param name="timerId">the ID of timer to stop</param>
        /// <returns>Return Type : String, "ok" or "failed"</returns>
        public static string StopTimer(int timerId)
        {
            UBFLogger.Log("StopTimer");
            string result = SealUtil.StopTimer(timerId);
            UBFLogger.Log("ret = " + result);
            return result;
        }

        /// <summary>
        /// Called to launch the specified app.
        /// </summary>
        /// <param name="callerID">Called Info. Optional</param>
        public static void LaunchApp(string callerID, string appID, string contentID = "", string method = "",
                string amazonType = "")
        {
            UBFLogger.Log("callerID: " + callerID);
            UBFLogger.Log("appID: " + appID);

            // Order decides the launch type: any non-empty contentID forces a deeplink, even for
            // the TV viewer. Only an empty contentID lets the appID check choose native over
            // normal.
            if (contentID != "" && contentID != null)
            {
                //Content ID is configured, it is launched via deeplink
                UBFLogger.Log("launch type deeplink");
                UBFLogger.Log("launch type amazonType === " + amazonType);
                SealLaunchHelper.LaunchApp("deeplink", appID, callerID,
                            contentID, amazonType, "", null, LaunchCallback);
            }
            else if (appID == "org.tizen.tv-viewer")
            {
                //Tvviewer is not configured with the content id, it is launched via native launch
                UBFLogger.Log("launch type native");
                // The native launch passes empty content fields, because this path is reached only
                // when no contentID was given.
                SealLaunchHelper.LaunchApp("native", appID, callerID, "", "", "", null, LaunchCallback);
            }
            else
            {
                UBFLogger.Log("launch type normal callerID = " + callerID);
                SealLaunchHelper.LaunchApp("normal", appID, callerID,
                                   "", "", "", null, LaunchCallback);
            }
        }

        /// <summary>
        /// The callback every launch path passes to SealLaunchHelper. It only logs the object it
        /// receives, so callers get no launch outcome.
        /// </summary>
        private static void LaunchCallback(object obj)
        {
            UBFLogger.Log("" + obj);
        }

        /// <summary>
        /// Get the value Min before Program Start
        /// </summary>
        public static int GetMinBeforeProgramStart()
        {
            UBFLogger.Log("GetMinBeforeProgramStart");
            // The -1 stays in place when the vconf read throws, so callers can tell that the
            // setting could not be read.
            int value = -1;

            try
            {
                value = SealVconf.GetVconfInt(UBCommonDefine.VCONF_DB_UB_BEFORE_PROGRAM_START);
            }
            catch (Exception en)
            {
                UBFLogger.Log(en.Message.ToString());
            }
            UBFLogger.Log("GetMinBeforeProgramStart ret = " + value);
            return value;
        }

        /// <summary>
        /// Set the value of BeforeProgramStart
        /// </summary>
        public static void SetMinBeforeProgramStart(int value)
        {
            UBFLogger.Log("GetMinBeforeProgramStart value is = " + value);
            // Only values from 0 to 1800000 inclusive are written. For example, 1800000 is stored,
            // while 1800001 or -1 is just logged and the setting stays unchanged.
            if (value > 1800000)
            {
                UBFLogger.Log("[Error] [SetMinBeforeProgramStart] Value is too high");
            }
            else if (value < 0)
            {
                UBFLogger.Log("[Error] [SetMinBeforeProgramStart] Value is too low");
            }
            else
            {
                try
                {
                    // A failed write is only logged. The method returns nothing, so callers cannot
                    // tell whether the value was stored.
                    SealVconf.SetVconfInt(UBCommonDefine.VCONF_DB_UB_BEFORE_PROGRAM_START, value);
                }
                catch (Exception a)
                {
                    UBFLogger.Log(a.Message.ToString());
                }
            }
        }
    } //end of UBSealWrapper
}
