/*
 * Keeps one shared DownloadManagerST behind any number of DownloadManager handles and forwards
 * every instance call to it. Each handle constructor increments a static reference count and
 * creates the shared object on the first one. Each finalizer decrements the count and drops the
 * shared object when it reaches zero. Initialize writes paths and limits into DownloadManagerST's
 * static fields, so it should run before Url objects are built, because a Url copies IMAGE_PATH
 * when it is constructed. Clear rebuilds the shared object, and instance calls reach it through
 * Instance under singletonLock.
 */
using System;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Common.Manager
{
    /// <summary>
    /// Pairs a download URL with a magic key; the key defaults to an empty string when omitted.
    /// </summary>
    public class WebFile
    {
        public string url;
        public string magickey;

        public WebFile(string _url, string _magickey = "")
        {
            this.url = _url;
            this.magickey = _magickey;
        }
    }

    public class DownloadManager
    {
        /// <summary>
        /// Shared by all handles; null until the first handle is constructed, and null again after
        /// the last finalizer brings the count to zero.
        /// </summary>
        private static DownloadManagerST singleton = null;
        /// <summary>
        /// Number of live handles, counted up in constructors and down in finalizers; it decides
        /// when the shared object is created or released.
        /// </summary>
        private static int referenceCount = 0;

        // To sychronize access to this class from multiple threads
        private static readonly object singletonLock = new object();

        public DownloadManager()
        {
            lock (singletonLock)
            {
                if (referenceCount == 0)
                {
                    singleton = new DownloadManagerST();
                }

                referenceCount++;
            }
        }

        /// <summary>
        /// Runs when the garbage collector finalizes a handle, not at a defined point, so the count
        /// and the shared object can lag behind the handles actually in use.
        /// </summary>
        ~DownloadManager()
        {
            lock (singletonLock)
            {
                referenceCount--;
                if (referenceCount == 0)
                {
                    singleton = null;
                }
            }
        }

        /// <summary>
        /// Describes one download request; fullfilename, filesize and checksize keep their
        /// defaults, since the constructor does not set them.
        /// </summary>
        public class Url
        {
            public string packageName;
            public string key;
            public string srcUrl;
            public string magicKey = "";
            /// <summary>
            /// Field initializers run per instance, so each Url takes whatever IMAGE_PATH holds at
            /// construction time; a later Initialize call does not change existing Url objects.
            /// </summary>
            public string filepath = DownloadManagerST.IMAGE_PATH;
            public string filename = null;

            public string fullfilename = "";
            public long filesize = 0;
            public bool checksize = true;

            /// <summary>
            /// A null filename or filepath keeps the field default: a null name and the IMAGE_PATH
            /// read at construction.
            /// </summary>
            public Url(string packageName, string key, string url, string filename = null, string filepath = null)
            {
                this.packageName = packageName;
                this.key = key;
                this.srcUrl = url;

                if (filepath != null)
                    this.filepath = filepath;

                if (filename != null)
                    this.filename = filename;
            }
        }

        /// <summary>
        /// Writes static configuration read by DownloadManagerST; it does not touch the shared
        /// instance or the reference count, and the values apply to every handle at once.
        /// </summary>
        public static void Initialize(string indexPath,
            string downloadPath,
            int downloadableMax = 50,
            int maxSize = 31457280)
        {
            DownloadManagerST.INDEX_PATH = indexPath;
            DownloadManagerST.IMAGE_PATH = downloadPath;
            DownloadManagerST.MAX_DOWNLOADABLE = downloadableMax;
            DownloadManagerST.MAX_SIZE = maxSize;
        }

        public static void SetEssentialStorageSpace(List<string> listFolders)
        {
            DownloadManagerST.SetEssentialStorageSpace(listFolders);
        }

        /// <summary>
        /// Drops the shared instance and forces a collection before clearing the static state, then
        /// creates a fresh instance so existing handles keep working. This runs while holding
        /// singletonLock.
        /// </summary>
        public static void Clear()
        {
            Logger.Debug("API Clear");

            lock (singletonLock)
            {
                // remove DownloadManagerST object
                if (singleton != null)
                {
                    // release reference
                    singleton = null;

                    // GC to clear DownloadManagerST object
                    GC.Collect();

                    // clear static resources
                    DownloadManagerST.Clear();

                    // alloc new object
                    singleton = new DownloadManagerST();
                }
                else
                    DownloadManagerST.Clear();
            }
        }

        /// <summary>
        /// Reads the shared reference under the lock, so a caller gets the value Clear last
        /// finished assigning; the returned object is then used after the lock is released.
        /// </summary>
        private static DownloadManagerST Instance()
        {
            lock (singletonLock)
            {
                return singleton;
            }
        }

        public string GetPath(string file, bool requestNotify)
        {
            // Wraps the string in a WebFile with an explicit null magic key, not the constructor's
            // empty-string default.
            return Instance().GetPath(new WebFile(file, null), requestNotify);
        }

        public string GetPath(WebFile file, bool requestNotify)
        {
            return Instance().GetPath(file, requestNotify);
        }

        public bool RequestDownloadImage(DownloadManager.Url url, IDownloadManagerListener listener,
                                         string autofilename = null)
        {
            return Instance().RequestDownloadImage(url, listener, autofilename);
        }

        public void RemoveImage(string srcUrl)
        {
            Instance().RemoveImage(srcUrl);
        }

        public bool IncReferenceCount(string srcUrl)
        {
            return Instance().IncReferenceCount(srcUrl);
        }

        public bool DecReferenceCount(string srcUrl, bool cache = false)
        {
            return Instance().DecReferenceCount(srcUrl, cache);
        }

        public void RemoveUnnecessaryImage()
        {
            Instance().RemoveUnnecessaryImage();
        }

        public void SubscribeHandler(IGlobalHandler handler)
        {
            Instance().SubscribeHandler(handler);
        }

        public void UnsubscribeHandler(IGlobalHandler handler)
        {
            Instance().UnsubscribeHandler(handler);
        }

        public void SubscribeHandler(ICheckRemoveHandler handler)
        {
            Instance().SubscribeHandler(handler);
        }

        public void UnsubscribeHandler(ICheckRemoveHandler handler)
        {
            Instance().UnsubscribeHandler(handler);
        }

        public bool CheckFileValidation()
        {
            return Instance().CheckFileValidation();
        }
    };
};
