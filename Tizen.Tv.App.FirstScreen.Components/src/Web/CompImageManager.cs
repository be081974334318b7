/*
 * Keeps image URLs referenced in the download manager for one component. SetJson parses a JSON
 * string into image URLs, requests each under the package name and key, and records every URL
 * whose IncReferenceCount call returns true. AddImage records a URL the same way but requests no
 * download. The finalizer then decrements each recorded URL.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;

namespace Tizen.Tv.App.FirstScreen.Components.Web
{
    public class CompImageManager
    {
        private DownloadManager dm = new DownloadManager();
        /// <summary>
        /// Only URLs counted in here are decremented by the finalizer, so it releases exactly the
        /// references this instance took.
        /// </summary>
        private List<string> lists = new List<string>();
        private string packageName;
        private string key;

        public CompImageManager(string packageName, string key)
        {
            Logger.Debug(String.Format("  PackageName:{0}, key:{1}", packageName, key));
            this.packageName = packageName;
            this.key = key;
        }

        public void AddImage(string url)
        {
            if (dm.IncReferenceCount(url))
            {
                lists.Add(url);
            }
        }

        public void SetJson(string str)
        {
            string[] items = null;

            Logger.Debug("JSON: " + str);

            // If parsing fails, nothing is downloaded or counted.
            if (false == ImageParser.GetImage(str, out items))
            {
                Logger.Debug("SetJson failed...");
                return;
            }

            string key = this.key;
            foreach (string item in items)
            {
                Logger.Debug("    ITEM: " + item);
                // The download is requested before counting and regardless of its result, with
                // null passed as the second argument.
                dm.RequestDownloadImage(new DownloadManager.Url(packageName, key, item), null);
                if (dm.IncReferenceCount(item))
                {
                    lists.Add(item);
                }
            }
        }

        /// <summary>
        /// This runs when garbage collection finalizes the object, so references are released at no
        /// fixed time.
        /// </summary>
        ~CompImageManager()
        {
            Logger.Debug("CompImageManager Destructor");

            foreach (string item in lists)
            {
                dm.DecReferenceCount(item);
            }

            lists.Clear();
            lists = null;
        }
    }
}
