/*
 * Connects BPI image requests to a DownloadManager. Create subscribes this object for
 * download-completion and removal callbacks and installs GetPath as the BPI URL resolver, and
 * Destroy undoes these steps in reverse order. URLs that are still downloading and were requested
 * with notification are remembered, so that OnDownloadComponet can send BPI one download-done
 * notice for them, and OnRemove forgets them. Begin collects the focused_icon URLs of all preview
 * entries into a set, and CheckRemove uses that set to keep those files until End clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class BPIImageManager: IGlobalHandler, ICheckRemoveHandler
    {
        DownloadManager dm = null;

        // Builtin의 경우에는 다운로드가 완료되어있기 때문에, Notify 받을 수 없다.
        // 하여 리스트를 운영하여 방지한다.
        private List<string> reqDownloadNotfiy = new List<string>();
        /// <summary>
        /// Must run before GetPath is used, because GetPath calls through dm.
        /// </summary>
        public void Create()
        {
            dm = new DownloadManager();
            dm.SubscribeHandler((IGlobalHandler)this);
            dm.SubscribeHandler((ICheckRemoveHandler)this);
            BPIFactory.GetInstance().SetGetURLHandler(GetPath);
        }
        /// <summary>
        /// After this call dm is null, and BPI no longer has a URL resolver.
        /// </summary>
        public void Destroy()
        {
            BPIFactory.GetInstance().SetGetURLHandler(null);
            dm.UnsubscribeHandler((ICheckRemoveHandler)this);
            dm.UnsubscribeHandler((IGlobalHandler)this);
            dm = null;
        }

        /// <summary>
        /// An empty return means the file is not available yet. Only in that case, and only when
        /// the caller asked for notification, is the URL remembered.
        /// </summary>
        private string GetPath(string srcUrl, bool requestNotify)
        {
            string str = dm.GetPath(srcUrl, requestNotify);
            FSLogger.Debug(string.Format("GetPath: ret:{0}, requestNotify:{1}", str, requestNotify));
            if (str == "" && requestNotify)
            {
                // List.Add keeps duplicates, so a URL requested twice is stored twice. Each later
                // completion or removal takes out only one copy.
                reqDownloadNotfiy.Add(srcUrl);
            }
            return str;
        }

        private void CheckDebug(DownloadManager.Url url)
        {
            
        }
        /// <summary>
        /// Failed downloads are ignored. A successful one notifies BPI only if its source URL was
        /// remembered by GetPath, and it removes that entry first.
        /// </summary>
        public void OnDownloadComponet(DownloadManager.Url url, bool success)
        {
            if (!success)
                return;
            
            if(FSSystemProperty.IsDevelopMode)
            {
                if (success)
                {
                    CheckDebug(url);
                } 
            }


            if (reqDownloadNotfiy.Contains(url.srcUrl))
            {
                reqDownloadNotfiy.Remove(url.srcUrl);
                BPIFactory.GetInstance().NotifyDownloadDone(url.srcUrl);
            }
        }

        /// <summary>
        /// Drops a pending notification for a URL the manager removes, so no download-done notice
        /// is sent for it later.
        /// </summary>
        public void OnRemove(string url)
        {
            if(reqDownloadNotfiy.Contains(url)) {
                reqDownloadNotfiy.Remove(url);
            }
        }

        private Dictionary<string, string> hashUrl = null;
        /// <summary>
        /// Walks the preview tree one level at a time. Each round reads every key's data and
        /// collects its children as the next round's keys. It stops when Keys returns null or a
        /// level is empty. For example, roots [a, b] where a has child c: round one handles a and
        /// b, round two handles c, and round three finds no keys.
        /// </summary>
        public void Begin()
        {
            // 준비
            hashUrl = new Dictionary<string, string>();
            PreviewManager previewMgr = new PreviewManager();
            List<string> keys = previewMgr.Keys();

            using (CheckTime c = new CheckTime("Check Preview"))
            {
                while (keys != null)
                {
                    if (keys.Count == 0)
                        break;

                    List<string> ks = new List<string>();
                    foreach (string key in keys)
                    {
                        string data = previewMgr.Data(key);
                        try
                        {
                            // Invalid JSON, a null object, or a duplicate icon URL (Dictionary.Add
                            // throws) is caught and skipped. The key's children are still visited.
                            JsonData obj = JsonConvert.DeserializeObject<JsonData>(data);

                            if(!String.IsNullOrEmpty(obj.focused_icon)) {
                                hashUrl.Add(obj.focused_icon, null);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        string[] childs = previewMgr.Childs(key);
                        if (childs != null && childs.Length > 0)
                        {
                            foreach (string s in childs)
                            {
                                ks.Add(s);
                            }
                        }
                    }
                    keys = ks;
                }
            }
            
        }

        /// <summary>
        /// Only focused_icon is read from preview data; other JSON fields are ignored by the
        /// deserializer.
        /// </summary>
        class JsonData
        {
            public string focused_icon = null;
        }

        /// <summary>
        /// True means the manager may remove the file. Preview icons gathered by Begin return
        /// false. This relies on Begin having run, because hashUrl is null before Begin and after
        /// End.
        /// </summary>
        public bool CheckRemove(string url)
        {
            bool ret = true;
            if(hashUrl.ContainsKey(url)) {
                ret = false;
            }
            FSLogger.Debug(String.Format("CheckRemove : {0} {1}", ret, url));
            return ret;
        }

        public void End()
        {
            hashUrl = null;
        }
    }
}
