// CoBA's layer cache, built from FirstScreen's LayerCache (001) in CoBA's namespace.
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Holds one layer's ordered app IDs, one per line in the file DB.PATH_DATA + filename. Memory
    /// and file are kept in the same order.
    /// </summary>
    internal class LayerCache : Cache
    {
        #region CI setting
        /// <summary>
        /// 1 makes Save coalesce requests through the event queue; any other value writes to the
        /// file at once.
        /// </summary>
        static readonly int CONFIG_IMPROVE_SAVE_PERFORMANCE = 1;
        #endregion

        //-------------------------------
        protected string filename = null;
        protected List<string> applist = new List<string>();
        /// <summary>
        /// Set while a deferred save is queued, so repeated Save calls before the write run queue
        /// only once.
        /// </summary>
        private bool dirty = false;

        //외부함수
        public LayerCache()
        {
        }

        ~LayerCache()
        {
            applist = null;
        }

        //-------------------------------
        public void LoadApps()
        {
            FSLogger.Debug("LoadApps");

            // The list is rebuilt from the file, so duplicate or empty lines in the file are kept
            // as entries.
            applist.Clear();
            using (FSStreamReader sr = new FSStreamReader(DB.PATH_DATA + filename))
            {
                while (!sr.EndOfStream())
                {
                    string appid = sr.ReadLine();
                    applist.Add(appid);
                }
            }
            FSLogger.Debug("COUNT: " + applist.Count);
        }//LoadApps()

        //-------------------------------
        public string[] AppList()
        {
            // A copy is returned, so callers cannot change the cached list through it.
            return applist.ToArray();
        }

        //-------------------------------
        public void SetAppList(string[] apps)
        {
            FSLogger.Debug("SetAppList");

            List<string> new_applist = new List<string>();
            // use a temporary variable. Do not change screen of launcher directly
            using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + filename))
            {
                // If the writer throws, applist can be left cleared; the file and memory then
                // disagree until the next load.
                applist.Clear();

                // save to file and applist both
                foreach (string appName in apps)
                {
                    sw.WriteLine(appName);
                    new_applist.Add(appName);
                }
            }
            // The list is swapped only after the file has been written, so the same order reaches
            // the file and memory.
            applist = new_applist;

            FSLogger.Debug("SetAppList Size:" + applist.Count);
        }//SetAppList(string[] apps)

        //-------------------------------
        private static void OnSaveOnMainThread(FSEventManager.Object obj)
        {
            // userdata must be the LayerCache that queued the event.
            LayerCache cache = (LayerCache)obj.userdata;
            cache.SaveLater();
        }

        /*! Save this cache.
        */
        public void Save()
        {
            if (CONFIG_IMPROVE_SAVE_PERFORMANCE == 1)
            {
                FSLogger.Debug("Dirty flag:" + dirty.ToString());
                if (!dirty)
                {
                    // Set before queuing, so calls made during the drag return at the dirty check
                    // until SaveLater clears the flag.
                    dirty = true;
                    // it would be bad if save behavior happens while drag behavior because of performance, so save behavior should be happen immediately
                    FSEventManager.Send<FSEventManager.Object>(OnSaveOnMainThread, new FSEventManager.Object(this), FSEventManager.Priority.High);
                    FSEventManager.Send<FSEventManager.Object>(OnSaveOnMainThread, new FSEventManager.Object(this));
                }
            }
            else
            {
                SaveLater();
            }
        }

        private void SaveLater()
        {
            // Cleared before writing, so a Save call made during or after this write schedules a
            // new one instead of being lost.
            dirty = false;

            FSLogger.Debug("Save");
            try
            {
                using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + filename))
                {
                    FSLogger.Debug("UpdateAppList --- BEGIN");
                    foreach (string appid in applist)
                    {
                        FSLogger.Debug("APP       : " + appid);
                        sw.WriteLine(appid);
                    }
                    FSLogger.Debug("UpdateAppList --- END");
                }
            }
            catch (Exception e)
            {
                // Write failures are only logged; applist keeps the newer data in memory and the
                // file keeps whatever the writer left.
                FSLogger.Error(e);
            }
        }
    }//class
}//namespace
