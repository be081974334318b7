/*
 * Builds the UI JSON for the Internet launcher tile from preview data stored under
 * CompInternet.CLASS_ID. Update calls LauncherUIData, which fetches the preview string, parses it,
 * copies its fields into a reused data object and serializes that object. The same method shows or
 * hides the parent component, hiding it when there is no data or when an error occurs. The last
 * title read is kept for InternetTitle. As a web app listener, the element refreshes its parent
 * whenever any app's lock state changes.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Applications;
using static Tizen.Tv.App.CoBA.Components.Internet.ResourceInternet;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    internal class CompInternetElement : Element, IChangedWebAppListener
    {
        /// <summary>
        /// Starts as the default and is replaced by the preview's title on each successful update.
        /// </summary>
        string title = "Internet";
        CompInternet parent = null;
        /// <summary>
        /// Reused across updates. is_lock keeps its earlier value when a later preview has no
        /// stored_id.
        /// </summary>
        InternetElementData internetElementData = new InternetElementData();

        public CompInternetElement(CompInternet _parent) : base(_parent)
        {
            parent = _parent;
            FSLogger.Debug("parent.InstanceID:" + parent.InstanceID);
            // Registration is keyed by this component's CLASS_ID, and the tile's OnExit (and the
            // finalizer) removes it with the same key.
            Singleton<WebAppCommon>.GetInstance().RegisterListenerByStoreId(CompInternet.CLASS_ID, this);
        }
        ~CompInternetElement()
        {
            Singleton<WebAppCommon>.GetInstance().UnregisterListenerByStoreId(CompInternet.CLASS_ID, this);
        }
        public override void Update()
        {
            // Set to null whenever the tile is hidden.
            UIJson = LauncherUIData();
            FSLogger.Debug("UIJson:" + UIJson);
        }

        private string LauncherUIData()
        {
            try
            {
                PreviewManager previewManager = new PreviewManager();
                var data = previewManager.Data(CompInternet.CLASS_ID);
                // With no preview data the tile is hidden, and UIJson becomes null.
                if (string.IsNullOrEmpty(data))
                {
                    parent.Visible = false;
                    return null;
                }
                else
                {
                    parent.Visible = true;
                }

                FSLogger.Debug("data:" + data);
                JObject json = JObject.Parse(data);
                FSLogger.Debug("stored_id" + json["stored_id"]);

                // A missing key gives null through ?., and the field is serialized as null.
                internetElementData.stored_id = json["stored_id"]?.ToString();
                internetElementData.focused_icon = json["focused_icon"]?.ToString();
                internetElementData.unfocused_icon = json["unfocused_icon"]?.ToString();
                // A missing title key also makes the cached title null.
                internetElementData.title = title = json["title"]?.ToString();
                    
                internetElementData.type = "WebAppLauncher";
                // The lock status is queried only when a stored_id is present.
                if (!String.IsNullOrEmpty(internetElementData.stored_id))
                {
                    internetElementData.extension.is_lock = Singleton<WebAppCommon>.GetInstance().LockStatus(internetElementData.stored_id);
                }

                return JsonConvert.SerializeObject(internetElementData);
            }
            catch (ArgumentNullException e)
            {
                parent.Visible = false;
                FSLogger.Debug("MESSAGE :" + e);
                return null;
            }
            catch (Exception e)
            {
                parent.Visible = false;
                FSLogger.Exception(e);
                return null;
            }
        }
        public string InternetTitle()
        {
            FSLogger.Debug("Internet Title:" + title);
            // Only the empty string falls back to "Internet"; a null title is returned unchanged.
            if (title == "")
                title = "Internet";
            return title;
        }

        public void OnChangedLockApp(string storedId, bool islocked)
        {
            FSLogger.Debug(String.Format("storedId:{0}, islocked:{1}", storedId, islocked));
            // Any lock change, for any storedId, triggers a full refresh of the parent.
            parent.UpdateAll();
        }

        public void OnChangedUSBApp(string storedId, bool isExist)
        {
        }

        public void OnChangedSetupPreview(string storeId)
        {
        }
        public void OnWASIconUpdated()
        {
        }
    }
}
