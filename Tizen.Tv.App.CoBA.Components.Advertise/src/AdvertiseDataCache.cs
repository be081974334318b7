/*
 * Builds an in-memory list of advertisement entries from one JSON payload and answers lookups on
 * it. Update clears the list, then reads the launcher list, whose ad ID feeds the preview entries,
 * then the preview, app and UG lists. Each item becomes an AdvertiseData record tagged with a type
 * and a per-type index. While parsing, every expireTime seen is folded into ExpireTime, which
 * keeps the smallest one. Entries count as equal when their instanceId strings match, so
 * List.Contains skips repeats. Readers fetch one entry by instanceId, or all entries of one type.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    /// <summary>
    /// One ad entry; the parser builds instanceId from a type prefix joined with source IDs and the
    /// image URL, and instanceId alone decides equality.
    /// </summary>
    public sealed class AdvertiseData : IEquatable<AdvertiseData>
    {
        public AdvertiseType type;
        public int index;
        public string adId;
        /// <summary>
        /// Stays "0" only for launcher entries; the preview parsers assign it from the item, which
        /// gives null when the onhover key is absent.
        /// </summary>
        public string onHover = "0";
        public string clickId;
        public string adText;
        public string imageUrl;
        public string playImageUrl;
        public string playVideoUrl;
        public string instanceId = "";

        /// <summary>
        /// List.Contains calls this through IEquatable, so two entries with the same instanceId
        /// count as one even when their other fields differ.
        /// </summary>
        public bool Equals(AdvertiseData other)
        {
            return this.instanceId == other.instanceId;
        }
    }

    public sealed class AdvertiseDataCache
    {
        /// <summary>
        /// Resets ExpireTime to 0, the value UpdateExpireTime treats as unset, so an expiry from an
        /// older payload does not carry over.
        /// </summary>
        public void Clear()
        {
            ExpireTime = 0;
            adsDataList.Clear();
        }

        /// <summary>
        /// Replaces the whole cache with the entries from data. The launcher list must be read
        /// first because its returned ad ID is stamped onto every AdsPreview entry; that ID is
        /// empty when the list is missing or fails. Each reader has its own try, so a bad list
        /// stops only its remaining items and leaves earlier entries in place.
        /// </summary>
        public void Update(JObject data)
        {
            this.Clear();
            string adId = AddAdsLauncerData(data);
            AddAdsPreivewData(data, adId);
            AddAppsAdsPreviewData(data);
            AddUgAdsPreviewData(data);

            // Writes every field of each cached entry to the debug log.
            foreach (AdvertiseData ads in adsDataList)
            {
                FSLogger.Debug("type: " + ads.type.ToString());
                FSLogger.Debug("index: " + ads.index.ToString());
                FSLogger.Debug("adId: " + ads.adId);
                FSLogger.Debug("clickId: " + ads.clickId);
                FSLogger.Debug("adText: " + ads.adText);
                FSLogger.Debug("imageUrl: " + ads.imageUrl);
                FSLogger.Debug("playImageUrl: " + ads.playImageUrl);
                FSLogger.Debug("playVideoUrl: " + ads.playVideoUrl);
                FSLogger.Debug("onHover: " + ads.onHover);
                FSLogger.Debug("instanceId: " + ads.instanceId);
            }
        }

        /// <summary>
        /// Turns only the first element of ad_list into an AdsLauncher entry, with index 0, and
        /// returns its adid. An absent, empty or unparsable list, or any exception, yields an empty
        /// string.
        /// </summary>
        string AddAdsLauncerData(JObject data)
        {
            try
            {
                if (data["ad_list"] == null || string.IsNullOrEmpty(data["ad_list"].ToString()))
                {
                    FSLogger.Debug("AdsLauncerData dose not exist");
                    return "";
                }

                // The token is re-parsed from its string form, so a value that is not a JSON array
                // throws and lands in the catch.
                JArray adList = JArray.Parse(data["ad_list"].ToString());
                if (adList == null)
                {
                    FSLogger.Debug("ad_list dose not exist");
                    return "";
                }

                int index = 0;
                foreach(JToken adData in adList)
                {
                    // A non-object element throws InvalidCastException here, which the catch below
                    // also handles.
                    JObject adDataObject = (JObject)adData;
                    AdvertiseData ads = new AdvertiseData();
                    ads.type = AdvertiseType.AdsLauncher;
                    ads.index = index++;
                    ads.adId = adDataObject["adid"]?.ToString();
                    ads.adText = adDataObject["adtext"]?.ToString();
                    ads.imageUrl = adDataObject["imageurl"]?.ToString();
                    // For example, adid "7" and imageurl "a.png" give "ADS_LAUNCHER7a.png"; a
                    // missing field adds nothing, since null concatenates as an empty string.
                    ads.instanceId = "ADS_LAUNCHER" + ads.adId + ads.imageUrl;

                    adsDataList.Add(ads);

                    UpdateExpireTime(adDataObject["expireTime"]?.ToString());

                    if (!adsDataList.Contains(ads))
                    {
                        adsDataList.Add(ads);
                    }

                    return ads.adId;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            return "";
        }

        /// <summary>
        /// Adds one AdsPreview entry for each item of every category in fs_accelerator_list,
        /// skipping categories that have no items key. All of these entries share the launcher adId
        /// and take their category's title as adText.
        /// </summary>
        void AddAdsPreivewData(JObject data, string adId)
        {
            try
            {
                if (data["fs_accelerator_list"] == null || string.IsNullOrEmpty(data["fs_accelerator_list"].ToString()))
                {
                    FSLogger.Debug("AddAdsPreivewData dose not exist");
                    return;
                }

                // Counts across all categories, so two categories with 2 and 3 items get indexes 0
                // to 4.
                int index = 0;

                JArray adList = JArray.Parse(data["fs_accelerator_list"]?.ToString());
                if (adList == null)
                {
                    FSLogger.Debug("fs_accelerator_list dose not exist");
                    return;
                }

                foreach (JToken dataObj in adList)
                {
                    JObject adPreview = (JObject)dataObj;
                    if (adPreview["items"] == null)
                    {
                        FSLogger.Debug("items dose not exist");
                        continue;
                    }

                    JArray items = JArray.Parse(adPreview["items"]?.ToString());
                    foreach(JToken obj in items)
                    {
                        JObject itemObject = (JObject)obj;
                        AdvertiseData ads = new AdvertiseData();
                        ads.index = index++;
                        ads.type = AdvertiseType.AdsPreview;
                        ads.adText = adPreview["categorytitle"]?.ToString();
                        ads.adId = adId;
                        ads.clickId = itemObject["clickid"]?.ToString();
                        ads.imageUrl = itemObject["imageurl"]?.ToString();
                        ads.playImageUrl = itemObject["playimageurl"]?.ToString();
                        // This list carries the video under videourl, while the app list uses
                        // playvideourl.
                        ads.playVideoUrl = itemObject["videourl"]?.ToString();
                        ads.onHover = itemObject["onhover"]?.ToString();

                        // Runs before the duplicate check, so an item that is skipped as a
                        // duplicate still affects ExpireTime.
                        UpdateExpireTime(itemObject["expireTime"]?.ToString());

                        ads.instanceId = "ADS_PREVIEW" + ads.clickId + ads.imageUrl;

                        // When a later item has the same clickid and imageurl, the first entry is
                        // kept.
                        if (!adsDataList.Contains(ads))
                        {
                            adsDataList.Add(ads);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Adds one AppsAdsPreview entry per element of apps_accelerator_list, a flat list with no
        /// categories; each element carries its own adid and adtext.
        /// </summary>
        void AddAppsAdsPreviewData(JObject data)
        {
            try
            {
                if (data["apps_accelerator_list"] == null || string.IsNullOrEmpty(data["apps_accelerator_list"].ToString()))
                {
                    FSLogger.Debug("AddAppsAdsPreviewData dose not exist");
                    return;
                }

                JArray adList = JArray.Parse(data["apps_accelerator_list"]?.ToString());
                if (adList == null)
                {
                    FSLogger.Debug("apps_accelerator_list dose not exist");
                    return;
                }

                int index = 0;
                foreach (JToken dataObj in adList)
                {
                    JObject itemObject = (JObject)dataObj;
                    AdvertiseData ads = new AdvertiseData();
                    ads.type = AdvertiseType.AppsAdsPreview;
                    ads.index = index++;
                    ads.adId = itemObject["adid"]?.ToString();
                    ads.adText = itemObject["adtext"]?.ToString();
                    ads.clickId = itemObject["clickid"]?.ToString();
                    ads.imageUrl = itemObject["imageurl"]?.ToString();
                    ads.playImageUrl = itemObject["playimageurl"]?.ToString();
                    ads.playVideoUrl = itemObject["playvideourl"]?.ToString();
                    ads.onHover = itemObject["onhover"]?.ToString();

                    UpdateExpireTime(itemObject["expireTime"]?.ToString());

                    ads.instanceId = "APPS_ADS_PREVIEW" + ads.adId + ads.clickId + ads.imageUrl;

                    if (!adsDataList.Contains(ads))
                    {
                        adsDataList.Add(ads);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

        }

        /// <summary>
        /// Reads ug_accelerator_list, which has the same category-and-items shape as the preview
        /// list, but each item supplies its own adtext and adid. The index runs on across
        /// categories.
        /// </summary>
        void AddUgAdsPreviewData(JObject data)
        {
            try
            {
                if (data["ug_accelerator_list"] == null || string.IsNullOrEmpty(data["ug_accelerator_list"].ToString()))
                {
                    FSLogger.Debug("AddUgAdsPreviewData dose not exist");
                    return;
                }

                JArray adList = JArray.Parse(data["ug_accelerator_list"]?.ToString());
                if (adList == null)
                {
                    FSLogger.Debug("ug_accelerator_list dose not exist");
                    return;
                }

                int index = 0;
                foreach (JToken dataObj in adList)
                {
                    JObject adPreview = (JObject)dataObj;
                    if (adPreview["items"] == null)
                    {
                        FSLogger.Debug("items dose not exist");
                        continue;
                    }

                    string categorytitle = adPreview["categorytitle"]?.ToString();
                    JArray items = JArray.Parse(adPreview["items"]?.ToString());
                    foreach(JToken obj in items)
                    {
                        JObject itemObject = (JObject)obj;
                        AdvertiseData ads = new AdvertiseData();
                        ads.index = index++;
                        ads.type = AdvertiseType.UgAdsPreview;
                        ads.adText = itemObject["adtext"]?.ToString();
                        ads.adId = itemObject["adid"]?.ToString();
                        ads.clickId = itemObject["clickid"]?.ToString();
                        ads.imageUrl = itemObject["imageurl"]?.ToString();
                        ads.playImageUrl = itemObject["playimageurl"]?.ToString();
                        ads.playVideoUrl = itemObject["videourl"]?.ToString();
                        ads.onHover = itemObject["onhover"]?.ToString();

                        UpdateExpireTime(itemObject["expireTime"]?.ToString());

                        ads.instanceId = "UG_ADS_PREVIEW" + ads.clickId + ads.imageUrl;

                        if (!adsDataList.Contains(ads))
                        {
                            adsDataList.Add(ads);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Keeps the smallest expiry seen since the last Clear, with 0 meaning none yet; for
        /// example, "300", "120", "600" leave 120. Null or empty input is ignored. A non-numeric or
        /// out-of-range string makes int.Parse throw; the calling reader's catch handles it, which
        /// ends that list.
        /// </summary>
        void UpdateExpireTime(string expireTime)
        {
            FSLogger.Debug("expireTime String: " + expireTime);
            if (string.IsNullOrEmpty(expireTime))
                return;

            int tempExpireTime = int.Parse(expireTime);
            FSLogger.Debug($"tempExpireTime: {tempExpireTime}, ExpireTime: {ExpireTime}");
            if (ExpireTime == 0 || tempExpireTime < ExpireTime)
            {
                ExpireTime = tempExpireTime;
            }
        }

        /// <summary>
        /// Returns the first entry whose instanceId matches exactly, or null when none does.
        /// </summary>
        public AdvertiseData AdsDataById(string instanceId)
        {
            FSLogger.Debug("instanceId: " + instanceId);
            return adsDataList.Find(data => data.instanceId.Equals(instanceId));
        }

        /// <summary>
        /// Returns a new list in cache order; it holds the cached objects themselves, so changes to
        /// them show in the cache.
        /// </summary>
        public List<AdvertiseData> AdsDataListByType(AdvertiseType type)
        {
            return adsDataList.FindAll(item => item.type.Equals(type));
        }

        List<AdvertiseData> adsDataList = new List<AdvertiseData>();
        /// <summary>
        /// Smallest expireTime from the last payload, as the server sent it; 0 after Clear or when
        /// no entry had one.
        /// </summary>
        public int ExpireTime = 0;
    }
}
