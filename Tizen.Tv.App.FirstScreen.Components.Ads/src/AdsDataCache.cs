/*
 * Turns a JSON ads response into a flat list of AdsData entries of three kinds and answers lookups
 * by instance ID or by kind. Update clears the list and runs the three parsers in a fixed order,
 * because the adId returned by the launcher parser is stamped onto every preview entry. Each
 * parser catches and logs its own exceptions, so a bad section keeps the entries it already added
 * and the later sections still load.
 */
using Tizen.Tv.App.FirstScreen.Common;
using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using static Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    public sealed class AdsDataCache
    {
        /// <summary>
        /// Rebuilt on each Update, holding launcher, then preview, then apps entries, each group in
        /// JSON order and unique by instanceId.
        /// </summary>
        private List<AdsData> adsDataList = new List<AdsData>();

        public void Clear()
        {
            adsDataList.Clear();
        }

        public void Update(JObject data)
        {
            // Clearing first means a section missing from the new JSON loses its old entries
            // instead of keeping them.
            adsDataList.Clear();
            // An empty string comes back when ad_list is missing or fails, and the previews then
            // carry an empty adId.
            string adId = AddAdsLauncerData(data);
            AddAdsPreivewData(data, adId);
            AddAppsAdsPreviewData(data);

            foreach (AdsData adsData in adsDataList)
            {
                Logger.Debug("type: " + adsData.type.ToString());
                Logger.Debug("index: " + adsData.index.ToString());
                Logger.Debug("adId: " + adsData.adId);
                Logger.Debug("clickId: " + adsData.clickId);
                Logger.Debug("adText: " + adsData.adText);
                Logger.Debug("imageUrl: " + adsData.imageUrl);
                Logger.Debug("playImageUrl: " + adsData.playImageUrl);
                Logger.Debug("playVideoUrl: " + adsData.playVideoUrl);
                Logger.Debug("instanceId: " + adsData.instanceId);
            }
        }

        /// <summary>
        /// Only the first ad_list element is read, since the return inside the loop ends the
        /// method, so index is 0. Missing keys give null fields, which concatenation treats as
        /// empty: adid "7" with no imageurl gives instanceId "ADS_LAUNCHER7".
        /// </summary>
        private string AddAdsLauncerData(JObject data)
        {
            try
            {
                if (data["ad_list"] == null)
                {
                    Logger.Debug("AdsLauncerData dose not exist");
                    return "";
                }

                // The section is serialized and parsed again as an array; a non-array value makes
                // Parse throw, and a non-object element fails the foreach cast, both ending in the
                // catch.
                JArray adListListArray = JArray.Parse(data["ad_list"].ToString());

                int i = 0;
                foreach (JObject adListJsonObj in adListListArray)
                {
                    AdsData adsData = new AdsData();
                    adsData.type = EAdsType.AdsLauncher;
                    adsData.index = i++;
                    adsData.adId = adListJsonObj["adid"]?.ToString();
                    adsData.adText = adListJsonObj["adtext"]?.ToString();
                    adsData.imageUrl = adListJsonObj["imageurl"]?.ToString();
                    adsData.instanceId = "ADS_LAUNCHER" + adsData.adId + adsData.imageUrl;
                    adsDataList.Add(adsData);

                    if (!adsDataList.Contains(adsData))
                    {
                        adsDataList.Add(adsData);
                    }
                    return adsData.adId;
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            return "";
        }

        private void AddAdsPreivewData(JObject data, string adId)
        {
            try
            {
                if (data["fs_accelerator_list"] == null)
                {
                    Logger.Debug("AddAdsPreivewData dose not exist");
                    return;
                }

                // The counter spans all categories and still advances for skipped duplicates:
                // categories of 2 and 3 items give indices 0 to 4.
                int i = 0;
                JArray fsAcceleratorListArray = JArray.Parse(data["fs_accelerator_list"]?.ToString());
                foreach (JObject fsAccelJsonObj in fsAcceleratorListArray)
                {
                    // A category without items adds nothing but does not stop the other
                    // categories.
                    if (fsAccelJsonObj["items"] == null)
                    {
                        Logger.Debug("items dose not exist");
                        continue;
                    }

                    JArray itemsListArray = JArray.Parse(fsAccelJsonObj["items"]?.ToString());
                    foreach (JObject items in itemsListArray)
                    {
                        AdsData adsData = new AdsData();
                        adsData.index = i++;
                        adsData.type = EAdsType.AdsPreview;
                        adsData.adText = fsAccelJsonObj["categorytitle"]?.ToString();
                        adsData.adId = adId;
                        adsData.clickId = items["clickid"]?.ToString();
                        adsData.imageUrl = items["imageurl"]?.ToString();
                        adsData.playImageUrl = items["playimageurl"]?.ToString();
                        adsData.playVideoUrl = items["videourl"]?.ToString();
                        // Two items with the same clickid and imageurl, even in different
                        // categories, collapse into the first one.
                        adsData.instanceId = "ADS_PREVIEW" + adsData.clickId + adsData.imageUrl;

                        if (!adsDataList.Contains(adsData))
                        {
                            adsDataList.Add(adsData);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Reads a flat array in which each entry carries its own adid, and the video comes from
        /// playvideourl rather than videourl.
        /// </summary>
        private void AddAppsAdsPreviewData(JObject data)
        {
            try
            {
                if (data["apps_accelerator_list"] == null)
                {
                    Logger.Debug("AddAppsAdsPreviewData dose not exist");
                    return;
                }

                JArray itemsListArray = JArray.Parse(data["apps_accelerator_list"]?.ToString());
                int i = 0;
                foreach (JObject items in itemsListArray)
                {
                    AdsData adsData = new AdsData();
                    adsData.type = EAdsType.AppsAdsPreview;
                    adsData.index = i++;
                    adsData.adId = items["adid"]?.ToString();
                    adsData.adText = items["adtext"]?.ToString();
                    adsData.clickId = items["clickid"]?.ToString();
                    adsData.imageUrl = items["imageurl"]?.ToString();
                    adsData.playImageUrl = items["playimageurl"]?.ToString();
                    adsData.playVideoUrl = items["playvideourl"]?.ToString();
                    // For example, adid "1", clickid "c" and imageurl "u.png" give
                    // "APPS_ADS_PREVIEW1cu.png".
                    adsData.instanceId = "APPS_ADS_PREVIEW" + adsData.adId + adsData.clickId + adsData.imageUrl;

                    if (!adsDataList.Contains(adsData))
                    {
                        adsDataList.Add(adsData);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Returns the first entry with exactly this instanceId, or null when none matches.
        /// </summary>
        public AdsData AdsDataById(string instanceId)
        {
            Logger.Debug("instanceId: " + instanceId);
            return adsDataList.Find(data => data.instanceId.Equals(instanceId));
        }

        /// <summary>
        /// FindAll returns a new list in cache order, so callers can change it without touching the
        /// cache.
        /// </summary>
        public List<AdsData> AdsDataListByType(EAdsType type)
        {
            return adsDataList.FindAll(item => item.type.Equals(type));
        }
    }
} // Tizen.Tv.App.FirstScreen.Components.Ads
