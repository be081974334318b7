/*
 * Singleton that drives the native AdAgent service. It gates ad requests, sends each ad action to
 * AdAgent.AdExecute as a hand-built JSON string, and passes agent replies on to handlers
 * registered per ad type. RequestAdsData sends a request only when the default disclaimer is
 * agreed, the server check through AdsHttpRequestManager reports Enable, and the network is
 * connected. The agent answers through AdCallback, which posts work to EventManager. OnUpdateAds
 * then refills the shared AdsDataCache and invokes the handlers for each type that has data.
 * Launch, impression and close calls read from that cache, and CloseAds empties it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.TV.Service.AdAgent;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    public sealed class AdsManager : Singleton<AdsManager>
    {
        public delegate void ChangeAdsDataHandler();

        /// <summary>
        /// Keeping the delegate in a field keeps it referenced while native code may still call it,
        /// so it is not garbage-collected.
        /// </summary>
        private AdAgentResponseCallback adsCallback;
        /// <summary>
        /// The constructor fills in one entry per EAdsType with a null value. Register and
        /// Unregister can then use += and -=, and OnHideAds and OnUpdateAds can index without a
        /// missing key.
        /// </summary>
        private Dictionary<EAdsType, ChangeAdsDataHandler> notifier = new Dictionary<EAdsType, ChangeAdsDataHandler>();
        private readonly AdsDataCache dataCacheInstance = new AdsDataCache();
        private readonly PowerManager powerManager = new PowerManager();
        /// <summary>
        /// Sent as param_reqs_pid in every Featured request.
        /// </summary>
        private static readonly string REQUEST_PID = "9027";
        private readonly AdsHttpRequestManager httpRequest = new AdsHttpRequestManager();

        public AdsManager()
        {
            using (var deadlockCheck = new CheckDeadlock("FlagPcPictureMode"))
            {
                Logger.Debug("AdsManager()");
                // -1 means no watch percentage is stored. CloseAds leaves out param_percent while
                // the value is -1 or lower.
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.LauncherAdsWatchPercentage, -1);

                foreach (EAdsType type in Enum.GetValues(typeof(EAdsType)))
                {
                    notifier.Add(type, null);
                }
                Logger.Debug("notifier.Add end");
                adsCallback = new AdAgentResponseCallback(AdCallback);
                Logger.Debug("AdAgentResponseCallback end");
                // If registration fails, the error is logged and swallowed, so construction still
                // completes, just without a registered callback.
                try
                {
                    AdAgent.SetAdCallback(adsCallback);
                    Logger.Debug("SetAdCallback end");
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            }
        }

        public void UpdateAdsAvailable()
        {
            Logger.Debug("UpdateAdsAvailable");
            httpRequest.UpdateAdsConfiguration();
        }

        /// <summary>
        /// Appends handler to the multicast delegate for type. Registering the same handler twice
        /// makes it run twice per notification. Unknown types are logged and ignored.
        /// </summary>
        public void RegisterEventHandler(EAdsType type, ChangeAdsDataHandler handler)
        {
            Logger.Debug("RegisterEventHandler type: " + type.ToString());
            if (false == notifier.ContainsKey(type))
            {
                Logger.Error("notifier do not contaion key");
                return;
            }

            notifier[type] += handler;
        }
        /// <summary>
        /// Removes one registration of handler. Removing a handler that was never added leaves the
        /// entry unchanged.
        /// </summary>
        public void UnregisterEventHandler(EAdsType type, ChangeAdsDataHandler handler)
        {
            Logger.Debug("UnregisterEventHandler type: " + type.ToString());
            if (false == notifier.ContainsKey(type))
            {
                Logger.Error("notifier do not contaion key");
                return;
            }

            notifier[type] -= handler;
        }

        /// <summary>
        /// Returns true only when an execute request (param_exec_type 0, category Featured) was
        /// handed to AdAgent. The ad data itself arrives later through AdCallback.
        /// </summary>
        public bool RequestAdsData()
        {
            Logger.Debug("RequestAdsData start");

            if (false == Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                Logger.Debug("ads is not available because of DisclaimerRevise");
                return false;
            }

            Logger.Debug(String.Format("httpRequest.AdsAvailable: {0}", httpRequest.AdsAvailable));
            switch (httpRequest.AdsAvailable)
            {
                // Starts the server query and reports false. A later call can succeed once the
                // reply sets Enable.
                case AdsHttpRequestManager.EAdsAvailableStatus.Invalid:
                    {
                        UpdateAdsAvailable();
                        return false;
                    }
                case AdsHttpRequestManager.EAdsAvailableStatus.Disable:
                    {
                        return false;
                    }
                // Reached only for Enable, the one remaining value.
                default:
                    {
                        if (false == NetworkUtil.FlagNetworkConnected())
                        {
                            Logger.Debug("Network is disconnected");
                            return false;
                        }

                        try
                        {
                            // The JSON object is left open here and closed by one of the two
                            // suspendui branches below.
                            string param_add_data = "{\"param_exec_type\": 0," +
                                                    "\"param_reqs_cat\": \"Featured\"," +
                                                    "\"param_reqs_appid\": \"" + DB.PACKAGE_NAME + "\"," +
                                                    "\"param_reqs_pid\": \"" + REQUEST_PID + "\",";
                            // suspendui is 1 only while the power state is On, otherwise 0.
                            if (powerManager.PowerState() == PowerManager.State.On)
                            {
                                param_add_data += "\"param_reqs_suspendui\": 1}";
                            }
                            else
                            {
                                param_add_data += "\"param_reqs_suspendui\": 0}";
                            }
                            AdAgent.AdExecute(param_add_data);
                            return true;
                        }
                        catch (Exception e)
                        {
                            Logger.Exception(e);
                            return false;
                        }
                    }
            }
        }
        /// <summary>
        /// Reads the shared cache, so the result reflects the last OnUpdateAds fill and the last
        /// CloseAds clear.
        /// </summary>
        public AdsData AdsDataById(string instanceId)
        {
            return dataCacheInstance?.AdsDataById(instanceId);
        }

        /// <summary>
        /// Sends a click event (param_exec_type 1). A null clickId is sent as the number -1.
        /// Otherwise clickId is inserted unquoted, so only numeric text yields valid JSON. Example:
        /// adId A1 with clickId 7 gives {"param_exec_type": 1,"param_click_id":
        /// 7,"param_reqs_adid": "A1"}. Any exception, including one from a null adsData, is logged.
        /// </summary>
        public void LaunchAds(AdsData adsData)
        {
            Logger.Debug("LaunchAds start");
            try
            {
                string param_add_data = "{\"param_exec_type\": 1,";
                if (null == adsData.clickId)
                {
                    param_add_data += "\"param_click_id\": -1," +
                                      "\"param_reqs_adid\": \"" + adsData.adId + "\"}";
                }
                else
                {
                    param_add_data += "\"param_click_id\": " + adsData.clickId + "," +
                                      "\"param_reqs_adid\": \"" + adsData.adId + "\"}";
                }
                Logger.Debug("LaunchAds detail: " + param_add_data);
                AdAgent.AdExecute(param_add_data);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Sends an impression event (param_exec_type 2) only for the entry with index 0. Unlike
        /// LaunchAds, an empty clickId also falls back to -1 here.
        /// </summary>
        public void ImpressionAds(AdsData adsData)
        {
            Logger.Debug("adsData's index: " + adsData.index.ToString());
            // in order to prevent duplicate request because this method is called in onShow()
            if (0 != adsData.index)
            {
                return;
            }
            try
            {
                string param_add_data =null;
                if (string.IsNullOrEmpty(adsData.clickId))
                {
                    param_add_data = "{\"param_exec_type\": 2,"+"\"param_click_id\": -1," + "\"param_reqs_adid\": \"" + adsData.adId + "\"}";
                }
                else
                    param_add_data = "{\"param_exec_type\": 2,"+"\"param_click_id\": " + adsData.clickId + "," + "\"param_reqs_adid\": \"" + adsData.adId + "\"}";
                Logger.Debug("ImpressionAds detail: " + param_add_data);
                AdAgent.AdExecute(param_add_data);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
        /// <summary>
        /// Sends a close event (param_exec_type 4) for the first launcher ad and the first
        /// apps-preview ad, when each list has one, then clears the cache.
        /// </summary>
        public void CloseAds()
        {
            Logger.Debug("CloseAds start");
            try
            {
                List<AdsData> adsLauncherList = dataCacheInstance.AdsDataListByType(EAdsType.AdsLauncher);
                Logger.Debug("adsLauncherList.Count: " + adsLauncherList.Count);
                if (adsLauncherList.Count > 0)
                {
                    int percent = Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.LauncherAdsWatchPercentage);
                    Logger.Debug(String.Format("percent: {0}", percent));
                    // Values above 100 are clamped to 100. Example: a stored 150 sends
                    // param_percent 100, while a stored -1 sends no param_percent at all.
                    if (percent > 100)
                    {
                        Logger.Error("Percent should be 0-100 should be checked at ImplNUI side");
                        percent = 100;
                    }
                    string param_add_data = "{\"param_exec_type\": 4,";
                    if (percent <= -1)
                    {
                        if (null == adsLauncherList[0].clickId)
                        {
                            param_add_data += "\"param_click_id\": -1,"+"\"param_reqs_adid\": \"" + adsLauncherList[0].adId + "\"}";
                        }
                        else
                        {
                            param_add_data += "\"param_click_id\": " + adsLauncherList[0].clickId + "," + "\"param_reqs_adid\": \"" + adsLauncherList[0].adId + "\"}";
                        }
                    }
                    else
                    {
                        if (null == adsLauncherList[0].clickId)
                        {
                            param_add_data += "\"param_click_id\": -1," + "\"param_reqs_adid\": \"" + adsLauncherList[0].adId + "\"," + "\"param_percent\": " + percent + "}";
                        }
                        else
                        {
                            param_add_data += "\"param_click_id\": " + adsLauncherList[0].clickId + "," + "\"param_reqs_adid\": \"" + adsLauncherList[0].adId + "\"," + "\"param_percent\": " + percent + "}";
                        }
                    }
                    Logger.Debug("Ads launcher detail: " + param_add_data);
                    AdAgent.AdExecute(param_add_data);
                    // Disable watch percentage before the launcher is launched
                    Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.LauncherAdsWatchPercentage, -1);
                }

                // Runs even when the launcher list was empty. This close event never carries a
                // percentage.
                List<AdsData> appsAdsPreviewList = dataCacheInstance.AdsDataListByType(EAdsType.AppsAdsPreview);
                Logger.Debug("appsAdsPreviewList.Count: " + appsAdsPreviewList.Count);
                if (appsAdsPreviewList.Count > 0)
                {
                    // A null clickId is sent as the number -1, as for the launcher close event.
                    string param_add_data = "{\"param_exec_type\": 4," +
                                                "\"param_click_id\": " + (appsAdsPreviewList[0].clickId ?? "-1") + "," +
                                                "\"param_reqs_adid\": \"" + appsAdsPreviewList[0].adId + "\"}";
                    Logger.Debug(String.Format("Apps Ads preview detail: {0}",param_add_data));
                    AdAgent.AdExecute(param_add_data);
                }

                // Reached only when nothing above threw. A failing AdExecute skips the clear and
                // leaves the cache as it was.
                dataCacheInstance.Clear();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public List<AdsData> AdsDataListByType(EAdsType type)
        {
            return dataCacheInstance.AdsDataListByType(type);
        }

        /// <summary>
        /// Handles AdAgent replies by category. Hide goes to OnHideAds and a parsed Featured
        /// response goes to OnUpdateAds, both through EventManager.Send. Other categories and
        /// unparsable responses are dropped. The method returns true on every path, and the
        /// response pointer is read only for Featured.
        /// </summary>
        public bool AdCallback(IntPtr category, IntPtr response)
        {
            string strCategory = Marshal.PtrToStringAnsi(category);
            Logger.Error(String.Format("strCategory: {0}", strCategory));
            if (strCategory == "Hide")
            {
                EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnHideAds), new EventManager.Object(null));
                return true;
            }

            if (strCategory != "Featured")
            {
                return true;
            }

            string strResponse = Marshal.PtrToStringAnsi(response);
            Logger.Debug(String.Format("Response: {0}", strResponse));
            JObject jsonResponse;
            try
            {
                jsonResponse = JObject.Parse(strResponse);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return true;
            }
            EventManager.Object obj = new EventManager.Object(jsonResponse);
            EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnUpdateAds), obj);
            return true;
        }

        private void OnHideAds(EventManager.Object obj)
        {
            Logger.Error("OnHideAds");
            // ?. skips the call when no AdsHide handler is registered.
            notifier[EAdsType.AdsHide]?.Invoke();
        }

        /// <summary>
        /// Refills the cache from the response, then notifies AdsLauncher, AdsPreview and
        /// AppsAdsPreview in that order. Each type is notified only if the cache holds entries for
        /// it.
        /// </summary>
        private void OnUpdateAds(EventManager.Object obj)
        {
            Logger.Error("OnUpdateAds");
            // userdata is the JObject that AdCallback attached.
            JObject jsonResponse = (JObject)obj.userdata;
            dataCacheInstance.Update(jsonResponse);
            List<AdsData> launchList = dataCacheInstance.AdsDataListByType(EAdsType.AdsLauncher);
            if (0 < launchList.Count)
            {
                Logger.Debug("Invoke Ads Launcher");
                notifier[EAdsType.AdsLauncher]?.Invoke();
            }

            List<AdsData> previewList = dataCacheInstance.AdsDataListByType(EAdsType.AdsPreview);
            if (0 < previewList.Count)
            {
                Logger.Debug("Invoke Ads Preview");
                notifier[EAdsType.AdsPreview]?.Invoke();
            }

            List<AdsData> appsPreviewList = dataCacheInstance.AdsDataListByType(EAdsType.AppsAdsPreview);
            if (0 < appsPreviewList.Count)
            {
                Logger.Debug("Invoke Apps Ads Preview");
                notifier[EAdsType.AppsAdsPreview]?.Invoke();
            }
        }
    }
}
