/*
 * A tile element that turns a web app's stored UI JSON into the form the launcher view expects. It
 * keeps that JSON current as install progress, lock state, USB presence and store icons change.
 * Through FSEventManager, the constructor registers it as a listener with WebAppCommon (keyed by
 * the parent's InstanceID) and with AppSyncManager (keyed by store id). The finalizer unregisters
 * both. The callbacks store progress fields or toggle the parent's visibility, then ask the parent
 * component to UpdateAll. Update deserializes UIJson, overlays the lock, dim, percent and
 * progress-image values, and re-serializes it.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class WebAppElement : BPI.Element, IChangedWebAppListener, IAppSync
    {
        /// <summary>
        /// Shape of UIJson. Json.NET maps these public fields to JSON keys of the same name.
        /// </summary>
        private class WebAppElementData
        {
            public string stored_id = null;
            public string title = null;
            public string focused_icon = null;
            public string unfocused_icon = null;
            public string type = null;
            public bool fixed_position = false;
            public WebAppElementExtensionData extension = new WebAppElementExtensionData();
        }

        /// <summary>
        /// Overlay values that Update fills from live state, replacing whatever the stored JSON
        /// held.
        /// </summary>
        private class WebAppElementExtensionData
        {
            public bool is_lock = false;
            public bool dim = false;
            public int percent = 0;
            public string progress_image = "";
        }

        private WebAppElementData elementData;
        private string storeId;
        /// <summary>
        /// Latest install-progress values from OnProgress. They persist until the next OnProgress
        /// call.
        /// </summary>
        private bool dim = false;
        private int percent = 0;
        private string progress_image = "";

        public WebAppElement(BPI.Entity parent, string json, string stored_id) : base(parent, json)
        {
            storeId = stored_id;
            // Registration is posted through FSEventManager, so the listeners are added when that
            // event runs, not during construction.
            FSEventManager.Send(
                (FSEventManager.Object o)=> {
                Singleton<WebAppCommon>.GetInstance().RegisterListenerByStoreId(parent.InstanceID, this);
                Singleton<AppSyncManager>.GetInstance().RegisterAppSyncListener(stored_id, this);
                });
        }

        ~WebAppElement()
        {
            // Undoes both constructor registrations using the same keys, the parent's InstanceID
            // and the stored store id.
            Singleton<WebAppCommon>.GetInstance().UnregisterListenerByStoreId(Parent.InstanceID, this);
            Singleton<AppSyncManager>.GetInstance().UnregisterAppSyncListener(storeId, this);
        }

        public override void Update()
        {
            using (new CheckTime("CT:Update:" + Parent.ID))
            {
                FSLogger.Debug("UIJson:" + UIJson);
                // While the Idle value reads 0, an element with no dim, zero percent and an
                // unlocked app returns early and keeps its current UIJson. Any dim, nonzero
                // percent or lock forces the rebuild.
                if (Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.Idle) == 0)
                {
                    if (!dim && percent == 0 && !Singleton<WebAppCommon>.GetInstance().LockStatus(Parent.InstanceID))
                    {
                        FSLogger.Debug("Ignore");
                        return;
                    }
                }
                if (!string.IsNullOrEmpty(UIJson))
                {
                    // Fields missing from the JSON keep their class defaults. The extension values
                    // are then overwritten from live state, so stale progress in UIJson does not
                    // survive.
                    elementData = JsonConvert.DeserializeObject<WebAppElementData>(UIJson);
                    // Lock status is looked up by the JSON's stored_id, while the idle check above
                    // uses the parent's InstanceID.
                    elementData.extension.is_lock = Singleton<WebAppCommon>.GetInstance().LockStatus(elementData.stored_id);
                    elementData.extension.dim = dim;
                    elementData.extension.percent = percent;
                    elementData.extension.progress_image = progress_image;
                    elementData.type = "WebAppLauncher";
                }
                else
                {
                    FSLogger.Debug("UIJson is null");
                    // With no JSON, a minimal record titled with the parent's ID is produced. Its
                    // type stays null and its extension keeps default values.
                    elementData = new WebAppElementData();
                    elementData.title = Parent.ID;
                }
                // UIJson is overwritten, so the next Update deserializes this enriched output, not
                // the original.
                UIJson = JsonConvert.SerializeObject(elementData);

                FSLogger.Debug("===> UIJson:" + UIJson);
            }
        }

        public void OnChangedUSBApp(string storedId, bool isExist)
        {
            // A missing app hides the parent tile and a present app shows it. In both cases the
            // parent is refreshed.
            if (!isExist)
            {
                ((Component)Parent).Visible = false;
            }
            else
            {
                ((Component)Parent).Visible = true;
            }
            ((Component)Parent).UpdateAll();
        }

        public void OnChangedLockApp(string storedId, bool islocked)
        {
            ((Component)Parent).UpdateAll();
        }

        /// <summary>
        /// Returns null until Update or OnWASIconUpdated has produced elementData.
        /// </summary>
        public string WebAppTitle()
        {
            if (elementData != null)
                return elementData.title;
            return null;
        }

        public void OnProgress(bool dim, int percent, string progress_image)
        {
            FSLogger.Debug(string.Format("Parent.InstanceID:{0} / dim:{1} / percent:{2} / progress_img:{3}",
                Parent.InstanceID,
                dim,
                percent,
                progress_image));

            this.dim = dim;
            this.percent = percent;
            this.progress_image = progress_image;

            // The fields are set before the refresh is posted, so the refresh sees the new values.
            OnDataChange();
        }

        public void OnDataChange()
        {
            FSLogger.Debug("OnDataChange");
            FSEventManager.Send(
                (FSEventManager.Object obj) =>
                {
                    (Parent as Component)?.UpdateAll();
                });
        }

        public void OnChangedSetupPreview(string storeId)
        {

        }

        public void OnInstallcomplete()
        {
            FSLogger.Debug("InstallComplete : " + storeId);
        }

        public void OnWASIconUpdated()
        {
            FSLogger.Debug("WAS Icon Update (" + storeId + ")");

            try
            {
                FSLogger.Debug("UIJson:" + UIJson);
                if (string.IsNullOrEmpty(UIJson))
                {
                    FSLogger.Error("UIJson is null");
                    return;
                }

                string title, focusedIcon, unfocusedIcon, appId;
                // Fetches the current title and icons for the store id. An empty string for any of
                // them keeps the value already in UIJson.
                FSWebApp.AddToHome(storeId, out title, out focusedIcon, out unfocusedIcon, out appId);

                elementData = JsonConvert.DeserializeObject<WebAppElementData>(UIJson);

                // A mismatch is only logged, and the element's own storeId replaces the JSON's
                // value.
                if (elementData.stored_id != storeId)
                {
                    FSLogger.Error("stored_id is different.");
                }
                elementData.stored_id = storeId;
                elementData.title = title != "" ? title : elementData.title;
                elementData.unfocused_icon = unfocusedIcon != "" ? unfocusedIcon : elementData.unfocused_icon;
                elementData.focused_icon = focusedIcon != "" ? focusedIcon : elementData.focused_icon;

                UIJson = JsonConvert.SerializeObject(elementData);

                // Publishes the merged values to PreviewManager. The last call passes true and the
                // earlier ones pass false.
                PreviewManager preview = new PreviewManager();
                preview.Set(elementData.stored_id, "title", elementData.title, false);
                preview.Set(elementData.stored_id, "focused_icon", elementData.focused_icon, false);
                preview.Set(elementData.stored_id, "focused_icon", elementData.focused_icon, false);
                preview.Set(elementData.stored_id, "unfocused_icon", elementData.unfocused_icon, true);

                // Update then reapplies the live overlay to the refreshed JSON.
                Update();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }
}
