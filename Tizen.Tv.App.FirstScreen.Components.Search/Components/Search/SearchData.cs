/*
 * Holds one recent-search entry as public string fields, which Newtonsoft.Json serializes into the
 * cache file.
 */
using System;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class SearchData : IEquatable<SearchData>
    {
        public string bundleEncode=null;  // bundle encode string

        // Message Port Item
        public string type=null;  // ex) web
        public string poster=null;   // image path
        public string name=null;     // app name
        public string url=null;      // web page url
        public string title=null;    // title
        public string keyword=null;  // keyword
        public string content=null;  // content
        public string adultFlag=null; // adultFlag
        public string appname=null;  // appname
        public string from=null;     // from
        public string post_body=null; // post_body
        public string instanceId=null; // instance Id

        /// <summary>
        /// Two entries are equal when their instanceId strings match, whatever their other fields
        /// hold. SearchCache relies on this through List.Contains to reject duplicates.
        /// </summary>
        public bool Equals(SearchData other)
        {
            return instanceId == other.instanceId;
        }
    }
}
