/*
 * Holds an ordered list of app id strings in memory and mirrors it to a text file with one id per
 * line, at DB.PATH_DATA plus the filename field. LoadApps replaces the list with the file's lines,
 * and SetAppList writes a given array to the file and then swaps it in. Save either writes at once
 * or, through the dirty flag, queues SaveLater on EventManager so repeated calls do not pile up
 * events.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class LayerCache : Cache
    {
        #region CI setting
        /// <summary>
        /// With the value 1, Save takes the deferred EventManager path instead of writing directly.
        /// </summary>
        static readonly int CONFIG_IMPROVE_SAVE_PERFORMANCE = 1;
        #endregion

        //-------------------------------
        protected string filename = null;
        protected List<string> applist = new List<string>();
        /// <summary>
        /// This flag is true from the moment Save queues a write until SaveLater runs, and it
        /// blocks further queuing in between.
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
            Logger.Debug("LoadApps");

            applist.Clear();
            // If filename is still null, the concatenation gives DB.PATH_DATA alone. Every line
            // read, including empty ones, becomes one list entry.
            using (CSStreamReader sr = new CSStreamReader(DB.PATH_DATA + filename))
            {
                while (!sr.EndOfStream())
                {
                    string appid = sr.ReadLine();
                    applist.Add(appid);
                }
            }
            Logger.Debug("COUNT: " + applist.Count);
        }//LoadApps()

        //-------------------------------
        public string[] AppList()
        {
            return applist.ToArray();
        }

        //-------------------------------
        public void SetAppList(string[] apps)
        {
            Logger.Debug("SetAppList");

            // The new list is built separately and assigned only after the file is written, so
            // callers never see a half-filled list.
            List<string> new_applist = new List<string>();
            // use a temporary variable. Do not change screen of launcher directly
            using (CSStreamWriter sw = new CSStreamWriter(DB.PATH_DATA + filename))
            {
                applist.Clear();

                // save to file and applist both
                foreach (string appName in apps)
                {
                    sw.WriteLine(appName);
                    new_applist.Add(appName);
                }
            }
            applist = new_applist;

            Logger.Debug("SetAppList Size:" + applist.Count);
        }//SetAppList(string[] apps)

        //-------------------------------
        private static void OnSaveOnMainThread(EventManager.Object obj)
        {
            // userdata must be the LayerCache that was passed in Save, or the cast throws.
            LayerCache cache = (LayerCache)obj.userdata;
            cache.SaveLater();
        }

        /*! Save this cache.
        */
        public void Save()
        {
            if (CONFIG_IMPROVE_SAVE_PERFORMANCE == 1)
            {
                Logger.Debug("Dirty flag:" + dirty.ToString());
                if (!dirty)
                {
                    dirty = true;
                    // it would be bad if save behavior happens while drag behavior because of performance, so save behavior should be happen immediately
                    EventManager.Send<EventManager.Object>(OnSaveOnMainThread, new EventManager.Object(this), EventManager.Priority.High);
                    EventManager.Send<EventManager.Object>(OnSaveOnMainThread, new EventManager.Object(this));
                }
            }
            else
            {
                SaveLater();
            }
        }

        private void SaveLater()
        {
            // Dirty is cleared before writing, so a Save call made after this point queues a fresh
            // write.
            dirty = false;

            Logger.Debug("Save");
            try
            {
                using (CSStreamWriter sw = new CSStreamWriter(DB.PATH_DATA + filename))
                {
                    Logger.Debug("UpdateAppList --- BEGIN");
                    foreach (string appid in applist)
                    {
                        Logger.Debug("APP       : " + appid);
                        sw.WriteLine(appid);
                    }
                    Logger.Debug("UpdateAppList --- END");
                }
            }
            catch (Exception e)
            {
                // A write failure is logged and not rethrown, and the in-memory list stays as it
                // was.
                Logger.Error(e);
            }
        }
    }//class
}//namespace
