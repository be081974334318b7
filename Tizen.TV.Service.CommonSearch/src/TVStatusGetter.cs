/*
 * Caches TV settings read from vconf and from system info, and turns changes to those settings
 * into app events. The singleton's constructor registers one change listener per watched vconf key
 * before any getter runs. Each listener decodes the native key node, logs it, and then either
 * refreshes a cached field or triggers an EventMediator event. Getters for watched keys fill their
 * cache lazily on first use and after that trust the listener to keep it current. Getters for
 * other values, and the fixed app-name getters, read or return their value on every call.
 */
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using Config = Tizen.TV.System.Config;

namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// Exposes current TV settings to the search code and forwards changes in them. Other classes
    /// reach it through Instance and read fields through the getters rather than reading vconf
    /// themselves.
    /// </summary>
    internal class TVStatusGetter
    {
        /// <summary>
        /// Created when the type is initialized, so the listener registration in the constructor
        /// runs once for this shared instance.
        /// </summary>
        private static readonly TVStatusGetter instance = new TVStatusGetter();
        public static TVStatusGetter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Set to true by the NLG TTS handler just before it asks a view to read its voice guide.
        /// Within this class it is only ever set to true, so clearing it is up to other code.
        /// </summary>
        public bool isNLGTtsStop = false;

        public TVStatusGetter()
        {
            // Listeners are registered here, before any getter fills a cache, so later changes to
            // a key reach the cached field.
            UpdateInfoFromVconf();
        }

        /// <summary>
        /// key/values(vconf) initiate update and listener
        /// </summary>
        public unsafe void UpdateInfoFromVconf()
        {
            // Registers a handler for each watched key. The handler set for a key decides whether
            // it refreshes a cached field, raises an event, or does both.
            SearchLogger.I("start");
            //UpdateLocalSet
            Vconf.NotifyKeyChanged("db/menu_widget/language", OnChangeLanguage, global::System.IntPtr.Zero);
            //update TTs setting and listener
            Vconf.NotifyKeyChanged("db/setting/accessibility/tts", OnChangeTtsSupport, global::System.IntPtr.Zero);
            //focus zoom setting for TTS
            Vconf.NotifyKeyChanged("db/menu/system/accessibility/focuszoom", OnChangeEnlarge, global::System.IntPtr.Zero);
            //high contrast setting for UI
            Vconf.NotifyKeyChanged("db/menu/system/accessibility/highcontrast", OnChangeHighConstrast, global::System.IntPtr.Zero);
            //update provider
            Vconf.NotifyKeyChanged("db/menu/smarthub/setup_provider", OnProvideChanged, global::System.IntPtr.Zero);
            //update setup
            //Start Up Settings -> factory reset
            Vconf.NotifyKeyChanged("db/search-all/reset", OnSetupChanged, global::System.IntPtr.Zero);
            //Start Up Settings -> Resetting TV
            Vconf.NotifyKeyChanged("db/smarthub/reset/search-all", OnSetupChanged, global::System.IntPtr.Zero);
            //keyboard when change to loca chinese, need replace button icon.
            Vconf.NotifyKeyChanged("db/menu/system/device_manager/keyboard_settings/keyboard_options/keyboard_language", OnKeyboardLanguageChanged, global::System.IntPtr.Zero);
            //IP control
            Vconf.NotifyKeyChanged("db/mvpd_list/is_ipcontrol", OnChangeIpControl, global::System.IntPtr.Zero);
            //MVPD type
            Vconf.NotifyKeyChanged("db/mvpd_list/selected_mvpd", OnChangeMvpdType, global::System.IntPtr.Zero);
            //Listen NLG regards TTs running status
            Vconf.NotifyKeyChanged("db/voice-app/playingtts", OnNLGTtsPlayingStateChanged, global::System.IntPtr.Zero);
            //update channel info
            Vconf.NotifyKeyChanged("memory/tv-viewer/modify_channel_info", OnChannelInfoChanged, global::System.IntPtr.Zero);
            SearchLogger.I("end");
        }

        /// <summary>
        /// Fires when the channel info key changes; the value is read as a bool only for logging.
        /// Every change raises EVENT_CHANGE_CHANNEL_INFO with no payload, whatever the new value.
        /// </summary>
        private void OnChannelInfoChanged(global::System.IntPtr node, global::System.IntPtr userData)
        {
            SearchLogger.Log("change vconf");
            // Copies the native node pointer handed to the callback into a managed VconfKeyNode so
            // the Keynode getters can read its name and value.
            VconfKeyNode keyNode =
                    global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var changed_name = Vconf.KeynodeGetName(ref keyNode);
            var changed_value = Vconf.KeynodeGetBool(ref keyNode);
            SearchLogger.Log("changed name : " + changed_name);
            SearchLogger.Log("changed value : " + changed_value);
            EventMediator.Trigger(CommonDefine.Event.EVENT_CHANGE_CHANNEL_INFO, null);
        }

        /// <summary>
        /// Empty string marks the value as not yet loaded. A stored value that is itself empty is
        /// read again from vconf on every call.
        /// </summary>
        private string ipControl = "";
        /// <summary>
        /// IP control off or on
        /// <para>off : 0, on : 1</para>
        /// </summary>
        /// <returns></returns>
        public string GetIpControl()
        {
            // Reads vconf only while the cache is empty; after that OnChangeIpControl keeps the
            // value current.
            if ("" == ipControl)
            {
                ipControl = Vconf.GetString("db/mvpd_list/is_ipcontrol");
            }
            SearchLogger.Log("value: " + ipControl);
            return ipControl;
        }

        /// <summary>
        /// Replaces the cached IP control string with the new value, so the next GetIpControl
        /// returns it without reading vconf.
        /// </summary>
        private void OnChangeIpControl(global::System.IntPtr node, global::System.IntPtr userData)
        {
            SearchLogger.Log("change vconf");
            VconfKeyNode keyNode =
                    global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var changed_name = Vconf.KeynodeGetName(ref keyNode);
            var changed_value = Vconf.KeynodeGetStr(ref keyNode);
            SearchLogger.Log("changed name : " + changed_name);
            SearchLogger.Log("changed value : " + changed_value);
            ipControl = changed_value;
        }

        /// <summary>
        /// Empty string is both "not loaded" and the value meaning no MVPD, so with no MVPD
        /// selected vconf is read on every call.
        /// </summary>
        private string mvpdType = "";
        /// <summary>
        /// used to get current mvpd type
        /// <para>none: return ""</para>
        /// <para>google|vudu|youtube|hulu|dishtv</para>
        /// <para>directv|vivotv|puretv|tablotv|fandangonow|sling</para>
        /// </summary>
        /// <returns></returns>
        public string GetMvpdType()
        {
            // Reads vconf only while the cache is empty. OnChangeMvpdType refreshes it after that.
            if ("" == mvpdType)
            {
                mvpdType = Vconf.GetString("db/mvpd_list/selected_mvpd");
            }
            SearchLogger.Log("value: " + mvpdType);
            return mvpdType;
        }

        /// <summary>
        /// Overwrites the cached MVPD type with the new string. No event is raised, so callers see
        /// the change only on their next GetMvpdType.
        /// </summary>
        private void OnChangeMvpdType(global::System.IntPtr node, global::System.IntPtr userData)
        {
            SearchLogger.Log("change vconf");
            VconfKeyNode keyNode =
                    global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var changed_name = Vconf.KeynodeGetName(ref keyNode);
            var changed_value = Vconf.KeynodeGetStr(ref keyNode);
            SearchLogger.Log("changed name : " + changed_name);
            SearchLogger.Log("changed value : " + changed_value);
            mvpdType = changed_value;
        }

        /// <summary>
        /// Not cached and not watched, so each call reads the key from vconf again.
        /// </summary>
        public string GetCountrycode()
        {
            string value = Vconf.GetString("db/comss/countrycode");
            SearchLogger.Log("value: " + value);
            return value;
        }

        /// <summary>
        /// Holds the full vconf language string; GetLanguage returns only the part before the first
        /// dot. Empty means not yet loaded.
        /// </summary>
        private string menuLanguage = "";
        /// <summary>
        /// used to get current language
        /// </summary>
        /// <returns></returns>
        public string GetLanguage()
        {
            // Loads the raw value once. Later updates come from OnChangeLanguage, which stores the
            // full string.
            if ("" == menuLanguage)
            {
                menuLanguage = Vconf.GetString("db/menu_widget/language");
            }
            string language = "";
            // Keeps the text before the first '.', so "en_US.UTF-8" gives "en_US". A value with no
            // dot, or an empty one, gives "".
            int index = menuLanguage.IndexOf('.');
            if (index != -1)
            {
                language = menuLanguage.Substring(0, index);
            }
            return language;
        }

        /// <summary>
        /// Stores the new language before raising events, so any reader of the cached language
        /// during those events gets the new value. Then it recomputes OSD reversal and raises
        /// EVENT_OSD_REVERSE with that state ahead of EVENT_CHANGE_LANGUAGE.
        /// </summary>
        private void OnChangeLanguage(global::System.IntPtr node, global::System.IntPtr userData)
        {
            SearchLogger.Log("change vconf");
            VconfKeyNode keyNode =
                    global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var changed_name = Vconf.KeynodeGetName(ref keyNode);
            var changed_value = Vconf.KeynodeGetStr(ref keyNode);
            SearchLogger.Log("changed name : " + changed_name);
            SearchLogger.Log("changed value : " + changed_value);
            menuLanguage = changed_value;
            bool state = FunctionProvider.Instance.IsOSDReversed();
            EventMediator.Trigger(CommonDefine.Event.EVENT_OSD_REVERSE, state);
            EventMediator.Trigger(CommonDefine.Event.EVENT_CHANGE_LANGUAGE, null);
        }

        /// <summary>
        /// used to get DTV type
        /// <para>ATSC = 0, DVB = 1, DTMB = 2, ISDBT = 3, 4</para>
        /// <para>NTSC = 4, 5, 6</para>
        /// </summary>
        /// <returns></returns>
        public int GetDTVType()
        {
            // Read from system info on each call; nothing is cached.
            int value = Config.system_info.GetInt(Config.SystemInfoKeye.SystemInfoKeyDtvType);
            SearchLogger.Log("---value: " + value);
            return value;
        }

        /// <summary>
        /// used to get local set
        /// <para>for example:USA, BRAZIL, CHINA, UK, EU, US</para>
        /// </summary>
        /// <returns></returns>
        public string GetLocalSet()
        {
            // Comes from system info, not from the vconf country code key used by GetCountrycode.
            string value = Config.system_info.GetString(Config.SystemInfoKeye.SystemInfoKeyCountryCode);
            SearchLogger.Log("value: " + value);
            return value;
        }

        /// <summary>
        /// check CH Lock is used or not
        /// </summary>
        /// <returns></returns>
        public bool GetCHLock()
        {
            // Filled by Vconf.GetBool. The read's result is not checked, so whatever the call
            // leaves in value is returned.
            bool value;

            // Read fresh on every call; the channel lock key has no listener.
            Vconf.GetBool("db/menu/broadcasting/channel_lock", out value);
            SearchLogger.Log("value: " + value.ToString());
            return value;
        }

        /// <summary>
        /// used to get parent rating
        /// </summary>
        /// <returns></returns>
        public int GetProgramLockDVB()
        {
            // Returns whatever Vconf.GetInt puts in the out parameter; the call's result is not
            // checked.
            int value;

            Vconf.GetInt("db/menu/broadcasting/program-rating-lock-dvb", out value);
            SearchLogger.Log("value: " + value);
            return value;
        }

        /// <summary>
        /// check Program or EPG Lock is used or not
        /// </summary>
        /// <returns></returns>
        internal bool GetProgramLock()
        {
            // Read fresh on every call. This is the general rating lock, separate from the DVB key
            // read by GetProgramLockDVB.
            bool value;

            Vconf.GetBool("db/menu/broadcasting/program-rating-lock", out value);
            SearchLogger.Log("value: " + value.ToString());
            return value;
        }

        /// <summary>
        /// parse vconf to return consent of Viewing data collection
        /// </summary>
        /// <returns></returns>
        public bool GetViewingHistoryPrivacy()
        {
            // Returns false unless the stored JSON holds a "viewing" entry whose string form is
            // exactly "true".
            SearchLogger.Log("in");
            string homedataValue = Vconf.GetString("db/homedatacontrol/disclaimeragrees");
            SearchLogger.Log("homeData: " + homedataValue);

            bool state = false;
            // An empty string skips parsing and returns false.
            if (homedataValue.Length > 0)
            {
                LitJson.JsonData homedata = null;
                // A parse failure is logged and turned into null, so bad JSON yields false rather
                // than an exception.
                try
                {
                    homedata = Tizen.TV.Service.SAF.JsonHelper.ParseJson(homedataValue);
                }
                catch (global::System.Exception e)
                {
                    homedata = null;
                    SearchLogger.Log("Exception: " + e);
                    Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                }
                if (homedata != null)
                {
                    // A missing or null "viewing" entry leaves state false.
                    if (homedata.ContainsKey("viewing") && homedata["viewing"] != null)
                    {
                        // Compares the entry's ToString form, so only that exact lowercase text
                        // counts as consent.
                        if (homedata["viewing"].ToString() == "true")
                        {
                            state = true;
                        }
                        else
                        {
                            state = false;
                        }
                    }
                }
            }

            SearchLogger.Log("return " + state.ToString());
            return state;
        }

        /// <summary>
        /// used the name of EDEN application
        /// </summary>
        /// <returns></returns>
        public string GetEdenAppName()
        {
            // Starts empty so that a failed vconf read falls through to the default name below.
            string value = "";
            // Any exception from the read is logged and swallowed; value stays "".
            try
            {
                value = Vconf.GetString("db/first_screen/type");
            }
            catch (global::System.Exception e)
            {
                SearchLogger.Log("error[" + e.Message + "]");
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }
            SearchLogger.Log("Get Vconf eden app name : " + value);

            // A non-empty vconf value is returned as read. Otherwise, including after an
            // exception, the fixed default package name is used.
            if (value.Length > 0)
            {
                value = value ?? "";
            }
            else
            {
                value = "com.quavilor.tv.csfs";
            }
            SearchLogger.Log("Eden app name : " + value);
            return value;
        }

        /// <summary>
        ///  used the name of UB application
        /// </summary>
        /// <returns></returns>
        public string GetUBAppName()
        {
            // Fixed package name; not read from any setting.
            return "com.quavilor.tv.UniversalBrowse";
        }

        /// <summary>
        /// used the name of Store application
        /// </summary>
        /// <returns></returns>
        public string GetStoreAppName()
        {
            // Fixed package name, returned as is on every call.
            return "com.quavilor.tv.store";
        }

        /// <summary>
        /// used the name of voice application
        /// </summary>
        /// <returns></returns>
        public string GetVoiceAppName()
        {
            // Fixed package name, returned as is on every call.
            return "org.tizen.voice-app";
        }

        /// <summary>
        /// used the name of SearchAll application
        /// </summary>
        /// <returns></returns>
        public string GetSearchAllAppName()
        {
            // Fixed name. OnProvideChanged compares the caller ID against it to decide whether to
            // exit.
            return "com.quavilor.tv.searchall";
        }

        /// <summary>
        /// Nullable so that "not loaded" is kept apart from a real false value.
        /// </summary>
        private bool? ttsSupport = null;
        /// <summary>
        /// used to get TTS support
        /// <para>true : TTS on</para>
        /// <para>false : TTS off</para>
        /// </summary>
        /// <returns></returns>
        public bool GetTtsSupport()
        {
            // Reads vconf only once; after that OnChangeTtsSupport keeps the cache current.
            if (null == ttsSupport)
            {
                bool value = false;
                // value starts false, so false is the fallback if the read does not set it.
                Vconf.GetBool("db/setting/accessibility/tts", out value);
                ttsSupport = value;
            }
            SearchLogger.Log("value: " + ttsSupport);
            return ttsSupport.Value;
        }

        /// <summary>
        /// Refreshes the cached TTS flag so GetTtsSupport reflects the new setting. No event is
        /// raised.
        /// </summary>
        private void OnChangeTtsSupport(global::System.IntPtr node, global::System.IntPtr userData)
        {
            SearchLogger.Log("change vconf");
            VconfKeyNode keyNode =
                    global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var changed_name = Vconf.KeynodeGetName(ref keyNode);
            var changed_value = Vconf.KeynodeGetBool(ref keyNode);
            SearchLogger.Log("changed name : " + changed_name);
            SearchLogger.Log("changed value : " + changed_value);
            ttsSupport = changed_value;
            SearchLogger.Log("ttsSupport : " + ttsSupport);
        }

        /// <summary>
        /// -1 marks "not loaded"; the listener stores 0 or 1 after a change.
        /// </summary>
        private int enlarge = -1;
        /// <summary>
        /// used to get enlarge value.
        /// <para>Enlarge Text : 1, General : 0</para>
        /// </summary>
        /// <returns></returns>
        public int GetEnlarge()
        {
            // Reads straight into the field. After the first successful read, OnChangeEnlarge
            // keeps it current.
            if (-1 == enlarge)
            {
                Vconf.GetInt("db/menu/system/accessibility/focuszoom", out enlarge);
            }
            SearchLogger.Log("enlarge: " + enlarge);
            return enlarge;
        }

        /// <summary>
        /// -1 marks "not loaded"; OnChangeHighConstrast updates it afterward.
        /// </summary>
        private int highContrast = -1;
        /// <summary>
        /// used to get high contrast value.
        /// <para>High Contrast : 1, General : 0</para>
        /// </summary>
        /// <returns></returns>
        public int GetHighContrast()
        {
            // Loads once into the field itself; later values come from the change handler.
            if (-1 == highContrast)
            {
                Vconf.GetInt("db/menu/system/accessibility/highcontrast", out highContrast);
            }
            SearchLogger.Log("highContrast: " + highContrast);
            return highContrast;
        }

        /// <summary>
        /// Updates the cached focus zoom value, then raises EVENT_CHANGE_ENLARGE with the new int,
        /// so listeners get the value without calling GetEnlarge.
        /// </summary>
        private void OnChangeEnlarge(global::System.IntPtr node, global::System.IntPtr userData)
        {
            SearchLogger.Log("change vconf");
            VconfKeyNode keyNode =
                    global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var changed_name = Vconf.KeynodeGetName(ref keyNode);
            var changed_value = Vconf.KeynodeGetInt(ref keyNode);
            SearchLogger.Log("changed name : " + changed_name);
            SearchLogger.Log("changed value : " + changed_value);
            enlarge = changed_value;
            EventMediator.Trigger(CommonDefine.Event.EVENT_CHANGE_ENLARGE, enlarge);
        }

        /// <summary>
        /// Stores the new high contrast value and raises EVENT_CHANGE_HIGH_CONTRAST carrying it.
        /// </summary>
        private void OnChangeHighConstrast(global::System.IntPtr node, global::System.IntPtr userData)
        {
            SearchLogger.Log("change vconf");
            VconfKeyNode keyNode =
                    global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var changed_name = Vconf.KeynodeGetName(ref keyNode);
            var changed_value = Vconf.KeynodeGetInt(ref keyNode);
            SearchLogger.Log("changed name : " + changed_name);
            SearchLogger.Log("changed value : " + changed_value);
            highContrast = changed_value;
            EventMediator.Trigger(CommonDefine.Event.EVENT_CHANGE_HIGH_CONTRAST, highContrast);
        }

        /// <summary>
        /// The new provider string is logged and stored in a local only. The effect of a provider
        /// change depends on which app launched the search.
        /// </summary>
        private void OnProvideChanged(global::System.IntPtr node, global::System.IntPtr userData)
        {
            SearchLogger.Log("change vconf");
            VconfKeyNode keyNode =
              global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var changed_name = Vconf.KeynodeGetName(ref keyNode);
            var changed_value = Vconf.KeynodeGetStr(ref keyNode);
            SearchLogger.Log("changed name : " + changed_name);
            SearchLogger.Log("changed value : " + changed_value);
            string provider = changed_value;
            SearchLogger.Log("-----callerID: " + CommonSearch.callerID);
            // Raises EXIT_COMMON_SEARCH only when the search was started by the search-all app.
            // For any other caller the change is only logged.
            if (CommonSearch.callerID == GetSearchAllAppName())
            {
                EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH, null);
            }
        }

        /// <summary>
        /// Shared by both reset keys. The int value is only logged; any change on either key raises
        /// CLEAR_HISTORY_KEYWORDS.
        /// </summary>
        private void OnSetupChanged(global::System.IntPtr node, global::System.IntPtr userData)
        {
            SearchLogger.Log("change vconf");
            VconfKeyNode keyNode =
              global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var changed_name = Vconf.KeynodeGetName(ref keyNode);
            var changed_value = Vconf.KeynodeGetInt(ref keyNode);
            SearchLogger.Log("changed name : " + changed_name);
            SearchLogger.Log("changed value : " + changed_value);
            EventMediator.Trigger(CommonDefine.Event.CLEAR_HISTORY_KEYWORDS, null);
        }

        /// <summary>
        /// Raw keyboard language code; -1 marks "not loaded". OnKeyboardLanguageChanged refreshes
        /// it.
        /// </summary>
        private int keyboardLanguage = -1;

        public bool IsChineseKeyboard()
        {
            // Loads the code once into the field; later changes arrive through
            // OnKeyboardLanguageChanged.
            if (-1 == keyboardLanguage)
            {
                Vconf.GetInt("db/menu/system/device_manager/keyboard_settings/keyboard_options/keyboard_language", out keyboardLanguage);
            }

            // Counts as Chinese if the code matches any of the five Chinese variants in
            // CommonDefine; any other code, including an unread -1, gives false.
            if (keyboardLanguage == CommonDefine.KEYBOARD_LANGUAGE_CHINESE
                || keyboardLanguage == CommonDefine.KEYBOARD_LANGUAGE_CHINESE_HONGKONG
                || keyboardLanguage == CommonDefine.KEYBOARD_LANGUAGE_CHINESE_SIMPLIFIED
                || keyboardLanguage == CommonDefine.KEYBOARD_LANGUAGE_CHINESE_SINGAPORE
                || keyboardLanguage == CommonDefine.KEYBOARD_LANGUAGE_CHINESE_TRADITIONAL)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the cached code so the next IsChineseKeyboard check uses the new layout. No
        /// event is raised.
        /// </summary>
        private void OnKeyboardLanguageChanged(global::System.IntPtr node, global::System.IntPtr userData)
        {
            SearchLogger.Log("change vconf");
            VconfKeyNode keyNode =
              global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var changed_name = Vconf.KeynodeGetName(ref keyNode);
            var changed_value = Vconf.KeynodeGetInt(ref keyNode);
            SearchLogger.Log("changed name : " + changed_name);
            SearchLogger.Log("changed value : " + changed_value);
            keyboardLanguage = changed_value;
        }

        /// <summary>
        /// used to get current platform performance mode
        /// </summary>
        /// <returns></returns>
        public int GetPerformanceMode()
        {
            // Reads the PLATFORM_FASTBOOT key from system info on every call; nothing is cached.
            Config.SystemInfoKeye systemInfoKey = Config.SystemInfoKeye.PLATFORM_FASTBOOT;
            int value = Config.system_info.GetInt(systemInfoKey);
            SearchLogger.Log("value: " + value);
            return value;
        }

        /// <summary>
        /// used to get current Platform smart TV type
        /// <para>0 : old platform smart TV, 1 : new platform smart TV, 2 : linux TV</para>
        /// </summary>
        /// <returns></returns>
        public int GetPlatformSmartType()
        {
            // Not cached; system info is queried on each call.
            int value = Config.system_info.GetInt(Config.SystemInfoKeye.SystemInfoKeyPlatformType);
            SearchLogger.Log("value: " + value);
            return value;
        }

        /// <summary>
        /// get the vc-line-id
        /// or serviceType
        /// </summary>
        /// <returns></returns>
        public string GetVClineid()
        {
            // Read as a string from system info on every call.
            string value = Config.system_info.GetString(Config.SystemInfoKeye.TV_CHANNEL_LINEUP_ID);
            SearchLogger.Log("value: " + value);
            return value;
        }

        /// <summary>
        /// Acts only when the playing value drops to 0. Non-zero values are logged and ignored. The
        /// path rule ID chosen by PathRuleCallback picks which view's voice guide event is raised.
        /// </summary>
        private void OnNLGTtsPlayingStateChanged(global::System.IntPtr node, global::System.IntPtr userData)
        {
            SearchLogger.Log("change vconf");
            VconfKeyNode keyNode =
              global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var changed_name = Vconf.KeynodeGetName(ref keyNode);
            var changed_value = Vconf.KeynodeGetInt(ref keyNode);
            SearchLogger.Log("changed name : " + changed_name);
            SearchLogger.Log("changed value : " + changed_value);
            if (changed_value == 0)
            {
                // Path rule IDs other than the three listed fall to default and do nothing.
                switch (PathRuleCallback.pathruleID)
                {
                    case "TVSearchAll_19":
                        // With chooser search unsupported, rule 19 falls back to the full search
                        // view's guide instead of the chooser's.
                        if (ChooserView.isNotSupportChooserSearch)
                        {
                            SearchLogger.Log("TVSearchAll_19, isNotSupportChooserSearch == true, ready send voice guide");
                            // The guide is requested only if the view has not read its first-entry
                            // TTS yet, so it is not read twice.
                            if (!FullSearchView.isFirstEnterTTsReaded)
                            {
                                SearchLogger.Log("TVSearchAll_19, isFirstEnterTTsReaded == false, ready send voice guide");
                                // Set before the trigger so that handlers of the event already see
                                // the flag.
                                isNLGTtsStop = true;
                                EventMediator.Trigger(CommonDefine.Event.EVENT_CHANGE_NLG_FULLSEARCHVIEW_TTS, null);
                            }
                            else
                            {
                                SearchLogger.Log("TVSearchAll_19, isFirstEnterTtsReaded == true, not need read again, do noting");
                            }
                        }
                        else
                        {
                            // Chooser search supported: the chooser view's own first-entry flag
                            // decides whether its guide is requested.
                            if (!ChooserView.isFirstEnterTtsReaded)
                            {
                                SearchLogger.Log("TVSearchAll_19, isFirstEnterTtsReaded == false, ready send voice guide");
                                isNLGTtsStop = true;
                                EventMediator.Trigger(CommonDefine.Event.EVENT_CHANGE_NLG_CHOOSER_TTS, null);
                            }
                            else
                            {
                                SearchLogger.Log("TVSearchAll_19, isFirstEnterTtsReaded == true, not need read again, do noting");
                            }
                        }
                        break;
                    // Rules 1 and 22 share one branch, which always targets the full search view.
                    case "TVSearchAll_1":
                    case "TVSearchAll_22":
                        // Same guard as above: request the guide only while the first-entry TTS is
                        // still unread.
                        if (!FullSearchView.isFirstEnterTTsReaded)
                        {
                            SearchLogger.Log(PathRuleCallback.pathruleID + ", isFirstEnterTtsReaded == false, ready send voice guide");
                            isNLGTtsStop = true;
                            EventMediator.Trigger(CommonDefine.Event.EVENT_CHANGE_NLG_FULLSEARCHVIEW_TTS, null);
                        }
                        else
                        {
                            SearchLogger.Log(PathRuleCallback.pathruleID + ", isFirstEnterTtsReaded == true, not need read again, do noting");
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
