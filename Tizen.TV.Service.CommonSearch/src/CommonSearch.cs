/*
 * Builds and drives a search UI inside a parent NUI view given by a host, which must call
 * CreateSearch before anything else. CreateSearch loads the text-resource and shared assemblies
 * from the search install path, then creates the MainView and registers Bixby path-rule callbacks.
 * ShowSearch, HideSearch, DestorySearch, CookData, ResumeView and PauseView act on that MainView
 * and skip their work while it is null. Window focus, key presses and mediator events for language
 * change and exit are routed back into the view. The static callerID picks caller-specific
 * behaviour, and the vconf menu language is turned into a .NET culture name for the text
 * resources.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Loader;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Utility;
using Tizen.TV.System;
using Tizen.TV.Service.Search.CSFS.Common;
using Tizen.TV.Service.SAF;
using SearchTextResources;

using Tizen.Uix.Bixby;
using System.Reflection;
using System.Globalization;

namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// Implements ISearchExtension so a host process can create, show, hide and destroy the search
    /// UI through one object.
    /// </summary>
    public class CommonSearch : ISearchExtension
    {
        /// <summary>
        /// Set from the parent passed to CreateSearch; stays null if that parent is not a View, and
        /// then no MainView is ever created.
        /// </summary>
        private Tizen.NUI.BaseComponents.View rootView = null;
        /// <summary>
        /// Created once in InitCommonSearch and set back to null in DestorySearch; the other
        /// methods use this null check to tell whether the UI is alive.
        /// </summary>
        private MainView mainView = null;
        /// <summary>
        /// Host callback invoked at the end of OnExit to close the search UI.
        /// </summary>
        private CommonSearchEventHandler hideHandler = null;
        /// <summary>
        /// Static, so every instance shares the last caller; it is compared with the search-all and
        /// UB app names to choose caller-specific paths.
        /// </summary>
        public static string callerID = null;
        /// <summary>
        /// True after a non-preloading ShowSearch and false after HideSearch; it gates focus
        /// handling and stops a later preload from overriding a visible search.
        /// </summary>
        private bool isNormolSearchShown = false;

        /// <summary>
        /// performanceText is static, so each new instance replaces the shared list and starts it
        /// with a timestamped entry.
        /// </summary>
        public CommonSearch()
        {
            SearchLogger.Log("init common search");
            performanceText = new List<string>();
            performanceText.Add("[" + TimeMgr.GetCurUtcTimeMillisecond()+"] Main process start");
        }

        /// <summary>
        /// Static flag set to true by ChangeSealInitState; the CreateSearch parameter of the same
        /// name shadows it inside that method.
        /// </summary>
        public static bool isSealInited = false;

        /// <summary>
        /// Order matters: the caller ID is stored and the resource assemblies are loaded before
        /// InitCommonSearch reads callerID and the text resources, and InitBixby runs last because
        /// its callback needs the MainView.
        /// </summary>
        public void CreateSearch(object parent, string callerID, bool isSealInited,CommonSearchEventHandler hideHl)
        {
            SearchLogger.Log("commonsearch start");
            SearchLogger.Log("commonsearch version : " + FunctionProvider.Instance.GetCommonSearchVer());
            SearchLogger.Log("callerID : " + callerID);
            SearchLogger.Log("isSealInited : " + isSealInited.ToString());

            CommonSearch.callerID = callerID;
            rootView = parent as Tizen.NUI.BaseComponents.View;
            // Returning here leaves hideHandler unset and mainView null, so a later ShowSearch
            // only logs and returns.
            if (rootView == null)
            {
                SearchLogger.Log("rootView == null, return !!!");
                return;
            }
            hideHandler = hideHl;

            // Any failure while loading assemblies is logged and swallowed, and initialisation
            // carries on.
            try
            {
                SearchLogger.Log("start load text resources dll");

                string dllDirPath = FunctionProvider.Instance.GetCommonSearchPath() + "shared/lib/netcoreapp2.0/";
                SearchLogger.Log("Load dll path: " + dllDirPath);
                Assembly assemblyLang = AssemblyLoadContext.Default.LoadFromAssemblyPath(dllDirPath + "SearchTextResources.dll");
                // The vconf menu language picks the satellite resource folder; for example
                // "ko_KR.UTF-8" becomes "ko-KR", which loads
                // "ko-KR/SearchTextResources.resources.dll".
                string menuLanguage = Vconf.GetString("db/menu_widget/language");
                string locale = TizenToDotnetLocale(menuLanguage);
                SearchLogger.Log("menu language = " + menuLanguage + ", TizenToDotnetLocale(menuLanguage) = " + locale);
                Assembly subAssemblyLang = AssemblyLoadContext.Default.LoadFromAssemblyPath(dllDirPath + locale + "/SearchTextResources.resources.dll");

                SearchLogger.Log("end load text resources dll");

                Assembly assemblyCommon = AssemblyLoadContext.Default.LoadFromAssemblyPath(dllDirPath + "CSFS.Common.dll");
                SearchLogger.Log("end load CSFS.Common.dll");

                Assembly assemblyChooserCommon = AssemblyLoadContext.Default.LoadFromAssemblyPath(dllDirPath + "ChooserCommon.dll");
                SearchLogger.Log("end load ChooserCommon.dll");
            }
            catch (Exception e)
            {
                SearchLogger.Log("error : " + e);
            }

            // If the host reports the seal already initialised, the domain list is requested now;
            // otherwise the host is expected to call NoticeSealInited later.
            if (isSealInited)
            {
                SearchLogger.Log("seal has inited when create commonsearch.");
                ChangeSealInitState();
            }
            else
            {
                SearchLogger.Log("seal did not init when create commonsearch.");
            }
            // InitCommonSearch creates mainView, which InitBixby then passes to BixbyCallback, so
            // these two calls must stay in this order.
            InitCommonSearch();
            InitBixby();
        }

        private void InitCommonSearch()
        {
            SearchLogger.Log("Init");
            // ShowSearch detaches and re-attaches this focus handler, and HideSearch detaches it.
            Window.Instance.WindowFocusChanged += WindowFocusChanged;
            Window.Instance.KeyEvent += KeyEventHandler;
            // Subscribed here so language changes and exit requests from anywhere reach
            // OnLocaleChanged and OnExit through the mediator.
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_LANGUAGE, OnLocaleChanged);
            EventMediator.On(CommonDefine.Event.EXIT_COMMON_SEARCH, OnExit);
            string menuLanguage = Vconf.GetString("db/menu_widget/language");
            string locale = TizenToDotnetLocale(menuLanguage);
            SearchLogger.Log("menu language = " + menuLanguage + ", TizenToDotnetLocale(menuLanguage) = " + locale);
            // Sets the culture that TextResources lookups use; OnLocaleChanged updates it again at
            // runtime.
            TextResources.Resources.Culture = new CultureInfo(locale);
            SearchLogger.Log("Resources.Culture.englishName = " + TextResources.Resources.Culture.EnglishName);

            // Only the search-all caller speaks the search title as soon as it is created; other
            // callers skip it here.
            if (callerID == TVStatusGetter.Instance.GetSearchAllAppName())
            {
                SearchLogger.Log("read search tts now");
                FunctionProvider.Instance.VoiceGuide(TextResources.Resources.COM_TV_SID_SEARCH, false);

            }
            else
            {
                SearchLogger.Log("read search tts later");
            }


            if (callerID == TVStatusGetter.Instance.GetSearchAllAppName())
            {
                //for railtv2: for factory reset and local history keywords
                int factoryReset = 0;
                Vconf.GetInt("db/search-all/reset", out factoryReset);
                SearchLogger.Log("factory isRest : " + factoryReset);
                // A factory reset flag of 1 or 2 clears the local history and sets the flag back
                // to 0, so the history is cleared only once per reset.
                if (factoryReset == 1 || factoryReset == 2)
                {
                    SearchLogger.Log("need reset history keywords");
                    Vconf.SetInt("db/search-all/reset", 0);
                    HistoryKeywordCollection.Instance.ClearAllHistoryKeyword();
                }

                //for smart hub: for smarthub reset to remove local history keywords
                Vconf.GetInt("db/smarthub/reset/search-all", out factoryReset);
                SearchLogger.Log("smart hub isRest : " + factoryReset);
                // The smart hub flag works the other way round: 0 means a reset is pending, and
                // after clearing it is set to 1.
                if (factoryReset == 0)
                {
                    SearchLogger.Log("need reset history keywords");
                    Vconf.SetInt("db/smarthub/reset/search-all", 1);
                    HistoryKeywordCollection.Instance.ClearAllHistoryKeyword();
                }
            }
            else
            {
                //we only need to remove history local storage in search all process
                SearchLogger.Log("for other search process, they will remove local storage in their process");
            }

            try
            {
                // Reading comes after any clearing above, so a reset leaves the in-memory history
                // empty; a read failure is logged and creation continues.
                HistoryKeywordCollection.Instance.ReadHistoryKeywords();
            }
            catch (Exception e)
            {
                SearchLogger.Log("error: " + e);
            }


            // The guard keeps a second InitCommonSearch from building a second MainView over the
            // same root view.
            if (mainView == null)
            {
                SearchLogger.Log("create main view");
                mainView = new MainView(rootView);
                mainView.RenderView();
            }

        }


        /// <summary>
        /// Initialises the Bixby path-rule client and installs callbacks bound to the current
        /// mainView; any failure is logged and the search works without them.
        /// </summary>
        public void InitBixby()
        {
            SearchLogger.Log("");
            try
            {
                Tizen.Uix.Bixby.PathRuleClient.Initialize();

                PathRuleClient.PathRuleCallback = new BixbyCallback(mainView);

                PathRuleClient.MultiPathRuleCallback = new MultiPathRuleCallback();
            }
            catch (Exception e)
            {
                SearchLogger.Log("Execption = " + e);
            }

        }

        /// <summary>
        /// Lets the host report that the seal became ready after CreateSearch ran.
        /// </summary>
        public void NoticeSealInited()
        {
            ChangeSealInitState();
        }

        /// <summary>
        /// Marks the seal as ready and, only for the search-all or UB callers, asks
        /// FullSearchCollection for the domain list.
        /// </summary>
        private string ChangeSealInitState()
        {
            SearchLogger.Log("Seal init Ready");
            isSealInited = true;
            if (callerID == TVStatusGetter.Instance.GetSearchAllAppName() || callerID == TVStatusGetter.Instance.GetUBAppName())
            {
                SearchLogger.Log("-----callerID: "+callerID);
                FullSearchCollection.Instance.RequestDomainList(1);
            }
            return "";
        }

        /// <summary>
        /// In normal mode the view is shown at its entry point; in preloading mode the window is
        /// kept hidden while channel lists are fetched in advance.
        /// </summary>
        public void ShowSearch()
        {
            SearchLogger.Log("show commonsearch");
            if (mainView == null)
            {
                SearchLogger.Log("main view is null, please invoke create search first");
                return;
            }

            //for hide and show resulting in scene shift, firstly remove it,then add it again
            Window.Instance.WindowFocusChanged -= WindowFocusChanged;
            //for the window event not equal callcounting
            Window.Instance.WindowFocusChanged += WindowFocusChanged;

            // Removing the handler before adding it keeps exactly one subscription, however many
            // times ShowSearch is called.
            if (MainView.mainViewData.preloading == false)
            {
                SearchLogger.Log("MainView.mainViewData.preloading == false");
                isNormolSearchShown = true;
                SearchLogger.Log("call rootView.Hide()");
                // The root view is hidden first and then the view for the entry point is shown,
                // before the window itself is made visible.
                rootView.Hide();

                mainView.ShowSearchViewByEntryPoint();
                Window.Instance.Show();
                
            }
            else
            {
                SearchLogger.Log("MainView.mainViewData.preloading == true");
                // A preload request that arrives while the search is already shown normally is
                // ignored, so the visible UI is not hidden.
                if (isNormolSearchShown == true)
                {
                    SearchLogger.Log("search all has been show before , don't need do preload action");
                    return;
                }

                // The window stays hidden while both tunable channel lists are fetched ahead of
                // the real show.
                Window.Instance.Hide();

                //firstly pre studying menu tuneable program list
                Tuning.Instance.GetTuableCHList();
                Tuning.Instance.GetVCTuableCHList();



            }
        }
        /// <summary>
        /// Clears the shown flag, detaches focus handling, saves history and hides the view but
        /// keeps it, so ShowSearch can bring it back without CreateSearch.
        /// </summary>
        public void HideSearch()
        {
            SearchLogger.Log("hide commonsearch");
            isNormolSearchShown = false;
            //for hide and show resulting in scene shift, firstly remove it,then add it again
            Window.Instance.WindowFocusChanged -= WindowFocusChanged;
            if (mainView != null)
            {
                SearchLogger.Log("main view did not destory now");
                HistoryKeywordCollection.Instance.WriteHistoryKeywords();

                mainView.HideView();
            }
        }
        /// <summary>
        /// Saves history, destroys the view, deinitialises Bixby and clears mainView; a second call
        /// finds mainView null and does nothing. Exceptions are sent to both loggers.
        /// </summary>
        public void DestorySearch()
        {
            try
            {
                SearchLogger.Log("destory commonsearch");
                if (mainView != null)
                {
                    SearchLogger.Log("main view did not destory now");
                    HistoryKeywordCollection.Instance.WriteHistoryKeywords();

                    mainView.DestoryView();
                    Tizen.Uix.Bixby.PathRuleClient.Deinitialize();
                    mainView = null;

            
                }
            }
            catch (Exception e)
            {
                SearchLogger.Log("got exception error : " + e.Message);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }

        }

        /// <summary>
        /// The search-all caller tears everything down and hides the window, while other callers
        /// only hide the view; in both cases the host's hide handler runs last.
        /// </summary>
        public void OnExit(object o)
        {
            SearchLogger.Log("OnExit CommonSearch");
            if (callerID == TVStatusGetter.Instance.GetSearchAllAppName())
            {
                DestorySearch();
                Window.Instance.Hide();
            }
            else
            {
                HideSearch();
            }
            //close commonsearch ui
            hideHandler.Invoke();
        }

        //for smarthub crash issue , we must hide search window manually
        private void WindowFocusChanged(object sender, Window.WindowFocusChangedEventArgs e)
        {
            // Focus changes are ignored while preloading or when the search is not shown;
            // otherwise a gain activates the view and a loss deactivates it.
            SearchLogger.Log("windows focus status: " + e.FocusGained.ToString());
            if (MainView.mainViewData.preloading == true)
            {
                SearchLogger.Log("window active when preload, do nothing");
                return;
            }
            if (isNormolSearchShown == false)
            {
                SearchLogger.Log("common search did not shown, do nothing");
                return;
            }

            if (e.FocusGained)
            {
                if (mainView != null)
                {
                    mainView.Active();
                }
            }
            else
            {
                SearchLogger.Log("windows deactive");

                if (mainView != null)
                {
                    mainView.Deactive();
                }
               


            }
        }

        /// <summary>
        /// Only a key-down of XF86Search from the search-all caller acts; it raises the exit event,
        /// which the mediator sends to OnExit.
        /// </summary>
        private void KeyEventHandler(object sender, Window.KeyEventArgs e)
        {
            SearchLogger.Log("e.Key.KeyPressedName: " + e.Key.KeyPressedName);
            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "XF86Search":
                        if (callerID == TVStatusGetter.Instance.GetSearchAllAppName()) {
                            EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH);
                        }
                        break;

                    default:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Resume and pause are passed on to the view only while it exists.
        /// </summary>
        public void ResumeView()
        {
            SearchLogger.Log("ResumeView");
            if (mainView != null)
            {
                mainView.ResumeView();
            }

        }
        public void PauseView()
        {
            SearchLogger.Log("PauseView");
            if (mainView != null)
            {
                mainView.PauseView();
            }
        }

        /// <summary>
        /// Static list shared by every instance, created once when the class is loaded.
        /// </summary>
        public static List<string> voiceTouchTextList = new List<string>();
        public static List<string> performanceText;

        /// <summary>
        /// when OnAppControlReceived receive launch reason = search, invoke this callback to cook consumer data
        /// </summary>
        public void CookData(object o)
        {
            // Old cooked data is always cleared, even for a null argument; any exception from
            // cooking the new data is logged rather than thrown to the caller.
            SearchLogger.Log("OnAppControlReceived invoke this callback to cook data");
            try
            {
                MainView.mainViewData.ClearCookedData();
                if (o != null)
                {
                    mainView.CookData(o);
                }
            }
            catch (Exception e)
            {
                SearchLogger.Log("error : " + e);
            }

        }

        /// <summary>
        /// switching language at runtime
        /// </summary>
        /// <param name="o"></param>
        public void OnLocaleChanged(object o)
        {
            // Reloads the satellite assembly for the new menu language and then sets the culture;
            // the culture is switched even if loading fails.
            string menuLanguage = Vconf.GetString("db/menu_widget/language");
            string locale = TizenToDotnetLocale(menuLanguage);
            SearchLogger.Log("menu language = " + menuLanguage + ", TizenToDotnetLocale(menuLanguage) = " + locale);
            try
            {
                string dllDirPath = FunctionProvider.Instance.GetCommonSearchPath() + "shared/lib/netcoreapp2.0/";
                Assembly subAssemblyLang = AssemblyLoadContext.Default.LoadFromAssemblyPath(dllDirPath + locale + "/SearchTextResources.resources.dll");
            }
            catch (Exception e)
            {
                SearchLogger.Log("error : " + e);
            }

            TextResources.Resources.Culture = new CultureInfo(locale);

        }

        /// <summary>
        /// Cuts off any encoding suffix after '.', maps some language_country codes to neutral or
        /// script names, then replaces '_' with '-'. For example "pa_IN" becomes "pa",
        /// "uz_UZ@cyrillic" becomes "uz-Cyrl-UZ", and "ko_KR.UTF-8" becomes "ko-KR".
        /// </summary>
        private static string TizenToDotnetLocale(string locale)
        {
            SearchLogger.Log("menu language : " + locale);
            if (locale.Contains("."))
            {
                locale = locale.Substring(0, locale.IndexOf('.'));
            }
            SearchLogger.Log("locale before change : " + locale);
            switch (locale)
            {
                case "az_AZ": //Azerbaijani
                    locale = "az";
                    break;

                case "bs_BA": //Bosnian
                    locale = "bs";
                    break;

                case "ha_NG": //Hausa
                    locale = "ha";
                    break;

                case "ks_IN": //Kashmiri
                    locale = "ks";
                    break;

                case "ku_TR": //Kurdish
                    locale = "ku";
                    break;

                case "pa_PK":
                case "pa_IN": //Punjabi
                    locale = "pa";
                    break;

                case "sr_RS": //Serbian
                    locale = "sr";
                    break;

                case "uz_UZ": //Uzbek
                case "uz_UZ@cyrillic":
                    locale = "uz-Cyrl-UZ";
                    break;
            }
            // This replace runs for mapped and unmapped codes alike; mapped results have no
            // underscores, so it leaves them unchanged.
            locale = locale.Replace('_', '-');
            SearchLogger.Log("locale after change : " + locale);
            return locale;


        }

        /// <summary>
        /// Entry point that only logs; the search is driven through the ISearchExtension methods.
        /// </summary>
        static void Main(string[] args)
        {
            SearchLogger.Log("main function");
        }

    }
}
