/*
 * Asks the server's /store/firstscreen/v2/home path whether ads are configured and keeps the
 * answer in AdsAvailable, which starts as Invalid. UpdateAdsConfiguration builds the request data
 * and passes it to DoHttpAsync only when GetHttpRequestData reports success. DoHttpAsync awaits
 * the reply and sets the status. An empty or unparsable reply, or one without an rsp object, gives
 * Invalid. An rsp object without an AD entry gives Disable, and one with an AD entry gives Enable.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Newtonsoft.Json.Linq;
using static Tizen.Tv.App.FirstScreen.Components.HttpRequestManager;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    /***
     * @class AdsHttpRequestManager
     * communication server requesting ads data
     ***/
    public sealed class AdsHttpRequestManager : HttpRequestManager
    {
        public enum EAdsAvailableStatus
        {
            Invalid = 0,
            Disable,
            Enable
        }

        /// <summary>
        /// AdsManager.RequestAdsData reads this. While it is Invalid, each request starts a fresh
        /// server query.
        /// </summary>
        public EAdsAvailableStatus AdsAvailable { get; set; } = EAdsAvailableStatus.Invalid;

        public void UpdateAdsConfiguration()
        {
            try
            {
                HttpRequestManager.InputData inputData = new HttpRequestManager.InputData();
                bool status = GetHttpRequestData("/store/firstscreen/v2/home", null, out inputData);
                if (status == true)
                {
                    DoHttpAsync(inputData);
                }
            }
            catch (Exception e)
            {
                Logger.Debug("Exception occur: " + e);
            }
        }

        /// <summary>
        /// The method returns to its caller at the first await, so UpdateAdsConfiguration finishes
        /// before AdsAvailable changes.
        /// </summary>
        public async void DoHttpAsync(HttpRequestManager.InputData inputData)
        {
            string serverData = await HttpRequestManager.getHttpWebRequestData(inputData);
            Logger.Debug("serverData: " + serverData);

            if (null == serverData || "" == serverData)
            {
                AdsAvailable = EAdsAvailableStatus.Invalid;
                return;
            }

            JObject jObject = null;
            try
            {
                jObject = JObject.Parse(serverData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception occur: " + e);
            }
            if (null == jObject || !(jObject["rsp"] is JObject))
            {
                AdsAvailable = EAdsAvailableStatus.Invalid;
                return;
            }

            // Any AD key that is present counts as Enable, even one whose value is JSON null,
            // because the indexer then returns a null-typed token rather than C# null.
            if (null == jObject["rsp"]["AD"])
            {
                AdsAvailable = EAdsAvailableStatus.Disable;
            }
            else
            {
                AdsAvailable = EAdsAvailableStatus.Enable;
            }
        }
    }
}
