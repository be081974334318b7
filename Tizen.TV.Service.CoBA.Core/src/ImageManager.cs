/*
 * Keeps a per-object record of images held for one package and key. URLs passed in directly, or
 * pulled out of a JSON string, have their reference counts raised through this object's own
 * DownloadManager. URLs from JSON are also queued for download first. Only the URLs whose
 * increment succeeded are recorded, and the finalizer lowers each of those counts again when the
 * object is collected.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class ImageManager
    {
        string packageName;
        string key;
        /// <summary>
        /// URLs whose reference count this instance raised; the finalizer releases exactly this
        /// set.
        /// </summary>
        List<string> lists = new List<string>();
        DownloadManager dm = new DownloadManager();
        

        public ImageManager(string packageName, string key)
        {
            FSLogger.Debug("  PackageName:" + packageName + ", key:" + key);

            this.packageName = packageName;
            this.key = key;
        }


        /// Add a downloaded image to the component image manager
        public void AddImage(string url)
        {
            // The URL is recorded only when the increment succeeds, so the finalizer never lowers
            // a count this object did not take.
            if (dm.IncReferenceCount(url))
            {
                lists.Add(url);
            }
        }

        /// Set a JSON information to the component image manager
        //  Extract the image automatically
        public void SetJson(string str)
        {
            string[] image = null;

            FSLogger.Debug("JSON: " + str);

            if(false == ImageParser.GetImage(str, out image))
            {
                FSLogger.Debug("SetJson failed...");
                return;
            }

            foreach(String i in image)
            {
                FSLogger.Debug("    ITEM: " + i);
                // The download is queued with no callbacks before the count is raised, and the
                // result is not checked here.
                dm.RequestDownloadImage(new DownloadManager.Url(packageName, key, i, null, null), null, null);
                if (dm.IncReferenceCount(i))
                {                    
                    lists.Add(i);
                }
            }
        }


        /// Remove all images on the manager
        //  Decrease reference count automatically
        ~ImageManager()
        {
            // Runs whenever the garbage collector finalizes the object, so the release timing is
            // not under the caller's control.
            FSLogger.Debug("CompImageManager Destructor");

            foreach (String i in lists)
            {
                dm.DecReferenceCount(i, false);
            }

            lists.Clear();
            lists = null;
        }
    }
}
