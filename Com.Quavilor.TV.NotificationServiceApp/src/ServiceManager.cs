/*
 * Defines ServiceInfo, the in-memory form of a service_info row, and ServiceManager, a static
 * layer over ServiceDB.Instance. ServiceManager decides whether to insert or update and converts
 * between stored option text and bool. Adding a service writes to both service_list and
 * service_info, and deleting one removes it from both.
 */
using System;
using System.Collections.Generic;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// New instances default to empty strings, both default and on/off flags true and the popup
    /// flag false, so any field a caller leaves unset is stored with these values.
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

    class ServiceManager
    {
        /// <summary>The data id of the provider that serves the list of service ids.</summary>
        public const string SERVICE_ID = "service_id";
        // The columns of service_info, as ServiceDB.CreateServiceInfoTable creates them.
        public const string COLUMN_SERVICE_ID = "service_id";
        public const string COLUMN_SERVICE_NAME = "service_name";
        public const string COLUMN_SERVICE_NAME_SID = "service_name_sid";
        public const string COLUMN_SERVICE_ICON = "service_icon";
        public const string COLUMN_SERVICE_DEFAULT_OPTION = "service_default_option";
        public const string COLUMN_SERVICE_ONOFF_OPTION = "service_onoff_option";
        public const string COLUMN_SERVICE_SHOW_POPUP = "service_show_popup";
        public const string COLUMN_SERVICE_POPUP_NAME = "service_popup_name";

        /// <summary>
        /// Returns true only when the id was absent from service_list and an insert was issued; an
        /// id already listed returns false and nothing is written.
        /// </summary>
        public static bool AddServiceId(string serviceId)
        {
            if (!ServiceDB.Instance.IsExistServiceId(serviceId))
            {
                ServiceDB.Instance.InsertServiceId(serviceId);
                ComUtil.LOGI("add " + serviceId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ensures the id is in service_list, then inserts or updates its service_info row. A new
        /// row takes its on/off value from the default option. An existing row keeps its stored
        /// on/off value, read back through GetOnOffOption, while every other field is overwritten.
        /// Either way, the passed object's service_onoff_option is changed.
        /// </summary>
        public static void AddService(ServiceInfo service)
        {
            if (!ServiceDB.Instance.IsExistServiceId(service.service_id))
            {
                ServiceDB.Instance.InsertServiceId(service.service_id);
                ComUtil.LOGI("add " + service.service_id);
            }
            else
            {
                ComUtil.LOGI(service.service_id + " already exists");
            }

            if (!ServiceDB.Instance.IsExistService(service.service_id))
            {
                service.service_onoff_option = service.service_default_option;
                ServiceDB.Instance.InsertService(service);
                ComUtil.LOGI("add " + service.service_id);
            }
            else
            {
                service.service_onoff_option = GetOnOffOption(service.service_id);
                UpdateService(service);
                ComUtil.LOGI(service.service_id + " already exists. service has been updated");
            }
        }

        /// <summary>
        /// Acts only when service_info has the id, then removes it from both tables; an id present
        /// only in service_list is left alone.
        /// </summary>
        public static void DeleteService(string serviceId)
        {
            if (ServiceDB.Instance.IsExistService(serviceId))
            {
                ComUtil.LOGI("delete service id:" + serviceId);
                ServiceDB.Instance.DeleteService(serviceId);
                ServiceDB.Instance.DeleteServiceId(serviceId);
            }
        }

        public static void UpdateService(ServiceInfo service)
        {
            ServiceDB.Instance.UpdateService(service);
            ComUtil.LOGI("update " + service.service_id);
        }

        public static void UpdateItem(string serviceId, string key, string newValue)
        {
            ServiceDB.Instance.UpdateItem(serviceId, key, newValue);
            ComUtil.LOGI("update " + serviceId);
        }

        /// <summary>
        /// A missing row, an empty value or a caught read error all give false; any other text goes
        /// through StringToBoolean.
        /// </summary>
        public static bool GetOnOffOption(string serviceId)
        {
            string result = ServiceDB.Instance.GetItem(serviceId, "service_onoff_option");
            if (String.IsNullOrEmpty(result))
            {
                return false;
            }
            ComUtil.LOGI("option:" + result);
            return StringToBoolean(result);
        }

        public static ServiceInfo GetService(string serviceId)
        {
            ComUtil.LOGI(serviceId ?? string.Empty);
            ServiceInfo result = ServiceDB.Instance.GetService(serviceId);
            if (result == null)
            {
                ComUtil.LOGE("not found");
            }
            return result;
        }

        public static List<ServiceInfo> GetServicesList()
        {
            return ServiceDB.Instance.GetServices();
        }

        public static bool IsExistService(string serviceId)
        {
            return ServiceDB.Instance.IsExistService(serviceId);
        }

        /// <summary>
        /// Any text starting with "Tr" or "tr" counts as true, so both bool.ToString output "True"
        /// and BooleanToString output "true" read as true; null and everything else read as false.
        /// </summary>
        public static bool StringToBoolean(string option)
        {
            return (option != null) && (option.StartsWith("Tr") || option.StartsWith("tr"));
        }

        public static string BooleanToString(bool option)
        {
            return (option) ? ("true") : ("false");
        }

        /// <summary>
        /// Turns "True" or "False" into lowercase and returns any other text unchanged. The value
        /// must not be null, since Equals is called on it.
        /// </summary>
        public static string StringToStringBoolean(string value)
        {
            if (value.Equals("True") || value.Equals("true"))
            {
                return "true";
            }
            else if (value.Equals("False") || value.Equals("false"))
            {
                return "false";
            }
            return value;
        }

        /// <summary>
        /// The key reaches ServiceDB.GetItem as a column name; null comes back when no row matches.
        /// </summary>
        public static string GetItem(string serviceId, string key)
        {
            string result = ServiceDB.Instance.GetItem(serviceId, key);
            ComUtil.LOGI("get " + serviceId + ". key:" + key + ", value:" + result);
            return result;
        }
    }
}
