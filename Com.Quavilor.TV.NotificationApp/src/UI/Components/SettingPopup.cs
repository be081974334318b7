using System.Collections.Generic;
using Com.Quavilor.TV.NotificationApp.Models;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    /// <summary>
    /// The notification settings: one row a registered service with its on/off option, read from
    /// .notification-serviceapp.db. Up and Down move between the rows, Return turns the focused service off or on in
    /// the database; the services changed are told to the notification service when the popup closes.
    /// </summary>
    public class SettingPopup : NotificationPopup
    {
        /// <summary>True until the settings have been entered once since the popup last closed.</summary>
        public static bool IsFirstEnterIntoNotificationSetting { get; set; } = true;

        /// <summary>The name of the service to focus first when the popup appears.</summary>
        public string serviceToFocus;

        private readonly List<ServiceInfo> services;
        private readonly List<TextLabel> rows = new List<TextLabel>();
        private readonly List<string> changed = new List<string>();
        private int focused;

        public SettingPopup(string style) : base(style)
        {
            TitleText = TextResources.Resources.COM_SID_SETTINGS;
            services = ServiceManager.GetServicesList() ?? new List<ServiceInfo>();
            for (int i = 0; i < services.Count; i++)
            {
                var row = new TextLabel
                {
                    Name = services[i].service_id,
                    Position2D = new Position2D(60, 120 + i * 60),
                    Size2D = new Size2D(840, 56),
                };
                rows.Add(row);
                Add(row);
                UpdateRow(i);
            }
            Size2D = new Size2D(966, 200 + services.Count * 60);
            Focusable = true;
        }

        public override string GetName()
        {
            return "NotiCenterSetting";
        }

        public List<ServiceInfo> GetLoadedServiceList()
        {
            return services;
        }

        /// <summary>Focuses the row of the service of that name (or id).</summary>
        public void SetFocus(string serviceName)
        {
            int index = services.FindIndex(s => s.service_name == serviceName || s.service_id == serviceName);
            if (index >= 0)
            {
                focused = index;
                for (int i = 0; i < rows.Count; i++)
                {
                    UpdateRow(i);
                }
            }
        }

        /// <summary>Tells the notification service which services were turned off or on (update_onoff_option).</summary>
        public void SendChangedEvent()
        {
            if (changed.Count == 0)
            {
                return;
            }
            var appControl = new AppControl { ApplicationId = "com.quavilor.tv.notification-serviceapp", Operation = AppControlOperations.Default };
            appControl.ExtraData.Add("update_onoff_option", changed.Count.ToString());
            for (int i = 0; i < changed.Count; i++)
            {
                appControl.ExtraData.Add($"changed_service{i}", changed[i]);
            }
            try
            {
                AppControl.SendLaunchRequest(appControl);
            }
            catch (System.Exception e)
            {
                NotiLogger.Error(e.Message);
            }
            changed.Clear();
        }

        public override bool OnKey(Key e)
        {
            if (e.State != Key.StateType.Down || services.Count == 0)
            {
                return base.OnKey(e);
            }
            if (focused == -1 && serviceToFocus != null)
            {
                SetFocus(serviceToFocus);
            }
            switch (e.KeyPressedName)
            {
                case "Up":
                    focused = (focused + services.Count - 1) % services.Count;
                    break;
                case "Down":
                    focused = (focused + 1) % services.Count;
                    break;
                case "Return":
                    Toggle(focused);
                    break;
                default:
                    return base.OnKey(e);
            }
            for (int i = 0; i < rows.Count; i++)
            {
                UpdateRow(i);
            }
            return true;
        }

        private void Toggle(int index)
        {
            var service = services[index];
            service.service_onoff_option = !service.service_onoff_option;
            ServiceManager.UpdateItem(service.service_id, "service_onoff_option", ServiceManager.BooleanToString(service.service_onoff_option));
            if (!changed.Contains(service.service_id))
            {
                changed.Add(service.service_id);
            }
            NotiLogger.Info($"{service.service_id} turned {(service.service_onoff_option ? "on" : "off")}");
        }

        private void UpdateRow(int index)
        {
            var service = services[index];
            string name = string.IsNullOrEmpty(service.service_name) ? service.service_id : service.service_name;
            rows[index].Text = (index == focused ? "> " : "  ") + name + "  " + (service.service_onoff_option ? "On" : "Off");
        }
    }
}
