/*
 * Connects the app to Bixby voice requests. Init registers handlers on the shared Bixby instance
 * for the "tvLauncher.Open" and "tvLauncher.Close" actions and for application-state queries, and
 * DeInit detaches them and disposes the instance. The action handlers read the request's "item"
 * parameter to choose which view to show or dismiss. Every action request is answered with the
 * same success response.
 */
using System;
using Tizen.Bixby;

namespace Com.Quavilor.TV.NotificationApp.Voice
{
    public static class BixbyManager
    {
        /// <summary>
        /// These are item values matched against the request's "item" parameter. notiCenter is also
        /// the state reported when AppStatus.CurrentStatus is 2.
        /// </summary>
        private const string notiCenter = "noticenter";
        private const string settings = "settings";

        private static Bixby bixby;
        /// <summary>
        /// The delegates are kept in static fields, so the registered instances stay referenced
        /// until DeInit clears them.
        /// </summary>
        private static EventHandler<StateRequestEventArgs> stateRequestedCallback;
        private static EventHandler<ActionRequestEventArgs> openRequestedCallback;
        private static EventHandler<ActionRequestEventArgs> closeRequestedCallback;

        public static void Init()
        {
            try
            {
                NotiLogger.Error("Init");
                bixby = Bixby.Instance;
                stateRequestedCallback = new EventHandler<StateRequestEventArgs>(OnBixbyStateRequest);
                openRequestedCallback = new EventHandler<ActionRequestEventArgs>(OnOpenRequsted);
                closeRequestedCallback = new EventHandler<ActionRequestEventArgs>(OnCloseRequested);

                bixby.ActionExecutionRequestedEventHandler["tvLauncher.Open"] = openRequestedCallback;
                bixby.ActionExecutionRequestedEventHandler["tvLauncher.Close"] = closeRequestedCallback;
                bixby.ApplicationStateRequestedEventHandler = stateRequestedCallback;
            }
            catch (Exception e)
            {
                NotiLogger.Error(e.ToString());
            }
        }

        public static void DeInit()
        {
            try
            {
                stateRequestedCallback = null;
                openRequestedCallback = null;
                closeRequestedCallback = null;

                // Handlers are detached before the instance is disposed. Any exception here is
                // only logged.
                bixby.ActionExecutionRequestedEventHandler["tvLauncher.Open"] = null;
                bixby.ActionExecutionRequestedEventHandler["tvLauncher.Close"] = null;
                bixby.ApplicationStateRequestedEventHandler = null;
        
                bixby?.Dispose();
                bixby = null;
            }
            catch (Exception e)
            {
                NotiLogger.Error(e.ToString());
            }
        }

        /// <summary>
        /// Logs each request parameter as a key and value pair. A request without parameters logs
        /// nothing.
        /// </summary>
        private static void PrintArgs(ActionRequestEventArgs e)
        {
            if (e == null || e.Parameters == null) return;
            foreach (var key in e.Parameters.Keys)
            {
                NotiLogger.Error($"key : {key} value : {e.Parameters.GetItem(key)}");
            }
        }

        private static void OnBixbyStateRequest(object sender, StateRequestEventArgs e)
        {
            NotiLogger.Info("StateRequest");
            // Any other status reports a single space rather than an empty string.
            e.ApplicationState = AppStatus.CurrentStatus == 2 ? notiCenter : " ";
        }

        private static void OnOpenRequsted(object o, ActionRequestEventArgs e)
        {
            NotiLogger.Error("............................. ");
            PrintArgs(e);
            // If the item is missing or matches neither name, nothing opens, but the request still
            // gets the success response.
            switch (e.GetItemFromActionURI())
            {
                case notiCenter:
                    NotificationApp.Instance.ShowNotificationCenter();
                    break;
                case settings:
                    NotificationApp.Instance.ShowSettingPopup();
                    break;
            }
            SBixbyResponse(e);
        }

        private static void OnCloseRequested(object sender, ActionRequestEventArgs e)
        {
            NotiLogger.Error("............................. ");
            PrintArgs(e);
            // A missing item (null) falls to default, as does any value other than "settings".
            switch (e.GetItemFromActionURI())
            {
                case settings:
                    var setting = ViewManager.Instance.SettingPopup;
                    setting?.Destroy();
                    break;
                default:
                    // A showing banner with notification info is dismissed on its own, after the
                    // data controller is told it was hidden externally. Otherwise every view is
                    // removed and the app tries to exit.
                    if (ViewManager.Instance.Current is Views.NotificationBanner banner
                        && banner.info != null)
                    {
                        NotificationDataController.Instance.SendEvent(banner.info, Tizen.Applications.NotificationEventListener.UserEventType.HiddenByExternal);
                        banner.Destroy();
                    }
                    else
                    {
                        ViewManager.Instance.RemoveAll();
                        AppMain.TryExit();
                    }
                    break;
            }
            SBixbyResponse(e);
        }

        /// <summary>
        /// This fixed success result is set no matter what the handler did.
        /// </summary>
        private static void SBixbyResponse(ActionRequestEventArgs e)
        {
            e.Response = "[{\"result_code\":\"SUCCESS\"}]";
        }

        /// <summary>
        /// Returns null when the arguments, their parameters or the "item" key are missing.
        /// </summary>
        private static string GetItemFromActionURI(this ActionRequestEventArgs e)
        {
            if (e == null || e.Parameters == null) return null;
            if (!e.Parameters.TryGetItem("item", out string item)) return null;
            return item;
        }
    }
}
