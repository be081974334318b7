/*
 * Gives callers per-instance access to one shared DownloadManagerST object kept in a static field.
 * Each constructor increments a reference count under a lock and creates the shared object when
 * the count was zero. Each finalizer decrements the count and drops the object when it reaches
 * zero. Static Initialize writes paths and limits into DownloadManagerST's static fields under the
 * same lock. Instance methods forward to the shared object without locking. Url describes one
 * download request, and WebFile pairs a URL with a magic key for path lookups.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class DownloadManager
    {
        static DownloadManagerST singleton = null;
        static int referenceCount = 0;
        static readonly object singletonLock = new object();

        public class Url
        {
            public string packageName;
            public string key;
            public string srcUrl;        
            public string magicKey = "";
            /// <summary>
            /// The default is read from DownloadManagerST.IMAGE_PATH when the Url is constructed.
            /// Initialize must run first for a changed download path to take effect here.
            /// </summary>
            public string filepath = DownloadManagerST.IMAGE_PATH;
            public string filename = null;
            public string fullfilename = "";
            public long filesize = 0;
            public bool checksize = true;
            public ProgressCallback callback = null;
            /// <summary>
            /// Only the third constructor sets maxSize, and the other two leave it at 0. None of
            /// the constructors sets magicKey, fullfilename, filesize or checksize, so they keep
            /// these initializers.
            /// </summary>
            public int maxSize = 0;

            public Url(string packageName, string key, string url, string filename = null, string filepath = null)
            {
                this.packageName = packageName;
                this.key = key;
                this.srcUrl = url;
                if (filepath != null)
                {
                    this.filepath = filepath;
                }
                if (filename != null)
                {
                    this.filename = filename;
                }
            }

            public Url(string packageName, string key, string url, ProgressCallback callback, string filename = null, string filepath = null)
            {
                this.packageName = packageName;
                this.key = key;
                this.srcUrl = url;
                if (filepath != null)
                {
                    this.filepath = filepath;
                }
                if (filename != null)
                {
                    this.filename = filename;
                }
                if (callback != null)
                {
                    this.callback = callback;
                }
            }

            public Url(string packageName, string key, string url, int maxSize, ProgressCallback callback = null, string filename = null, string filepath = null)
            {
                this.packageName = packageName;
                this.key = key;
                this.srcUrl = url;
                this.maxSize = maxSize;
                if (filepath != null)
                {
                    this.filepath = filepath;
                }
                if (filename != null)
                {
                    this.filename = filename;
                }
                if (callback != null)
                {
                    this.callback = callback;
                }
            }
        }

        public delegate void ProgressCallback(long totalSize, long currentSize);

        /// <summary>
        /// While any instance is still unfinalized the count stays above zero, so the forwarding
        /// methods of a live instance see a non-null singleton.
        /// </summary>
        public DownloadManager()
        {
            lock (singletonLock)
            {
                if (referenceCount == 0)
                {
                    singleton = new DownloadManagerST();
                }
                ++referenceCount;
            }
        }

        /// <summary>
        /// Finalizers run on the GC's thread, so the lock is what keeps the count consistent with
        /// constructors running at the same moment. When the last instance is collected, the next
        /// constructor builds a new shared object.
        /// </summary>
        ~DownloadManager()
        {
            lock (singletonLock)
            {
                --referenceCount;
                if (referenceCount == 0)
                {
                    singleton = null;
                }
            }
        }

        /// <summary>
        /// With the defaults, maxSize is 30 × 1024 × 1024 and maxFileSize is 360 × 1024. A null or
        /// empty path keeps the current path, but the three numeric limits are always overwritten.
        /// </summary>
        public static void Initialize(string indexPath, string downloadPath, int downloadableMax = 50, int maxSize = 31457280, int maxFileSize = 368640)
        {
            lock (singletonLock)
            {
                FSLogger.Debug(string.Format("maxFileSize : {0}", maxFileSize));
                if (!string.IsNullOrEmpty(indexPath))
                {
                    DownloadManagerST.INDEX_PATH = indexPath;
                }
                if (!string.IsNullOrEmpty(downloadPath))
                {
                    DownloadManagerST.IMAGE_PATH = downloadPath;
                }
                DownloadManagerST.MAX_DOWNLOADABLE = downloadableMax;
                DownloadManagerST.MAX_SIZE = maxSize;
                DownloadManagerST.MAX_FILE_SIZE = maxFileSize;
                // Already-created shared objects receive the new file-size limit directly. The
                // other values are only static fields.
                if (singleton != null)
                {
                    singleton.SetMaxFileSize(maxFileSize);
                }
            }
        }        

        internal static void Finish()
        {
            DownloadManagerST.Finish();
        }

        public string GetPath(string file, bool requestNotify = false)
        {
            // The WebFile gets a null magic key here, not the empty-string default of the WebFile
            // constructor.
            return singleton.GetPath(new WebFile(file, null), requestNotify);
        }

        public bool RequestDownloadImage(Url url, IDownloadManagerListener listener, string autofilename = null)
        {
            return singleton.RequestDownloadImage(url, listener, autofilename);
        }

        public bool IncReferenceCount(String srcUrl)
        {
            return singleton.IncReferenceCount(srcUrl);
        }

        public bool DecReferenceCount(String srcUrl, bool cache = false)
        {
            return singleton.DecReferenceCount(srcUrl, cache);
        }

        internal static void SetEssentialStorageSpace(List<string> listFolders)
        {
            DownloadManagerST.SetEssentialStorageSpace(listFolders);
        }

        /// <summary>
        /// Replaces the shared object only when one exists, and otherwise just clears
        /// DownloadManagerST's static state. The reference count is not changed, so live
        /// DownloadManager instances keep forwarding, now to the new object.
        /// </summary>
        internal static void Clear()
        {
            FSLogger.Debug("API Clear");
            if (singleton != null)
            {
                singleton = null;
                GC.Collect();
                DownloadManagerST.Clear();
                singleton = new DownloadManagerST();
            }
            else
            {
                DownloadManagerST.Clear();
            }
        }

        internal string GetPath(WebFile file, bool requestNotify)
        {
            return singleton.GetPath(file, requestNotify);
        }

        internal void RemoveImage(String srcUrl)
        {
            singleton.RemoveImage(srcUrl);
        }

        internal void RemoveUnnecessaryImage()
        {
            singleton.RemoveUnnecessaryImage();
        }

        internal void SubscribeHandler(IGlobalHandler handler)
        {
            singleton.SubscribeHandler(handler);
        }

        internal void UnsubscribeHandler(IGlobalHandler handler)
        {
            singleton.UnsubscribeHandler(handler);
        }

        internal void SubscribeHandler(ICheckRemoveHandler handler)
        {
            singleton.SubscribeHandler(handler);
        }

        internal void UnsubscribeHandler(ICheckRemoveHandler handler)
        {
            singleton.UnsubscribeHandler(handler);
        }

        internal bool CheckFileValidation()
        {
            return singleton.CheckFileValidation();
        }

    }

    internal sealed class WebFile
    {

        public string url;
        public string magickey;

        public WebFile(string _url, string _magickey = "")
        {
            this.url = _url;
            this.magickey = _magickey;
        }

    }
}
