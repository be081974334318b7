/*
 * Keeps the ordered row of component ids for the app layer, stored in DB.PATH_DATA under the name
 * ".appLayerCache", and fills it from smart-hub JSON written to shared files. The constructor does
 * these steps in order. It seeds a live TV entry when no cache file exists, imports the JSON when
 * the import flag is set, and loads the stored row. It then runs a one-time cleanup of web app and
 * browser entries and restores missing preview data. An import turns JSON entries into component
 * ids and preview fields, lets IReset listeners registered with HandlerManager adjust the list,
 * and writes the row. When no JSON text is found, a sync request goes to MakeYourSmarthub with
 * this instance as listener, and OnComplete records success or queues a delayed retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper;
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Components.Web;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class AppLayerCache : LayerCache, MakeYourSmarthub.ISmartHubListener
    {
        /// <summary>
        /// Main source of the smart-hub JSON. The second file is read only when this one loads as
        /// an empty string.
        /// </summary>
        private static readonly string FN_SMARTHUB = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        private static readonly string FN_SMARTHUB2 = "/home/owner/share/voltapps/firstscreen_data/makeYourSmartDataAssist.txt";

        /// <summary>
        /// Cache file name under DB.PATH_DATA. The constructor assigns it to filename before any
        /// other step, and Clear deletes the same file.
        /// </summary>
        private static readonly string FILENAME = ".appLayerCache";
        /// <summary>
        /// Preview data such as icons, title and ids, keyed by raw app id. Imports and restores
        /// write to it, and pm.Save persists it.
        /// </summary>
        private PreviewManager pm = new PreviewManager();
        private FSWebAppCommon webAppCommon = new FSWebAppCommon();
        /// <summary>
        /// Sync helper for the smart-hub data. Requests pass this instance, so results arrive in
        /// OnComplete.
        /// </summary>
        private MakeYourSmarthub syncMYSH = new MakeYourSmarthub();

        /// <summary>
        /// One entry of the smart-hub JSON array. Json.NET fills fields whose names match the JSON
        /// keys, and keys that are missing leave their fields null.
        /// </summary>
        protected class SmartHub
        {
            public string acceleratorIcon;
            public string appId;
            public string appType;
            public string focusedIcon;
            public string icon;
            public string icon_r;
            public string launcherApp;
            public string contentId;
            public string normalIcon;
            public string order;
            public string squareIcon;
            public string title;
            public string titleLang;
            public string url;
        }
        /// <summary>
        /// Event callback that starts a smart-hub sync. LoadSmartHub queues it through EventManager
        /// when no JSON text is found.
        /// </summary>
        private void CheckMakeYourSmartHub(EventManager.Object obj)
        {
            syncMYSH.RequestMakeYourSmartHub(this);
        }
        /// <summary>
        /// On failure a retry is queued only while ChangeAppLayer is 0, so a language change does
        /// not start a retry loop.
        /// </summary>
        public void OnComplete(bool success)
        {
            Logger.Error($"OnComplete:{success}");
            if (success)
                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.MakeYourSmartHub, "done");
            else
            {
                Logger.Error($"ChangeAppLayer:{Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.ChangeAppLayer)}");
                if (Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.ChangeAppLayer) == 0)
                {
                    EventManager.Send(CbRetryMakeYourSmartHub, new EventManager.Object(this));
                }
            }
        }
        /// <summary>
        /// Event callback queued by OnComplete after a failed sync. It hands off to the delayed
        /// retry.
        /// </summary>
        public void CbRetryMakeYourSmartHub(EventManager.Object obj)
        {
            RetryMakeYourSmartHub();
        }
        /// <summary>
        /// The caller does not wait for this async void method. After a one second pause a new
        /// request goes out, and if that one fails OnComplete queues another, so failed syncs
        /// repeat about once a second while ChangeAppLayer stays 0.
        /// </summary>
        public async void RetryMakeYourSmartHub()
        {
            await Task.Delay(1000);
            syncMYSH.RequestMakeYourSmartHub(this);
        }

        /// <summary>
        /// Imports only when TryMakeYourSmartHub is 1 or force is set, and only after DefaultDisclaimerAgree is 1.
        /// Clearing the flag first makes one notification trigger a single import.
        /// </summary>
        protected void LoadSmartHub(bool force = false)
        {
            using (new CheckTime("LoadSmartHub"))
            {
                Logger.Debug("RET: " + ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.MakeYourSmartHub, out string value) + " KEY_MAKE_YOUR_SMARTHUB:" + value.Length + "->" + value ?? "NULL.");

                FileInfo file = new FileInfo(DB.PATH_DATA + filename);
                Logger.Debug("file Path: " + DB.PATH_DATA + filename);
                Logger.Debug("file.Exists: " + file.Exists);
                Logger.Debug("force:  " + force);

                // Imports wait for the disclaimer. While isAgree is not 1 the TryMakeYourSmartHub
                // flag is left set, so a later call can still import.
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.DefaultDisclaimerAgree, out int isAgree);
                Logger.Debug($"isAgree:{isAgree}");

                // list gathers the final row. listSExtension holds QUAVILOR_SERVICE1 entries,
                // which end up in front, and listNormal holds every other accepted entry in JSON
                // order.
                List<string> list = new List<string>();
                List<string> listSExtension = new List<string>();
                List<string> listNormal = new List<string>();

                if ((Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.TryMakeYourSmartHub) == 1) || force)
                {
                    if (isAgree == 1)
                    {
                        Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TryMakeYourSmartHub, 0);
                        // The MakeYourSmartHub setting stays empty from here until OnComplete
                        // reports a successful sync and sets it to "done".
                        ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.MakeYourSmartHub, "");

                        Logger.Debug("LoadSmartHub START");

                        string text = Load(FN_SMARTHUB);

                        // Only an empty string falls through to the second file. A null from Load
                        // skips it and leads to the sync-request branch below.
                        if (text == "")
                        {
                            text = Load(FN_SMARTHUB2);
                        }

                        Logger.Debug("DEBUG");

                        if (text != null && text != "")
                        {
                            Logger.Debug("DEBUG prev JsonConvert.DeserializeObject<List<SmartHub>>(text);");
                            try
                            {
                                Logger.Debug($"TEXT:{text}");
                                var arr = JsonConvert.DeserializeObject<List<SmartHub>>(text);
                                Logger.Debug("DEBUG next JsonConvert.DeserializeObject<List<SmartHub>>(text);");
                                int pos = 0;

                                if (arr != null)
                                {
                                    foreach (SmartHub obj in arr)
                                    {
                                        pos++;

                                        Logger.Debug("----------------- " + pos);
                                        Logger.Debug("acceleratorIcon : " + obj.acceleratorIcon);
                                        Logger.Debug("appId           : " + obj.appId);
                                        Logger.Debug("appType         : " + obj.appType);
                                        Logger.Debug("focusedIcon     : " + obj.focusedIcon);
                                        Logger.Debug("icon_r          : " + obj.icon_r);
                                        Logger.Debug("launcherApp     : " + obj.launcherApp);
                                        Logger.Debug("contentId       : " + obj.contentId);
                                        Logger.Debug("normalIcon      : " + obj.normalIcon);
                                        Logger.Debug("order           : " + obj.order);
                                        Logger.Debug("title           : " + obj.title);
                                        Logger.Debug("titleLang       : " + obj.titleLang);
                                        Logger.Debug("url             : " + obj.url);

                                        // An entry whose launcherApp contains "false" or whose
                                        // appId contains "TV_PLUS" is skipped entirely: it gets no
                                        // slot in the row and no preview data.
                                        if (obj.launcherApp.Contains("false") || obj.appId.Contains("TV_PLUS"))
                                        {
                                        }
                                        else
                                        {
                                            string appId = obj.appId;
                                            string component_id = appId;
                                            // The browser keeps its raw app id as its component
                                            // id. Every other app gets a web app component id
                                            // built from CompWebApp.CLASS_ID.
                                            if (appId != "org.tizen.browser")
                                            {
                                                component_id = Component.ComponentID(CompWebApp.CLASS_ID, appId);
                                            }

                                            if (obj.contentId == "QUAVILOR_SERVICE1")
                                            {
                                                // Duplicates are dropped, so an app listed twice
                                                // keeps the slot of its first occurrence.
                                                if (!listSExtension.Contains(component_id))
                                                {
                                                    listSExtension.Add(component_id);
                                                }
                                            }
                                            else
                                            {
                                                if (!listNormal.Contains(component_id))
                                                {
                                                    listNormal.Add(component_id);
                                                }
                                            }

                                            // Preview fields are keyed by the raw appId, not by
                                            // the component id. They are rewritten for every
                                            // accepted entry, duplicates included.
                                            pm.Set(appId, "focused_icon", obj.focusedIcon);
                                            pm.Set(appId, "unfocused_icon", obj.normalIcon);
                                            pm.Set(appId, "title", obj.title);
                                            pm.Set(appId, "stored_id", obj.appId);
                                            pm.Set(appId, "contentId", obj.contentId);
                                            pm.Set(appId, "squareIcon", obj.squareIcon, true);
                                        }
                                    }
                                }

                                Logger.Debug("AppLayerCache STEP3");
                            }
                            catch (Exception e)
                            {
                                Logger.Exception(e);
                                return;
                            }
                        }
                        else
                        {
                            // With no text, a sync is queued and the code still goes on to rebuild
                            // the row, which then holds only what the reset listeners add.
                            EventManager.Send(CheckMakeYourSmartHub, new EventManager.Object(this));
                        }

                        // Reset listeners see the normal entries first and may change the list,
                        // and the extension entries are put at the front afterwards. For example,
                        // normal A and B, extension S, and a listener that appends L give the row
                        // S, A, B, L.
                        list = list.Concat(listNormal).ToList();
                        HandlerManager.GetInstance().InvokeResetListener(ref list);
                        list.InsertRange(0, listSExtension);

                        foreach (string name in list)
                        {
                            Logger.Debug($"name:{name}");
                        }

                        // The row is replaced with the parsed entries and what listeners added.
                        // A parse failure returns above and keeps the stored row.
                        SetAppList(list.ToArray());
                        pm.Save();
                    }
                    else
                    {
                        // In this branch list and listSExtension are still empty. The row is
                        // written only when a listener changed the count, and then it holds only
                        // the listeners' entries.
                        int count = list.Count();
                        HandlerManager.GetInstance().InvokeResetListener(ref list);
                        if (count != list.Count())
                        {
                            list.InsertRange(0, listSExtension);
                            foreach (string name in list)
                            {
                                Logger.Debug($"name:{name}");
                            }

                            SetAppList(list.ToArray());
                            pm.Save();
                        }
                    }
                }
            }
        }

        public void AddComponent(string id)
        {
            Logger.Debug("AddComponent : " + id);
            // Appends at the end and saves at once. Duplicates are not checked.
            applist.Add(id);
            Save();
        }

        public void InsertComponent(string previous, string id)
        {
            Logger.Debug($"InsertComponent : {previous} / {id}");
            // FindIndex returns -1 when previous is absent, so id goes to the front. With the row
            // a, b, InsertComponent("x", "c") gives c, a, b.
            int pos = applist.FindIndex(p => p == previous);
            applist.Insert(pos + 1, id);
            Save();
        }

        public void RemoveComponent(string id)
        {
            Logger.Debug($"RemoveComponent {id}");
            // Removes the first match only. The save runs even when nothing was removed.
            applist.Remove(id);
            Save();
        }

        public void RenameComponent(string oldname, string newname)
        {
            // Only the first match is renamed. A missing name is logged and nothing is saved.
            int index = applist.FindIndex(n => n == oldname);
            if (index >= 0)
            {
                applist[index] = newname;
                Save();
            }
            else
            {
                Logger.Debug($"Can't find {oldname}");
            }
        }

        public void MoveComponent(int from, int to)
        {
            Logger.Debug($"MoveComponent from:{from}, to:{to}");

            // to counts positions after the removal, so the row a, b, c with MoveComponent(0, 2)
            // becomes b, c, a. Indexes out of range throw from the list calls.
            string cid = applist[from];
            applist.RemoveAt(from);
            applist.Insert(to, cid);
            Save();
        }

        public List<string> Components()
        {
            // Returns a new list holding the same ids, so callers can change it without touching
            // applist.
            List<string> list = new List<string>();
            foreach (string obj in applist)
            {
                list.Add(obj);
            }
            return list;
        }

        public void Print()
        {
            foreach (string obj in applist)
            {
                Logger.Debug($"Print applist id:{obj}");
            }
        }

        public AppLayerCache()
        {
            // filename is set first because the existence check and LoadSmartHub build their paths
            // from it.
            filename = FILENAME;

            // A fresh install gets a row that holds only the RF live TV entry, written before any
            // import.
            if (!CSFile.Exists(DB.PATH_DATA + filename))
            {
                List<string> list = new List<string>();

                list.Add("s/livetv@RF");
                SetAppList(list.ToArray());
            }

            // The call is not forced, so the import runs here only when TryMakeYourSmartHub is 1.
            LoadSmartHub();

            LoadApps();

            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.AppLayerInit, out int init);

            // One-time cleanup gated by the AppLayerInit setting. The setting is set to 1 here, so
            // later starts skip this block.
            if (init == 0)
            {
                // TriggerSmartHubReset is raised before the AppLayerInit update and lowered right
                // after it.
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerSmartHubReset, 1);
                ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.AppLayerInit, 1);
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerSmartHubReset, 0);

                Logger.Debug($"Delete all webapps.");

                // Matches are collected first and removed in a second loop, because removing from
                // applist inside a foreach over it would throw.
                List<string> delComponents = new List<string>();
                foreach (string id in applist)
                {
                    Component.SeperateComponentID(id, out string compid, out string realid);

                    // Drops web apps, the browser and the TV Plus live TV entry. All other live TV
                    // entries stay.
                    if (compid == "d/webapp" || compid == "org.tizen.browser" || id == "s/livetv@TVPLUS")
                    {
                        delComponents.Add(id);
                    }
                }

                foreach (string itemid in delComponents)
                {
                    Logger.Debug($"RemoveComponent [{itemid}]");
                    applist.Remove(itemid);

                    // Clearing the browser entry also clears the ThirdPartyInternetPreviousId setting.
                    if (itemid == "org.tizen.browser")
                    {
                        Logger.Debug($"Change for empty value");
                        ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.ThirdPartyInternetPreviousId, "");
                    }
                }

                // If the cleanup left no live TV entry, s/livetv@RF is put back at the front.
                if (applist.Find(x => x.StartsWith("s/livetv")) == null)
                {
                    string item = "s/livetv@RF";
                    Logger.Debug($"[No LiveTV Component] Add {item} to show Setup TV.");
                    applist.Insert(0, item);
                }

                Save();
            }

            // Runs on every start, not only after the first-run cleanup.
            RestorePreviewDB();
        }

        /// <summary>
        /// For each id, WebApp.AddToHome supplies the title and icon paths, and ids it rejects are
        /// skipped. Preview data is saved once at the end, and the result is always true.
        /// </summary>
        private bool RestoreWebAppData(List<string> lists)
        {
            using (new CheckTime($"RestoreWebAppData:count:{lists.Count}"))
            {
                foreach (string id in lists)
                {
                    if (WebApp.AddToHome(id, out string apptitle, out string focusIconPath, out string unfocusIconPath, out string squareFocusIconPath))
                    {
                        Logger.Debug($"id:{id} title:{apptitle}, focus:{focusIconPath}, unfocus:{unfocusIconPath}");

                        pm.Set(id, "focused_icon", focusIconPath);
                        pm.Set(id, "unfocused_icon", unfocusIconPath);
                        pm.Set(id, "title", apptitle);
                        pm.Set(id, "stored_id", id);
                    }
                }

                pm.Save();
                return true;
            }
        }

        /// <summary>
        /// Finds the app ids in the row that have no stored focused icon and rebuilds their preview
        /// data.
        /// </summary>
        private void RestorePreviewDB()
        {
            using (new CheckTime("RestorePreviewDB"))
            {
                List<string> lists = new List<string>();

                // The lookups use a new local PreviewManager, while the writes in
                // RestoreWebAppData go through the field pm.
                PreviewManager pm = new PreviewManager();
                foreach (string id in applist)
                {
                    Logger.Debug("APPKEY:" + id);
                    Component.SeperateComponentID(id, out string compid, out string realid);

                    // The browser uses its full id as the app id. Other ids use the part returned
                    // by SeperateComponentID, and an id is skipped when that part is empty or its
                    // component is s/livetv.
                    if (id == "org.tizen.browser")
                    {
                        realid = id;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(realid))
                        {
                            continue;
                        }
                        else if (compid == "s/livetv")
                        {
                            continue;
                        }
                    }

                    string path = "";
                    if (!pm.Get(realid, "focused_icon", ref path))
                    {
                        lists.Add(realid);

                        Logger.Debug($"Restored ID: <{realid}>");
                    }
                }

                if (lists.Count > 0)
                {
                    RestoreWebAppData(lists);
                    // The row is saved again once the preview data is rebuilt.
                    this.Save();
                }
            }
        }

        /// <summary>
        /// Static, so the cache file can be removed without an instance. A missing file is ignored,
        /// and delete errors are logged instead of thrown.
        /// </summary>
        public static void Clear()
        {
            try
            {
                FileInfo file = new FileInfo(DB.PATH_DATA + FILENAME);
                if (file.Exists)
                {
                    file.Delete();
                }

            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
        /// <summary>
        /// force bypasses the TryMakeYourSmartHub flag but not the disclaimer check. LoadApps then
        /// reloads the row.
        /// </summary>
        public void ReloadSmartHub(bool force = false)
        {
            LoadSmartHub(force);
            LoadApps();
        }
    }
}
