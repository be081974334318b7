/*
 * Remove entry of a tile's menu: selecting it shows an OK/Cancel box worded for a web app or a TV
 * app. OK reports the deletion, removes the tile through AppListManager and shows a toast naming
 * it. The displayed name comes from the UI JSON title or the instance id, and a preview-data title
 * overrides either.
 */
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Presentation;
using System;
using System.Collections.Generic;
using Tizen.TV.Service.ContentService;
using Tizen.Tv.App.FirstScreen.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Components.Web;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class LauncherMenuRemove : MenuItem
    {
        Component component = null;

        /// <summary>
        /// Set in OnSelected and read in OnOk, so the toast uses the name from the latest
        /// selection, which may be null.
        /// </summary>
        string removeTitle = null;

        public LauncherMenuRemove(Component comp)
        {
            this.component = comp;
            VoiceType = VoiceMenuType.Remove;
        }

        protected void OnOk()
        {
            // The deletion is reported before removal, while the component is still intact.
            KPIManager.SendDeleteLauncher(component);

            AppListManager m = new AppListManager (null);
            m.RemoveComponent (component.ID);

            ToastPopup toast = new ToastPopup(ResourceBaseComponent.ToastPopupMessage(
                ResourceBaseComponent.EMessageType.RemoveTile, removeTitle));
            toast.Show();
        }

        protected void OnCancel()
        {
        }

        public override void OnSelected()
        {
            string okText = ResourceBaseComponent.Text(ResourceBaseComponent.ETextType.BtnOk);
            string cancelText = ResourceBaseComponent.Text(ResourceBaseComponent.ETextType.BtnCancel);

            List<MessageBox.Button> listButton = new List<MessageBox.Button>
            {
                new MessageBox.Button(okText, OnOk),
                new MessageBox.Button(cancelText, OnCancel)
            };

            // WebApp is kept for CompWebApp tiles and "org.tizen.browser"; every other class is
            // treated as a TV app.
            ResourceBaseComponent.EAppType appType = ResourceBaseComponent.EAppType.WebApp;

            if (component.ClassID != CompWebApp.CLASS_ID && component.ClassID != "org.tizen.browser")
            {
                appType = ResourceBaseComponent.EAppType.Tv;
                // A missing "title" key makes the indexer return null and ToString throw, which
                // the catch turns into a null removeTitle.
                try
                {
                    string uiJson = component.CurrentElement.UIJson;
                    JObject data = JObject.Parse(uiJson);
                    removeTitle = data["title"].ToString();
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    removeTitle = null;
                }
            }
            else {
                removeTitle = component.InstanceID;
            }

            string appID = component.InstanceID;
            // For the browser, preview data is looked up by class id instead of instance id.
            if (component.ClassID == "org.tizen.browser") {
                appID = component.ClassID;
            }

            PreviewManager mng = new PreviewManager();
            string jsonStr = mng.Data (appID);
            if (jsonStr != null) {
                JObject job = JObject.Parse (jsonStr);
                string[] keys = new string[] { "title" };
                foreach (string key in keys) {
					Logger.Debug(string.Format("PARSING: {0}", key));
                    var keyData = ((JToken)job).Value<string>(key);

                    // Only a present string title overrides, since Value<string> yields null for a
                    // missing key and the earlier name is then kept.
                    if (keyData != null)
                    {
                        removeTitle = keyData;
                    }
                }
            }
            Logger.Debug(string.Format("remove TILE : [{0} | {1}]", appType.ToString(), removeTitle));

            MessageBox mb = new MessageBox(
                ResourceBaseComponent.MessageBoxTitle(ResourceBaseComponent.EMessageType.RemoveTile),
                ResourceBaseComponent.MessageBoxContent(appType, ResourceBaseComponent.EMessageType.RemoveTile, removeTitle),
                listButton, 1, MessageBox.DimType.Gray);

            string appPath = ResourceBaseComponent.ImagePath(appType);
            mb.SetImage(appPath);
            mb.Show();

            base.OnSelected();
        }

        public override void Update()
        {
            // The menu label is re-read from the resources on each Update.
            Title = ResourceBaseComponent.Text(ResourceBaseComponent.ETextType.MenuRemove);
        }
    }
}
