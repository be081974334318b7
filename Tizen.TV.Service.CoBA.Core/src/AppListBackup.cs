/*
 * Collects preview metadata for a set of apps and, on request, serializes it to JSON and hands it
 * to the Bnr backup service on a background task. Callers clear the list with Init, add one entry
 * per store id with AddApp, then call Backup. Each entry fills itself at construction from
 * PreviewManager lookups keyed by its store id. Backup does nothing unless the wizard-mode config
 * reads "OFF". It also skips the Bnr call when the JSON matches the last one that was sent
 * successfully.
 */
using Tizen.TV.Service.CoBA.Common;
using System;
using System.Collections.Generic;
using Tizen.TV.Service.Bnr;
using Tizen.TV.Application.Utility;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Tizen.TV.Service.CoBA.Core
{
    class BackupAppList
    {
        /// <summary>
        /// Newtonsoft serializes this public list and its entries' public fields, so the field
        /// names below become the JSON keys.
        /// </summary>
        public List<Apps> apps = new List<Apps>();

        public BackupAppList()
        {
        }

        public class Apps
        {
            public string store_id;
            public string contentId;
            public string squareIcon;
            public string focused_icon;
            public string unfocused_icon;
            public string title;
            /// <summary>
            /// A private field, so Newtonsoft's default settings leave it out of the JSON.
            /// </summary>
            PreviewManager pm = new PreviewManager();

            /// <summary>
            /// Each field is filled through a ref lookup. Only contentId and squareIcon get a
            /// fallback when the lookup leaves them null or empty. title and both icon fields keep
            /// whatever Get leaves in them.
            /// </summary>
            public Apps(string _store_id)
            {
                store_id = _store_id;

                pm.Get(store_id, "contentId", ref contentId);
                if (String.IsNullOrEmpty(contentId))
                {
                    contentId = "LAUNCHER_APPS2";
                }

                pm.Get(store_id, "squareIcon", ref squareIcon);
                if (String.IsNullOrEmpty(squareIcon))
                {
                    squareIcon = "false";
                }

                pm.Get(store_id, "title", ref title);
                pm.Get(store_id, "focused_icon", ref focused_icon);
                pm.Get(store_id, "unfocused_icon", ref unfocused_icon);
            }
        }
    }

    class CloudAppList : Singleton<CloudAppList>
    {
        BackupAppList backupAppList;

        public readonly string OOBE_FIRSTSCREEN_ID = "B0sXZxGHZD";
        private string currentJsonSchema = "";

        public CloudAppList()
        {
            FSLogger.Debug("CloudAppList");
            backupAppList = new BackupAppList();
        }

        ~CloudAppList()
        {
            FSLogger.Debug("~CloudAppList");
        }

        internal void Init()
        {
            backupAppList.apps.Clear();
        }

        internal void AddApp(string storeId)
        {
            FSLogger.Debug("AddApp : " + storeId);
            backupAppList.apps.Add(new BackupAppList.Apps(storeId));
        }

        internal void Backup()
        {
            string wizardMode = "OFF";
            // The "OFF" initializer is only what the variable holds before the out parameter
            // overwrites it.
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.BACKUP_WIZARD_MODE, out wizardMode);
            FSLogger.Debug("wizardMode:" + wizardMode);
            if (wizardMode != "OFF")
                return;

            // Backup returns at once. The list is read when the task runs, so Init or AddApp calls
            // made after Backup can change what gets sent.
            Task.Run(() =>
                {
                    FSLogger.Debug(string.Format("Backup :{0}", backupAppList.apps.Count));
                    string json = JsonConvert.SerializeObject(backupAppList);
                    FSLogger.Debug("CloudAppList : " + json);

                    // The comparison is against the last JSON whose backup request succeeded, so
                    // an unchanged list is not sent twice.
                    if (json.Equals(currentJsonSchema))
                    {
                        FSLogger.Debug("This schema is same.");
                    }
                    else
                    {
                        try
                        {
                            // Initialize and Finalize bracket each request with the same id. An
                            // exception from any of these calls is logged by the catch, and
                            // currentJsonSchema keeps its old value.
                            Bnr.Bnr.Initialize(OOBE_FIRSTSCREEN_ID, "OOBEFirstScreen");

                            Bnr.Bnr.ErrorCode resultId = Bnr.Bnr.ErrorCode.BNR_ERROR_SUCCESS;
                            resultId = Bnr.Bnr.Backup(OOBE_FIRSTSCREEN_ID, json, null);

                            if (resultId == Bnr.Bnr.ErrorCode.BNR_ERROR_SUCCESS)
                            {
                                FSLogger.Debug("Backup requested successfully");
                                // The JSON is recorded only on success, so after an error the next
                                // Backup sends it again even if the list is unchanged.
                                currentJsonSchema = json;
                            }
                            else
                            {
                                FSLogger.Debug("bnr backup error :" + resultId);
                            }

                            Bnr.Bnr.Finalize(OOBE_FIRSTSCREEN_ID);
                        }
                        catch (Exception e)
                        {
                            FSLogger.Error(e);
                        }
                    }
                }
            );
        }
    }
}
