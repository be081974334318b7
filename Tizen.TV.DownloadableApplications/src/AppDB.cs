using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen;
using Tizen.TV.Application.Utility;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// Downloadable application list database processor
    /// </summary>
    public class AppDB
    {
        private const string Tag = "DownloadableApplications";
        /// <summary>
        /// Starts as false, so a failed privilege check leaves every call throwing.
        /// </summary>
        private bool AllowUse = false;

        /// <summary>
        /// Create AppDB class object
        /// </summary>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public AppDB()
        {
            // The privilege is checked once, when the object is built, and the result is cached.
            // Every public method tests this flag, so a grant that changes later is not seen by an
            // existing instance.
            AllowUse = PrivilegeUtil.IsAllowedStatic("http://developer.quavilor.com/privilege/was.platform");
        }

        /// <summary>
        /// Get the setup mode of TV DB
        /// </summary>
        /// <param name="SyncState">[Out] the setup mode of TV DB, should call before the getting app list</param>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public void GetDBSyncStatus(out WASDBSyncState SyncState)
        {
            // Every public method begins with this same guard, which throws before any native call
            // is made.
            if (AllowUse == false) {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Debug(Tag,"Have privilege");
            int res;

            res = Interop.WASDBAPI.WASGetTVSyncStatus(out Interop.WASDBAPI.was_tv_sync_status_e status);

            // On failure the out value is set to SETUP_UNKNOWN before the throw, because C#
            // requires out parameters to be assigned on every path.
            if (res != (int)WASRes.WAS_RES_OK) {
                SyncState = WASDBSyncState.SETUP_UNKNOWN;
                Log.Debug(Tag,"No sync state in WASDB, res "+ res);
                throw new DownLoadableAppException("No sync state in WASDB, ret is "+res);
            }else{
                // The native enum value is cast straight to WASDBSyncState, so the two enums must
                // keep the same numeric values.
                SyncState= (WASDBSyncState)status;
                Log.Debug(Tag,"SyncState = "+SyncState+" ");
            }
        }

        /// <summary>
        /// Get the ratings setting of application(High security application)
        /// </summary>
        /// <param name="storeid">[in] store id</param>
        /// <param name="apprating">[Out] app rating, 0 - no setting, 1- reset, 2 - enable rating</param>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public void GetAppRating(string storeid, out int apprating)
        {
            if (AllowUse == false) {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            int res = Interop.WASDBAPI.WASGetAppRating(storeid, out apprating);

            // Any non-OK code is reported as the app being missing from the database, whatever the
            // real cause was.
            if (res != (int)WASRes.WAS_RES_OK) {
                // -1 lies outside the documented rating range of 0 to 2 and marks the failed read
                // before the throw.
                apprating = -1;
                Log.Debug(Tag,storeid + " is not in WASDB, res "+ res);
                throw new DownLoadableAppException(storeid +" this app is not in WASDB, ret is "+res);
            }
            Log.Debug(Tag,"StoreId = "+storeid+" AppRating = "+apprating+" ");
        }

        /// <summary>
        /// Set the ratings setting of application (High security application)
        /// </summary>
        /// <param name="storeid">[in] store id</param>
        /// <param name="appRating">[in] app rating, 0 - no setting, 1- reset, 2 - enable rating</param>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public void SetAppRating(string storeid, int appRating)
        {
            if (AllowUse == false) {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // appRating is passed through without a range check, so values other than 0, 1 or 2
            // reach the native layer unchanged.
            int res = Interop.WASDBAPI.WASSetAppRating(storeid, appRating);

            if (res != (int)WASRes.WAS_RES_OK) {
                Log.Debug(Tag,storeid + " is not in WASDB, res "+ res);
                throw new DownLoadableAppException(storeid +" this app is not in WASDB, ret is "+res);
            }
            Log.Debug(Tag,"StoreId = "+storeid+" AppRating = "+appRating+" ");
        }

        /// <summary>
        /// Get emanual id(high security application)
        /// </summary>
        /// <param name="storeid">[Out] emanual id in DB</param>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public void GetEmanualId(out string storeid)
        {
            if (AllowUse == false) {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            int res = Interop.WASDBAPI.WASGetEmanualID(out storeid);

            if (res != (int)WASRes.WAS_RES_OK) {
                // On failure the out value is set to an empty string to satisfy the out rule
                // before throwing.
                storeid = string.Empty;
                Log.Debug(Tag,"Emanual is not installed in WASDB, res "+ res);
                throw new DownLoadableAppException("Emanual is not installed in WASDB, ret is "+res);
            }

            Log.Info(Tag, $"GetEmanualId: {storeid}");
        }

        /// <summary>
        /// Copies listCount fixed-size AppInfoData records from the unmanaged block into managed
        /// DownloadableApp objects, reading them back to back, each elementSize bytes after the
        /// last.
        /// </summary>
        private List<DownloadableApp> MarshalAppInfoStructArrayToList(IntPtr app_list, int listCount)
        {
            List<DownloadableApp> appList = new List<DownloadableApp>();

            // The stride is the marshalled size of the struct, not its managed size, so the step
            // matches the native layout. For example, if elementSize is 120, record 3 starts 360
            // bytes after app_list.
            int elementSize = Marshal.SizeOf(typeof(Interop.AppInfoData));

            Log.Info(Tag, $"size {elementSize} listCount {listCount}");

            // Zero or a negative listCount never enters the loop and gives an empty list.
            for (int i = 0; i < listCount; i++)
            {
                // A null block stops the loop, so the result may be shorter than listCount, and it
                // is empty when the native side reports a count but returns no pointer.
                if (IntPtr.Zero != app_list)
                {
                    Interop.AppInfoData appli = (Interop.AppInfoData)Marshal.PtrToStructure(app_list, typeof(Interop.AppInfoData));
                    appList.Add(new DownloadableApp(appli));
                    // The pointer moves forward only after the record at its current address has
                    // been copied, so record i is always read from app_list + i * elementSize.
                    app_list = IntPtr.Add(app_list, elementSize);
                }else{
                    Log.Error(Tag,"app_list is NULL,db list count "+ listCount);
                    break;
                }
            }

            return appList;
        }

        /// <summary>
        /// Get application list.
        /// </summary>
        /// <param name="Feature">The featured type of the application, if APP_FEATUREDTYPE_FEATUREDALL app list's featured is greater than 0(1,2)</param>
        /// <param name="ViewMode">The view mode of the application.</param>
        /// <returns>The list of downloadable application</returns>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public List<DownloadableApp> GetAppList(APPFeature Feature = APPFeature.FEATURED_ALL, APPViewMode ViewMode = APPViewMode.CUSTOM)
        {
            if (AllowUse == false) {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            int outListCount=0;
            int appCount = 0;
            int res = (int)WASRes.WAS_RES_OK;

            Interop.WASDBAPI.was_app_filter_s filter = new Interop.WASDBAPI.was_app_filter_s();
            filter.app_featured = (int)Feature;

            // 65535 is passed for both is_premium_game and app_type; the shown code sets no other
            // value for these two filter fields.
            filter.is_premium_game = 65535;

            filter.app_type = 65535;

            // An offset and limit of zero are passed as they stand; whatever paging they mean is
            // decided by the native query.
            int offset = 0;
            int limit = 0;

            Interop.WASDBAPI.was_app_viewmode_e app_viewmode = (Interop.WASDBAPI.was_app_viewmode_e)ViewMode;

            IntPtr app_list;
            app_list = new IntPtr();

            // A non-OK result is treated as having no installed apps and throws. An OK result with
            // a count of zero returns an empty list instead.
            res = Interop.WASDBAPI.WASGetAppList(filter, app_viewmode, offset, limit, out app_list, out outListCount);

            if (res != (int)WASRes.WAS_RES_OK) {
                Log.Debug(Tag,"NO app is installed in WASDB, res "+ res);
                throw new DownLoadableAppException("NO app is installed in WASDB, ret is "+res);
            }
            // The native block behind app_list is only read here; the shown code never frees it.
            List<DownloadableApp> wasapplist = MarshalAppInfoStructArrayToList(app_list, outListCount);
            Log.Debug(Tag,wasapplist.Count.ToString());
            // Every field of each app is logged at debug level, so the cost of this loop grows
            // with the size of the list even when debug output is not shown.
            for (appCount = 0; appCount < wasapplist.Count; appCount++) {
                Log.Debug(Tag, $"StoreId={wasapplist[appCount].StoreId}, AppId={wasapplist[appCount].AppId}, Title={wasapplist[appCount].Title}, Version={wasapplist[appCount].Version}, IsLocked={wasapplist[appCount].IsLocked}, InstalledPath={wasapplist[appCount].InstalledPath}\r\nIconPath={wasapplist[appCount].IconPath}, AppsPanelIconPath={wasapplist[appCount].AppsPanelIconPath}, InstallDate={wasapplist[appCount].InstallDate}, PackageName={wasapplist[appCount].PackageName}, WidgetCategory={wasapplist[appCount].WidgetCategory}, Runtitle={wasapplist[appCount].Runtitle}, Type={wasapplist[appCount].Type}, IconColorPick={wasapplist[appCount].IconColorPick},\r\nTitleFontColorPick={wasapplist[appCount].TitleFontColorPick},FirstscreenIconPath={wasapplist[appCount].FirstscreenIconPath}, Gamepad={wasapplist[appCount].Gamepad}, FirstscreenIconDir={wasapplist[appCount].FirstscreenIconDir}, Size={wasapplist[appCount].Size}, UseCount={wasapplist[appCount].UseCount}, AppIndex={wasapplist[appCount].AppIndex}, Featured={wasapplist[appCount].Featured},\r\nAppType={wasapplist[appCount].AppType},InstallState={wasapplist[appCount].InstallState}, IsHidden={wasapplist[appCount].IsHidden}");

                Log.Debug(Tag, $"StoreId={wasapplist[appCount].StoreId},IsSupportVoice={wasapplist[appCount].IsSupportVoice}, IsSupportGesture={wasapplist[appCount].IsSupportGesture}, IsNetwork={wasapplist[appCount].IsNetwork}, IsRemovable={wasapplist[appCount].IsRemovable}, IsDisplay={wasapplist[appCount].IsDisplay},\r\nIsMultiScreen={wasapplist[appCount].IsMultiScreen},Rating={wasapplist[appCount].Rating}, IsPremiumGame={wasapplist[appCount].IsPremiumGame}, IsNeedLogin={wasapplist[appCount].IsNeedLogin}, IsNeedUpdate={wasapplist[appCount].IsNeedUpdate}, InstalledSourceType={wasapplist[appCount].InstalledSourceType}, IsUpdated={wasapplist[appCount].IsUpdated}, IsTicker={wasapplist[appCount].IsTicker},\r\nIsMultiScreen2={wasapplist[appCount].IsMultiScreen2},IsMultiTasking={wasapplist[appCount].IsMultiTasking}, IsUSBApp={wasapplist[appCount].IsUSBApp}, IsAgeAuth={wasapplist[appCount].IsAgeAuth}, AgeLimit={wasapplist[appCount].AgeLimit}, IsNeedUninstall={wasapplist[appCount].IsNeedUninstall}, AmbientScreenSupport={wasapplist[appCount].AmbientScreenSupport},\r\nIsIconMultilangSupport={wasapplist[appCount].IsIconMultilangSupport}, AmbientIconPath={wasapplist[appCount].AmbientIconPath}, LaunchType={wasapplist[appCount].LaunchType}, HbbTV={wasapplist[appCount].HbbTV}, NativeID={wasapplist[appCount].NativeID}, WaitingScreenType={wasapplist[appCount].WaitingScreenType}, LaunchUserData={wasapplist[appCount].LaunchUserData},\r\nIsTransparentSupport={wasapplist[appCount].IsTransparentSupport}, IsPartialOverlaySupport={wasapplist[appCount].IsPartialOverlaySupport}, IsWebsdiSupport={wasapplist[appCount].IsWebsdiSupport}, IsDiskCache={wasapplist[appCount].IsDiskCache}, IsForceLaunchSupport={wasapplist[appCount].IsForceLaunchSupport},ContentID = {wasapplist[appCount].ContentID}");
            }

            return wasapplist;
        }

        /// <summary>
        /// Get the Application Id of a downloadable app by store id.
        /// </summary>
        /// <param name="storeid">[In] Store id of application</param>
        /// <returns>The Application Id</returns>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public string GetAppId(string storeid)
        {
            if (AllowUse == false) {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // This relies on GetDownloadableApp to throw for an unknown id, so m_app is never null
            // here.
            DownloadableApp m_app =this.GetDownloadableApp(storeid);

            Log.Info(Tag, $"storeId {storeid} AppId {m_app.AppId}");

            return m_app.AppId;
        }

        /// <summary>
        /// Get the information object of a downloadable app by store id.
        /// </summary>
        /// <param name="id">store id of the application</param>
        /// <returns>The information object of the downloadable application</returns>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public DownloadableApp GetDownloadableApp(string id)
        {
            if (AllowUse == false) {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            int res;

            Interop.AppInfoData downli;

            // The native call fills the struct by value, so no unmanaged memory is held after it
            // returns.
            res = Interop.WASDBAPI.WASGetAppInfo(id,out downli);

            if (res != (int)WASRes.WAS_RES_OK) {
                Log.Info(Tag, $"{id} dose not exist in WASDB, res {res}");
                throw new DownLoadableAppException(id + " this app dose not exist in WASDB, ret is " + res);
            }

            DownloadableApp m_app = new DownloadableApp(downli);

            return m_app;
        }

        /// <summary>
        /// Get the store Id , a store id  contains web application Id and native application package Id
        /// </summary>
        /// <param name="runtitle"> [In] Run Title of application</param>
        /// <param name="storeid"> [Out] Store id of application </param>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public void GetStoreIdByRuntitle(string runtitle, out string storeid)
        {
            if (AllowUse == false) {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Debug(Tag, $"GetStoreIdByRuntitle in");
            int res;

            res = Interop.WASDBAPI.WASGetAppidByRuntitle(runtitle,out storeid);

            if (res != (int)WASRes.WAS_RES_OK) {
                // On failure storeid is cleared before the throw, so callers that catch the
                // exception see an empty string rather than a partial value.
                storeid = string.Empty;
                Log.Info(Tag, $"runtitle: {runtitle} dose not exist in WASDB res {res}");
                throw new DownLoadableAppException($"{runtitle} this app dose not exist in WASDB, ret is {res}");
            }

            Log.Info(Tag, $"runtitle: {runtitle} storeid {storeid}");
        }

        /// <summary>
        /// Set the application to be locked
        /// </summary>
        /// <param name="storeid">[In] Store id of application</param>
        /// <param name="isLock">[In] Lock status</param>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public void SetAppLock(string storeid, AppLock isLock)
        {
            if (AllowUse == false) {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Info(Tag,$"SetAppLock in {storeid} setlock {isLock}");
            int res;

            // The AppLock value is passed to the native layer as its underlying integer.
            res = Interop.WASDBAPI.WASSetAppLock(storeid,(int)isLock);

            if (res != (int)WASRes.WAS_RES_OK) {
                Log.Info(Tag, $"{storeid} dose not exist in WASDB, res {res}");
                throw new DownLoadableAppException($"{storeid} this app dose not exist in WASDB, ret is {res}");
            }

            Log.Info(Tag, $"SetAppLock out {storeid} setlock {isLock}");
        }

        /// <summary>
        /// Check if the application is an Internet service provider application or not
        /// </summary>
        /// <param name="storeid">[In] Store id of application</param>
        /// <returns>true: the application is an ISP application, false: the application is not an ISP application</returns>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public bool CheckAppIsISP(string storeid)
        {
            if (AllowUse == false) {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // This starts as true and is cleared on any non-OK code. A lookup that fails, for
            // example because the id is unknown, therefore reads as "not ISP" and never throws.
            bool cret = true;
            int res;

            Log.Info(Tag,$"CheckAppIsISP in storeid {storeid} ");

            res = Interop.WASDBAPI.WASIsISPApp(storeid);

            if (res != (int)WASRes.WAS_RES_OK) {
                Log.Info(Tag, $"{storeid} is not isp app, res {res}");
                cret = false;
            }

            Log.Info(Tag, $"CheckAppIsISP out storeid {storeid} is {cret} ");
            return cret;
        }

        /// <summary>
        /// Check if the application is a hybrid application or not
        /// </summary>
        /// <param name="storeid">[In] Store id of application</param>
        /// <returns>true: the application is a hybrid application, false: the application is not a hybrid application</returns>
        /// <exception cref="DownLoadableAppException">only allow for platform level privileged app</exception>
        public bool CheckAppIsHybrid(string storeid)
        {
            if (AllowUse == false) {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // As in CheckAppIsISP, any non-OK result, including an unknown store id, gives false
            // rather than an exception.
            bool cret = true;
            int res;

            Log.Info(Tag,$"CheckAppIsHybrid in storeid {storeid} ");

            res = Interop.WASDBAPI.WASIsHybridApp(storeid);

            if (res != (int)WASRes.WAS_RES_OK) {
                Log.Info(Tag, $"{storeid} is not hybrid app, res {res}");
                cret = false;
            }
            Log.Info(Tag, $"CheckAppIsHybrid out storeid {storeid} is {cret} ");
            return cret;
        }
    }
}
