/*
 * Caches device and TV settings in one shared DeviceInfo, loading each value from vconf, product
 * info or the channel services the first time its property is read. On that first read most
 * properties register a vconf change handler. The handler re-reads the key and assigns through a
 * private setter, and setDeviceValue then passes the property name and new value to each
 * DeviceChangeEvent subscriber. The MSO config JSON feeds HeadendID, LineupID, DeviceType and
 * SourceId, and these, together with Ipcontrol, choose which service fills the channel lists.
 * Construction computes the feature flags and registers the parental lock handlers, whose changes
 * are reported under the key ParentalLockChanged.
 */
using LitJson;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.TV.System;
using Tizen.TV.System.Information;
using Config = Tizen.TV.System.Config;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Collections.Generic;

namespace Tizen.TV.UB.Extension
{
    /// <summary>
    /// Values are cached in fields where null marks "not loaded yet" (-1 for sourceId, an empty
    /// list for the channel lists), so a source that returns null is asked again on every read.
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// Shared instance; the constructor is also public, and each instance registers its own
        /// vconf handlers in init.
        /// </summary>
        public static readonly DeviceInfo Instance = new DeviceInfo();
        /// <summary>
        /// Combined delegate behind DeviceChangeEvent; RaiseDeviceKeyChanged walks its invocation
        /// list one subscriber at a time.
        /// </summary>
        private DeviceChangedEventHandler deviceKeyChangedCB;
        private string modelid = null;
        private string countryCode = null;
        private string langCode = null;
        private string firmcode = null;
        private string infolinkVer = null;
        private string duid = null;
        private string hostUrl = null;
        private string lineupID = null;
        private string psid = null;
        private string aToken = null;
        private JsonData jsonMsoConfig = null;
        private string is_ipcontrol = null;
        /// <summary>
        /// Starts as "1080" and is not loaded from any source; only its private setter can change
        /// it.
        /// </summary>
        private string resolution = "1080";
        /// <summary>
        /// Nullable so that null marks not loaded; once loaded they hold the vconf int converted to
        /// bool.
        /// </summary>
        private bool? highContrast = null;
        private bool? enlarge = null;
        private JsonData channelInfoData = null;
        /// <summary>
        /// These three lists are filled on the first read of ChannelList, SourceIDList and
        /// SourceIdList, and rebuilt only while they are still empty.
        /// </summary>
        private IList<string> channelList = new List<string>();
        private IList<string> sourceIDList = new List<string>();
        private IList<int> sourceIdList = new List<int>();
        /// <summary>
        /// Maps program source id text to channel number; it is filled only as a side effect of
        /// reading SourceIdList, and getMBRChannelNumber looks it up.
        /// </summary>
        private Dictionary<string, string> mbrChList = new Dictionary<string, string>();
        private string userToken = "";
        private string headendID = null;
        private string deviceType = null;
        /// <summary>
        /// -1 means not loaded, and it is also what a non-integer source gives, so such a config is
        /// parsed again on every read.
        /// </summary>
        private int sourceId = -1;
        /// <summary>
        /// Backing value for the write-only ParentalLockChanged property; it only carries the flag
        /// into the change event.
        /// </summary>
        private bool parentalLockChanged = false;
        public bool checkGolbalAdultFlag = true;
        public event DeviceChangedEventHandler DeviceChangeEvent
        {
            add{
                deviceKeyChangedCB += value;
            }
            remove{
                deviceKeyChangedCB -= value;
            }
        }
        /// <summary>
        /// All setup happens in init, so creating a DeviceInfo reads system info and vconf right
        /// away.
        /// </summary>
        public DeviceInfo()
        {
            init();
        }

        private void init()
        {
            // LiteMode must be set before IsPreloadSupported runs, because that method reads it.
            LiteMode = IsLiteMode();
            UBFLogger.Log("LiteMode:"+LiteMode.ToString());
            // IsSportsSupport reads CountryCode, so the country code is loaded and its change
            // handler registered during construction.
            SupportSports = IsSportsSupport();
            UBFLogger.Log("SupportSports:"+SupportSports.ToString());
            IsPreloadSupport = IsPreloadSupported();
            UBFLogger.Log("IsPreloadSupport:"+IsPreloadSupport.ToString());
            ETVType = UBUtil.GetTVType();
            UBFLogger.Log("ETVType:" + ETVType);
            // The three lock handlers are registered up front, because no getter would
            // otherwise register them.
            SealRest.init();
            SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_MENU_CHANNEL_LOCK, OnChannelLockChange);
            SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_MENU_PROGRAM_RATING_LOCK_DVB, OnRatingLockDVBChange);
            SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_MENU_PROGRAM_RATING_LOCK, OnRatingLockChange);
        }
        /// <summary>
        /// Set once in init; later assignments from outside raise no change event, because these
        /// setters do not go through setDeviceValue.
        /// </summary>
        public bool LiteMode { get; set; }
        public bool SupportSports { get; set; }
        public bool IsPreloadSupport { get; set; }
        public TVType ETVType { get; set; }
        //VCONF_DB_COMSS_HOST_URL, ""
        public string HostUrl
        {
            get
            {
                // A null result is not cached as loaded, so the next access reads the key again
                // and registers the handler again; the same pattern holds for the other
                // vconf-backed getters.
                if (hostUrl == null)
                {
                    SealVconf.UnsetOnChangeHandler(UBCommonDefine.VCONF_DB_COMSS_HOST_URL);
                    hostUrl = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_COMSS_HOST_URL);
                    SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_COMSS_HOST_URL, OnHostUrlChange);
                }
                return hostUrl;
            }
            private set
            {
                setDeviceValue<string>(ref hostUrl, value);
            }
        }

        /// <summary>
        /// Offcial ISO 3166-1 coutry code, if Antigua and Barbuda(AA) also return US.
        /// </summary>
        public string CountryCode
        {
            // Only the returned value is mapped: the field keeps "AA", and LineupID checks that
            // raw field directly.
            get
            {
                if (countryCode == null)
                {
                    SealVconf.UnsetOnChangeHandler(UBCommonDefine.VCONF_DB_COMSS_COUNTRYCODE);
                    countryCode = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_COMSS_COUNTRYCODE);
                    SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_COMSS_COUNTRYCODE, OnCountryCodeChange);
                }
                //Re: Universal Guide stops to launch when changing country from Korea to Antigua Barbuda
                if (countryCode != null && countryCode.Equals("AA"))
                    return "US";
                else return countryCode;
            }
            private set
            {
                setDeviceValue<string>(ref countryCode, value);
            }
        }
        public string LangCode
        {
            get
            {
                if (langCode == null)
                {
                    SealVconf.UnsetOnChangeHandler(UBCommonDefine.VCONF_DB_MENU_WIDGET_LANGUAGE);
                    langCode = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_MENU_WIDGET_LANGUAGE);
                    SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_MENU_WIDGET_LANGUAGE, OnLangCodeChange);
                }
                return langCode;
            }
            private set
            {
                setDeviceValue<string>(ref langCode, value);
            }
        }
        /// <summary>
        /// Gets the voice dictation language code.
        /// Example, if UI's langCode is en.AU, en.GB, en.US return en
        /// </summary>
        /// <value>The FF dictation language code.</value>
        public string VDLangCode
        {
            get
            {
                // Takes the text before the first dot, so "en.GB" gives "en"; a code without a
                // dot, such as "ko", or a null LangCode falls back to "en".
                string vdLang = "en";
                if (LangCode != null)
                {
                    string tempStr = LangCode;
                    int index = tempStr.IndexOf('.');
                    if (index != -1)
                    {
                        vdLang = tempStr.Substring(0, index);
                    }
                }
                return vdLang;
            }
        }

        /// <summary>
        /// VCONF_DB_MVPD_IS_IPCONTROL, "RF"
        /// </summary>
        public string Ipcontrol
        {
            get
            {
                // The cached text is compared with the SourceType channel types in ChannelList and
                // getChannelListData.
                if (is_ipcontrol == null)
                {
                    SealVconf.UnsetOnChangeHandler(UBCommonDefine.VCONF_DB_MVPD_IS_IPCONTROL);
                    is_ipcontrol = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_MVPD_IS_IPCONTROL);
                    SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_MVPD_IS_IPCONTROL, OnIsIPControlChange);
                }
                return is_ipcontrol;
            }
            private set
            {
                setDeviceValue(ref is_ipcontrol, value);
            }
        }

        /// <summary>
        /// { "lineup_id" : NULL, "index" : 0, "city_name" : NULL, "state_name" : NULL }
        /// </summary>
        public string LineupID
        {
            get
            {
                // Reading this.CountryCode for the log loads the countryCode field if needed, so
                // the "AA" test on the raw field sees the stored value; for "AA" the lineup is the
                // fixed "79" and the MSO config is not read.
                UBFLogger.E ("this.CountryCode = "+ this.CountryCode);
                if (countryCode != null && countryCode.Equals("AA"))
                    return "79";
                else
                {
                    if (lineupID == null)
                    {
                        // The lineup id sits inside a JSON string nested in the MSO config, so
                        // config.str_additional_info_with_json_format is parsed again and its
                        // strLineUpID read; if any level is missing, lineupID stays null and the
                        // parse repeats on the next read.
                        if (MsoConfig != null && MsoConfig.ContainsKey("config") && MsoConfig.GetValue("config")?.ContainsKey("str_additional_info_with_json_format") == true)
                        {
                            JsonData strAddInfo = JsonMapper.ToObject(MsoConfig.GetValue("config").GetValue("str_additional_info_with_json_format")?.ToString());
                            if (strAddInfo != null && strAddInfo.ContainsKey("strLineUpID"))
                            {
                                UBFLogger.Log("strLineUpID!!!");
                                lineupID = strAddInfo.GetValue("strLineUpID")?.ToString();
                            }
                        }
                    }
                    return lineupID;
                }
            }
            private set
            {
                setDeviceValue(ref lineupID, value);
            }
        }

        /// <summary>
        /// return like T-KLTAEUC-2302.0.k
        /// </summary>
        public string FirmCode
        {
            get
            {
                // No change handler is registered for firmware or Infolink version, so after the
                // first non-null read these keep their cached value.
                if (firmcode == null)
                {
                    firmcode = SealProductInfo.GetFirmware();
                }
                return firmcode;
            }
            private set
            {
                setDeviceValue(ref firmcode, value);
            }
        }
        public string InfolinkVer
        {
            get
            {
                if (infolinkVer == null)
                {
                    infolinkVer = SealWas.GetInfolinkVer();
                }
                return infolinkVer;
            }
            private set
            {
                setDeviceValue(ref infolinkVer, value);
            }
        }
        /// <summary>
        /// UC No Need return true/false  APP Needneed return 0, 1
        /// return false(zoom off)
        /// </summary>
        public bool Enlarge
        {
            get
            {
                if(!enlarge.HasValue)
                {
                    SealVconf.UnsetOnChangeHandler(UBCommonDefine.VCONF_DB_MENU_FOCUSZOOM);
                    // Convert.ToBoolean maps 0 to false and any other int to true.
                    enlarge = Convert.ToBoolean(SealVconf.GetVconfInt(UBCommonDefine.VCONF_DB_MENU_FOCUSZOOM));
                    SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_MENU_FOCUSZOOM, OnEnlargeChange);
                }
                // The field was filled just above when it was empty, so in effect this returns the
                // stored flag.
                if (enlarge.HasValue && enlarge == false)
                    return false;
                else return true;
            }
            private set
            {
                setDeviceValue(ref enlarge, value);
            }
        }

        public bool HighContrast
        {
            get
            {
                if(!highContrast.HasValue)
                {
                    SealVconf.UnsetOnChangeHandler(UBCommonDefine.VCONF_DB_MENU_HIGHCONTRAST);
                    highContrast = Convert.ToBoolean(SealVconf.GetVconfInt(UBCommonDefine.VCONF_DB_MENU_HIGHCONTRAST));
                    SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_MENU_HIGHCONTRAST, OnHighConstrastChange);
                }
                if (highContrast.HasValue && highContrast == false)
                    return false;
                else return true;
            }
            private set
            {
                setDeviceValue(ref highContrast, value);
            }
        }
        /// <summary>
        /// ex) UN88JS9500UXXZ
        /// </summary>
        public string ModelID
        {
            get
            {
                if (modelid == null)
                {
                    SealVconf.UnsetOnChangeHandler(UBCommonDefine.VCONF_DB_COMSS_MODELID);
                    modelid = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_COMSS_MODELID);
                    SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_COMSS_MODELID, OnModelIDChange);
                }
                return modelid;
            }
            private set
            {
                setDeviceValue(ref modelid, value);
            }
        }
        /// <summary>
        /// return like 7000f003-0006-1a10-8500-643150af6602
        /// </summary>
        public string Duid
        {
            get
            {
                if (duid == null)
                {
                    SealVconf.UnsetOnChangeHandler(UBCommonDefine.VCONF_DB_COMSS_DUID);
                    duid = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_COMSS_DUID);
                    SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_COMSS_DUID, OnDuidChange);
                }
                return duid;
            }
            private set
            {
                setDeviceValue(ref duid, value);
            }
        }
        /// <summary>
        /// get mso config from system
        /// </summary>
        public JsonData MsoConfig
        {
            get
            {
                if (jsonMsoConfig == null)
                {
                    SealVconf.UnsetOnChangeHandler(UBCommonDefine.VCONF_DB_MW_MSO_CONFIG);
                    // A null parse result leaves the field empty, so the key is read and parsed
                    // again on the next access.
                    jsonMsoConfig = JsonMapper.ToObject(SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_MW_MSO_CONFIG));
                    SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_MW_MSO_CONFIG, OnMsoConfigChange);
                }
                return jsonMsoConfig;
            }
            private set
            {
                setDeviceValue(ref jsonMsoConfig, value);
            }
        }

        public string HeadendID
        {
            get
            {
                if (headendID == null)
                {
                    // Read from config.strHeadend of MsoConfig; OnMsoConfigChange clears and
                    // refills it when the config changes.
                    if (MsoConfig != null && MsoConfig.ContainsKey("config") && MsoConfig.GetValue("config")?.ContainsKey("strHeadend") == true)
                    {
                        UBFLogger.Log("strHeadend!!!");
                        headendID = MsoConfig.GetValue("config").GetValue("strHeadend")?.ToString();
                    }
                }

                UBFLogger.E("this.headendID = " + headendID);
                return headendID;
            }
            private set
            {
                setDeviceValue(ref headendID, value);
            }

        }

        public string DeviceType
        {
            get
            {
                if (deviceType == null)
                {
                    // Read from config.strDeviceType; getChannelListData treats "P", "Y" and "N"
                    // as RF and "X" as MBR.
                    if (MsoConfig != null && MsoConfig.ContainsKey("config") && MsoConfig.GetValue("config")?.ContainsKey("strDeviceType") == true)
                    {
                        UBFLogger.Log("strDeviceType!!!");
                        deviceType = MsoConfig.GetValue("config").GetValue("strDeviceType")?.ToString();
                    }
                }
                UBFLogger.E("this.deviceType =" + deviceType);
                return deviceType;
            }
            private set
            {
                setDeviceValue(ref deviceType, value);
            }
        }

        public int SourceId
        {
            get
            {
                if (sourceId == -1)
                {
                    // Only an integer JSON value is taken: source 3 gives 3, while the string "3"
                    // or a missing key leaves -1. A source of 0 makes getChannelListData pick the
                    // RF list.
                    if (MsoConfig != null && MsoConfig.ContainsKey("config") && MsoConfig.GetValue("config")?.ContainsKey("source") == true)
                    {
                        UBFLogger.Log("source!!!");
                        sourceId = (MsoConfig.GetValue("config").GetValue("source"))?.IsInt == true ? int.Parse(MsoConfig.GetValue("config").GetValue("source")?.ToString()) : -1 ;
                    }
                }
                UBFLogger.E("this.sourceId = " + deviceType);
                return sourceId;
            }
            private set
            {
                setDeviceValue(ref sourceId, value);
            }
        }

        /// <summary>
        /// Resolution.
        /// </summary>
        public string Resolution
        {
            get { return resolution; }
            private set { setDeviceValue(ref resolution, value); }
        }

        #region Quavilor Analytics

        /// <summary>
        /// Its change handler writes the psid field directly, so vconf changes are cached here but
        /// are not reported through DeviceChangeEvent; AToken works the same way.
        /// </summary>
        public string PSID
        {
            get
            {
                if (psid == null)
                {
                    SealVconf.UnsetOnChangeHandler(UBCommonDefine.VCONF_DB_AD_PSID);
                    psid = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_AD_PSID);
                    SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_AD_PSID, OnPSIDChange);
                }
                return psid;
            }
            private set
            {
                setDeviceValue(ref psid, value);
            }
        }
        public string AToken
        {
            get
            {
                if (aToken == null)
                {
                    SealVconf.UnsetOnChangeHandler(UBCommonDefine.VCONF_DB_COMSS_ATOKEN);
                    aToken = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_COMSS_ATOKEN);
                    SealVconf.setOnChangeHandler(UBCommonDefine.VCONF_DB_COMSS_ATOKEN, OnATokenChange);
                }
                return aToken;
            }
            private set
            {
                setDeviceValue(ref aToken, value);
            }
        }
        public string UserToken
        {
            get { return userToken; }
            private set { setDeviceValue(ref userToken, value); }
        }
        #endregion
        public JsonData ChannelInfoData
        {
            get
            {
                // A null result (an error, a failed ret or an unknown source type) is not cached,
                // so the service is asked again on the next read; a non-null result is kept, and
                // nothing here clears it.
                if (channelInfoData == null)
                {
                    channelInfoData = getChannelListData();
                }
                return channelInfoData;
            }
        }

        public IList<string> ChannelList
        {
            get
            {
                // The list is built only while it is empty, so a source with no usable entries is
                // queried again on each read, and once filled the list is not rebuilt when the
                // source changes.
                if (channelList.Count <= 0)
                {
                    JsonData chArr = ChannelInfoData;
                    if (chArr != null)
                    {
                        if (chArr.ContainsKey("channel_array"))
                        {
                            UBFLogger.Log("contains channel_array");
                            var channelListArr = chArr["channel_array"];
                            if (channelListArr != null && channelListArr.Count > 0)
                            {
                                for (int i = 0; i < channelListArr.Count; i++)
                                {
                                    // An entry without a minor number adds str_channel_number as
                                    // it is; otherwise major and minor are joined, so major "7"
                                    // and minor "1" give "7.1". An entry whose needed field is
                                    // empty is skipped.
                                    if (string.IsNullOrEmpty(channelListArr[i]["str_minor"]?.ToString()))
                                    {
                                        string strCH = channelListArr[i]["str_channel_number"]?.ToString();
                                        if (!string.IsNullOrEmpty(strCH))
                                        {
                                            channelList.Add(strCH);
                                        }
                                    }
                                    else
                                    {
                                        string strMajor = channelListArr[i]["str_major"]?.ToString();
                                        if (!string.IsNullOrEmpty(strMajor))
                                        {
                                            StringBuilder sb = new StringBuilder();
                                            sb.Append(strMajor);
                                            sb.Append(".");
                                            sb.Append(channelListArr[i]["str_minor"]?.ToString());
                                            channelList.Add(sb.ToString());
                                        }
                                    }
                                }
                            }
                        }
                        else if (Ipcontrol?.Equals (SourceType.CHANNEL_TYPE_IP) == true ) {
                            // The MVPD list is used only when channel_array is absent and
                            // Ipcontrol is IP; its elements are the channel strings themselves,
                            // not objects.
                            if (chArr.ContainsKey ("mvpd_channel_array")) {
                                // An error while indexing the MVPD array is logged, and any
                                // entries already added stay in the list.
                                try {
                                    UBFLogger.Log ("contains mvpd_channel_array");
                                    var channelListArr = chArr ["mvpd_channel_array"];

                                    if (channelListArr != null && channelListArr.Count > 0) {
                                        UBFLogger.Log ("contains mvpd_channel_array, count : " + channelListArr.Count);
                                        for (int i = 0; i < channelListArr.Count; i++) {
                                            string strCH = channelListArr [i]?.ToString ();
                                            if (!string.IsNullOrEmpty (strCH)) {
                                                channelList.Add (strCH);
                                            }
                                        }
                                    } else {
                                        UBFLogger.E ("mvpd_channel_array's count = 0");
                                    }
                                } catch (Exception e) {
                                    UBFLogger.E ("MVPD Ch List parsing error : " + e);
                                }
                            }
                        }

                    }
                }
                return channelList;
            }
            private set
            {
                setDeviceValue(ref channelList, value);
            }
        }
        public IList<string> SourceIDList
        {
            get
            {
                if (sourceIDList.Count <= 0)
                {
                    JsonData chArr = ChannelInfoData;
                    if (chArr != null && chArr.ContainsKey("channel_array"))
                    {
                        UBFLogger.Log("contains channel_array");
                        var channelListArr = chArr["channel_array"];
                        if (channelListArr != null && channelListArr.Count > 0)
                        {
                            for (int i = 0; i < channelListArr.Count; i++)
                            {
                                // Keeps each non-empty str_program_source_id as text, in array
                                // order, duplicates included.
                                string strSourceId = channelListArr[i]["str_program_source_id"]?.ToString();
                                if (!string.IsNullOrEmpty(strSourceId))
                                {
                                    UBFLogger.Log("sourceId = " + strSourceId);
                                    sourceIDList.Add(strSourceId);
                                }
                            }
                        }
                    }
                }
                return sourceIDList;
            }
            private set
            {
                setDeviceValue(ref sourceIDList, value);
            }
        }
        public IList<int> SourceIdList
        {
            get
            {
                if (sourceIdList.Count <= 0)
                {
                    JsonData chArr = ChannelInfoData;
                    if (chArr != null && chArr.ContainsKey("channel_array"))
                    {
                        UBFLogger.Log("contains channel_array");
                        var channelListArr = chArr["channel_array"];
                        if (channelListArr != null && channelListArr.Count > 0)
                        {
                            UBFLogger.Log("contains channel_array chArr.Count : " + channelListArr.Count);
                            for (int i = 0; i < channelListArr.Count; i++)
                            {
                                string strSourceId = channelListArr[i]["str_program_source_id"]?.ToString();
                                if (!string.IsNullOrEmpty(strSourceId))
                                {
                                    // An id such as "12a", or one beyond int range, makes
                                    // int.Parse throw; the id is then logged and left out of both
                                    // sourceIdList and mbrChList.
                                    try
                                    {
                                        int queryInt = int.Parse(strSourceId);
                                        sourceIdList.Add(queryInt);
                                        // The first channel number seen for a source id is kept; a
                                        // later duplicate still adds to sourceIdList but leaves
                                        // the map as it is.
                                        if (!mbrChList.ContainsKey(strSourceId))
                                        {
                                            mbrChList.Add(strSourceId, channelListArr[i]["str_channel_number"]?.ToString());
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        UBFLogger.E("Fail Int Parse : " + e + ", sourceid = " + strSourceId);
                                    }
                                }
                            }
                        }
                    }
                }
                return sourceIdList;
            }
            private set
            {
                setDeviceValue(ref sourceIdList, value);
            }
        }
        private JsonData getChannelListData()
        {
            JsonData channelListData = null;
            string outputStr = null;

            var jsoninput = new JsonData();
            // activityID 0 is the only input sent to the ONTV channel-list calls.
            jsoninput["activityID"] = 0;
            UBFLogger.Log("inputData: " + JsonHelper.Convert2Json<JsonData>(jsoninput));

            // This reads the SourceId property, so a source of 0 selects RF even before
            // SourceId was loaded elsewhere.
            if (Ipcontrol?.Equals(SourceType.CHANNEL_TYPE_RF) == true || DeviceType?.Equals("P") == true
                || DeviceType?.Equals("Y") == true || DeviceType?.Equals("N") == true || SourceId == 0)
            {
                UBFLogger.Log("it is RF");
                outputStr = SealOntv.GetTunableChannelList(JsonHelper.Convert2Json<JsonData>(jsoninput));
            }
            else if (Ipcontrol?.Equals(SourceType.CHANNEL_TYPE_IP) == true)
            {
                UBFLogger.Log("it is IP");
                // The IP branch returns the parsed MVPD list at once, skipping the error-string
                // and ret checks below.
                outputStr = SealUBHelper.GetMVPDChannelList();
                channelListData = JsonHelper.ParseJson(outputStr);
                return channelListData;
            }
            else if (Ipcontrol?.Equals(SourceType.CHANNEL_TYPE_MBR) == true || DeviceType?.Equals("X") == true)
            {
                // This branch is reached only when no RF test matched, so DeviceType "X" with
                // Ipcontrol RF still gets the RF list.
                UBFLogger.Log("it is MBR");
                outputStr = SealOntv.GetFullChannelList(JsonHelper.Convert2Json<JsonData>(jsoninput));
            }
            else
            {
                //defaults
                UBFLogger.Log("");
            }

            if (string.IsNullOrEmpty(outputStr)||outputStr=="error")
            {
                UBFLogger.E("getChannelListData, outputStr have some error = " + outputStr);
                channelListData = null;
            }
            else
            {
                channelListData = JsonHelper.ParseJson(outputStr);
                // Data without a ret key is returned as it is; with one, only the texts "True" and
                // "true" keep it.
                if (channelListData != null&&channelListData.ContainsKey("ret"))
                {
                    UBFLogger.Log("ret: "+ channelListData["ret"]?.ToString());
                    if(channelListData["ret"]?.ToString()!="True" && channelListData["ret"]?.ToString() != "true")
                    {
                        channelListData = null;
                    }
                }
            }
            return channelListData;
        }

        /// <summary>
        /// Get the pp Allow value
        /// </summary>
        /// 
        /// <returns>TRUE on Success od FALSE on Failure.</returns>
        /// <seealso cref="GetPPAllowValue"/>
        public static string GetPPAllowValue()
        {
            string ppAllowValue = "FALSE";
            String agreesValue = SealVconf.GetVconfString("db/homedatacontrol/disclaimeragrees");
            JsonData jsonContext = JsonMapper.ToObject(agreesValue);
            UBFLogger.Log(jsonContext != null ? jsonContext.ToString() : null);
            // Returns the text "TRUE" only when the disclaimer-agreement JSON has viewing equal to
            // "true"; a null parse result gives "FALSE".
            if (jsonContext != null && jsonContext["viewing"] != null && jsonContext["viewing"].ToString() == "true")
            {
                ppAllowValue = "TRUE";
            }
            UBFLogger.Log(ppAllowValue);
            return ppAllowValue;
        }

        public string getMBRChannelNumber(string sourceId)
        {
            try
            {
                UBFLogger.Log("in("+ sourceId + ")");
                // mbrChList is filled only while SourceIdList is read, so before that every lookup
                // returns "0"; "0" is also the answer for an empty id, an unknown id, or any
                // exception.
                if (string.IsNullOrEmpty(sourceId) == true || mbrChList.Count == 0)
                {
                    UBFLogger.E("sourceId==0 || mbrChList.Count == 0");
                    return "0";
                }
                if (mbrChList.ContainsKey(sourceId) == false)
                {
                    UBFLogger.E("Don't have information : input - " + sourceId);
                    return "0";
                }

                string retChNum = "0";
                // A source stored with a missing channel number maps to null, and null is returned
                // rather than "0".
                if (mbrChList.TryGetValue(sourceId, out retChNum) == false)
                {
                    UBFLogger.E("Fail - mbrChList.TryGetValue");
                    return "0";
                }
                UBFLogger.Log("retChNum : " + retChNum);
                return retChNum;
            }
            catch (Exception e)
            {
                UBFLogger.E("Fail - getMBRChannelNumber : " + e);
            }
            return "0";
        }

        public  bool NeedToShowAdultLockPopUpWhenTune()
        {
            bool bNeedToShowPopUp = false;

            string localSet = Config.system_info.GetString(Config.SystemInfoKeye.SystemInfoKeyCountryCode);
            UBFLogger.Log("localSet: " + localSet);

            // Compares the three-letter system-info country code, not the vconf-based CountryCode
            // property.
            if(localSet=="KOR")
            {
                UBFLogger.Log("it's KOR should show popup!");
                bNeedToShowPopUp = true;
            }
            return bNeedToShowPopUp;
        }

        public bool getViewingInfo()
        {
            string ppAllowValue = SealVconf.GetVconfString("db/homedatacontrol/disclaimeragrees");  // Vconf APIS
            JsonData jsonContext = JsonMapper.ToObject(ppAllowValue);

            if( jsonContext != null && jsonContext["viewing"] != null && jsonContext["viewing"].ToString() == "true")
            {
                return true;
            }

            return false;
        }

        private bool IsSafeToKidKOR(string content_rating)
        {
            bool bAdultContent = false;

            int contentRatingInt = -1;
            // Only the part before the first '+' is parsed: "15+" gives 15 and returns true, "19+"
            // gives 19 and returns false, and text that does not parse counts as 0 and returns
            // true. content_rating must not be null, because Split is called on it directly.
            string[] content_rating_Array = content_rating.Split('+');
            if (content_rating_Array != null && content_rating_Array.Length > 0)
            {
                try
                {
                    contentRatingInt = int.Parse(content_rating_Array[0]);
                }
                catch (Exception ex)
                {
                    UBFLogger.Log("Unable to parse as int it's " + content_rating_Array[0] + " " + ex.Message);
                    contentRatingInt = 0;
                }
            }

            if (contentRatingInt < 19)
            {
                bAdultContent = true;
            }
            return bAdultContent;

        }

        private bool IsSafeToKidEU(string content_rating, int programLock)
        {
            bool bAdultContent = false;
            int contentRatingInt = -1;
            if (content_rating != null && content_rating.Length > 0)
            {
                try
                {
                    contentRatingInt = int.Parse(content_rating);
                }
                catch (Exception ex)
                {
                    UBFLogger.Log("Unable to parse as int it's " + content_rating + " " + ex.Message);
                }
            }
            // Returns true when the rating is below programLock plus 3; with programLock 12, "14"
            // returns true and "15" returns false. A null, empty or unparsable rating stays -1,
            // which returns true for any programLock of -3 or more.
            if (contentRatingInt < (programLock + 3))
            {
                bAdultContent = true;
            }

            return bAdultContent;
        }

        public  bool CheckAdultLock (string content_rating)
        {
            return false;
        }

        //if it's using TEST PIN like 0000, should show USER PW input POPUP
        public bool IsDefaultPinCode()
        {
            UBFLogger.Log("start");

            int countryNum;
            SystemSettings.GetValueInt(SystemSettingsKey.LocaleCountry, out countryNum);
            var country = (SystemSettingsCountry)countryNum;

            UBFLogger.Log("SYSTEM_SETTINGS_KEY_COUNTRY : " + country);

            // For these countries, including NotSupported, the method returns false before the PIN
            // is read.
            if (country == SystemSettingsCountry.ArabEmirates
                || country == SystemSettingsCountry.Egypt
                || country == SystemSettingsCountry.Morocco
                || country == SystemSettingsCountry.Israel
                || country == SystemSettingsCountry.Italia
                || country == SystemSettingsCountry.NotSupported)
            {
                UBFLogger.Log("this country no default pin.");
                return false;
            }

            string changePin = SealVconf.GetVconfString("db/menu/system/change_pin");
            UBFLogger.Log("pin password read");

                // Only the exact text "0000" counts; a null or any other PIN returns false.
                if (changePin == "0000")
                {
                    return true;
                }
            return false;
        }

        private bool IsLiteMode()
        {
            int platformSmartType = Config.system_info.GetInt(Config.SystemInfoKeye.SystemInfoKeyPlatformSmartType);
            UBFLogger.Log("platformSmartType = "+ platformSmartType);
            return (platformSmartType == 1) ? true : false;
        }
        private bool IsSportsSupport()
        {
            bool isSupport = true;

            // ToUpper makes the match case-insensitive, and a null CountryCode becomes empty and
            // so stays supported; CountryCode has already mapped "AA" to "US".
            string countryCode =  CountryCode != null ? CountryCode.ToUpper() : "";

            //25360 - UBFR / [Security]EU country ATS, listed channels should not sent to AP
            UBFLogger.E("countryCode = " + countryCode);
            if (countryCode != null)
            {
                if (countryCode.Equals("GB") || countryCode.Equals("FR") || countryCode.Equals("DE") || countryCode.Equals("ES") || countryCode.Equals("IT"))
                {
                    UBFLogger.Log("It is EU country, Block it!");
                    isSupport = false;
                }
            }

            return isSupport;
        }
        private bool IsPreloadSupported()
        {
            UBFLogger.Log("Start");
            bool isSupported = true;
            //  Support a case that LiteMode is not supported DTVA RCU
            if (LiteMode)
            {
                UBFLogger.Log("Lite Mode don't support preload");
                isSupported = false;
            }
            else
            {
                // Outside lite mode the answer comes straight from the system-info preload flag.
                isSupported = Config.system_info.GetBoolean(Config.SystemInfoKeye.SystemInfoKeyVoiceSupportPreload);
            }
            return isSupported;
        }
        /// <summary>
        /// Each change handler ignores obj, re-reads its key from vconf and assigns through the
        /// private setter, so the property name reaches DeviceChangeEvent through CallerMemberName.
        /// </summary>
        private void OnModelIDChange(object obj)
        {
            string value = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_COMSS_MODELID);
            UBFLogger.E("modelID changed = " + value);
            ModelID = value;
        }
        private void OnCountryCodeChange(object obj)
        {
            string value = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_COMSS_COUNTRYCODE);
            UBFLogger.E("countrycode changed = " + value);
            CountryCode = value;
        }
        private void OnLangCodeChange(object obj)
        {
            string value = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_MENU_WIDGET_LANGUAGE);
            UBFLogger.E("langcode changed = " + value);
            LangCode = value;
        }
        private void OnDuidChange(object obj)
        {
            string value = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_COMSS_DUID);
            UBFLogger.E("duid changed = " + value);
            Duid = value;
        }
        private void OnHostUrlChange(object obj)
        {
            string value = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_COMSS_HOST_URL);
            UBFLogger.E("hosturl changed = " + value);
            HostUrl = value;
        }
        private void OnPSIDChange(object obj)
        {
            string value = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_AD_PSID);
            UBFLogger.E("psid changed = " + value);
            psid = value;
        }
        private void OnATokenChange(object obj)
        {
            string value = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_COMSS_ATOKEN);
            UBFLogger.E("AToken changed = " + value);
            aToken = value;
        }
        private void OnIsIPControlChange(object obj)
        {
            string value = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_MVPD_IS_IPCONTROL);
            UBFLogger.E("is_ipContril changed = " + value);
            // A new Ipcontrol does not clear channelInfoData or the channel lists, so they keep
            // the data built for the earlier source type.
            Ipcontrol = value;
        }
        private void OnMsoConfigChange(object obj)
        {
            string value = SealVconf.GetVconfString(UBCommonDefine.VCONF_DB_MW_MSO_CONFIG);
            UBFLogger.E("Mso_config changed = " + value);
            // This local shadows the jsonMsoConfig field; the field itself changes only through
            // the MsoConfig setter below.
            JsonData jsonMsoConfig = null;
            if (string.IsNullOrEmpty(value))
            {
                jsonMsoConfig = null;
            }
            else
            {
                jsonMsoConfig = JsonMapper.ToObject(value);
            }
            // JsonData is not primitive, so this raises a MsoConfig event even when the new JSON
            // matches the old; an empty string stores null, and the next MsoConfig read then loads
            // from vconf again.
            MsoConfig = jsonMsoConfig;
            UBFLogger.E("reset all of key related to mso");
            // The derived keys are cleared first, so a key missing from the new config stays empty
            // instead of keeping its old value. Clearing a non-null string raises an event with a
            // null value; SourceId raises one only if it was not already -1.
            HeadendID = null;
            LineupID = null;
            DeviceType = null;
            SourceId = -1;
            //read all 
            if (jsonMsoConfig == null)
                return;
            // Each key below is set only when it is non-empty, which raises a second event for a
            // key that was cleared above.
            string strHeadend = "";
            if (jsonMsoConfig.ContainsKey("config") && jsonMsoConfig.GetValue("config")?.ContainsKey("strHeadend") == true)
            {
                strHeadend = jsonMsoConfig.GetValue("config").GetValue("strHeadend")?.ToString();
            }

            if (!string.IsNullOrEmpty(strHeadend))
            {
                UBFLogger.E("Headend changed  = " + strHeadend);
                HeadendID = strHeadend;
            }

            string strLineUpID = "";
            if (jsonMsoConfig.ContainsKey("config") && jsonMsoConfig.GetValue("config")?.ContainsKey("str_additional_info_with_json_format") == true)
            {
                // The lineup id is parsed from the nested JSON string, as in the LineupID getter;
                // the "AA" override there still applies when the value is read.
                JsonData strAddInfo = JsonMapper.ToObject(jsonMsoConfig.GetValue("config").GetValue("str_additional_info_with_json_format")?.ToString());
                if (strAddInfo != null && strAddInfo.ContainsKey("strLineUpID"))
                {
                    UBFLogger.Log("strLineUpID!!!");
                    strLineUpID = strAddInfo.GetValue("strLineUpID")?.ToString();
                }
            }

            if (!string.IsNullOrEmpty(strLineUpID))
            {
                UBFLogger.E("Lineup changed  = " + strLineUpID);
                LineupID = strLineUpID;
            }

            string strDeviceType = "";
            if (jsonMsoConfig.ContainsKey("config") && jsonMsoConfig.GetValue("config")?.ContainsKey("strDeviceType") == true)
            {
                strDeviceType = jsonMsoConfig.GetValue("config").GetValue("strDeviceType")?.ToString();
            }

            if (!string.IsNullOrEmpty(strDeviceType))
            {
                UBFLogger.E("DeviceType changed  = " + strDeviceType);
                DeviceType = strDeviceType;
            }

            int nSourceId = -1;
            if (jsonMsoConfig.ContainsKey("config") && jsonMsoConfig.GetValue("config")?.ContainsKey("source") == true)
            {
                // As in the SourceId getter, only an integer JSON value is taken; anything else
                // leaves -1 and SourceId stays cleared.
                nSourceId = (jsonMsoConfig.GetValue("config").GetValue("source"))?.IsInt == true ?
                    int.Parse((jsonMsoConfig.GetValue("config").GetValue("source")).ToString()) : -1;
            }

            if (nSourceId != -1)
            {
                UBFLogger.E("SourceId changed  = " + nSourceId);
                SourceId = nSourceId;
            }

        }
        private void OnHighConstrastChange(object obj)
        {
            UBFLogger.Log("OnHighConstrastChange: obj:" + obj);

            // The new value is read from vconf again, not taken from obj.
            bool value = Convert.ToBoolean(SealVconf.GetVconfInt(UBCommonDefine.VCONF_DB_MENU_HIGHCONTRAST));
            UBFLogger.E("OnHighConstrastChange: " + value.ToString());
            HighContrast = value;
        }
        private void OnEnlargeChange(object obj)
        {
            UBFLogger.Log("OnEnlargeChange: obj:" + obj);

            bool value = Convert.ToBoolean(SealVconf.GetVconfInt(UBCommonDefine.VCONF_DB_MENU_FOCUSZOOM));
            UBFLogger.E("OnEnlargeChange:" + value.ToString());
            Enlarge = value;
        }

        private bool isCountryUsingEUParentalLock()
        {
            bool res = false;
            int dtvType = Config.system_info.GetInt(Config.SystemInfoKeye.SystemInfoKeyDtvRatingProgramType);
            UBFLogger.Log("dtvType: " + dtvType);
            // A rating program type of 1 selects the DVB rating lock in OnRatingLockDVBChange.
            res = dtvType == 1;
            return res;
        }
        private bool isCountryUsingChannelLock()
        {
            bool res = false;
            string countryCode = Config.system_info.GetString(Config.SystemInfoKeye.SystemInfoKeyCountryCode);
            res = (countryCode == "KOR");

            return res;
        }
        /// <summary>
        /// The three lock handlers divide countries so that at most one of them reports a change:
        /// channel lock for KOR, DVB rating lock for other countries with rating type 1, and the
        /// plain rating lock for all the rest.
        /// </summary>
        private void OnChannelLockChange(object obj)
        {
            UBFLogger.E("OnChannelLockChange");
            if (false == isCountryUsingChannelLock())
            {
                UBFLogger.E("not fit current case, do not trigger  'ParentalLockChanged' event");
                return;
            }
            ParentalLockChanged = true;
        }
        private void OnRatingLockDVBChange(object obj)
        {
            UBFLogger.E("OnRatingLockDVBChange");
            if (isCountryUsingChannelLock() || false == isCountryUsingEUParentalLock())
            {
                UBFLogger.E("not fit current case, do not trigger  'ParentalLockChanged' event");
                return;
            }
            ParentalLockChanged = true;
        }
        private void OnRatingLockChange(object obj)
        {
            UBFLogger.E("OnRatingLockChange");
            if (isCountryUsingChannelLock() || isCountryUsingEUParentalLock())
            {
                UBFLogger.E("not fit current case, do not trigger  'ParentalLockChanged' event");
                return;
            }
            ParentalLockChanged = true;
        }

        private bool ParentalLockChanged
        {
            set
            {
                // Setting false first makes the stored value differ from the true that follows, so
                // the primitive comparison in setDeviceValue never skips it and every lock change
                // raises the event.
                parentalLockChanged = false;
                setDeviceValue(ref parentalLockChanged, value);
            }
        }

        private bool setDeviceValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            UBFLogger.Log("setDeviceValue, propertyName = " + propertyName);
            // A null value is stored and reported only when the field was non-null; null over null
            // returns false and raises no event.
            if (value == null)
            {
                if (field == null)
                {
                    UBFLogger.E("field and value both null");
                    return false;
                }
                UBFLogger.Log("value is null but field is not null");
                field = value;
                if (propertyName != null)
                {
                    RaiseDeviceKeyChanged(propertyName, value);
                }
                return true;
            }
            Type valueType = value.GetType();
            // Equal values are skipped only for primitive types such as bool and int (a boxed
            // bool? reports bool). Strings, JsonData and lists are stored and reported even when
            // unchanged, so setting HostUrl to its current text still raises an event.
            if (valueType.GetTypeInfo().IsPrimitive == true && object.Equals(field, value) == true)
            {
                UBFLogger.E("isPrim= true, and field = value");
                return false;
            }
            field = value;
            if (propertyName != null)
            {
                RaiseDeviceKeyChanged(propertyName, value);
            }
            return true;
        }

        /// <summary>
        /// Invokes each subscriber separately, so an exception in one is logged and the rest still
        /// run; the method is public, so other code can also raise a key change directly.
        /// </summary>
        public void RaiseDeviceKeyChanged(string key, object value = null)
        {
            UBFLogger.E("RaisePropertyChanged, propertyName = " + key + ", new value = " + value?.ToString());
            if (deviceKeyChangedCB != null)
            {
                UBFLogger.E("will invoke changeCB");

                var dgts = deviceKeyChangedCB.GetInvocationList();
                UBFLogger.E(key + "'s dgts.count=" + dgts.Length);
                int i = 0;
                foreach (var dgt in dgts)
                {
                    UBFLogger.E("exe " + i + "'s delgate callback:" + dgt.Method.Name+"()");
                    DeviceChangedEventHandler eh = (DeviceChangedEventHandler)dgt;
                    try
                    {
                        eh.Invoke(key, value);
                    }
                    catch (Exception ex)
                    {
                        UBFLogger.E("invokd changeCB exception = " + ex.Message);
                    }
                    i++;
                }
            }
            UBFLogger.E("end");
        }
    }
}
