/*
 * Defines a notification tile component with a single element whose UI JSON is rebuilt from the
 * high contrast and notification count config values. Between Run and OnExit, the component
 * listens for notification count changes, which refresh the element and then the item. Selecting
 * the tile either shows a popup or sends a select event and launches the notification app with
 * placement arguments.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Util = Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Notification {
    public class CompNotification : Component, IConfigIntListener {
        public static readonly string CLASS_ID = "s/notification";
        public CompNotification(Component parent, String instanceId)
            : base(parent, CLASS_ID, instanceId) {
            using (new CheckTime("CompNotification Constructor - Ver.2")) {
                Elements = new Element[] { new CompNotificationElement(this) };
                // OnChange updates whatever CurrentElement holds, which here is always this single
                // element.
                CurrentElement = Elements[0];
            }
        }

        ~CompNotification() {
        }

        public override void Run(int syncCount = 0) {
            base.Run(syncCount);
            // This registration is paired with the unregistration in OnExit, which stops change
            // callbacks after the component exits.
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.NotiCount, this);
        }

        public override void OnExit() {
            base.OnExit();
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.NotiCount, this);
        }

        public static Component Alloc(Component parent, string instanceId) {
            return new CompNotification(parent, instanceId);
        }

        public override bool WantToFocus(ref Int32 priority) {
            return base.WantToFocus(ref priority);
        }

        public override void OnFocused(Element element) {
            base.OnFocused(element);
        }

        public override void OnSelected(Element element) {
            base.OnSelected(element);

            // When ShowPopup returns true, no select event is sent and no app is launched.
            if (Util.Valsalin.ShowPopup()) {
                // Nothing to do because the popup is shown now.
            } else {
                KPIManager.SendSelect(this);
                try {
                    var other = new Dictionary<string, string>();
                    other.Add("view", "center");
                    // The relocate key is given this package's name as its value.
                    other.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                    Util.AppLauncher.LaunchApp("com.quavilor.tv.notification-app", other, false);
                }
                catch (Exception e) {
                    // A launch failure is logged and swallowed, so OnSelected itself does not
                    // throw.
                    FSLogger.Exception(e);
                 }
            }
        }

        public override string ContentInfo() {
            return "Notification";
        }

        public override string ContentType() {
            return "Notification";
        }

        /// <summary>
        /// Only the notification count key is handled, and any other key is just logged.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue) {
            FSLogger.Debug(string.Format("Config Changed : key[{0}] value[{1}]", key.ToString(), changedValue));
            switch (key) {
                case FSConfigAdapter.IntKey.NotiCount:
                    // The element's UI JSON is rebuilt before UpdateItem runs, so the item refresh
                    // sees the new layout.
                    CurrentElement?.Update();
                    UpdateItem();
                    break;
            }
        }
    }

    /// <summary>
    /// Holds the tile's layout JSON and a title taken from its "title" field.
    /// </summary>
    internal class CompNotificationElement : Element {
        public String title;
        public CompNotificationElement(Entity entity)
           : base(entity) {
        }

        public override void Update() {
            int activateValue;
            int configValue;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HighContrast, out activateValue);
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NotiCount, out configValue);
            // The layout is built from the high contrast value, the notification count and the
            // shared resource folder.
            UIJson = ResourceNotification.SystemLayer(activateValue, configValue, Globals.SHARED_LIB_PATH);
            FSLogger.Debug("UIJson : "+UIJson);

            // The title must be extracted after UIJson is assigned, because it is parsed from that
            // string.
            ExtractTitle();
        }

        private void ExtractTitle() {
            try {
                Newtonsoft.Json.Linq.JObject oUIJson = Newtonsoft.Json.Linq.JObject.Parse(UIJson);
                // Unparsable JSON and a missing title key both throw here, because a missing key
                // yields null before ToString is called, so the fallback title is used.
                title = oUIJson["title"].ToString();
                FSLogger.Debug("Extracted Tile : "+title);
            }
            catch (System.Exception e) {
                FSLogger.Debug(string.Format("No Title : {0}", e));
                title = "Notification";
            }
        }
    }
}
