/*
 * A recent-search record whose public fields SearchCache serializes to and from JSON. Two records
 * are equal when their instanceId values match.
 */
using System;

namespace Tizen.Tv.App.CoBA.Components.Search
{
    public sealed class SearchData : IEquatable<SearchData>
    {
        public string bundleEncode;
        public string type;
        public string poster;
        public string name;
        public string url;
        public string title;
        public string keyword;
        public string content;
        public string adultFlag;

        // Add for firstscreen
        public string appname;
        public string from;
        public string post_body;

        public string instanceId;
        /// <summary>
        /// Other fields are ignored, so records with the same instanceId count as duplicates in the
        /// cache.
        /// </summary>
        public bool Equals(SearchData other)
        {
            return instanceId == other.instanceId;
        }
    }
}
