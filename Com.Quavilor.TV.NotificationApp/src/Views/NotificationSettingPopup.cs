using System.Collections.Generic;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.UI.Components;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp.Views
{
    /// <summary>
    /// TIZENTVUIXX-3769 Performance: Notification center screen change
    /// Based NotificationView instead of PopupView
    /// </summary>
    internal class NotificationSettingPopup
        : NotificationView
    {
        /// <summary>
        /// Stays null until OnCreate builds the popup, so the focus setter and OnDestroy both check
        /// it before use.
        /// </summary>
        private SettingPopup popup;

        /// <summary>
        /// Property for popup service to be focused when it appears
        /// </summary>
        public string ServiceNameToFocus { get => serviceNameToFocus;
            set
            {
                // Before OnCreate the name is only stored and OnCreate hands it to the popup. Once
                // the popup exists, focus moves at once. A failed move is logged and the name is
                // still stored.
                if (value != null && popup != null)
                {
                    try
                    {
                        popup.SetFocus(value);
                    }
                    catch (System.Exception e)
                    {
                        NotiLogger.Error(e.Message);
                    }
                }
                this.serviceNameToFocus = value;
            }
        }
        private string serviceNameToFocus = null;

        public NotificationSettingPopup()
            : base("NotiCenterSetting", 60000, false)
        {
        }

        /// <summary>
        /// Overriding from NotificationView parent class
        /// </summary>
        /// <returns>view for Notification Setting Popup</returns>
        public override View GetUIView()
        {
            return popup;
        }

        #region Interface
        /// <summary>
        /// Overriding from NotificationView parent class
        /// </summary>
        public override void OnNotificationAdded(NotificationInfo info)
        {
            return;
        }

        /// <summary>
        /// Overriding from NotificationView parent class
        /// </summary>
        public override void OnNotificationUpdated(NotificationInfo info)
        {
            return;
        }

        /// <summary>
        /// Overriding from NotificationView parent class
        /// </summary>
        public override void OnNotificationDeleted(int uniqueID)
        {
            return;
        }

        /// <summary>
        /// Overriding from NotificationView parent class
        /// </summary>
        public override void OnTimeOut()
        {
            // A timeout closes the popup like a key press, but is reported in the KPI log with
            // close type Timeout.
            Destroy(KPILogger.CloseType.Timeout);
            return;
        }

        /// <summary>
        /// Overriding from NotificationView parent class
        /// </summary>
        /// <param name="key">key string</param>
        public override void OnExitKeyReceived(string key)
        {
            // The base handling runs first. The key is then mapped to a close type for the KPI
            // log.
            base.OnExitKeyReceived(key);

            // Any key other than XF86Exit or XF86Back is reported as Etc.
            KPILogger.CloseType closeType = KPILogger.CloseType.Etc; // default
            switch (key)
            {
                case "XF86Exit":
                    closeType = KPILogger.CloseType.Exit;
                    break;
                case "XF86Back":
                    closeType = KPILogger.CloseType.Return;
                    break;
                default:
                    break;
            }

            Destroy(closeType);
        }
        #endregion Interface

        /// <summary>
        /// Overriding from NotificationView parent class
        /// </summary>
        protected override void OnCreate()
        {
            // Status is set before the popup is built, so the app is already in SETTING_POPUP
            // while the popup appears.
            AppStatus.CurrentStatus = AppStatus.Status.SETTING_POPUP;

            popup = new SettingPopup("C_PopupBasic_WhiteBottom");

            // This must be set before Appear so the first focus can use the requested service
            // name.
            popup.serviceToFocus = ServiceNameToFocus;

            Window.Instance.GetDefaultLayer().Add(popup);
            popup.Appear();
        }

        /// <summary>
        /// Overriding from NotificationView parent class
        /// </summary>
        /// <param name="hint"></param> for Kpi Log SendKpiPG003
        protected override void OnDestroy(object hint)
        {
            KPILogger.CloseType closeType = KPILogger.CloseType.Etc;
            // The hint is expected to be the close type passed to Destroy. Any other value is
            // logged and reported as Etc.
            if (hint is KPILogger.CloseType ct)
            {
                closeType = ct;
            }
            else
            {
                NotiLogger.Error("unknown hint");
            }

            // The KPI log is sent before Disappear, while the popup still holds its loaded service
            // list.
            SendKpiPG003(closeType);

            //allow tutorial
            SettingPopup.IsFirstEnterIntoNotificationSetting = true;

            // NOTI_CENTER status is restored only when ViewManager holds no notification centre
            // view.
            if(ViewManager.Instance.NotiCenter == null)
                AppStatus.CurrentStatus = AppStatus.Status.NOTI_CENTER;

            if (popup != null)
            {
                // Changes are sent before the popup disappears. The waiting state is set only
                // after the disappear callback runs, or at once when no popup was created.
                popup.SendChangedEvent();
                popup.Disappear(() => AppStatus.SetWaitingState(2));
            }
            else
            {
                AppStatus.SetWaitingState(2);
            }
        }

        /// <summary>
        /// Overriding from NotificationView parent class
        /// Nothing to do for NotificationSettingPopup
        /// </summary>
        protected override void OnUpdate()
        {
        }

        /// <summary>
        /// Overriding from NotificationView parent class
        /// </summary>
        protected override void OnFocusGained()
        {
            // When focus comes back to this view, both the focused view and the app status return
            // to the settings popup.
            FocusManager.Instance.SetCurrentFocusView(popup);

            AppStatus.CurrentStatus = AppStatus.Status.SETTING_POPUP;
        }

        /// <summary>
        /// Sending KPI Log to distinguish how much time took to response according to the count that
        /// Notification add/delete. It should be sent as last option for parameters of KPI log
        /// </summary>
        private void SendKpiPG003(KPILogger.CloseType closeType)
        {
            // Any failure here, including a null popup, is logged and swallowed so closing still
            // finishes.
            try
            {
                List<ServiceInfo> servicelist = popup.GetLoadedServiceList();
                var parameter = new Dictionary<string, string> {
                    { "svc_cnt", $"{servicelist.Count}" },
                    { "svc_list", KPILogger.Util.GetDelimitedStringFromList(servicelist) },
                    { "du", $"{KPILogger.Util.GetDurationSec(creationTime)}" },
                    { "ct", $"{closeType}" },
                    { "bg", KPILogger.Util.GetBackgroundSource() }
                };
                KPILogger.SendKPILog(KPILogger.CategoryType.NOTI_SETTING, parameter);
            }
            catch (System.Exception ex)
            {
                // Just skip it to send a KPI Log
                NotiLogger.Error("Failed to send data. Skipped");
                NotiLogger.Error(ex.Message);
            }
        }
    }
}
