/*
 * An element that shows one web app and rebuilds its UI JSON from stored data plus live state. At
 * construction it registers with FSWebAppCommon, keyed by the parent's instance id, and with
 * AppSyncManager, keyed by the stored id; the finalizer unregisters both. Update deserializes
 * UIJson, overwrites the extension block with the current lock status and the last progress
 * values, sets type to "WebAppLauncher", and serializes the result back. OnProgress stores
 * progress and has the parent redrawn; the USB and lock callbacks refresh the parent component.
 * OnWASIconUpdated merges a fresh title and fresh icons into the JSON and writes them to
 * PreviewManager.
 */
using System;
using System.Diagnostics;

using Newtonsoft.Json;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Web
{
    class WebAppElement : Element, Common.Util.IChangedWebAppListener, IAppSync
    {
        /// <summary>
        /// Stored id used for the AppSync registration and the icon refresh; it is kept apart from
        /// the parent's instance id, which keys the FSWebAppCommon listener.
        /// </summary>
        string storeId;
        WebAppElementData elementData;

        class WebAppElementExtensionData
        {
            public bool is_lock = false;
            public bool dim = false;
            public int percent = 0;
            public string progress_image = "";
        }

        class WebAppElementData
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
        /// Last values from OnProgress. Update copies them into the extension on every rebuild, so
        /// they survive changes to UIJson. They start as not dimmed, 0 percent and an empty image.
        /// </summary>
        bool dim = false;
        int percent = 0;
        string progress_image = "";

        public WebAppElement(Entity parent, string json, string stored_id)
            : base(parent, json)
        {
            Singleton<FSWebAppCommon>.GetInstance().RegisterListenerByStoreId(parent.InstanceID, this);

            storeId = stored_id;
            Singleton<AppSyncManager>.GetInstance().RegisterAppSyncListener(stored_id, this);
        }

        ~WebAppElement()
        {
            Singleton<FSWebAppCommon>.GetInstance().UnregisterListenerByStoreId(Parent.InstanceID, this);
            Singleton<AppSyncManager>.GetInstance().UnregisterAppSyncListener(storeId, this);
        }

        public override void Update()
        {
            using (var ct = new CheckTime(string.Format("CT:Update:{0}", Parent.ID)))
            {
                Logger.Debug("UIJson:"+UIJson);
                if (!(string.IsNullOrEmpty(UIJson)))
                {
                    // Because the extension fields and type are overwritten each time, calling
                    // Update twice gives the same JSON. Malformed JSON is not caught here.
                    elementData = JsonConvert.DeserializeObject<WebAppElementData>(UIJson);
                    elementData.extension.is_lock = Singleton<FSWebAppCommon>.GetInstance().LockStatus(elementData.stored_id);
                    elementData.extension.dim = dim;
                    elementData.extension.percent = percent;
                    elementData.extension.progress_image = progress_image;
                    elementData.type = "WebAppLauncher";
                }
                else
                {
                    Logger.Debug("UIJson is null");
                    // With empty UIJson, a blank object titled with the parent's ID is serialized.
                    // UIJson is therefore never empty after the first Update, and later calls take
                    // the branch above.
                    elementData = new WebAppElementData();
                    elementData.title = Parent.ID; //Temp title code for empty appIds
                }

                UIJson = JsonConvert.SerializeObject(elementData);
                Logger.Debug("===> UIJson:"+UIJson);
            }
        }

        //Change status of usb app
        public void OnChangedUSBApp(string storedId, bool isExist)
        {
            // Visibility follows isExist alone; the storedId argument is not consulted.
            if (isExist == false)
            {
                ((Component)Parent).Visible = false;
            }
            else
            {
                ((Component)Parent).Visible = true;
            }

            ((Component)Parent).UpdateAll();
        }

        //Change parent controll lock status of usb app
        public void OnChangedLockApp(string storedId, bool islocked)
        {
            ((Component)Parent).UpdateAll();
        }

        public string WebAppTitle()
        {
            return elementData?.title;
        }

        public void OnProgress(bool dim, int percent, string progress_image)
        {
            Logger.Debug(string.Format("Parent.InstanceID:{0} / dim:{1} / percent:{2} / progress_img:{3}", Parent.InstanceID, dim, percent, progress_image));
            this.dim = dim;
            this.percent = percent;
            this.progress_image = progress_image;

            // UIJson is rebuilt here, before the parent is asked to redraw, so the posted
            // UpdateItem sees the new percent.
            Update();
            // The progress comes on the service's thread: the tile takes it on the event thread.
            EventManager.Send(o => ((Component)Parent).UpdateItem(), new EventManager.Object(this));
        }

        public void OnChangedSetupPreview(string storeId)
        {
        }

        public void OnInstallcomplete()
        {
            Logger.Debug(string.Format("InstallComplete : {0}", storeId));
        }

        public void OnWASIconUpdated()
        {
            Logger.Debug(string.Format("WAS Icon Update ({0})", storeId));
            try
            {
                Logger.Debug(string.Format("UIJson:{0}", UIJson));
                if (string.IsNullOrEmpty(UIJson))
                {
                    Logger.Error("UIJson is null");
                    return;
                }

                // Values come back through out parameters. An empty string keeps the current
                // value: a title of "" leaves the existing title in place.
                Common.Util.WebApp.AddToHome(storeId, out string title, out string focused_icon, out string unfocused_icon, out string fixed_position);
                elementData = JsonConvert.DeserializeObject<WebAppElementData>(UIJson);
                // A mismatch is only logged; the element's own storeId is written over the JSON's
                // value.
                if(elementData.stored_id != storeId)
                {
                    Logger.Error("stored_id is different.");
                }
                elementData.stored_id = storeId;
                elementData.title = (title != "") ? title : elementData.title;
                elementData.unfocused_icon = (unfocused_icon != "") ? unfocused_icon : elementData.unfocused_icon;
                elementData.focused_icon = (focused_icon != "") ? focused_icon : elementData.focused_icon;

                UIJson = JsonConvert.SerializeObject(elementData);

                PreviewManager pm = new PreviewManager();
                // The merged title and icons are written back to PreviewManager under the stored
                // id.
                pm.Set(elementData.stored_id, "title", elementData.title, false);
                pm.Set(elementData.stored_id, "focused_icon", elementData.focused_icon, false);
                pm.Set(elementData.stored_id, "focused_icon", elementData.focused_icon, false);
                pm.Set(elementData.stored_id, "unfocused_icon", elementData.unfocused_icon, true);

                // Reapplies the lock status and progress to the newly merged data.
                Update();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
    }
}
