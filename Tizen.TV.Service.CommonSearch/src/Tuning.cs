/*
 * Resolves search results, which are JSON models typed channel, epg, umd_channel, vc or vc_tvod,
 * to broadcast channels and tunes to them through the Seal wrappers. The remote content config is
 * loaded once when the instance is built. The source, headend, lineup and device-type getters all
 * read it, and they fall back to -1 or an empty string when it carries "errorRet". Two caches are
 * built lazily under locks and rebuilt after each channel-info-change event: a JSON channel list
 * and a ServiceData list of virtual channels. For MBR channel and epg models, TuneChannel reads
 * the channel_number that CheckTunable wrote, so CheckTunable must run first. Tuning ends by
 * switching the input source when needed and launching the viewer app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen;
using System.Runtime.InteropServices;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.Tv.App.FirstScreen.Common;
using LitJson;

namespace Tizen.TV.Service.CommonSearch
{
    class Tuning
    {
        /// <summary>
        /// The static initializer creates the shared instance when the type is first used. That
        /// runs the constructor, so the config query and the event subscription happen then.
        /// </summary>
        private static readonly Tuning instance = new Tuning();
        public static Tuning Instance { get { return instance; } }

        //check Tunable List var
        private static object checkTunableListLocker = new object();
        /// <summary>
        /// There is one lock per lazy list, so a channel-list load and a virtual-list load never
        /// wait on each other. Each lock guards the check-then-set of its own "checked" flag.
        /// </summary>
        private static object checkVCTunableListLocker = new object();
        /// <summary>
        /// remote content config data
        /// </summary>
        private JsonData remoteContentConfig;
        /// <summary>
        /// tunable channel list data
        /// </summary>
        private JsonData tunableCHList;
        /// <summary>
        /// VC service list
        /// </summary>
        private List<ServiceData> vcServiceList;
        /// <summary>
        /// check service list sign
        /// </summary>
        private bool isVCServiceChecked = false;
        /// <summary>
        /// check tunable list sign
        /// </summary>
        private bool isTunableListChecked = false;

        /// <summary>
        /// Loads the config once, since later GetRemoteContentConfig calls return at once while the
        /// field is non-null. It also subscribes so that channel edits invalidate both channel
        /// caches.
        /// </summary>
        public Tuning()
        {           
            GetRemoteContentConfig();
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_CHANNEL_INFO, ChangeChannelInfo);
        }

        /// <summary>
        /// Both flags are cleared before the reloads because each loader returns early while its
        /// flag is set. The remote content config is not reloaded here, so it keeps its first
        /// result for the life of the instance.
        /// </summary>
        private void ChangeChannelInfo(object o)
        {
            isVCServiceChecked = false;
            isTunableListChecked = false;
            GetVCTuableCHList();
            GetTuableCHList();
        }

        /// <summary>
        /// get freesia version
        /// </summary>
        /// <returns></returns>
        public string GetFreesiaVersion()
        {
            // Passes the SealOntv value straight through after logging it.
            string value = SealOntv.GetFreesiaVersion();
            SearchLogger.Log("value: " + value);
            return value;
        }

        /// <summary>
        /// get remote content configuration
        /// </summary>
        /// <returns></returns>
        public void GetRemoteContentConfig()
        {
            // Only the first call queries the service. Once any object is stored, even one marked
            // errorRet, later calls keep it.
            if (remoteContentConfig != null)
            {
                return;
            }
            // An empty object is stored first so that the "errorRet" paths below have something to
            // write into. If parsing throws, this empty object stays and is marked as failed.
            remoteContentConfig = new JsonData();
            JsonData inputData = new JsonData();
            inputData["activityID"] = 0;
            string inputStr = inputData.ToString();
            // The request is {"activityID":0}. The replies "error", "false" and "False" are the
            // failure markers this class checks for on every Seal call.
            string outputStr = SealOntv.GetRemoteContentConfig(inputStr);
            SearchLogger.Log("outputStr : " + outputStr);
            if (outputStr == "error" || outputStr == "false" || outputStr == "False")
            {
                remoteContentConfig["errorRet"] = true;
                return;
            }

            try
            {
                JsonData data = JsonHelper.ParseJson(outputStr);
                // The reply must carry a "ret" that converts to bool. When it is true, the
                // "config" member replaces the empty object and becomes what every config getter
                // reads.
                bool bRet = Convert.ToBoolean(data.GetValue("ret").ToString());
                if (bRet)
                {
                    remoteContentConfig = data.GetValue("config");
                }
                else
                {
                    remoteContentConfig["errorRet"] = true;
                }
            }
            catch (Exception ex)
            {
                SearchLogger.Log(" error: " + ex);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                remoteContentConfig["errorRet"] = true;
            }
        }

        /// <summary>
        /// get current source
        /// </summary>
        /// <returns></returns>
        private int GetCurrentSource()
        {
            // -1 means the config is missing or failed. GetChannelType treats -1 as a non-HDMI
            // source and so reports RF.
            int value = -1;
            // && binds tighter than ||, so the test reads "no config, or errorRet present and
            // true". The same test guards each config getter below.
            if (remoteContentConfig == null || remoteContentConfig["errorRet"] != null &&
                Convert.ToBoolean(remoteContentConfig["errorRet"].ToString()))
            {
                SearchLogger.Log("remoteContentConfig error");
                return value;
            }

            // The config's "source" member is returned as an int. TuneChannel compares it with the
            // hardware source and passes it to SetSource and SetChannelNumberInfo.
            value = Convert.ToInt32(remoteContentConfig["source"].ToString());
            SearchLogger.Log("source value: " + value);

            return value;
        }

        /// <summary>
        /// get current hardware source
        /// </summary>
        /// <returns></returns>
        private int GetCurrentHWSource()
        {
            // The argument 1 is passed as given. The result matters only when it is compared with
            // GetCurrentSource to decide whether to switch input.
            int value = SealTvs.GetCurrentSourceInfo(1);
            SearchLogger.Log("value: " + value);
            return value;
        }

        /// <summary>
        /// change source
        /// </summary>
        private void ChangeSource()
        {
            // Switches the input to the configured source under the app name supplied by
            // TVStatusGetter. The result is only logged, and tuning goes ahead either way.
            bool ret = SealTvs.SetSource(TVStatusGetter.Instance.GetSearchAllAppName(), GetCurrentSource());
            SearchLogger.Log("ret: " + ret);
        }

        /// <summary>
        /// get tunable channel type
        /// 0:RF,1:MBR,2:IP
        /// </summary>
        /// <returns></returns>
        public CommonDefine.Source_Type_e GetChannelType()
        {
            // RF is the default. Example: IP control is not "IP" and the source equals
            // SOURCE_TYPE_HDMI2, so the result is MBR. A failed config gives source -1, which
            // matches no HDMI value, so the result stays RF.
            CommonDefine.Source_Type_e channelType = CommonDefine.Source_Type_e.CHANNEL_TYPE_RF;
            if (TVStatusGetter.Instance.GetIpControl() == "IP")
            {
                channelType = CommonDefine.Source_Type_e.CHANNEL_TYPE_IP;
            }
            else
            {
                int source = GetCurrentSource();
                if (source == Convert.ToInt32(CommonDefine.Source_e.SOURCE_TYPE_HDMI1) ||
                    source == Convert.ToInt32(CommonDefine.Source_e.SOURCE_TYPE_HDMI2) ||
                    source == Convert.ToInt32(CommonDefine.Source_e.SOURCE_TYPE_HDMI3) ||
                    source == Convert.ToInt32(CommonDefine.Source_e.SOURCE_TYPE_HDMI4))
                {
                    channelType = CommonDefine.Source_Type_e.CHANNEL_TYPE_MBR;
                }
            }
            SearchLogger.Log("channel type : " + channelType);
            return channelType;
        }

        public string GetSourceName()
        {
            string value = "";
            if (remoteContentConfig == null || remoteContentConfig["errorRet"] != null &&
                Convert.ToBoolean(remoteContentConfig["errorRet"].ToString()))
            {
                SearchLogger.Log("remoteContentConfig error");
                return value;
            }

            // The MSO name sits inside a JSON string nested in the config. That string is parsed
            // again on each call, and "strMsoName" is read from it.
            string additionalInfo = remoteContentConfig["str_additional_info_with_json_format"].ToString();
            JsonData additionalInfoJson = JsonHelper.ParseJson(additionalInfo);
            value = additionalInfoJson.GetValue("strMsoName").ToString();
            SearchLogger.Log("value: " + value);
            return value;
        }

        public string GetHeadend()
        {
            string value = "";
            if (remoteContentConfig == null || remoteContentConfig["errorRet"] != null &&
                Convert.ToBoolean(remoteContentConfig["errorRet"].ToString()))
            {
                SearchLogger.Log("remoteContentConfig error");
                return value;
            }
            // Read directly from the config's "strHeadend" member, with no nested parsing.
            value = remoteContentConfig["strHeadend"].ToString();
            SearchLogger.Log("value: " + value);
            return value;
        }

        public string GetLineup()
        {
            string value = "";
            if (remoteContentConfig == null || remoteContentConfig["errorRet"] != null &&
                Convert.ToBoolean(remoteContentConfig["errorRet"].ToString()))
            {
                SearchLogger.Log("remoteContentConfig error");
                return value;
            }

            // Uses the same nested JSON string as GetSourceName, reading "strLineUpID" instead.
            string additionalInfo = remoteContentConfig["str_additional_info_with_json_format"].ToString();
            JsonData additionalInfoJson = JsonHelper.ParseJson(additionalInfo);
            value = additionalInfoJson.GetValue("strLineUpID").ToString();
            SearchLogger.Log("value: " + value);
            return value;
        }

        public string GetDeviceType()
        {
            string value = "";
            if (remoteContentConfig == null || remoteContentConfig["errorRet"] != null &&
                Convert.ToBoolean(remoteContentConfig["errorRet"].ToString()))
            {
                SearchLogger.Log("remoteContentConfig error");
                return value;
            }
            // Read directly from the config's "strDeviceType" member.
            value = remoteContentConfig["strDeviceType"].ToString();
            SearchLogger.Log("value: " + value);
            return value;
        }

        /// <summary>
        /// check tunable and get channel number
        /// </summary>
        public bool CheckTunable(ref JsonData model)
        {
            // Returns true only when the model maps to a known channel. On success it writes
            // channel_number, plus TCServiceId for virtual channels or chooser_channel_icon for
            // list matches, and tuning and display read these.
            SearchLogger.Log("in");
            // channel and epg need a valid config. They take the DVB path only when the DTV type
            // is 1 and the channel type is RF, and otherwise the channel-list match.
            if (model["type"].ToString() == "channel" || model["type"].ToString() == "epg")
            {
                if (remoteContentConfig == null || remoteContentConfig["errorRet"] != null &&
                    Convert.ToBoolean(remoteContentConfig["errorRet"].ToString()))
                {
                    SearchLogger.Log("remoteContentConfig error");
                    return false;
                }
                int iDTvType = TVStatusGetter.Instance.GetDTVType();
                //DVB epg, no channel list. ex:JP
                if (iDTvType == 1 && GetChannelType() == CommonDefine.Source_Type_e.CHANNEL_TYPE_RF)
                {
                    return GetDVBEpgTunAble(ref model);
                }
                else
                {
                    return GetEpgTunAble(ref model);
                }
            }
            else if (model["type"].ToString() == "umd_channel")
            {
                if (remoteContentConfig == null || remoteContentConfig["errorRet"] != null &&
                    Convert.ToBoolean(remoteContentConfig["errorRet"].ToString()))
                {
                    SearchLogger.Log("remoteContentConfig error");
                    return false;
                }
                // umd_channel always uses the channel-list match, which parses its "#.#" number.
                return GetEpgTunAble(ref model);
            }
            else if (model["type"].ToString() == "vc" || model["type"].ToString() == "vc_tvod")
            {
                // A vc model needs vc_channel.number. Each service is matched on its major number
                // as text, e.g. number 5 matches a service whose GetMajor() prints "5".
                if (model["vc_channel"] == null || model["vc_channel"] != null &&
                    model["vc_channel"]["number"] == null)
                {
                    SearchLogger.Log("vc_channel number error");
                    return false;
                }
                // Builds the virtual list on first use. Later calls reuse it until a channel-info
                // event clears the flag.
                GetVCTuableCHList();
                if (vcServiceList == null || vcServiceList.Count <= 0)
                {
                    SearchLogger.Log("no vc channel list");
                    return false;
                }

                foreach (ServiceData sd in vcServiceList)
                {
                    if (sd.GetMajor().ToString() == model["vc_channel"]["number"].ToString())
                    {
                        SearchLogger.Log("GetMajor : " + sd.GetMajor());
                        SearchLogger.Log("GetMinor : " + sd.GetMinor());
                        SearchLogger.Log("GetServiceId : " + sd.GetServiceId());
                        // The first match wins. channel_number gets the requested number and
                        // TCServiceId the matching service id, both as strings.
                        model["channel_number"] = model["vc_channel"]["number"].ToString();
                        model["TCServiceId"] = sd.GetServiceId().ToString();
                        return true;
                    }
                }
                return false;
            }
            // Any other model type is reported as not tunable.
            return false;
        }

        /// <summary>
        /// get tune able or not
        /// </summary>
        /// <returns></returns>
        private bool GetEpgTunAble(ref JsonData model)
        {
            // Matches the model against the cached channel list and formats channel_number
            // according to the current channel type.
            SearchLogger.Log("in");
            string channelNumber = "";
            //default: RF #.#
            CommonDefine.Source_Type_e channelType = GetChannelType();
            
            // Loads the list if needed. A failed load keeps errorRet set, so every lookup returns
            // false until the next channel-info event rebuilds the list.
            GetTuableCHList();
            if (tunableCHList == null || tunableCHList["errorRet"] != null &&
                Convert.ToBoolean(tunableCHList["errorRet"].ToString()))
            {
                SearchLogger.Log("tunable channel list error");
                return false;
            }

            //Get list from GetTuableCHList
            JsonData chArray = tunableCHList["channel_array"];
            if (model["type"].ToString() == "channel" || model["type"].ToString() == "epg")
            {
                if (model["channel"] == null || model["channel"] != null &&
                    model["channel"]["source_id"] == null)
                {
                    SearchLogger.Log("channel source_id error");
                    return false;
                }
                // Linear scan. The first entry whose str_program_source_id equals the model's
                // source_id wins.
                for (int i = 0; i < chArray.Count; i++)
                {
                    string sourceID = model["channel"]["source_id"].ToString();

                    //BP MBR channel source id is CHS, id 1._
                    if (sourceID == chArray[i]["str_program_source_id"].ToString())
                    {
                        SearchLogger.Log("find tunable channel sourceID: " + sourceID);
                        // str_channel_number is the base value, and it is kept as is for MBR and
                        // IP.
                        if (!string.IsNullOrEmpty(chArray[i]["str_channel_number"].ToString()))
                        {
                            channelNumber = chArray[i]["str_channel_number"].ToString();
                        }

                        // For RF, a positive major replaces the base value, with "-minor" appended
                        // when minor is positive. Example: major "7" and minor "2" give "7-2",
                        // minor "0" gives "7", and major "0" keeps str_channel_number.
                        if (channelType == CommonDefine.Source_Type_e.CHANNEL_TYPE_RF)
                        {
                            if (!string.IsNullOrEmpty(chArray[i]["str_major"].ToString()) &&
                                Convert.ToInt32(chArray[i]["str_major"].ToString()) > 0)
                            {
                                channelNumber = chArray[i]["str_major"].ToString();
                                if (!string.IsNullOrEmpty(chArray[i]["str_minor"].ToString()) &&
                                    Convert.ToInt32(chArray[i]["str_minor"].ToString()) > 0)
                                {
                                    channelNumber = channelNumber + "-" + chArray[i]["str_minor"].ToString();
                                }
                            }
                        }
                        SearchLogger.Log("find tunable channel channelNumber: " + channelNumber);
                        model["channel_number"] = channelNumber;
                        // The icon comes from the matched entry, so it is set only on success.
                        ParseChooserChannelIcon(chArray[i], ref model);
                        return true;
                    }
                }
            }
            //epg's source_id not equal channel's source_id in Africa, umd json is like #.#
            else if (model["type"].ToString() == "umd_channel")
            {
                if (model["umd_channel"] == null || model["umd_channel"] != null &&
                    model["umd_channel"]["channel_number"] == null)
                {
                    SearchLogger.Log("umd_channel channel_number error");
                    return false;
                }
                string channel_number = model["umd_channel"]["channel_number"].ToString();
                SearchLogger.Log("channel_number: " + channel_number);
                SearchLogger.Log("chArray.Count: " + chArray.Count);
                for (int i = 0; i < chArray.Count; i++)
                {
                    // RF compares major and minor as text. Example: "7.2" matches str_major "7"
                    // and str_minor "2" and gives "7-2". "7" uses minor "0", matches only a list
                    // minor of exactly "0", and gives "7".
                    if (channelType == CommonDefine.Source_Type_e.CHANNEL_TYPE_RF)
                    {
                        string[] chArr = channel_number.Split('.');
                        string strMajor = chArr[0];
                        string strMinor = chArr.Length > 1 ? chArr[1] : "0";
                        if (chArray[i]["str_major"].ToString() == strMajor &&
                            chArray[i]["str_minor"].ToString() == strMinor)
                        {
                            channelNumber = strMajor;
                            if (strMinor != "0")
                            {
                                channelNumber = channelNumber + "-" + strMinor;
                            }
                            SearchLogger.Log("find tunable channel channelNumber: " + channelNumber);
                            model["channel_number"] = channelNumber;
                            ParseChooserChannelIcon(chArray[i], ref model);
                            return true;
                        }
                    }
                    else
                    {
                        // Other channel types need an exact text match on str_channel_number, and
                        // the number is stored unchanged.
                        if (chArray[i]["str_channel_number"].ToString() == channel_number)
                        {
                            channelNumber = channel_number;
                            SearchLogger.Log("find tunable channel channelNumber: " + channelNumber);
                            model["channel_number"] = channelNumber;
                            ParseChooserChannelIcon(chArray[i], ref model);
                            return true;
                        }
                    }
                }
            }
            // Reached when nothing matched, or when the type is not one of the three handled here.
            return false;
        }

        /// <summary>
        /// get tune able or not for DVB epg channel
        /// </summary>
        /// <returns></returns>
        private bool GetDVBEpgTunAble(ref JsonData model)
        {
            // Resolves the number through the service database instead of the list: the source_id
            // gives a TC service id, and FindService on that id gives the major number.
            SearchLogger.Log("in");
            string channelNumber = "";
            if (model["channel"] == null || model["channel"] != null &&
                    model["channel"]["source_id"] == null)
            {
                return false;
            }
            string sourceID = model["channel"]["source_id"].ToString();
            //find ServiceIdBySourceId
            string serviceId = GetTCServiceIdByProgramSourceID(sourceID);
            // An empty string is how GetTCServiceIdByProgramSourceID reports a failed lookup.
            if (serviceId == "")
            {
                return false;
            }

            //find data via SealTvs.FindService
            try
            {
                JsonData findData = new JsonData();
                JsonData where = new JsonData();
                where[Convert.ToInt32(CommonDefine.Service_Data_Tag_e.SERVICE_ID).ToString()] = serviceId;
                findData["WhereParam"] = where;
                JsonData fetch = new JsonData();
                fetch.SetJsonType(JsonType.Array);
                fetch.Add(Convert.ToInt32(CommonDefine.Service_Data_Tag_e.MAJOR));
                fetch.Add(Convert.ToInt32(CommonDefine.Service_Data_Tag_e.MINOR));
                findData["FetchParam"] = fetch;
                SearchLogger.Log("FindService inputData: " + JsonHelper.Convert2Json(findData));

                string findRes = SealTvs.FindService(JsonHelper.Convert2Json(findData));
                SearchLogger.Log("FindService output: " + findRes);
                if (findRes == "error" || findRes == "false" || findRes == "False")
                {
                    return false;
                }

                JsonData resData = JsonHelper.ParseJson(findRes);
                // Only MAJOR is read from the reply, so channel_number on this path never has a
                // minor part.
                channelNumber = resData[Convert.ToInt32(CommonDefine.Service_Data_Tag_e.MAJOR).ToString()].ToString();

                //find chooser channel list icon
                FindIconForDvbEpg(sourceID, ref model);
            }
            catch (Exception ex)
            {
                SearchLogger.Log("error: " + ex);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                return false;
            }

            // channel_number is written only after every step succeeds. Any exception returns
            // false without touching the model.
            model["channel_number"] = channelNumber;
            return true;
        }

        /// <summary>
        /// get TCServiceId from on tv provider and service for virtual channel
        /// </summary>
        /// <returns></returns>
        public bool GetTCServiceIdFromOnTVProviderAndService(ref JsonData model)
        {
            // Maps vc_channel.provider_id and vc_channel.service_id to a TC service id through
            // SealOntv and stores it in model["TCServiceId"]. It returns false on a failure reply
            // or a parse error.
            SearchLogger.Log("in");
            if (model["vc_channel"] == null)
            {
                return false;
            }
            string serviceId = model["vc_channel"]["service_id"].ToString();
            string providerId = model["vc_channel"]["provider_id"].ToString();

            JsonData outJson = new JsonData();
            outJson["onTvProviderId"] = providerId;
            outJson["onTvServiceId"] = serviceId;
            SearchLogger.Log("GetServiceIdFromOnTVProviderAndService inputData: " + JsonHelper.Convert2Json(outJson));
            string output = SealOntv.GetServiceIdFromOnTVProviderAndService(JsonHelper.Convert2Json(outJson));
            SearchLogger.Log("GetServiceIdFromOnTVProviderAndService output: " + output);
            if (output == "error" || output == "false" || output == "False")
            {
                return false;
            }

            try
            {
                JsonData data = JsonHelper.ParseJson(output);
                string tvServiceId = data["TCServiceId"].ToString();
                model["TCServiceId"] = tvServiceId;
            }
            catch (Exception ex)
            {
                SearchLogger.Log("error: " + ex);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                return false;
            }
            return true;
        }

        public void GetVCTuableCHList()
        {
            try
            {
                // The lock plus the flag make the build run once per event. The flag is set before
                // querying, so if the query throws, the list is not rebuilt until
                // ChangeChannelInfo clears the flag again.
                lock (checkVCTunableListLocker)
                {
                    if (isVCServiceChecked)
                    {
                        SearchLogger.Log("has get service list before");
                        return;
                    }
                    isVCServiceChecked = true;

                    SearchLogger.Log("start get serviceList");
                    //10-3-2. Generate service list
                    IService tcService = TVServiceAPI.Instance().CreateService();
                    // The navigation object fills tvMode, and the same tvMode is then passed to
                    // GetServiceList.
                    IServiceNavigation tcServiceNav = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);
                    TvMode tvMode = new TvMode();

                    tcServiceNav.GetTvMode(tvMode);
                    SearchLogger.Log("tvMode.antennaMode : " + tvMode.antennaMode);
                    SearchLogger.Log("tvMode.serviceMode : " + tvMode.serviceMode);

                    CriteriaHelper criteria = new CriteriaHelper();
                    // The base criteria come from digital navigation mode. The Fetch and Where
                    // calls then add fields by numeric tag before the list query.
                    NavigationModeHelper.GetNavigationCriteria(NavigationMode.Digital, ref criteria, NavigationSortMode.Default);	// Where : antennamode, servicemode
                    criteria.Fetch(12);
                    criteria.Fetch(2);
                    criteria.Fetch(13);
                    criteria.Fetch(14);
                    criteria.Fetch(16);
                    criteria.Fetch(1);
                    criteria.Where(1, 9);
                    // A new list replaces the previous one before the query fills it. CheckTunable
                    // iterates the list after this method returns.
                    vcServiceList = new List<ServiceData>();
                    int ret = tcServiceNav.GetServiceList(criteria, vcServiceList, tvMode, ServiceListType.All, false);
                    SearchLogger.Log("virtual serviceList count : " + vcServiceList.Count);

                    int i = 0;
                    // This loop only logs each service, one numbered block per entry.
                    foreach (ServiceData sd in vcServiceList)
                    {
                        i++;
                        SearchLogger.Log("*******[" + i + "]******");
                        SearchLogger.Log("GetChannelType : " + sd.GetChannelType());
                        SearchLogger.Log("GetChannelNumber : " + sd.GetChannelNumber());
                        SearchLogger.Log("GetMajor : " + sd.GetMajor());
                        SearchLogger.Log("GetMinor : " + sd.GetMinor());
                        SearchLogger.Log("GetServiceId : " + sd.GetServiceId());
                        SearchLogger.Log("GetServiceName : " + sd.GetServiceName());
                        SearchLogger.Log("****************");
                    }
                }
            }
            catch (Exception ex)
            {
                SearchLogger.Log("error : " + ex);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
            }
        }

        public void GetTuableCHList()
        {
            SearchLogger.Log("in");
            try
            {
                // Follows the same once-per-event pattern as the virtual list. The flag is set and
                // tunableCHList is emptied before the query, so a failure leaves either an
                // errorRet-marked object or, if parsing throws, that empty object.
                lock (checkTunableListLocker)
                {
                    SearchLogger.Log("-----start check tunable list");
                    if (isTunableListChecked)
                    {
                        SearchLogger.Log("has get service list before");
                        return;
                    }
                    isTunableListChecked = true;
                    tunableCHList = new JsonData();

                    //get tunable channel list
                    JsonData reqData = new JsonData();
                    reqData["activityID"] = 0;
                    SearchLogger.Log("inputData: " + JsonHelper.Convert2Json(reqData));
                    string relRes;
                    //RF, use tunable channel list
                    if (GetChannelType() == CommonDefine.Source_Type_e.CHANNEL_TYPE_RF)
                    {
                        SearchLogger.Log("it is RF");
                        relRes = SealOntv.GetTunableChannelList(JsonHelper.Convert2Json(reqData));
                        FunctionProvider.Instance.PrintFullLog(relRes);
                    }
                    else
                    {
                        //MBR, use full channel list
                        SearchLogger.Log("it is MBR or IP");
                        relRes = SealOntv.GetFullChannelList(JsonHelper.Convert2Json(reqData));
                        FunctionProvider.Instance.PrintFullLog(relRes);
                    }
                    // A failure reply marks the fresh empty object, and lookups then return false.
                    if (relRes == "error" || relRes == "false" || relRes == "False")
                    {
                        tunableCHList["errorRet"] = true;
                        return;
                    }
                    // The parsed reply must have "ret". Its "channel_array" entries are what
                    // GetEpgTunAble and FindIconForDvbEpg scan.
                    JsonData data = JsonHelper.ParseJson(relRes);
                    SearchLogger.Log("ret: " + data["ret"]);
                    // Any "ret" other than the exact text "True" marks the list as failed. The
                    // mark is written on the parsed reply, which then replaces tunableCHList.
                    if (data["ret"].ToString() != "True")
                    {
                        data["errorRet"] = true;
                    }

                    SearchLogger.Log("end");
                    tunableCHList = data;

                    SearchLogger.Log("-----end check tunable list");
                }
            }
            catch (Exception ex)
            {
                SearchLogger.Log("error : " + ex);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
            }
        }

        /// <summary>
        /// get TC ServiceId by source_id
        /// </summary>
        /// <returns></returns>
        public string GetTCServiceIdByProgramSourceID(string source_id)
        {
            // Returns an empty string on a failure reply or a parse error, and callers treat empty
            // as not found. The request key is "program source id", written with spaces.
            string TCServiceId = "";
            JsonData reqData = new JsonData();
            reqData["activityID"] = 0;
            reqData["program source id"] = source_id;
            SearchLogger.Log("inputData: " + JsonHelper.Convert2Json(reqData));

            string getRes = SealOntv.GetTCServiceIdByProgramSourceID(JsonHelper.Convert2Json(reqData));
            SearchLogger.Log("output: " + getRes);
            if (getRes == "error" || getRes == "false" || getRes == "False")
            {
                return "";
            }

            try
            {
                JsonData data = JsonHelper.ParseJson(getRes);
                TCServiceId = data["TCServiceId"].ToString();
            }
            catch (Exception ex)
            {
                SearchLogger.Log("error: " + ex);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                return "";
            }
            SearchLogger.Log("TCServiceId: " + TCServiceId);
            return TCServiceId;
        }

        /// <summary>
        /// tune channel
        /// </summary>
        public void TuneChannel(JsonData model)
        {
            // First resolves tuning data by model type, then switches source if needed, then tunes
            // according to channel type.
            SearchLogger.Log("type: " + model["type"].ToString());
            CommonDefine.Source_Type_e channelType = GetChannelType();
            string TCServiceId = "";
            string majorNumber = "";
            string minorNumber = "";
            if (model["type"].ToString() == "channel" || model["type"].ToString() == "epg")
            {
                if (model["channel"] == null || model["channel"] != null &&
                    model["channel"]["source_id"] == null)
                {
                    SearchLogger.Log("source id error");
                    return;
                }
                string source_id = model["channel"]["source_id"].ToString();

                // RF does a fresh service-id lookup by source_id, and an empty result aborts
                // tuning.
                if (channelType == CommonDefine.Source_Type_e.CHANNEL_TYPE_RF)
                {
                    //get TCServiceId
                    TCServiceId = GetTCServiceIdByProgramSourceID(source_id);
                    if (TCServiceId == "")
                    {
                        return;
                    }
                }
                //MBR, convert channel number to tune
                //bp data: for RF & direct tune
                else if (channelType == CommonDefine.Source_Type_e.CHANNEL_TYPE_MBR)
                {
                    // MBR uses the channel_number that CheckTunable wrote, as the major number
                    // with minor "0". Example: "512" tunes 512 with minor 0.
                    majorNumber = model["channel_number"].ToString();
                    minorNumber = "0";
                }
            }
            else if (model["type"].ToString() == "umd_channel")
            {
                string channel_number = model["umd_channel"]["channel_number"].ToString();
                // Example: "11.3" gives major "11" and minor "3", and "11" gives minor "0".
                string[] chArr = channel_number.Split('.');
                majorNumber = chArr[0];
                minorNumber = chArr.Length > 1 ? chArr[1] : "0";

                // IP tuning returns here, so it skips the source check and the tuning steps below.
                if (channelType == CommonDefine.Source_Type_e.CHANNEL_TYPE_IP)
                {
                    SearchLogger.Log("it is ip channel");
                    TuningIPChannel(channel_number, majorNumber);
                    return;
                }
                
                if (channelType == CommonDefine.Source_Type_e.CHANNEL_TYPE_RF)
                {
                    JsonData findData = new JsonData();
                    JsonData where = new JsonData();
                    where[Convert.ToInt32(CommonDefine.Service_Data_Tag_e.MAJOR).ToString()] = Convert.ToInt32(majorNumber);
                    where[Convert.ToInt32(CommonDefine.Service_Data_Tag_e.MINOR).ToString()] = Convert.ToInt32(minorNumber);
                    findData["WhereParam"] = where;
                    JsonData fetch = new JsonData();
                    fetch.SetJsonType(JsonType.Array);
                    fetch.Add(Convert.ToInt32(CommonDefine.Service_Data_Tag_e.CHANNEL_TYPE));
                    fetch.Add(Convert.ToInt32(CommonDefine.Service_Data_Tag_e.CHANNEL_NUMBER));
                    fetch.Add(Convert.ToInt32(CommonDefine.Service_Data_Tag_e.FREQUENCY));
                    fetch.Add(Convert.ToInt32(CommonDefine.Service_Data_Tag_e.BANDWIDTH));
                    fetch.Add(Convert.ToInt32(CommonDefine.Service_Data_Tag_e.DIGITAL));
                    fetch.Add(Convert.ToInt32(CommonDefine.Service_Data_Tag_e.BIT_ERROR_RATE));
                    fetch.Add(Convert.ToInt32(CommonDefine.Service_Data_Tag_e.SIGNAL_STRENGTH));
                    fetch.Add(Convert.ToInt32(CommonDefine.Service_Data_Tag_e.SERVICE_ID));
                    fetch.Add(Convert.ToInt32(CommonDefine.Service_Data_Tag_e.SERVICE_NAME));
                    findData["FetchParam"] = fetch;
                    SearchLogger.Log("FindService inputData: " + JsonHelper.Convert2Json(findData));

                    string findRes = SealTvs.FindService(JsonHelper.Convert2Json(findData));
                    SearchLogger.Log("FindService output: " + findRes);
                    if (findRes == "error" || findRes == "false" || findRes == "False")
                    {
                        return;
                    }

                    try
                    {
                        JsonData resData = JsonHelper.ParseJson(findRes);
                        TCServiceId = resData[Convert.ToInt32(CommonDefine.Service_Data_Tag_e.SERVICE_ID).ToString()].ToString();
                    }
                    catch (Exception ex)
                    {
                        SearchLogger.Log("error: " + ex);
                        Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                        return;
                    }
                }
            }

            // Switches input only when the configured and hardware sources differ, so tuning
            // always lands on the configured input.
            if (GetCurrentSource() != GetCurrentHWSource())
            {
                ChangeSource();
            }

            if (channelType == CommonDefine.Source_Type_e.CHANNEL_TYPE_RF)
            {
                // RF stores the id in the model, sets the service, then launches the viewer. Both
                // results are unchecked.
                model["TCServiceId"] = TCServiceId;
                bool tvsRet = SealTvs.SetService(TCServiceId);
                bool aulRes = SealAul.LaunchApp("org.tizen.tv-viewer"); //TVVIEWER_APPID
            }
            //MBER, use channel list
            else if (channelType == CommonDefine.Source_Type_e.CHANNEL_TYPE_MBR)
            {
                // MBR launches the viewer first and then sets the channel by number on the
                // configured source. Models that reach this point with IP channel type get only
                // the source check.
                bool aulRet = SealAul.LaunchApp("org.tizen.tv-viewer"); //TVVIEWER_APPID
                string retTune = SealTune.SetChannelNumberInfo(Convert.ToInt32(majorNumber), Convert.ToInt32(minorNumber), GetCurrentSource());
                SearchLogger.Log("retTune: " + retTune);
            }
        }

        /// <summary>
        /// tune ip channel
        /// </summary>
        /// <param name="channel_number"></param>
        /// <param name="major"></param>
        public void TuningIPChannel(string channel_number, string major)
        {
            // Chooses a route from the MVPD type. RVU tunes with the full channel number. The
            // three named types build a tune URL from the type and the major number. Any other
            // value only launches the viewer.
            SearchLogger.Log("TuningIPChannel in channel_number : " + channel_number);
            SearchLogger.Log("TuningIPChannel in major : " + major);
            string strMVPDType = null;
            
            string vconf_mvpd_type = TVStatusGetter.Instance.GetMvpdType();
            if (vconf_mvpd_type == "livetv_rvu")
            {
                SearchLogger.Log("rvu source");
                SealTune.SetRVUChannel(channel_number);
                return;
            }
            else if (vconf_mvpd_type == "livetv_directv")
            {
                SearchLogger.Log("directv");
                strMVPDType = "directv";
            }
            else if (vconf_mvpd_type == "livetv_dish")
            {
                SearchLogger.Log("dish");
                strMVPDType = "dish";
            }
            else if (vconf_mvpd_type == "livetv_twc")
            {
                SearchLogger.Log("twc");
                strMVPDType = "twc";
            }
            
            //NM control
            if (strMVPDType == null)
            {
                SearchLogger.Log("strMVPDType is NULL. Check vconf value!!");
                bool aulRet = SealAul.LaunchApp("org.tizen.tv-viewer"); //TVVIEWER_APPID
                return;
            }
            else
            {
                // The URL ends with the MVPD type, a tune segment and the major number, so any
                // minor part of the channel number is dropped.
                string actionUrl = "http://localhost:4000/api/v1/" + strMVPDType +
                    "/tune/" + major;
                SearchLogger.Log("MVPD Full URL : " + actionUrl);
                // Unlike ChangeSource, this sets the source unconditionally and under a fixed app
                // name.
                SealTvs.SetSource("com.quavilor.tv.searchall", GetCurrentSource());
                SealTune.SetMVPDChannel(actionUrl);
                bool aulRet = SealAul.LaunchApp("org.tizen.tv-viewer"); //TVVIEWER_APPID
            }
        }

        /// <summary>
        /// tuning MVPD HTTP communication
        /// </summary>
        /// <param name="actionUrl"></param>
        private void TuningMvpdHttp(string actionUrl)
        {
            // Clears the header, param and body state before building this request.
            SearchLogger.Log("in");
            SealRest.ClearHeader();
            SealRest.ClearParam();
            SealRest.ClearBody();
            SealRest.SetSmartTVHeader(false, false, "");
            //Timeout about HTTP Communication and Retry Count
            SealRest.SetTimeout(10000, 3);
            //Set callback delegation (server response return)
            SealRest.CallbackDelegate callback = new SealRest.CallbackDelegate(RestReceive);
            // The reply is delivered to RestReceive, which only logs it. The string returned by
            // Send is not checked.
            string bRet = SealRest.Send(actionUrl, "GET", callback);
        }

        private void RestReceive(JsonData restValue)
        {
            // Logs the "uri" member and then the whole response.
            SearchLogger.Log("restValue uri: " + restValue.GetValue("uri"));
            SearchLogger.Log("restValue : " + restValue.ToString());
        }

        /// <summary>
        /// tune RF type mvpd
        /// </summary>
        /// <param name="channelNumber"></param>
        private void TuneMvpdRF(string channelNumber)
        {
            // Splits "#.#" like TuneChannel, switches source if needed, then sets the channel
            // before launching the viewer.
            SearchLogger.Log("in");
            string[] chArr = channelNumber.Split('.');
            string strMajor = chArr[0];
            string strMinor = chArr.Length > 1 ? chArr[1] : "0";

            if (GetCurrentSource() != GetCurrentHWSource())
            {
                ChangeSource();
            }
            string retTune = SealTune.SetChannel(Convert.ToInt32(strMajor),
                Convert.ToInt32(strMinor));
            bool aulRes = SealAul.LaunchApp("org.tizen.tv-viewer"); //TVVIEWER_APPID
        }

        /// <summary>
        /// tune mbr type mvpd
        /// </summary>
        /// <param name="channelNumber"></param>
        private void TuneMvpdMBR(string channelNumber)
        {
            // Same split and source check as TuneMvpdRF, but it launches the viewer first and then
            // tunes by number on the configured source.
            SearchLogger.Log("in");
            string[] chArr = channelNumber.Split('.');
            string strMajor = chArr[0];
            string strMinor = chArr.Length > 1 ? chArr[1] : "0";
            if (GetCurrentSource() != GetCurrentHWSource())
            {
                ChangeSource();
            }

            bool aulRes = SealAul.LaunchApp("org.tizen.tv-viewer"); //TVVIEWER_APPID
            string retTune = SealTune.SetChannelNumberInfo(Convert.ToInt32(strMajor),
                Convert.ToInt32(strMinor), GetCurrentSource());
        }

        /// <summary>
        /// Sets chooser_channel_icon to str_icon_url with "%02d" replaced by the text after the
        /// first comma of str_url_index. Example: index "1,05" puts "05" into the URL. With no
        /// comma, IndexOf gives -1, so the whole index is used.
        /// </summary>
        private void ParseChooserChannelIcon(JsonData channelItem, ref JsonData model)
        {
            // A null item leaves the model unchanged.
            if (channelItem == null)
            {
                SearchLogger.Log("error");
                return;
            }
            SearchLogger.Log("channelItem : " + channelItem.ToString());

            //get chooser channel list icon
            string chooserChannelIcon = "";
            // A missing str_icon_url still writes the field, as an empty string.
            if (channelItem["str_icon_url"] != null)
            {
                chooserChannelIcon = channelItem["str_icon_url"].ToString();

                if (channelItem["str_url_index"] != null)
                {
                    // Any exception here is ignored, and the unreplaced URL is kept.
                    try
                    {
                        string strIndex = channelItem["str_url_index"].ToString();
                        strIndex = strIndex.Substring(strIndex.IndexOf(",") + 1);
                        chooserChannelIcon = chooserChannelIcon.Replace("%02d", strIndex);
                    }
                    catch (Exception ex)
                    {
                        //ignore
                        SearchLogger.Log("Exception: " + ex);
                        Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                    }
                }
            }
            SearchLogger.Log("chooserChannelIcon = " + chooserChannelIcon);
            model["chooser_channel_icon"] = chooserChannelIcon;
        }

        /// <summary>
        /// find channel icon for each dvb type channel epg
        /// </summary>
        /// <param name="sourceID"></param>
        /// <param name="model"></param>
        private void FindIconForDvbEpg(string sourceID, ref JsonData model)
        {
            // Uses the same cached list as GetEpgTunAble, matching on str_program_source_id. The
            // first match writes the icon. A miss or a failed list leaves the model untouched.
            SearchLogger.Log("----- start");
            //get tunable channel list
            CommonDefine.Source_Type_e channelType = GetChannelType();
            GetTuableCHList();
            if (tunableCHList == null || tunableCHList["errorRet"] != null &&
                Convert.ToBoolean(tunableCHList["errorRet"].ToString()))
            {
                SearchLogger.Log("-----tunable channel list error");
                return;
            }

            //use tunable list
            //no need change logic for RF and MBR, two list have "source_id"

            //Get list from GetTuableCHList
            if (tunableCHList["channel_array"] != null)
            {
                JsonData chArray = tunableCHList["channel_array"];
                // Both the RF and MBR lists carry str_program_source_id, so one scan serves every
                // channel type.
                for (int i = 0; i < chArray.Count; i++)
                {
                    //BP MBR channel source id is CHS, id 1._
                    if (sourceID == chArray[i]["str_program_source_id"].ToString())
                    {
                        SearchLogger.Log("find tunable channel sourceID: " + sourceID);
                        ParseChooserChannelIcon(chArray[i], ref model);
                        return;
                    }
                }
            }
            SearchLogger.Log("----- end");
            return;
        }
    }
}
