/*
 * Keeps service records in ServiceDB.Instance behind static wrappers that catch every database
 * exception, log it and return false or null, so callers never see a throw. A service is stored
 * twice: as a bare id entry and as a full record carrying its on/off option. AddService writes
 * both and keeps an existing on/off choice when a service is registered again, while DeleteService
 * removes both. The on/off option is stored as text, and BooleanToString and StringToBoolean
 * convert between that text and bool.
 */
using Com.Quavilor.TV.NotificationApp.Models;
using System;
using System.Collections.Generic;
using static Com.Quavilor.TV.NotificationApp.Models.ServiceInfo;

namespace Com.Quavilor.TV.NotificationApp
{
    class ServiceManager
    {
        /// <summary>
        /// Returns true whether the steps inserted or updated. It returns false only if the
        /// database threw, and by then the id entry may already be written.
        /// </summary>
        public static bool AddService(ServiceInfo service)
        {
            try
            {
                // The id entry and the full record are checked separately, so an id that exists
                // without a record still gets its record inserted below.
                if (!ServiceDB.Instance.IsExistServiceId(service.service_id))
                {
                    ServiceDB.Instance.InsertServiceId(service.service_id);
                    NotiLogger.Info("add " + service.service_id);
                }
                else
                {
                    NotiLogger.Info(service.service_id + " aleady exists");
                }

                if (!ServiceDB.Instance.IsExistService(service.service_id))
                {
                    // On first registration, the service's default becomes its current on/off
                    // setting.
                    service.service_onoff_option = service.service_default_option;
                    ServiceDB.Instance.InsertService(service);
                    NotiLogger.Info("add " + service.service_id);
                }
                else
                {
                    // The incoming record replaces the stored one, but the on/off value is first
                    // read back from the database so the earlier choice survives. If that read
                    // fails, the value becomes false.
                    service.service_onoff_option = GetOnOffOption(service.service_id);
                    UpdateService(service);
                    NotiLogger.Info(service.service_id + " aleady exists. service has been updated");
                }
                return true;
            }
            catch (Exception ex)
            {
                NotiLogger.Error($"Failed to add service:{ex}");
            }
            return false;
        }

        /// <summary>
        /// Returns true even when no record existed and nothing was deleted. Only the full record
        /// is checked, so an id entry without a record is left in place.
        /// </summary>
        public static bool DeleteService(string serviceid)
        {
            try
            {
                if (ServiceDB.Instance.IsExistService(serviceid))
                {
                    NotiLogger.Info("delete service id:" + serviceid);
                    ServiceDB.Instance.DeleteService(serviceid);
                    ServiceDB.Instance.DeleteServiceId(serviceid);
                }
                return true;
            }
            catch (Exception ex)
            {
                NotiLogger.Error($"Failed to delete service id:{ex}");
            }
            return false;
        }

        public static bool UpdateService(ServiceInfo service)
        {
            try
            {
                ServiceDB.Instance.UpdateService(service);
                NotiLogger.Info("update " + service.service_id);
                return true;
            }
            catch (Exception ex)
            {
                NotiLogger.Error($"Failed update value:{ex}");
            }
            return false;
        }

        public static bool UpdateItem(string serviceid, string key, string newValue)
        {
            try
            {
                ServiceDB.Instance.UpdateItem(serviceid, key, newValue);
                NotiLogger.Info("update " + serviceid);
                return true;
            }
            catch (Exception ex)
            {
                NotiLogger.Error($"Failed update value:{ex}");
            }
            return false;
        }

        /// <summary>
        /// A null, empty or unrecognised value, or any database failure, gives false.
        /// </summary>
        public static bool GetOnOffOption(string serviceid)
        {
            try
            {
                string option = ServiceDB.Instance.GetItem(serviceid, "service_onoff_option");
                if (!string.IsNullOrEmpty(option))
                {
                    NotiLogger.Info("option:" + option);
                    return StringToBoolean(option);
                }
            }
            catch (Exception ex)
            {
                NotiLogger.Error($"Failed to get on/off option:{ex}");
            }
            return false;
        }

        /// <summary>
        /// Returns null both when the id is unknown and when the lookup throws.
        /// </summary>
        public static ServiceInfo GetService(string serviceid)
        {
            try
            {
                NotiLogger.Info($"{serviceid}");
                ServiceInfo service = ServiceDB.Instance.GetService(serviceid);
                if (service == null)
                {
                    NotiLogger.Error("Not found");
                }
                return service;
            }
            catch (Exception ex)
            {
                NotiLogger.Error($"Failed to get service info:{ex}");
            }
            return null;
        }

        /// <summary>
        /// A null result means the query threw.
        /// </summary>
        public static List<ServiceInfo> GetServicesList()
        {
            try
            {
                return ServiceDB.Instance.GetServices();
            }
            catch (Exception ex)
            {
                NotiLogger.Error($"Failed to get service info:{ex}");
            }
            return null;
        }

        /// <summary>
        /// A false result may mean the query threw, not that the service is absent.
        /// </summary>
        public static bool IsExistService(string serviceid)
        {
            try
            {
                return ServiceDB.Instance.IsExistService(serviceid);
            }
            catch (Exception ex)
            {
                NotiLogger.Error($"Failed to get service info:{ex}");
            }
            return false;
        }

        /// <summary>
        /// Only the first two characters matter: "true" and "True" give true, while "TRUE", "1" and
        /// null give false.
        /// </summary>
        public static bool StringToBoolean(string option)
        {
            return option?.StartsWith("Tr") == true || option?.StartsWith("tr") == true;
        }

        /// <summary>
        /// Produces lowercase spellings, which StringToBoolean reads back correctly.
        /// </summary>
        public static string BooleanToString(bool option)
        {
            return option ? "true" : "false";
        }

    }
}
