using System;
using System.Collections.Generic;
using System.Text.Json;
using Com.Quavilor.TV.NotificationApp.Models;

namespace Com.Quavilor.TV.NotificationApp.Common
{
    /// <summary>
    /// The notification settings the views and the data provider read: the services that may notify and their on/off
    /// option (ServiceManager over .notification-serviceapp.db, which the notification service fills) and whether a
    /// banner sounds.
    /// </summary>
    public static class NotificationSetting
    {
        /// <summary>Whether a banner plays its sound when it shows.</summary>
        public static bool AllowSound { get; set; } = true;

        /// <summary>Opens the service database, creating its tables when the service has not yet.</summary>
        public static void Init()
        {
            NotiLogger.Info("services: " + (GetServicesList()?.Count ?? 0));
        }

        /// <summary>
        /// Registers the service described by data, a JSON object of the service_info columns (service_id, service_name,
        /// service_name_sid, service_icon, service_default_option, service_show_popup, service_popup_name).
        /// </summary>
        public static bool RegisterService(string data)
        {
            try
            {
                using (var doc = JsonDocument.Parse(data))
                {
                    var root = doc.RootElement;
                    string Text(string name) => root.TryGetProperty(name, out var v) ? v.ToString() : string.Empty;
                    var service = new ServiceInfo
                    {
                        service_id = Text("service_id"),
                        service_name = Text("service_name"),
                        service_name_sid = Text("service_name_sid"),
                        service_icon = Text("service_icon"),
                        service_default_option = !root.TryGetProperty("service_default_option", out _) || ServiceManager.StringToBoolean(Text("service_default_option")),
                        service_show_popup = ServiceManager.StringToBoolean(Text("service_show_popup")),
                        service_popup_name = Text("service_popup_name"),
                    };
                    if (string.IsNullOrEmpty(service.service_id))
                    {
                        NotiLogger.Error("no service_id");
                        return false;
                    }
                    return ServiceManager.AddService(service);
                }
            }
            catch (Exception e) when (e is JsonException || e is ArgumentException || e is InvalidOperationException)
            {
                NotiLogger.Error(e.Message);
                return false;
            }
        }

        /// <summary>Removes the service of that id.</summary>
        public static bool UnregisterService(string serviceId)
        {
            return !string.IsNullOrEmpty(serviceId) && ServiceManager.DeleteService(serviceId);
        }

        public static ServiceInfo GetService(string serviceId)
        {
            return string.IsNullOrEmpty(serviceId) ? null : ServiceManager.GetService(serviceId);
        }

        public static List<ServiceInfo> GetServicesList()
        {
            return ServiceManager.GetServicesList();
        }
    }
}
