/*
 * One parsed ad entry; two entries count as equal when their instanceId strings match, which is
 * what lets List.Contains skip duplicates.
 */
using System;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    public sealed class AdsData : IEquatable<AdsData>
    {
        public EAdsType type;
        public int index;
        public string instanceId = "";
        public string adId;
        public string clickId;
        public string adText;
        public string imageUrl;
        public string playImageUrl;
        public string playVideoUrl;

        public bool Equals(AdsData other)
        {
            return instanceId == other.instanceId;
        }
    };
} // Tizen.Tv.App.FirstScreen.Components.Ads
