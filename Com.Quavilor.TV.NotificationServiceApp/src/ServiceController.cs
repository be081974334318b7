/*
 * Registers notification services that installed apps describe in a JSON file, and removes stored
 * services whose apps are gone. An app names that file through a metadata key. RegisterService
 * reads the key, resolves the path and passes it to ParseServiceInfo, which builds a ServiceInfo
 * field by field through GetValueFromJsonData. A non-null result is stored with AddServiceToDB.
 * RegisterServiceByWas handles one app id, RegisterServiceByDisclaimerAgree handles every
 * installed app once the viewing disclaimer is agreed, and VerifyService checks each stored id
 * against the installed applications.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Tizen.Applications;
using Tizen.TV.Device.Terms;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    internal class ServiceController
    {
        /// <summary>
        /// Key looked up in each app's metadata dictionary; its value is the path, absolute or
        /// relative, of the JSON service description.
        /// </summary>
        private static readonly String REGISTER_NOTI_SERVICE = "http://quavilor.com/tv/metadata/register_noti_service";
        /// <summary>
        /// Queried on every read; any nonzero value counts as agreed.
        /// </summary>
        private static int DisclaimerAgreement
        {
            get
            {
                // agree starts at 0, so a call that leaves it untouched reads as not agreed.
                int agree = 0;
                Terms.GetInstance().GetDisclaimerItemAgreement("viewing", ref agree);
                return agree;
            }
        }

        public static void AddServiceToDB(ServiceInfo service)
        {
            // Receives only non-null results of ParseServiceInfo when called from RegisterService.
            ServiceManager.AddService(service);
        }

        public static void DeleteServiceFromDB(String serviceId)
        {
            // DeleteService must run first so that the existence check below sees the state after
            // removal.
            ServiceManager.DeleteService(serviceId);

            // The id is removed only when no service with that id is left after DeleteService.
            if (false == ServiceDB.Instance.IsExistService(serviceId))
            {
                ServiceDB.Instance.DeleteServiceId(serviceId);
                ComUtil.LOGI("delete service id:" + serviceId);
            }
        }

        public static void VerifyService()
        {
            IList<string> service_ids = ServiceDB.Instance.GetServiceIdList();
            // Null and an empty list both mean there is nothing to verify.
            if (null == service_ids || 0 == service_ids.Count)
            {
                return;
            }

            foreach (string id in service_ids)
            {
                // Reset for each id so that one deletion does not carry over to the next id.
                bool bDelete = false;
                ComUtil.LOGI("service id: " + id);
                try
                {
                    // Each stored service id is looked up as an application id; a null result
                    // marks it for deletion.
                    ApplicationInfo appInfo = ApplicationManager.GetInstalledApplication(id);
                    if (null == appInfo)
                    {
                        bDelete = true;
                    }
                }
                catch (Exception e)
                {
                    // The SmartThings service id is kept when the lookup throws, but a null lookup
                    // result still deletes it.
                    if (id != SmartThingsNotification.GetServiceId())
                    {
                        ComUtil.LOGE(e.Message);
                        bDelete = true;
                    }
                }

                if (bDelete)
                {
                    // DeleteServiceFromDB also drops the id itself once no service with that id
                    // remains.
                    DeleteServiceFromDB(id);
                }
            }
            service_ids.Clear();
            service_ids = null;
        }

        private static void RegisterService(Tizen.Applications.ApplicationInfo appInfo)
        {
            try
            {
                string metadata;
                // The null check on Metadata comes before TryGetValue; apps without metadata or
                // without the key are skipped without a log line.
                if (null != appInfo.Metadata && appInfo.Metadata.TryGetValue(REGISTER_NOTI_SERVICE, out metadata))
                {
                    ComUtil.LOGI("appid: " + appInfo.PackageId + ", out value:" + metadata);

                    // Relative values are resolved against the app's shared resource path by plain
                    // concatenation, with no separator added: "noti.json" becomes
                    // SharedResourcePath + "noti.json".
                    if (!metadata.Contains(appInfo.SharedResourcePath))
                    {
                        metadata = appInfo.SharedResourcePath + metadata;
                        ComUtil.LOGI("modified value: " + metadata);
                    }

                    ServiceInfo service = ParseServiceInfo(metadata);
                    if (null != service)
                    {
                        AddServiceToDB(service);
                    }
                }
            }
            catch (ArgumentException argEx)
            {
                // Only ArgumentException is caught here; any other exception leaves
                // RegisterService, and in RegisterServiceByDisclaimerAgree it ends the loop for
                // the remaining apps.
                ComUtil.LOGE(argEx.Message);
            }
        }

        /// <summary>
        /// Registers a single app by id with no disclaimer check, unlike
        /// RegisterServiceByDisclaimerAgree.
        /// </summary>
        public static void RegisterServiceByWas(String appid)
        {
            // The ApplicationInfo is disposed as soon as registration returns.
            using (Tizen.Applications.ApplicationInfo appInfo = new Tizen.Applications.ApplicationInfo(appid))
            {
                ComUtil.LOGI("appid:" + appid);
                RegisterService(appInfo);
            }
        }

        public static void RegisterServiceByDisclaimerAgree()
        {
            // Reading the property queries Terms again, so the agreement is checked on every call
            // and not cached.
            if(DisclaimerAgreement == 0)
            {
                ComUtil.LOGE("DisclaimerAgreement false");
                return;
            }

            // Task.Run starts the async call on the thread pool, so its continuations do not need
            // the blocked caller's synchronization context; Result waits for the full list.
            var appInfoList = System.Threading.Tasks.Task.Run(() => ApplicationManager.GetInstalledApplicationsAsync()).Result;
            // Every installed app passes through RegisterService; apps without the metadata key
            // add nothing.
            foreach (var appInfo in appInfoList)
            {
                RegisterService(appInfo);
            }

            ComUtil.LOGI("done");
        }

        private static ServiceInfo ParseServiceInfo(String path)
        {
            // A missing file yields null, so RegisterService adds no service for that app.
            if (!System.IO.File.Exists(path))
            {
                ComUtil.LOGE(path + " not exist");
                return null;
            }

            String result = String.Empty;
            try
            {
                // The five catch blocks below each log the message and return null, so read
                // failures never reach RegisterService.
                result = System.IO.File.ReadAllText(path);
            }
            catch (ArgumentException argEx)
            {
                ComUtil.LOGE(argEx.Message);
                return null;
            }
            catch (System.IO.IOException ioEx)
            {
                ComUtil.LOGE(ioEx.Message);
                return null;
            }
            catch (UnauthorizedAccessException unAuthEx)
            {
                ComUtil.LOGE(unAuthEx.Message);
                return null;
            }
            catch (NotSupportedException notSupportEx)
            {
                ComUtil.LOGE(notSupportEx.Message);
                return null;
            }
            catch (System.Security.SecurityException securityEx)
            {
                ComUtil.LOGE(securityEx.Message);
                return null;
            }

            // A file that cannot be read, or that is empty, yields no service at all.
            if (string.IsNullOrEmpty(result))
            {
                ComUtil.LOGE("service info is null");
                return null;
            }

            JsonData jsData;
            try
            {
                // Malformed JSON is logged and yields null, the same outcome as a missing or empty
                // file.
                jsData = JsonMapper.ToObject(result);
            }
            catch (JsonException jsonEx)
            {
                ComUtil.LOGE(jsonEx.Message);
                return null;
            }

            // Every key is optional: an absent key leaves that field at its default, and a service
            // is returned even without service_id.
            ServiceInfo service = new ServiceInfo();

            JsonData jdData;
            if (GetValueFromJsonData(jsData, "service_id", out jdData))
            {
                // String fields take the text form of the JSON value, so a number under one of
                // these keys is stored as its text.
                service.service_id = jdData.ToString();
                ComUtil.LOGI("service_id:" + jdData.ToString());
            }
            if (GetValueFromJsonData(jsData, "service_name", out jdData))
            {
                service.service_name = jdData.ToString();
                ComUtil.LOGI("service_name:" + jdData.ToString());
            }
            if (GetValueFromJsonData(jsData, "service_name_sid", out jdData))
            {
                service.service_name_sid = jdData.ToString();
                ComUtil.LOGI("service_name_sid:" + jdData.ToString());
            }
            if (GetValueFromJsonData(jsData, "service_icon", out jdData))
            {
                service.service_icon = jdData.ToString();
                ComUtil.LOGI("service_icon:" + jdData.ToString());
            }
            if (GetValueFromJsonData(jsData, "service_default_option", out jdData))
            {
                // Boolean fields are converted from the JSON value's text form by
                // ServiceManager.StringToBoolean, so that method decides which texts count as
                // true.
                service.service_default_option = ServiceManager.StringToBoolean(jdData.ToString());
                ComUtil.LOGI(String.Format("service_default_option:{0}", service.service_default_option));
            }
            if (GetValueFromJsonData(jsData, "service_show_popup", out jdData))
            {
                service.service_show_popup = ServiceManager.StringToBoolean(jdData.ToString());
                ComUtil.LOGI(String.Format("service_show_popup:{0}", service.service_show_popup));
            }
            if (GetValueFromJsonData(jsData, "service_popup_name", out jdData))
            {
                service.service_popup_name = jdData.ToString();
                ComUtil.LOGI("service_popup_name:" + jdData.ToString());
            }

            return service;
        }

        /// <summary>
        /// Returns true with value set only when the key exists; a missing key is logged as an
        /// error, although ParseServiceInfo treats every key as optional.
        /// </summary>
        private static bool GetValueFromJsonData(JsonData jsData, string fieldName, out JsonData value)
        {
            try
            {
                // ContainsKey comes before GetValue so that an absent key takes the logged false
                // path and does not depend on what GetValue would do with it.
                if (jsData.ContainsKey(fieldName))
                {
                    value = jsData.GetValue(fieldName);
                    return true;
                }
                else
                {
                    ComUtil.LOGE("field name is null:" + fieldName);
                }
            }
            catch (JsonException jsonEx)
            {
                // Only JsonException is caught; any other exception from ContainsKey or GetValue
                // passes up through ParseServiceInfo.
                ComUtil.LOGE(jsonEx.Message);
            }

            // The out value is null whenever false is returned, whether the key is absent or a
            // JsonException was raised.
            value = null;
            return false;
        }
    }
}
