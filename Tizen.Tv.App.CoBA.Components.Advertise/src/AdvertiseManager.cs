/*
 * Drives the advertising flow between the app and the AdAgent service. It sends JSON command
 * strings through AdAgent.AdExecute to request ads, launch them, report impressions and report
 * closing, and it receives replies through a registered callback. A "Featured" reply is parsed and
 * passed through FSEventManager to OnUpdateAds, which refreshes the shared AdvertiseDataCache,
 * schedules an UpdateTimer to request again when the data expires, and fires the handlers
 * registered per AdvertiseType in the notifier dictionary. A failed availability check or a "Hide"
 * reply goes through HideAds, which clears the cache and fires the AdsHide handlers.
 * ADVERTISE_DISPLAY_TIME starts at -1 and is set back to -1 after each close report that reads it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.AdAgent;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Core;


namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public sealed class AdvertiseManager : Singleton<AdvertiseManager>
    {
        public delegate void ChangeAdsDataHandler();
        /// <summary>
        /// Kept in a field so the delegate handed to AdAgent.SetAdCallback stays referenced by this
        /// manager; AdCallback receives raw pointers that it reads with Marshal.PtrToStringAnsi.
        /// </summary>
        private AdAgentResponseCallback adsCallback;
        private AdvertiseDataCache dataCacheInstance = new AdvertiseDataCache();
        /// <summary>
        /// Sent as the param_reqs_pid string in every data request built by RequestAdsData.
        /// </summary>
        private static readonly string REQUEST_PID = "9037";
        /// <summary>
        /// The constructor adds one null entry for each AdvertiseType value, so the ContainsKey
        /// checks pass for every enum member, and the first += on a null entry creates the
        /// delegate.
        /// </summary>
        private Dictionary<AdvertiseType, ChangeAdsDataHandler> notifier = new Dictionary<AdvertiseType, ChangeAdsDataHandler>();

        private PowerManager powerManager = new PowerManager();

        private AdvertiseHttpRequestManager httpRequest = new AdvertiseHttpRequestManager();

        /// <summary>
        /// Non-null only while a refresh is scheduled; OnUpdateAds replaces it and AdCallback tears
        /// it down on every reply.
        /// </summary>
        private UpdateTimer updateTimer = null;

        public AdvertiseManager()
        {
            using (new CheckDeadlock("FlagPcPictureMode"))
            {
                FSLogger.Debug("AdsManager()");

                // Starts the display time at -1, which CloseAds reads as "no percent to report".
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.ADVERTISE_DISPLAY_TIME, -1);

                foreach (AdvertiseType i in Enum.GetValues(typeof(AdvertiseType)))
                {
                    notifier.Add(i, null);
                }

                // Creating and registering the callback is passed to FSEventManager at low
                // priority instead of running inline; if SetAdCallback throws, the error is only
                // logged and no ad replies arrive.
                FSEventManager.Send(delegate (FSEventManager.Object o)
                {
                    FSLogger.Debug("notifier.Add end");

                    adsCallback = new AdAgentResponseCallback(AdCallback);
                    FSLogger.Debug("AdAgentResponseCallback end");

                    try
                    {
                        AdAgent.SetAdCallback(adsCallback);
                        FSLogger.Debug("SetAdCallback end");
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                }, null, FSEventManager.Priority.Low);
            }
        }

        /// <summary>
        /// Wraps a platform timer that fires after remainSec seconds, for example 300 becomes
        /// 300000 ms. OnTimer asks the singleton manager for fresh data through RequestAdsData and
        /// returns true; Destroy stops the timer and drops the reference, so a second call does
        /// nothing.
        /// </summary>
        private class UpdateTimer : Tizen.TV.Service.CoBA.BPI.Library.ITimer
        {
            private Tizen.TV.Service.CoBA.BPI.Library.CSTimer updateTimer = null;

            public UpdateTimer(int remainSec)
            {
                FSLogger.Info(string.Format("Starting update timer remainSec: {0}", remainSec));
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer((uint)((remainSec) * 1000));
                updateTimer.SetHandler(this);
                updateTimer.Start();
            }

            public void Destroy()
            {
                updateTimer?.Stop(true);
                updateTimer = null;
            }

            public bool OnTimer()
            {
                FSLogger.Info("Update Advertise Data");

                Singleton<AdvertiseManager>.GetInstance().RequestAdsData();
                return true;
            }
        }

        /// <summary>
        /// Asks httpRequest to refresh the configuration behind AdsAvailable; IsAdsAvailable calls
        /// this when the status is Invalid, so a later check can pass.
        /// </summary>
        public void UpdateAdsAvailable()
        {
            FSLogger.Debug("UpdateAdsAvailable");

            httpRequest.UpdateAdsConfiguration();

        }

        /// <summary>
        /// Handlers are multicast: registering the same handler twice makes it fire twice, and each
        /// unregister call removes one instance. Types missing from notifier are logged and
        /// ignored.
        /// </summary>
        public void RegisterEventHandler(AdvertiseType type, ChangeAdsDataHandler handler)
        {
            FSLogger.Debug("RegisterEventHandler type: " + type);
            if (!notifier.ContainsKey(type))
            {
                FSLogger.Error("notifier do not contaion key");
                return;
            }

            notifier[type] += handler;
        }

        public void UnregisterEventHandler(AdvertiseType type, ChangeAdsDataHandler handler)
        {
            FSLogger.Debug("UnregisterEventHandler type: " + type);
            if (!notifier.ContainsKey(type))
            {
                FSLogger.Error("notifier do not contaion key");
                return;
            }

            notifier[type] -= handler;
        }

        /// <summary>
        /// Checks three things in order: disclaimer agreement, the server-side status, then the
        /// network. Each failing check also calls HideAds, so a false result also clears the cache
        /// and notifies AdsHide listeners. Any status other than Invalid or Disable falls through
        /// the switch to the network check.
        /// </summary>
        public bool IsAdsAvailable()
        {
            if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                FSLogger.Debug("ads is not available because of DisclaimerRevise");
                HideAds();
                return false;
            }

            FSLogger.Debug(string.Format("httpRequest.AdsAvailable: {0}", httpRequest.AdsAvailable));
            switch (httpRequest.AdsAvailable)
            {
                case AdvertiseHttpRequestManager.AdsAvailableStatus.Invalid:
                    HideAds();
                    UpdateAdsAvailable();
                    return false;
                case AdvertiseHttpRequestManager.AdsAvailableStatus.Disable:
                    HideAds();
                    return false;
            }

            if (!FSNetworkUtil.FlagNetworkConnected())
            {
                FSLogger.Debug("Network is disconnected");
                HideAds();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true once the request is handed to AdExecute, not when data arrives; the data
        /// comes back later through AdCallback.
        /// </summary>
        public bool RequestAdsData()
        {
            FSLogger.Debug("RequestAdsData start");

            if (!IsAdsAvailable())
                return false;

            try
            {
                // Built by concatenation. In the Standby power state the string ends with
                // "param_reqs_suspendui": 1; in any other state it ends with 0.
                string data = "{\"param_exec_type\": 0,\"param_reqs_cat\": \"Featured\",\"param_reqs_appid\": \"";
                data += Tizen.TV.Service.CoBA.Core.DB.PACKAGE_NAME + "\",\"param_reqs_pid\": \"" + REQUEST_PID + "\",";

                if(powerManager.PowerState() == PowerManager.State.Standby){
                    data += "\"param_reqs_suspendui\": 1}";
                }else{
                    data += "\"param_reqs_suspendui\": 0}";
                }

                AdAgent.AdExecute(data);

                return true;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// The cache field is always set by its initializer; the lookup itself belongs to
        /// AdvertiseDataCache.
        /// </summary>
        public AdvertiseData AdsDataById(string instanceId)
        {
            return dataCacheInstance?.AdsDataById(instanceId);
        }

        /// <summary>
        /// Sends exec type 1. clickId is inserted without quotes, so it must be numeric text, and a
        /// null clickId becomes -1; adId is quoted. Example: clickId "12" and adId "A" give
        /// {"param_exec_type": 1,"param_click_id": 12,"param_reqs_adid": "A"}. A null adsData
        /// throws inside the try and is only logged.
        /// </summary>
        public void LaunchAds(AdvertiseData adsData)
        {
            FSLogger.Debug("LaunchAds start");

            try
            {
                string data = "{\"param_exec_type\": 1,";
                if (null != adsData.clickId)
                {
                    data += "\"param_click_id\": " + adsData.clickId + ",\"param_reqs_adid\": \"" + adsData.adId + "\"}";
                }
                else
                {
                    data += "\"param_click_id\": -1,\"param_reqs_adid\": \"" + adsData.adId + "\"}";
                }
                FSLogger.Debug("LaunchAds detail: " + data);

                AdAgent.AdExecute(data);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        public void ImpressionAds(AdvertiseData adsData)
        {
            FSLogger.Debug("adsData's index: " + adsData.index);
            // Only the item with index 0 is reported; any other index returns without sending
            // anything.
            if (0 != adsData.index)
                return;

            try
            {
                string data;
                // Unlike LaunchAds, an empty clickId also counts as missing here and is sent as
                // -1.
                if (string.IsNullOrEmpty(adsData.clickId))
                {
                    data = "{\"param_exec_type\": 2,\"param_click_id\": -1,\"param_reqs_adid\": \"" + adsData.adId + "\"}";
                }
                else
                {
                    data = "{\"param_exec_type\": 2,\"param_click_id\": " + adsData.clickId + ",\"param_reqs_adid\": \"" + adsData.adId + "\"}";
                }
                FSLogger.Debug("ImpressionAds detail: " + data);

                AdAgent.AdExecute(data);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Sends one exec type 4 report for the first item of each non-empty AdsLauncher,
        /// AppsAdsPreview and UgAdsPreview list. It then always hides ads, even when a report
        /// throws.
        /// </summary>
        public void CloseAds()
        {
            FSLogger.Debug("CloseAds start");
            try
            {
                var adsLauncherList = dataCacheInstance.AdsDataListByType(AdvertiseType.AdsLauncher);
                FSLogger.Debug("adsLauncherList.Count: " + adsLauncherList.Count);
                if (adsLauncherList.Count > 0)
                {
                    // A value above 100 is clamped to 100. A value of -1 or below leaves
                    // param_percent out, and 0 to 100 is sent as it is. Example: 150 is sent as
                    // 100, and -1 sends no percent field.
                    int percent = Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.ADVERTISE_DISPLAY_TIME);
                    FSLogger.Debug(string.Format("percent: {0}", percent));
                    if (100 < percent)
                    {
                        FSLogger.Error("Percent should be 0-100 should be checked at ImplNUI side");
                        percent = 100;
                    }

                    string data = "{\"param_exec_type\": 4,";
                    if (-1 >= percent)
                    {
                        // do not send param_percent
                        if (adsLauncherList[0].clickId != null)
                        {
                            data += "\"param_click_id\": " + adsLauncherList[0].clickId + ",\"param_reqs_adid\": \"" + adsLauncherList[0].adId + "\"}";
                        }
                        else
                        {
                            data += "\"param_click_id\": -1,\"param_reqs_adid\": \"" + adsLauncherList[0].adId + "\"}";
                        }
                    }
                    else
                    {
                        // send param_percent
                        if (adsLauncherList[0].clickId != null)
                        {
                            data += "\"param_click_id\": " + adsLauncherList[0].clickId + ",\"param_reqs_adid\": \"" + adsLauncherList[0].adId + "\",\"param_percent\": " + percent + "}";
                        }
                        else
                        {
                            data += "\"param_click_id\": -1,\"param_reqs_adid\": \"" + adsLauncherList[0].adId + "\",\"param_percent\": " + percent + "}";
                        }
                    }
                    FSLogger.Debug("Ads launcher detail: " + data);

                    AdAgent.AdExecute(data);
                    // Set back to -1 after the launcher report, so if UgAdsPreview also has data,
                    // the block below reads -1 and sends no percent.
                    Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.ADVERTISE_DISPLAY_TIME, -1);
                }

                var appsAdsPreviewList = dataCacheInstance.AdsDataListByType(AdvertiseType.AppsAdsPreview);
                FSLogger.Debug("appsAdsPreviewList.Count: " + appsAdsPreviewList.Count);
                if (appsAdsPreviewList.Count > 0)
                {
                    // A null clickId is sent as the number -1, as for the launcher; no percent.
                    string data = "{\"param_exec_type\": 4,\"param_click_id\": " + (appsAdsPreviewList[0].clickId ?? "-1") + ",\"param_reqs_adid\": \"" + appsAdsPreviewList[0].adId + "\"}";
                    FSLogger.Debug("Apps Ads preview detail: " + data);

                    AdAgent.AdExecute(data);
                }

                // Uses the same percent clamping and omission rules as the launcher block above.
                var ugPreviewList = dataCacheInstance.AdsDataListByType(AdvertiseType.UgAdsPreview);
                FSLogger.Debug(string.Format( "ugPreviewList.Count: {0}",ugPreviewList.Count));
                if (ugPreviewList.Count > 0)
                {
                    int percent = Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.ADVERTISE_DISPLAY_TIME);
                    FSLogger.Debug(string.Format("percent: {0}", percent));
                    if (100 < percent)
                    {
                        FSLogger.Error("Percent should be 0-100 should be checked at ImplNUI side");
                        percent = 100;
                    }

                    string data = "{\"param_exec_type\": 4,";
                    if (-1 >= percent)
                    {
                        // do not send param_percent
                        if (ugPreviewList[0].clickId != null)
                        {
                            data += "\"param_click_id\": " + ugPreviewList[0].clickId + ",\"param_reqs_adid\": \"" + ugPreviewList[0].adId + "\"}";
                        }
                        else
                        {
                            data += "\"param_click_id\": -1,\"param_reqs_adid\": \"" + ugPreviewList[0].adId + "\"}";
                        }
                    }
                    else
                    {
                        // send param_percent
                        if (ugPreviewList[0].clickId != null)
                        {
                            data += "\"param_click_id\": " + ugPreviewList[0].clickId + ",\"param_reqs_adid\": \"" + ugPreviewList[0].adId + "\",\"param_percent\": " + percent + "}";
                        }
                        else
                        {
                            data += "\"param_click_id\": -1,\"param_reqs_adid\": \"" + ugPreviewList[0].adId + "\",\"param_percent\": " + percent + "}";
                        }
                    }
                    FSLogger.Debug("Ug preview detail: " + data);

                    AdAgent.AdExecute(data);
                    // Set back to -1 so the next close starts without a display percent.
                    Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.ADVERTISE_DISPLAY_TIME, -1);
                }

                FSLogger.Debug("Notify AdsHide");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            // Placed outside the try so the cache is cleared and AdsHide fires even if a report
            // failed.
            HideAds();
        }

        public List<AdvertiseData> AdsDataListByType(AdvertiseType type)
        {
            return dataCacheInstance.AdsDataListByType(type);
        }

        /// <summary>
        /// Destroys any pending refresh timer first, so every reply cancels a scheduled request;
        /// only OnUpdateAds schedules a new one. Returns true on every path, including failed
        /// availability, ignored categories and unparsable JSON.
        /// </summary>
        public bool AdCallback(IntPtr category, IntPtr response)
        {
            DestoryUpdateTimer();

            if (!IsAdsAvailable())
            {
                FSLogger.Error("Data received but AD is not availabe");
                HideAds();
                return true;
            }

            string strCategory = Marshal.PtrToStringAnsi(category);
            FSLogger.Error("strCategory: " + strCategory);

            if ("Hide" == strCategory)
            {
                HideAds();
                return true;
            }

            // Categories other than "Hide" and "Featured" are ignored without touching the cache.
            if ("Featured" != strCategory)
            {
                return true;
            }

            string strResponse = Marshal.PtrToStringAnsi(response);
            FSLogger.Debug("Response: " + strResponse);

            JObject json;
            try
            {
                // Invalid JSON is logged and dropped, which leaves the cache and listeners
                // untouched.
                json = JObject.Parse(strResponse);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return true;
            }

            // The parsed JObject travels as userdata, and OnUpdateAds casts it back.
            FSEventManager.Object obj = new FSEventManager.Object(json);
            FSEventManager.Send(OnUpdateAds, obj, FSEventManager.Priority.Low);

            return true;
        }

        public void HideAds()
        {
            FSEventManager.Object obj = new FSEventManager.Object(null);
            FSEventManager.Send(OnHideAds, obj, FSEventManager.Priority.Low);
        }

        /// <summary>
        /// The cache is cleared before notifying, so AdsHide handlers that read lists get whatever
        /// AdvertiseDataCache returns after Clear.
        /// </summary>
        void OnHideAds(FSEventManager.Object obj)
        {
            FSLogger.Error("OnHideAds");

            dataCacheInstance.Clear();
            notifier[AdvertiseType.AdsHide]?.Invoke();
        }

        void OnUpdateAds(FSEventManager.Object obj)
        {
            FSLogger.Error("OnUpdateAds");

            JObject json = (JObject)obj.userdata;

            dataCacheInstance.Update(json);

            // The difference is passed to UpdateTimer as seconds. Example: ExpireTime 5000 and a
            // current time of 4400 give 600, so the next request is scheduled 600 seconds later. A
            // result of zero or less schedules nothing, so no automatic refresh happens until
            // another reply arrives.
            int expireTime = dataCacheInstance.ExpireTime - FSLogger.CurrentUTC();
            if (expireTime > 0)
            {
                DestoryUpdateTimer();
                updateTimer = new UpdateTimer(expireTime);
            }
            else
            {
                FSLogger.Error("ExpireTime does not exist");
            }

            // Handlers fire only for types that have data. An empty UgAdsPreview list fires
            // UgAdsHide instead, while AdsHide is not fired here.
            var adsLauncher = dataCacheInstance.AdsDataListByType(AdvertiseType.AdsLauncher);
            if (adsLauncher.Count > 0)
            {
                FSLogger.Debug("Invoke Ads Launcher");
                notifier[AdvertiseType.AdsLauncher]?.Invoke();
            }

            var adsPreview = dataCacheInstance.AdsDataListByType(AdvertiseType.AdsPreview);
            if (adsPreview.Count > 0)
            {
                FSLogger.Debug("Invoke Ads Preview");
                notifier[AdvertiseType.AdsPreview]?.Invoke();
            }

            var appsAdsPreview = dataCacheInstance.AdsDataListByType(AdvertiseType.AppsAdsPreview);
            if (appsAdsPreview.Count > 0)
            {
                FSLogger.Debug("Invoke Apps Ads Preview");
                notifier[AdvertiseType.AppsAdsPreview]?.Invoke();
            }
            var ugsAdsPreview = dataCacheInstance.AdsDataListByType(AdvertiseType.UgAdsPreview);
            if (ugsAdsPreview.Count > 0)
            {
                FSLogger.Debug("Invoke Ugs Ads Preview");
                notifier[AdvertiseType.UgAdsPreview]?.Invoke();
            }
            else
            {
                FSLogger.Debug("Invoke UgAdsHide");
                notifier[AdvertiseType.UgAdsHide]?.Invoke();
            }
        }

        /// <summary>
        /// Does nothing when no timer is scheduled; otherwise it stops the timer and clears the
        /// field so OnUpdateAds can create a new one.
        /// </summary>
        private void DestoryUpdateTimer()
        {
            if (null != updateTimer)
            {
                updateTimer.Destroy();
                updateTimer = null;
            }
        }
    }
}
