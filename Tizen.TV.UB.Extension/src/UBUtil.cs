/*
 * Static helpers and constants shared by UB panels: container origins, panel and header
 * dimensions, KPI event ids, ad product ids and server setting keys. The query methods read device
 * state through system_info, DeviceInfo, PackageManager and SealWas, and log what they find.
 * GetADPid depends on IsLatestTV to choose between the new and old product-id sets.
 * CheckServiceProviderForKPILog reduces IsSetServiceProvider to a one-letter flag.
 */
using System;

using System.Xml;
using Tizen.Applications;
using Tizen.Network.Connection;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.System.Config;
using LitJson;
using System.Text;
using Tizen.TV.Service.Seal;

namespace Tizen.TV.UB.Extension
{
    public static class UBUtil
    {
        // Common Value
        public static int LContainerX { get { return 0; } }
        /// <summary>
        /// All four container origin properties return the constant 0, so containers are placed at
        /// the window's top-left corner.
        /// </summary>
        public static int LContainerY { get { return 0; } }

        public static int SContainerX
        {
            get
            {
                return 0;
            }
        }

        public static int SContainerY
        {
            get
            {               
                return 0;
            }
        }


        /* For Menu Panel */
        private static readonly int sideBarWidth = 462;
        /// <summary>
        /// Added to the side bar width by SSideBarWidth so the reported width covers the shadow
        /// too.
        /// </summary>
        public static readonly int ShadowWidth = 12;

        /* For Show Panel */
        /*    This header size is based on Tizen4.0.     */
        private static readonly int sHeaderHeigth = 120;
        /// <summary>
        /// Header sizes are fixed except the main header height, which starts at 180 and has a
        /// public setter.
        /// </summary>
        private static readonly int levelHeaderHeight = 120;
        private static int mainHeaderHeight = 180;                              //(HEADER_FIXED_HEIGTH + HEADER_VARIABLE_MEDIUM_HEIGTH)


        /* For KPI Event */
        public static readonly string ID_FORYOU = "UB.ForYou";
        public static readonly string ID_TVSHOWS = "UB.TVShows";
        public static readonly string ID_MOVIES = "UB.Movies";
        public static readonly string ID_SPORTS = "UB.Sports";
        public static readonly string ID_MUSIC = "UB.Music";
        public static readonly string ID_TEST = "UB.Test";

        public static readonly string ID_S_FG = "UBS.FG";
        public static readonly string ID_S_FN = "UBS.FN";
        public static readonly string ID_S_FS = "UBS.FS";
        public static readonly string ID_S_FT = "UBS.FT";
        public static readonly string ID_S_SSN = "UBS.SSN";
        public static readonly string ID_S_MSN = "UBS.MSN";
        public static readonly string ID_S_PL = "UBS.PL";
        public static readonly string ID_S_TEST = "UBS.TEST";


        /* For CTID value - new product ids */
        public static readonly string TVSHOW_NEW_PID = "8043";
        public static readonly string MOVIES_NEW_PID = "8053";
        public static readonly string SPORTS_NEW_PID = "8023";
        public static readonly string MUSIC_NEW_PID = "8033";
        public static readonly string FORYOU_NEW_PID = "8111";

        /* For CTID value - old product ids */
        public static readonly string TVSHOW_OLD_PID = "8041";
        /// <summary>
        /// Old counterparts of the ids above, one per panel, returned by GetADPid when IsLatestTV
        /// is false.
        /// </summary>
        public static readonly string MOVIES_OLD_PID = "8051";
        public static readonly string SPORTS_OLD_PID = "8021";
        public static readonly string MUSIC_OLD_PID = "8031";
        public static readonly string FORYOU_OLD_PID = "8101";

        /* For Setting Panel*/
        public static readonly string SETTINGDATA_GENRES = "genres"; // Important, it must be the same with server
        public static readonly string SETTINGDATA_NETWORKS = "networks"; // Important, it must be the same with server
        public static readonly string SETTINGDATA_SPORTS = "sports"; // Important, it must be the same with server
        public static readonly string SETTINGDATA_TEAMS = "teams"; // Important, it must be the same with server

        /* Common APIs*/

        public static string GetAPPVersion(string appID)
        {
            // Returns the version of the app's package, falling back to the app_version entry from
            // SealWas when the package lookup throws; the result is an empty string when neither
            // source supplies a value.
            UBFLogger.E("Start, appID = " + appID);
            string appVersion = "";

            ApplicationInfo appInfo = new ApplicationInfo(appID);
            if (appInfo != null)
            {
                XmlDocument tmp = new XmlDocument();
                try
                {
                    string packageId = appInfo.PackageId;
                    var package = PackageManager.GetPackage(packageId);
                    appVersion = package.Version;

                }
                catch (Exception ex)
                {
                    UBFLogger.E("ex.message = " + ex.Message);

                    // The fallback runs only after an exception; a package lookup that succeeds is
                    // used as is, without consulting SealWas.
                    JsonData metadata = SealWas.GetAppInfo(appID);
                    if (metadata != null && metadata.ContainsKey("app_version"))
                    {
                        if (metadata["app_version"] != null)
                        {
                            appVersion = metadata["app_version"].ToString();
                            UBFLogger.Log(appID + "'s Seal appversion = " + appVersion);
                        }
                    }
                }

                // The ApplicationInfo is disposed once the version has been resolved by either
                // path.
                appInfo.Dispose();
            }

            UBFLogger.E("End, appVersion = " + appVersion);
            return appVersion;
        }

        public static TVType GetTVType()
        {
            // Only the exact string "4.0" maps to TV_18; every other value, including other
            // versions, an empty string or null, maps to TV_19.
            string tizenVersion = system_info.GetString(SystemInfoKeye.SystemInfoKeyTizenVersion);
            UBFLogger.Log("SystemInfoKeyTizenVersion = " + tizenVersion);
            if (tizenVersion == "4.0")
            {
                UBFLogger.Log("It's Tizen 4.0");
                return TVType.TV_18;
            }
            else
            {
                UBFLogger.Log("It's Tizen 5.0");
                return TVType.TV_19;
            }

        }

        /* Check if the service provider is set. This is for the UX requirement: 'onboarding message' */
        public static bool IsSetServiceProvider()
        {
            // A null or empty HeadendID counts as not set; any other value, even whitespace,
            // counts as set.
            UBFLogger.Log("");

            if (DeviceInfo.Instance.HeadendID == null || DeviceInfo.Instance.HeadendID == "")
            {
                UBFLogger.Log("serviceprovider is not set.");

                return false;
            }
            else
            {
                UBFLogger.Log("serviceprovider is set.");

                return true;
            }
        }

        // for kpi logcustomer setup key

        public static string CheckServiceProviderForKPILog()
        {
            // Yields "y" when a service provider is set and "n" otherwise, for use as a KPI log
            // value.
            UBFLogger.Log("");

            if (IsSetServiceProvider())
            {

                return "y";
            }
            else
            {
                return "n";
            }
            
        }

        public static string GetADPid(string panelName)
        {

            // The panel name match is exact and case-sensitive, and unrecognised names yield
            // "0000" in both branches; for example, "Movies" gives 8053 when IsLatestTV is true
            // and 8051 otherwise.
            bool islatest = IsLatestTV();
            if (islatest == true)
            {
                switch (panelName)
                {
                    case "TVShows":
                        return TVSHOW_NEW_PID;
                    case "Movies":
                        return MOVIES_NEW_PID;
                    case "Sports":
                        return SPORTS_NEW_PID;
                    case "Music":
                        return MUSIC_NEW_PID;
                    case "ForYou":
                        return FORYOU_NEW_PID;
                  
            
                    default:
                        return "0000";
                }
            }
            else
            {
                switch (panelName)
                {
                    case "TVShows":
                        return TVSHOW_OLD_PID;
                    case "Movies":
                        return MOVIES_OLD_PID;
                    case "Sports":
                        return SPORTS_OLD_PID;
                    case "Music":
                        return MUSIC_OLD_PID;
                    case "ForYou":
                        return FORYOU_OLD_PID;
                 
                        
                    default:
                        return "0000";
                }
            }

        }

        public static bool IsLatestTV()
        {
            // Characters 10 to 13 of InfolinkVer are parsed as the year and characters 15 to 18 as
            // the month; a string shorter than 19 characters throws ArgumentOutOfRangeException,
            // and non-digit text throws FormatException.
            int year = int.Parse(DeviceInfo.Instance.InfolinkVer.Substring(10, 4));
            int month = int.Parse(DeviceInfo.Instance.InfolinkVer.Substring(15, 4));

            UBFLogger.Log(year.ToString());
            UBFLogger.Log(month.ToString());
            // A year of 2019 or later counts as latest; in 2018 the month value must be at least
            // 1006, so 2018 with 1005 returns false, as does any year before 2018.
            if (year >= 2019)
            {
                UBFLogger.Log("true");
                return true;
            }
            else if (year == 2018 && month >= 1006)
            {
                UBFLogger.Log("true");
                return true;
            }
            else
            {
                UBFLogger.Log("false");
                return false;
            }

        }

        public static int GetTVModelType()
        {
            // Returns the raw integer from system_info without interpreting it.
            int tvModelType = system_info.GetInt(SystemInfoKeye.SystemInfoKeyTvModelType);
            UBFLogger.Log("SystemInfoKeyTvModelType = " + tvModelType);

            return tvModelType;
        }

        public static int LevelHeaderHeight
        {
            get
            {
                return levelHeaderHeight;
            }
        }

        /// <summary>
        /// The only mutable layout value here; a set changes the value every later reader sees,
        /// process-wide.
        /// </summary>
        public static int MainHeaderHeight
        {
            get
            {
                return mainHeaderHeight;
            }

            set
            {
                mainHeaderHeight = value;
            }
        }

        /// <summary>
        /// Includes the shadow: 462 + 12 gives 474.
        /// </summary>
        public static int SSideBarWidth
        {
            get
            {
                return sideBarWidth + ShadowWidth;
            }
        }

        /// <summary>
        /// Fixed at 120, the same value LevelHeaderHeight returns.
        /// </summary>
        public static int SHeaderHeight
        {
            get
            {
                return sHeaderHeigth;
            }
        }


    }
}
