namespace Com.Quavilor.TV.NotificationApp.Models
{
    /// <summary>
    /// One service that may notify, as the notification service registers it in .notification-serviceapp.db (the
    /// columns of service_info).
    /// </summary>
    public class ServiceInfo
    {
        public string service_name = string.Empty;
        public string service_name_sid = string.Empty;
        public string service_id = string.Empty;
        public string service_icon = string.Empty;
        public bool service_default_option = true;
        public bool service_onoff_option = true;
        public bool service_show_popup = false;
        public string service_popup_name = string.Empty;
    }
}
