/*
 * Asks the server for the home configuration and turns the reply into a three-state ad
 * availability flag. UpdateAdsConfiguration builds the request through the inherited
 * GetHttpRequestData and starts DoHttpAsync without waiting for it. Once the reply is classified,
 * the advertise manager is told only if the state changed: Enable asks it for ad data, while
 * Disable or Invalid makes it hide ads.
 */
using System;
using System.Net.Http;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public sealed class AdvertiseHttpRequestManager : HttpRequestManager
    {
        public enum AdsAvailableStatus
        {
            Invalid = 0,
            Disable = 1,
            Enable = 2
        }

        /// <summary>
        /// Starts as Invalid, so the first Enable reply counts as a change and triggers a data
        /// request.
        /// </summary>
        public AdsAvailableStatus AdsAvailable { get; set; } = AdsAvailableStatus.Invalid;

        public void UpdateAdsConfiguration()
        {
            try
            {
                if (GetHttpRequestData("/store/firstscreen/v2/home", null, out InputData data))
                {
                    DoHttpAsync(data);
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug("Exception occur: " + e);
            }
        }

        /// <summary>
        /// A null or empty body, JSON without rsp, or a parse failure give Invalid; rsp without an
        /// AD key gives Disable; rsp with AD gives Enable. For example, Enable followed by Disable
        /// calls HideAds, while two Enable replies in a row call nothing.
        /// </summary>
        public async void DoHttpAsync(InputData inputData)
        {
            string serverData = await getHttpWebRequestData(inputData);
            FSLogger.Debug("serverData: " + serverData);

            AdsAvailableStatus previousStatus = AdsAvailable;
            if (serverData == null || serverData == "")
            {
                AdsAvailable = AdsAvailableStatus.Invalid;
            }
            else
            {
                try
                {
                    JObject tempData = JObject.Parse(serverData);
                    if (tempData == null || tempData["rsp"] == null)
                    {
                        AdsAvailable = AdsAvailableStatus.Invalid;
                    }
                    else
                    {
                        if (tempData["rsp"]["AD"] == null)
                        {
                            AdsAvailable = AdsAvailableStatus.Disable;
                        }
                        else
                        {
                            AdsAvailable = AdsAvailableStatus.Enable;
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    AdsAvailable = AdsAvailableStatus.Invalid;
                }
            }

            FSLogger.Debug($"previousStatus: {previousStatus}, currentStatus: {AdsAvailable}");

            if (previousStatus != AdsAvailable)
            {
                if (AdsAvailable == AdsAvailableStatus.Enable)
                {
                    Singleton<AdvertiseManager>.GetInstance().RequestAdsData();
                }
                else
                {
                    Singleton<AdvertiseManager>.GetInstance().HideAds();
                }
            }
        }
    }
}
