/*
 * Builds the JSON for the Internet launcher tile from the preview data stored under CompInternet's
 * class ID, and shows or hides the parent tile depending on whether that data exists and parses.
 * Update calls LauncherUIData, which parses the JSON and copies the id, icons and title into a
 * reused data object. It then adds the lock status and serializes the object into UIJson. The
 * element registers as a web-app listener when constructed, and a lock change makes the parent
 * call UpdateAll. The title field is shared with InternetTitle, which falls back to "Internet"
 * when the title is empty.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    class CompInternetElement : Element, IChangedWebAppListener
    {
        private string title = "Internet";
        private CompInternet parent = null;
        /// <summary>
        /// Kept across updates instead of rebuilt, so any field a later update does not assign
        /// keeps its earlier value.
        /// </summary>
        private ResourceInternet.InternetElementData internetElementData = new ResourceInternet.InternetElementData();

        public CompInternetElement(CompInternet _parent) : base(_parent, null)
        {
            parent = _parent;
            Logger.Debug($"parent.InstanceID:{parent.InstanceID}");
            Singleton<FSWebAppCommon>.GetInstance().RegisterListenerByStoreId(CompInternet.CLASS_ID, this);
        }
        /// <summary>
        /// Unregisters again when collected; the tile's OnExit has already removed the listener.
        /// </summary>
        ~CompInternetElement()
        {
            Singleton<FSWebAppCommon>.GetInstance().UnregisterListenerByStoreId(CompInternet.CLASS_ID, this);
        }
        public override void Update()
        {
            UIJson = LauncherUIData();
            Logger.Debug($"UIJson:{UIJson}");
        }

        private string LauncherUIData()
        {
            try
            {
                PreviewManager previewManager = new PreviewManager();
                string data = previewManager.Data(CompInternet.CLASS_ID);
                // Null or empty preview data hides the tile and leaves UIJson null.
                if (string.IsNullOrEmpty(data))
                {
                    parent.Visible = false;
                    return null;
                }
                parent.Visible = true;
                Logger.Debug("data:" + data);

                JObject json = JObject.Parse(data);
                Logger.Debug("stored_id" + json["stored_id"]?.ToString());
                internetElementData.stored_id = json["stored_id"]?.ToString();
                internetElementData.focused_icon = json["focused_icon"]?.ToString();
                internetElementData.unfocused_icon = json["unfocused_icon"]?.ToString();
                // The chained assignment also updates the title field that InternetTitle reads. A
                // missing "title" key sets both to null, and InternetTitle then returns
                // "Internet".
                internetElementData.title = title = json["title"]?.ToString();
                internetElementData.type = "WebAppLauncher";

                if (!string.IsNullOrEmpty(internetElementData.stored_id))
                {
                    // The lock status is looked up only when an id is present; otherwise
                    // extension.is_lock keeps the value set by the previous update.
                    internetElementData.extension.is_lock = Singleton<FSWebAppCommon>.GetInstance().LockStatus(internetElementData.stored_id);
                }
                return JsonConvert.SerializeObject(internetElementData);
            }
            catch (ArgumentNullException e)
            {
                // A missing value hides the tile and is logged only at debug level; any other
                // failure below also hides the tile, and both cases fall through to return null.
                parent.Visible = false;
                Logger.Debug($"MESSAGE :{e}");
            }
            catch (Exception e)
            {
                parent.Visible = false;
                Logger.Exception(e);
            }
            return null;
        }
		
		public string InternetTitle()
		{
			Logger.Debug($"Internet Title:{title}");
			if (string.IsNullOrEmpty(title))
			{
				title = "Internet";
			}
			return title;
		}

        public void OnChangedLockApp(string storedId, bool islocked)
        {
            Logger.Debug($"storedId:{storedId}, islocked:{islocked}");
            // Rebuilds through the parent for any lock change, whichever app it concerns.
            parent.UpdateAll();
        }

        /// <summary>
        /// The USB, setup-preview and icon callbacks are empty, so those events do not refresh the
        /// tile.
        /// </summary>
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
