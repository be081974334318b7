/*
 * Builds the UI JSON for an ad preview tile from an AdsData instance and decides whether the ad's
 * video URL may be included. The constructor stores the data, and Update calls UIData to set
 * UIJson. UIData copies the ad text and image URLs into an InputData and hands it to
 * ResourceAds.Data. Along the way it calls PlayVideoAvailable, which checks the current input
 * source through SourceManager and the recent applications through ApplicationManager, and adds
 * the video URL only when nothing there rules it out.
 */
using System;
using static Tizen.Tv.App.FirstScreen.Components.Ads.ResourceAds;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using System.Collections.Generic;
using System.Diagnostics;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    internal sealed class PreviewElement : Element
    {
        /// <summary>
        /// Replaced by the constructor argument; a null argument makes UIData log an error and
        /// return null.
        /// </summary>
        AdsData adsData = new AdsData();
        public PreviewElement(Entity parent, AdsData data) : base(parent, null)
        {
            adsData = data;
        }

        override public void Update()
        {
            // Recomputed on every call, so UIJson is null whenever adsData is null.
            this.UIJson = UIData();
        }

        private string UIData()
        {
            if (adsData == null)
            {
                Logger.Error("adsData is null");
                return null;
            }

            InputData inputData = new InputData();
            // Every ad type maps to EType.Preview; types other than the two preview values are
            // only logged first.
            switch (adsData.type)
            {
                case EAdsType.AdsPreview:
                case EAdsType.AppsAdsPreview:
                    inputData.type = EType.Preview;
                    break;
                default:
                    Logger.Debug("Wrong Type!!! : " + adsData.type.ToString());
                    inputData.type = EType.Preview;
                    break;
            }
            inputData.title = adsData.adText;
            inputData.imageUrl = adsData.imageUrl;
            inputData.playImageUrl = adsData.playImageUrl;
            // Without this check passing, playVideoUrl stays unset and only the still images reach
            // the resource data.
            if (PlayVideoAvailable(adsData.playVideoUrl) == true)
            {
                Logger.Debug("AD video enable");
                inputData.playVideoUrl = adsData.playVideoUrl;
            }
            Logger.Debug("inputData.type: " + inputData.type.ToString());
            Logger.Debug("inputData.title: " + inputData.title);
            Logger.Debug("inputData.imageUrl: " + inputData.imageUrl);
            Logger.Debug("inputData.playImageUrl: " + inputData.playImageUrl);
            Logger.Debug("inputData.playVideoUrl: " + inputData.playVideoUrl);
            return ResourceAds.Data(inputData);
        }

        /// <summary>
        /// Returns true only when the URL is non-empty, the source is not a secure service, any
        /// known source ID is allowed, and no other app is in the foreground.
        /// </summary>
        private bool PlayVideoAvailable(string playVideoUrl)
        {
            Logger.Debug(string.Format("adsData.playVideoUrl: {0}", playVideoUrl));
            if(string.IsNullOrEmpty(playVideoUrl))
            {
                Logger.Debug("playVideoUrl is empty");
                return false;
            }

            string sourceId;
            string systemSourceType;
            ESourceServiceType eServiceType;
            // Only the source ID is used below; the system source type is just logged.
            SourceManager.GetInstance().GetCurrentSourceIDForLauncher(out sourceId, out systemSourceType);
            eServiceType = SourceManager.GetInstance().CurrentSourceServiceType();
            Logger.Debug(string.Format("GetCurrentSourceID:{0}, SystemSourceType:{1}, ServiceType:{2}",
                sourceId, systemSourceType, eServiceType));
            if (eServiceType == ESourceServiceType.SOURCE_TYPE_SECURE_SOURCE)
            {
                return false;
            }
            else
            {
                // A null source ID skips the allow-list and goes straight to the app scan; for
                // example "HDMI2" passes through Contains, while any other ID returns false.
                if (sourceId != null)
                {
                    //SourceId가 의도한 값이라면 무방
                    if (sourceId == "RF" || sourceId == "TVPLUS" || sourceId.Contains("HDMI"))
                    {
                        Logger.Debug("Enable source id");
                    }
                    else
                    {
                        //But other source!! Stop!!
                        Logger.Debug("Disable source id");
                        return false;
                    }
                }

                IEnumerable<RecentApplicationInfo> recentAppInfos = ApplicationManager.GetRecentApplications();
                foreach (RecentApplicationInfo recentAppInfo in recentAppInfos)
                {
                    try
                    {
                        ApplicationRunningContext appRunningContext =
                             new ApplicationRunningContext(recentAppInfo.ApplicationId);

                        // Two viewer application IDs are skipped whatever their state, as is every
                        // app not in the foreground.
                        if ((recentAppInfo.ApplicationId == "com.quavilor.tv.csfs" ||
                             recentAppInfo.ApplicationId == "org.tizen.tv-viewer") ||
                             !(appRunningContext.State == ApplicationRunningContext.AppState.Foreground))
                        {
                            continue;
                        }
                        Logger.Debug(string.Format("--> {0}/{1}",
                                recentAppInfo.ApplicationId, appRunningContext.State));

                        //hbbtv background에서 tv+ 수신
                        if (((recentAppInfo.ApplicationId == "org.tizen.hbbtv") &&
                             (sourceId == "TVPLUS")) == true)
                        {
                            continue;
                        }

                        // The first remaining foreground app blocks the video at once.
                        return false;
                    }
                    catch (Exception e)
                    {
                        // A failure for one app is logged and the scan moves on, so that app
                        // cannot block the video.
                        Logger.Error(string.Format("Error: {0}", e.Message));
                    }
                }
                // Reached when no recent app blocked the video, including when the list is empty.
                return true;
            }
        }
    }
}
