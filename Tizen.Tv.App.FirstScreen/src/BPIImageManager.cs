/*
 * Connects BPI image requests to a download manager and keeps preview focus icons from being
 * removed. Create registers this object as both download listeners and installs GetPath and an
 * image-size lookup as BPI callbacks; Destroy undoes both. GetPath queues URLs whose file is not
 * ready yet, so OnDownloadComponet can tell BPI when the download is done, or OnRemove can drop
 * the request. During a removal pass, Begin collects focused icon URLs from the preview tree,
 * CheckRemove refuses to remove those, and End releases the set.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen
{
    public partial class BPIImageManager : IGlobalHandler, ICheckRemoveHandler
    {
        private DownloadManager dm = null;
        private PreviewManager pm = null;
        /// <summary>
        /// Source URLs whose caller asked to be told when the download finishes; GetPath fills it,
        /// and OnDownloadComponet or OnRemove drain it.
        /// </summary>
        private List<string> reqDownloadNotfiy = new List<string>();
        /// <summary>
        /// Focused-icon URLs gathered by Begin; only the keys matter, and it is null outside a
        /// Begin/End pass.
        /// </summary>
        private Dictionary<string, string> hashUrl = null;
        /// <summary>
        /// Deserialization target for preview data; only focused_icon is read, and Json.NET ignores
        /// other JSON properties.
        /// </summary>
        private class JsonData
        {
            public string focused_icon = null;
        }

        public void Create()
        {
            dm = new DownloadManager();
            dm.SubscribeHandler((IGlobalHandler)this);
            dm.SubscribeHandler((ICheckRemoveHandler)this);

            pm = new PreviewManager();
            // BPI resolves image URLs to local paths through GetPath and so through the download
            // manager.
            BPI.GetInstance().SetGetURLHandler(new GetPathHandler(GetPath));
            BPI.GetInstance().SetGetImageSizeHandler(new GetImageSizeHandler(SizeManager.GetInstance().GetImageSize));
        }

        public void Destroy()
        {
            BPI.GetInstance().SetGetURLHandler(null);
            BPI.GetInstance().SetGetImageSizeHandler(null);
            pm = null;
            // Destroy must follow Create, since dm is dereferenced here.
            dm.UnsubscribeHandler((ICheckRemoveHandler)this);
            dm.UnsubscribeHandler((IGlobalHandler)this);
            dm = null;
        }

        private string GetPath(string srcUrl, bool requestNotify)
        {
            string ret = dm.GetPath(srcUrl, requestNotify);
            Logger.Debug("GetPath: ret:" + ret + ", requestNotify:" + requestNotify);
            // An empty result means the file is not available locally yet; only then is the URL
            // remembered for a later notification.
            if (ret == "" && requestNotify)
            {
                // need download notify;
                reqDownloadNotfiy.Add(srcUrl);
            }
            return ret;
        }

        public void OnDownloadComponet(DownloadManager.Url url, bool success)
        {
            // Failed downloads neither warn nor notify; the URL stays queued until OnRemove or a
            // later successful download.
            if (!success)
            {
                return;
            }
            // check debug mode and size
            if (SystemProperty.IsDevelopMode)
            {
                // 1024 * 1024 = 1,048,576 bytes, so a file of 1,048,577 bytes or more triggers the
                // toast.
                if (url.filesize > 1024 * 1024) // check bigger than 1Mb
                {
                    BPI.GetInstance().ShowToastPopup(new ToastPopup("Image size is over 1MB:"+url.packageName));
                }
                if (success)
                {
                    CheckDebug(url);
                }
            }

            // notify
            if (reqDownloadNotfiy.Contains(url.srcUrl))
            {
                // Removing before notifying means each queued request is notified once;
                // List.Remove drops only the first matching entry.
                reqDownloadNotfiy.Remove(url.srcUrl);
                BPI.GetInstance().NotifyDownloadDone(url.srcUrl);
            }
        }

        public void OnRemove(string url)
        {
            if (reqDownloadNotfiy.Contains(url))
            {
                // canceled notify
                reqDownloadNotfiy.Remove(url);
            }
        }

        //// ICheckRemoveHandler
        public void Begin()
        {
            // get preview url list
            hashUrl = new Dictionary<string, string>();
            PreviewManager pm = new PreviewManager();
            List<string> keys = pm.Keys();
            using (var performanceCheck = new CheckTime("Check Preview"))
            {
                // Breadth-first walk: each pass reads one level's entries and gathers their
                // children as the next level, stopping when a level is empty or null.
                while (keys != null)
                {
                    if (keys.Count == 0)
                        break;
                    List<string> next = new List<string>();
                    foreach (string s in keys)
                    {
                        string data = pm.Data(s);
                        try
                        {
                            // Malformed or null data, or a duplicate focused_icon (Dictionary.Add
                            // throws), is swallowed by the catch, and that entry's children are
                            // still visited because Childs is read after the try.
                            BPIImageManager.JsonData jsonObj = JsonConvert.DeserializeObject<BPIImageManager.JsonData>(data);
                            if (!string.IsNullOrEmpty(jsonObj.focused_icon))
                            {
                                hashUrl.Add(jsonObj.focused_icon, null);
                            } 
                        }
                        catch (Exception e){}
                        string[] childKeys = pm.Childs(s);
                        foreach (string child in childKeys) next.Add(child);
                    }
                    keys = next;
                }
            }
        }
        public bool CheckRemove(string url)
        {
            // Any URL not collected by Begin may be removed; this must run after Begin and before
            // End, since hashUrl is null otherwise.
            bool ret = true;
            if (hashUrl.ContainsKey(url))
            {
                ret = false;
            }
            
            Logger.Debug(String.Format("CheckRemove : {0} {1}", ret, url));
            return ret;
        }
        public void End()
        {
            // Dropping the set frees it between removal passes.
            hashUrl = null;
        }
    }
}
