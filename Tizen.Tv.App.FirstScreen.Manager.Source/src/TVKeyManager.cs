/*
 * Keeps a cached snapshot of the operator's TV-key profile (name, logo paths, enabled flag) and
 * the URLs of its guide, home and tvkey operator apps, and answers support queries and launch
 * requests from that snapshot. The constructor creates a JSON file cache whose builder queries the
 * platform operator profile and applications. Subscribing to operator-app installation signals
 * runs later as a lazy thread job. Each such signal triggers an asynchronous cache rebuild. On
 * every cache update the enabled flag is posted through EventManager and delivered to each
 * registered listener that is still alive, while the query methods read the cache and return false
 * when it holds no data.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.TV.Security.CA;
using Tizen.TV.Broadcast.TVService.Types;
using Profile = Tizen.TV.Broadcast.TVService.Types.Profile;

using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    /// <summary>
    /// <para>OpCDN(Operator Content Delivery Network) customer OP App are stored in the device and provide information to improve the user experience.</para>
    /// When the 'TV' or 'Source' key is pressed, the functionality of the key depends on the OP App corresponding to the key.
    /// </summary>
    public class TVKeyManager : Common.Util.Singleton<TVKeyManager>
    {
        /// <summary>
        /// File name handed to JsonFileCache for persisting the TVKeyCacheData snapshot.
        /// </summary>
        const string CACHE_FILENAME = ".tvkeyCache";

        /// <summary>
        /// Cleared in the finalizer, which is why the signal callback reaches it through a
        /// null-conditional call.
        /// </summary>
        JsonFileCache<TVKeyCacheData> cache = null;

        /// <summary>
        /// The enabled flag ends up true only when the operator profile was obtained and both logo
        /// lookups succeeded.
        /// </summary>
        public class TVKeyOperatorInfo
        {
            public bool enabled = false;
            public string name = null;
            public string guideLogoPath = null;
            public string sourceLogoPath = null;
        }

        public class TVKeyCacheData
        {
            public TVKeyOperatorInfo opInfo = new TVKeyOperatorInfo();
            /// <summary>
            /// Keys appear only for app types whose URL was non-empty when the cache was built, so
            /// a missing key means unsupported.
            /// </summary>
            public Dictionary<OperatorApplications.OperatorAppType, string> opAppURL = new Dictionary<OperatorApplications.OperatorAppType, string>();
        }

        private TVKeyManager()
        {
            // BuildCache produces the data and OnTVKeyCacheUpdated receives it once the cache
            // updates.
            cache = new JsonFileCache<TVKeyCacheData>(CACHE_FILENAME, BuildCache, OnTVKeyCacheUpdated);

            // Signal subscription is deferred to a lazy thread job, so installation changes before
            // that job runs do not refresh the cache.
            LazyThread.RegisterJob(RegisterTVKeyStatusEvent);
        }

        ~TVKeyManager()
        {
            cache = null;
            tvkeySignalSubscriber = null;
        }

        private TVKeyCacheData BuildCache()
        {
            using (new CheckTime("BuildCache"))
            {
                var data = new TVKeyCacheData();
                try
                {
                    // OperatorProfile
                    var opProfile = API.GetOperatorProfile();
                    // A missing profile returns data with enabled false and no URLs, so every
                    // query reports unsupported.
                    if (opProfile == null)
                    {
                        Logger.Error("GetOperatorProfile FAILED.");
                        return data;
                    }

                    // Starts true and is ANDed with each logo lookup. For example, source succeeds
                    // and guide fails gives true & true & false = false.
                    data.opInfo.enabled = true;
                    // Both lookups write the name out parameter, so the guide call's name is the
                    // one kept.
                    data.opInfo.enabled &= opProfile.GetOperatorLogo(OperatorProfile.OPLogoType.Type_source, out data.opInfo.sourceLogoPath, out data.opInfo.name);
                    data.opInfo.enabled &= opProfile.GetOperatorLogo(OperatorProfile.OPLogoType.Type_guide, out data.opInfo.guideLogoPath, out data.opInfo.name);

                    Logger.Error($"TVKey OperatorInfo: return {data.opInfo.enabled}, name '{data.opInfo.name}', guide_logo '{data.opInfo.guideLogoPath}', source_logo '{data.opInfo.sourceLogoPath}'");

                    // OperatorApplication
                    var opApps = API.GetOperatorApplications();
                    // At this point opInfo may already be enabled even though no app URLs get
                    // stored.
                    if (opApps == null)
                    {
                        Logger.Error("GetOperatorApplications FAILED.");
                        return data;
                    }

                    var opAppTypes = new OperatorApplications.OperatorAppType[]{
                        OperatorApplications.OperatorAppType.Type_guide,
                        OperatorApplications.OperatorAppType.Type_home,
                        OperatorApplications.OperatorAppType.Type_tvkey,
                    };
                    foreach (var appType in opAppTypes)
                    {
                        var opAppInfo = opApps.GetApplicationInfo(appType);
                        // A null URL makes the null-conditional Length null, the comparison false,
                        // and the type is skipped.
                        if (opAppInfo.applicationURL?.Length > 0)
                        {
                            Logger.Error($"TVKEY {appType} is supported.");
                            data.opAppURL[appType] = opAppInfo.applicationURL;
                        }
                    }
                }
                catch (System.DllNotFoundException e)
                {
                    Logger.Info($"TVKey is NOT Supported. {e.Message}");
                    data.opInfo.enabled = false;
                }
                catch (Exception e)
                {
                    Logger.Error($"Can't build cache {e.Message}");
                    data.opInfo.enabled = false;
                }

                return data;
            }
        }

        private void OnTVKeyCacheUpdated(TVKeyCacheData data)
        {
            // Runs after every rebuild, including ones triggered by installation signals.
            Logger.Error($"TVKeyOpInfo {data.opInfo.enabled}, '{data.opInfo.name}', '{data.opInfo.guideLogoPath}', '{data.opInfo.sourceLogoPath}'");
            foreach (var app in data.opAppURL)
            {
                Logger.Info($"TVKeyOpApp [{app.Key}]: '{app.Value}'");
            }

            // Dispatches Notify through EventManager with the boxed enabled flag as userdata.
            EventManager.Send(Notify, new EventManager.Object(data.opInfo.enabled));
        }

        /// <summary>
        /// Weak references keep listeners from being held alive by this singleton. Collected
        /// entries are skipped in Notify and pruned on unregister.
        /// </summary>
        private List<WeakReference<ITVKeyStatusListener>> listNotify = new List<WeakReference<ITVKeyStatusListener>>();
        private void Notify(EventManager.Object obj)
        {
            // Unboxes the flag packed by OnTVKeyCacheUpdated, so userdata must be a bool here.
            bool enable = (bool)obj.userdata;
            foreach (var l in listNotify)
            {
                // The return value is ignored and a collected target leaves ref_listener null,
                // which the next line skips.
                l.TryGetTarget(out var ref_listener);
                if (ref_listener == null) continue;

                ref_listener.OnTVKeyStatusChanged(enable);
            }
        }

        private SignalSubscriber tvkeySignalSubscriber = null;
        private void RegisterTVKeyStatusEvent(object obj)
        {
            using (new CheckTime("RegisterTVKeyStatusEvent"))
            {
                try
                {
                    // OnTVKeySignalCallback is the handler for the signals subscribed below.
                    tvkeySignalSubscriber = API.GetSignalSubscriber(OnTVKeySignalCallback);
                    if (tvkeySignalSubscriber == null)
                    {
                        Logger.Error("GetSignalSubscriber FAILED.");
                        return;
                    }

                    // op application tvkey & operator install signal check 
                    tvkeySignalSubscriber.Subscribe(SignalSubscriber.SignalType.OperatorAppInstallationChanged, System.IntPtr.Zero, Profile.Main, 0);
                    // Both installation-change signals are watched on the main profile, and either
                    // one leads to a full cache rebuild.
                    tvkeySignalSubscriber.Subscribe(SignalSubscriber.SignalType.OperatorAppInstallationReChanged, System.IntPtr.Zero, Profile.Main, 0);
                }
                catch (System.DllNotFoundException e)
                {
                    Logger.Info($"TVKey is NOT Supported. {e.Message}");
                }
                catch (Exception e)
                {
                    Logger.Error($"Can't subscribe event {e.Message}");
                }
            }
        }


        /// <summary>
        /// Maps the public enum to platform app types. ContentInfo and any unlisted value fall
        /// through to Type_tvkey.
        /// </summary>
        private OperatorApplications.OperatorAppType TVKeyAppType(ETVKeyApp app)
        {
            switch (app)
            {
                case ETVKeyApp.Home: return OperatorApplications.OperatorAppType.Type_home;
                case ETVKeyApp.Guide: return OperatorApplications.OperatorAppType.Type_guide;
                default: break;
            }

            return OperatorApplications.OperatorAppType.Type_tvkey;
        }

        /// <summary>
        /// The signal type and data are only logged. Any received signal rebuilds the whole cache,
        /// and the callback always returns 0.
        /// </summary>
        private int OnTVKeySignalCallback(SignalSubscriber.SignalType signal_type, Profile profile, ushort screenId, SignalData signal_data, System.IntPtr user_data)
        {
            Logger.Error($"{signal_type}, {profile}, {screenId}");
            using (new CheckTime($"TVKeySignalCallback [{signal_type}]"))
            {
                // Null-conditional so a signal arriving after the finalizer cleared the cache does
                // nothing.
                cache?.UpdateCacheAsync();
            }

            return 0;
        }

        public enum ETVKeyApp
        {
            Home,
            Guide,
            ContentInfo,
        }


        /// <summary>
        /// return OpCDN TVKey OP App Project information if supported or not.
        /// </summary>
        public bool GetTVKeyOperatorInfo(out string name, out string guideLogoPath, out string sourceLogoPath)
        {
            // Out parameters are cleared first, so the no-data path returns nulls.
            name = null; guideLogoPath = null; sourceLogoPath = null;

            var cacheData = cache.Data();
            if (cacheData == null || cacheData.opInfo == null)
            {
                Logger.Debug("GetTVKeyOperatorInfo = False");
                return false;
            }

            name = cacheData.opInfo.name;
            guideLogoPath = cacheData.opInfo.guideLogoPath;
            sourceLogoPath = cacheData.opInfo.sourceLogoPath;

            Logger.Debug($"GetTVKeyOperatorInfo = {cacheData.opInfo.enabled}, {cacheData.opInfo.guideLogoPath}, {cacheData.opInfo.sourceLogoPath}");
            // Name and paths are still handed out when enabled is false. Callers should trust them
            // only when this returns true.
            return cacheData.opInfo.enabled;
        }

        /// <summary>
        /// return OpCDN TVKey OP App is supported or not.
        /// </summary>
        public bool CheckTVKeyAppSupport(ETVKeyApp app)
        {
            // Both checks below use the same TVKeyAppType mapping, so ContentInfo is answered by
            // the Type_tvkey entry.
            var cacheData = cache.Data();
            if (cacheData == null || cacheData.opAppURL == null)
            {
                Logger.Debug("CheckTVKeyAppSupport = False");
                return false;
            }

            // BuildCache stores only non-empty URLs, but the empty check below also covers a cache
            // loaded from the file with blank values.
            if (!cacheData.opAppURL.ContainsKey(TVKeyAppType(app)))
            {
                Logger.Debug("CheckTVKeyAppSupport = False");
                return false;
            }

            if (string.IsNullOrEmpty(cacheData.opAppURL[TVKeyAppType(app)]))
            {
                Logger.Debug("CheckTVKeyAppSupport = False");
                return false;
            }

            Logger.Debug("CheckTVKeyAppSupport = True");
            return true;
        }

        /// <summary>
        /// Launch TVKey application.
        /// </summary>
        public void LaunchTVKeyApplication(ETVKeyApp app)
        {
            // Support is decided from the cached URLs, so an app installed after the last rebuild
            // is not launched until the cache refreshes.
            if (CheckTVKeyAppSupport(app) == false)
            {
                return;
            }

            using (new CheckTime($"LaunchTVKeyApplication [{app}]"))
            {
                try
                {
                    // Operator applications are fetched fresh for the launch rather than taken
                    // from the cache.
                    var opApps = API.GetOperatorApplications();
                    if (opApps == null)
                    {
                        Logger.Error("GetOperatorApplications FAILED.");
                        return;
                    }

                    Logger.Error($"Launching TVKey application [{app}]");
                    opApps.TryLaunchOperatorApplication(TVKeyAppType(app));
                }
                catch (System.Exception e)
                {
                    // Failures are logged and not rethrown, so callers get no signal that the
                    // launch failed.
                    Logger.Exception(e);
                }
            }
        }
        #region EventHandler 
        /// <summary>
        /// Register event handler for TVKey status changed event
        /// </summary>
        /// <param name="handler">Event handlers</param>
        public void RegisterEventHandler(ITVKeyStatusListener handler)
        {
            // No duplicate check, so registering the same handler twice makes Notify call it
            // twice.
            listNotify.Add(new WeakReference<ITVKeyStatusListener>(handler));
            Logger.Debug($"RegisterEventHandler {handler} Total : {listNotify.Count}");
        }

        /// <summary>
        /// Unregister event handler for TVKey status changed event
        /// </summary>
        /// <param name="handler">Event handlers</param>
        public void UnregisterEventHandler(ITVKeyStatusListener handler)
        {
            // Removes every entry for this handler, duplicates included, then prunes entries whose
            // targets were collected.
            listNotify.RemoveAll(item => item.Get<ITVKeyStatusListener>() == handler);
            listNotify.RemoveAll(item => item.Get<ITVKeyStatusListener>() == null);
            Logger.Debug($"UnregisterEventHandler {handler} Total : {listNotify.Count}");
        }
        #endregion //EventHandler
    }
}
