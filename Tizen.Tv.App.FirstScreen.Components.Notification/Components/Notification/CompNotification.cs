/*
 * Defines the notification tile, a component holding one element whose layout follows the stored
 * notification count. The constructor builds that element and subscribes to NotiCount changes,
 * which arrive in OnChange and re-render the element before refreshing the item. Selecting the
 * tile may stop at a Valsalin popup; otherwise it records the selection and launches a separate
 * app.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Notification
{
    public class CompNotification : Component, IConfigIntListener
    {
        /// <summary>
        /// Key under which Factory registers this tile; it is also passed to the base constructor
        /// as the class identifier.
        /// </summary>
        public static readonly string CLASS_ID = "s/notification";

        public CompNotification(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Logger.CheckTime("Begin CompNotification");

            Elements = new Element[]
            {
                new CompNotificationElement(this)
            };

            // Starts with the only element as current, which is the element OnChange later
            // re-renders.
            CurrentElement = Elements[0];

            // Listens for badge count changes so the tile refreshes; OnExit removes this same
            // registration when the bar lets the tile go.
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.NotiCount, this);

            Logger.CheckTime("End   CompNotification");
        }


        /// <summary>
        /// Removes the registration again, in case the tile is finalized without having exited.
        /// </summary>
        ~CompNotification()
        {
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.NotiCount, this);
        }

        public override void OnExit()
        {
            base.OnExit();
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.NotiCount, this);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompNotification(parent, instanceId);
        }

        public override bool WantToFocus(ref int priority)
        {
            return base.WantToFocus(ref priority);
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // If Valsalin is available and doesn't Valsalin popup show 
            // then next process wouldn't be perform.
            if (Valsalin.ShowPopup()) return;

            // Only reached when no popup was shown; any launch failure below is logged instead of
            // propagating out of selection.
            KPIManager.SendSelect(this);
            try
            {
                Dictionary<string, string> bundle = new Dictionary<string, string>();
                const string NOTIFICATION_APP_ID = "com.quavilor.tv.notification-app";
                // The bundle carries a center view request and this package's name as launch
                // extras for the target app.
                bundle.Add("view", "center");
                bundle.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                AppLauncher.LaunchApp(NOTIFICATION_APP_ID, bundle, false);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Content info and content type both report a fixed label, independent of the current
        /// count or the element's title.
        /// </summary>
        public override string ContentInfo()
        {
            return "Notification";
        }

        public override string ContentType()
        {
            return "Notification";
        }

        /// <summary>
        /// Only NotiCount is handled, and any other key is ignored. The element rebuilds its layout
        /// before UpdateItem runs.
        /// </summary>
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug($"Config Changed : key[{key.ToString()}] value[{changedValue}]");

            switch (key)
            {
                case ConfigAdapter.EIntKey.NotiCount:
                    CurrentElement?.Update();
                    UpdateItem();
                    break;
                default:
                    break;
            }
        }
    }
}
