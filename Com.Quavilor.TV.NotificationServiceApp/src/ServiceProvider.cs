/*
 * Exposes notification service records to other apps as map-type Tizen data-control providers. One
 * ServiceIdProvider, registered under ServiceManager.SERVICE_ID, answers get, add and remove of
 * service ids. It keeps one ServiceInfoProvider per id in a dictionary, and each of those is
 * registered under its own id. Each ServiceInfoProvider reads and writes the fields of its record
 * through ServiceManager and sends a data-change notification after each write. Providers start in
 * their constructors by calling Run and are torn down with Stop then Dispose; the id provider
 * stops a child when its id is removed or when the id provider itself is finalized.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Applications.DataControl;
using Tizen.Applications.NotificationEventListener;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// a provider for service id
    /// </summary>  
    internal class ServiceIdProvider : Provider
    {
        /// <summary>
        /// Backing field for the lazily created singleton; the first read of Instance constructs
        /// the provider, and so starts it.
        /// </summary>
        private static ServiceIdProvider serviceIdProvider = null;
        public static ServiceIdProvider Instance
        {
            get
            {
                if (serviceIdProvider == null)
                {
                    serviceIdProvider = new ServiceIdProvider();
                }
                return serviceIdProvider;
            }
        }
        /// <summary>
        /// Child providers keyed by service id. The ContainsKey check before every Add keeps
        /// Dictionary.Add from throwing on a duplicate id.
        /// </summary>
        public Dictionary<string, ServiceInfoProvider> serviceInfoProviders = null;

        /// <summary>
        /// Registers under SERVICE_ID and starts serving. A refused or failed Run is only logged,
        /// so Instance still returns an object that may not be serving.
        /// </summary>
        private ServiceIdProvider()
            : base(ServiceManager.SERVICE_ID)
        {
            ComUtil.LOGI("init service id provider");
            serviceInfoProviders = new Dictionary<string, ServiceInfoProvider>();

            try
            {
                Run();
            }
            catch (UnauthorizedAccessException e1)
            {
                ComUtil.LOGE(e1.Message);
            }
            catch (InvalidOperationException e2)
            {
                ComUtil.LOGE(e2.Message);
            }            
        }

        /// <summary>
        /// Stops and disposes this provider first, then stops every child provider and drops the
        /// dictionary.
        /// </summary>
        ~ServiceIdProvider()
        {
            Stop();
            Dispose();

            if (serviceInfoProviders != null)
            {
                Dictionary<string, ServiceInfoProvider>.Enumerator e = serviceInfoProviders.GetEnumerator();
                while (e.MoveNext())
                {
                    e.Current.Value.StopProvider();
                }
                serviceInfoProviders.Clear();
                serviceInfoProviders = null;
            }
        }

        /// <summary>
        /// Creates a child provider for each id stored in ServiceDB that has none yet. A null or
        /// empty list does nothing, and ids already loaded are skipped, so calling it again adds
        /// only new ids.
        /// </summary>
        public void LoadServiceInfoProvider()
        {
            IList<string> serviceIdList;
            serviceIdList = ServiceDB.Instance.GetServiceIdList();
            if (serviceIdList != null && serviceIdList.Count > 0)
            {
                try
                {
                    foreach (string serviceId in serviceIdList)
                    {
                        ComUtil.LOGI("load service info: " + serviceId);
                        if (!serviceInfoProviders.ContainsKey(serviceId))
                        {
                            serviceInfoProviders.Add(serviceId, new ServiceInfoProvider(serviceId));
                        }
                    }

                    serviceIdList.Clear();
                    serviceIdList = null;
                }
                catch (ArgumentException e1)
                {
                    ComUtil.LOGE(e1.Message);
                }
                catch (NotSupportedException e2)
                {
                    ComUtil.LOGE(e2.Message);
                }
            }
        }

        /// <summary>
        /// Unlike the other creators, this returns early for SERVICE_ID, so no child provider is
        /// registered under the id this provider already uses.
        /// </summary>
        public void AddServiceInfoProvider(string serviceId)
        {
            if (serviceId.Equals(ServiceManager.SERVICE_ID))
            {
                return;
            }

            try
            {
                ComUtil.LOGI("add service info: " + serviceId);
                if (!serviceInfoProviders.ContainsKey(serviceId))
                {
                    serviceInfoProviders.Add(serviceId, new ServiceInfoProvider(serviceId));
                }
            }
            catch (ArgumentException e)
            {
                ComUtil.LOGE(e.Message);
            }
        }

        /// <summary>
        /// Pushes the current on/off option for an id to that child's listeners. The child is
        /// created first when the id is in ServiceDB but not loaded yet; ids absent from ServiceDB
        /// are only logged.
        /// </summary>
        public void UpdateServiceInfoProvider(string serviceId)
        {
            try
            {
                ComUtil.LOGI("update service info: " + serviceId);
                if (ServiceDB.Instance.IsExistServiceId(serviceId))
                {
                    if (!serviceInfoProviders.ContainsKey(serviceId))
                    {
                        serviceInfoProviders.Add(serviceId, new ServiceInfoProvider(serviceId));
                    }
                    serviceInfoProviders[serviceId].UpdateOnOffOption();
                }
                else
                {
                    ComUtil.LOGI(serviceId + " does not exist");
                }
            }
            catch (ArgumentException e)
            {
                ComUtil.LOGE(e.Message);
            }
        }

        /// <summary>
        /// Only the service-id column is served. The answer is a flat key/value array that repeats
        /// the key before each id: ids ["a","b"] give size 4 and [key,"a",key,"b"]. A null or empty
        /// id list, or a NotSupportedException, gives a failed result with no data.
        /// </summary>
        protected override MapGetResult OnMapGet(string key)
        {
            // Each callback runs inside an ExitManager scope built with TIMEOUT_OPERATION, which
            // is disposed when the callback returns by any path.
            using (ExitManager exitManager = new ExitManager(ExitManager.TIMEOUT_OPERATION))
            {
                ComUtil.LOGI("key:" + key);
                if (!key.Equals(ServiceManager.COLUMN_SERVICE_ID))
                {
                    ComUtil.LOGE("key is not " + ServiceManager.COLUMN_SERVICE_ID);
                    return new MapGetResult(null, false);
                }

                try
                {
                    IList<string> serviceIdList = ServiceDB.Instance.GetServiceIdList();
                    if (serviceIdList != null && serviceIdList.Count > 0)
                    {
                        int size = serviceIdList.Count * 2;
                        string[] results = new string[size];
                        // i advances twice per id, so both bounds run out together at size = 2 *
                        // Count.
                        for (int i = 0, j = 0; i < size && j < serviceIdList.Count; j++)
                        {
                            results[i++] = key;
                            results[i++] = serviceIdList[j];
                            ComUtil.LOGI("/" + serviceIdList[j] + "/");
                        }

                        serviceIdList.Clear();
                        serviceIdList = null;
                        return new MapGetResult(results, true);
                    }
                }
                catch (NotSupportedException e)
                {
                    ComUtil.LOGE("failed to get service id:" + e.Message);
                }

                return new MapGetResult(null, false);
            }
        }

        /// <summary>
        /// The child provider is created and listeners are notified only when
        /// ServiceManager.AddServiceId reports the id as new; otherwise the add fails and nothing
        /// changes here.
        /// </summary>
        protected override MapAddResult OnMapAdd(string key, string serviceId)
        {
            using (ExitManager exitManager = new ExitManager(ExitManager.TIMEOUT_OPERATION))
            {
                ComUtil.LOGI("key:" + key + ", value:" + serviceId);
                if (!key.Equals(ServiceManager.COLUMN_SERVICE_ID))
                {
                    ComUtil.LOGE("key is not " + ServiceManager.COLUMN_SERVICE_ID);
                    return new MapAddResult(false);
                }

                if (ServiceManager.AddServiceId(serviceId)) // new serivce id is added
                {
                    AddServiceInfoProvider(serviceId);
                    // Listeners get a bundle holding only the service-id column with the added id,
                    // sent as ChangeType.MapSet.
                    SendChangingData(ChangeType.MapSet, serviceId);
                    return new MapAddResult(true);
                }
                else
                {
                    return new MapAddResult(false);
                }
            }
        }

        /// <summary>
        /// Deletes the id from the database, then stops and drops its child provider, then notifies
        /// listeners with ChangeType.MapAdd. Once the key matches, the result is success whether or
        /// not the id existed.
        /// </summary>
        protected override MapRemoveResult OnMapRemove(string key, string serviceId)
        {
            using (ExitManager exitManager = new ExitManager(ExitManager.TIMEOUT_OPERATION))
            {
                ComUtil.LOGI("key:" + key + ", value:" + serviceId);
                if (!key.Equals(ServiceManager.COLUMN_SERVICE_ID))
                {
                    ComUtil.LOGE("key is not " + ServiceManager.COLUMN_SERVICE_ID);
                    return new MapRemoveResult(false);
                }

                ServiceManager.DeleteService(serviceId); // delete from db
                DeleteServiceId(serviceId);
                SendChangingData(ChangeType.MapAdd, serviceId);
                return new MapRemoveResult(true);
            }
        }

        /* not implemented */
        protected override SelectResult OnSelect(string query, string where, string[] columList, int columnCount, string order, int pageNum, int countPerPage)
        {
            return null;
        }
        protected override InsertResult OnInsert(string query, Bundle insertData)
        {
            return null;
        }
        protected override UpdateResult OnUpdate(string query, string where, Bundle updateData)
        {
            return null;
        }
        protected override DeleteResult OnDelete(string query, string where)
        {
            return null;
        }
        /* not implemented */
        protected override DataChangeListenResult OnDataChangeListenRequest(string requestAppID)
        {
            // Every requester is accepted; requestAppID is only logged.
            ComUtil.LOGI("add data change list request:" + requestAppID);
            return new DataChangeListenResult(ResultType.Success);
        }

        /// <summary>
        /// Builds a one-entry bundle keyed by the service-id column and sends it.
        /// ArgumentException, InvalidOperationException and UnauthorizedAccessException are only
        /// logged, so callers report success even when no listener was notified.
        /// </summary>
        private void SendChangingData(ChangeType type, string serviceId)
        {
            using (Bundle bundle = new Bundle())
            {
                try
                {
                    bundle.AddItem(ServiceManager.COLUMN_SERVICE_ID, serviceId);
                    SendDataChange(type, bundle);
                    ComUtil.LOGI("SendDataChange to " + DataID + ": " + ServiceManager.COLUMN_SERVICE_ID + ", " + serviceId);                   
                }
                catch (ArgumentException e1)
                {
                    ComUtil.LOGE(e1.Message);
                }
                catch (InvalidOperationException e2)
                {
                    ComUtil.LOGE(e2.Message);
                }
                catch (UnauthorizedAccessException e3)
                {
                    ComUtil.LOGE(e3.Message);
                }
            }
        }

        /// <summary>
        /// Does nothing for an id that has no child provider. Otherwise the child is stopped before
        /// its entry is removed, so its registration does not outlive the entry.
        /// </summary>
        private void DeleteServiceId(string serviceId)
        {
            if (serviceInfoProviders.ContainsKey(serviceId))  // delete from provider
            {
                ComUtil.LOGI("delete service id:" + serviceId);
                serviceInfoProviders[serviceId].StopProvider();
                serviceInfoProviders.Remove(serviceId);
            }
        }
    }


    /// <summary>
    /// Data Provider for the information of one service id
    /// </summary>
    internal class ServiceInfoProvider : Provider
    {
        /// <summary>
        /// The service id this child serves; the same string is its data-control id, passed to the
        /// base constructor.
        /// </summary>
        private string ServiceId { get; set; } = null;

        /// <summary>
        /// Starts serving at construction, as the id provider does; Run failures are only logged.
        /// </summary>
        public ServiceInfoProvider(string serviceId)
            : base(serviceId)
        {
            ServiceId = serviceId;
            ComUtil.LOGI("start service id: " + ServiceId);
            try
            {
                Run();
            }
            catch (UnauthorizedAccessException e1)
            {
                ComUtil.LOGE(e1.Message);
            }
            catch (InvalidOperationException e2)
            {
                ComUtil.LOGE(e2.Message);
            }            
        }

        /// <summary>
        /// Stops and disposes the provider when the child is collected.
        /// </summary>
        ~ServiceInfoProvider()
        {
            StopProvider();
        }

        public void StopProvider()
        {
            Stop();
            Dispose();
        }

        /// <summary>
        /// Reads the stored on/off option and notifies listeners with that one column as
        /// ChangeType.MapRemove. The boolean passes through BooleanToString here and then through
        /// StringToStringBoolean in the three-argument SendChangingData.
        /// </summary>
        public void UpdateOnOffOption()
        {
            ComUtil.LOGI("service id: " + ServiceId);
            if (ServiceManager.IsExistService(ServiceId))
            {
                bool state = ServiceManager.GetOnOffOption(ServiceId);
                SendChangingData(ChangeType.MapRemove, ServiceManager.COLUMN_SERVICE_ONOFF_OPTION, ServiceManager.BooleanToString(state));
            }
            else
            {
                ComUtil.LOGE(ServiceId + " does not exist in service_info list");
            }

        }

        /// <summary>
        /// The service-id key returns the whole record as eight key/value pairs (16 strings), with
        /// booleans turned into strings by BooleanToString. Any other key returns one pair from the
        /// stored item, converted by StringToStringBoolean. A missing record, or a null or empty
        /// item, gives a failed result.
        /// </summary>
        protected override MapGetResult OnMapGet(string key)
        {
            using (ExitManager exitManager = new ExitManager(ExitManager.TIMEOUT_OPERATION))
            {
                ComUtil.LOGI("key:" + key);
                if (key.Equals(ServiceManager.COLUMN_SERVICE_ID))
                {
                    ServiceInfo serviceInfo = ServiceManager.GetService(ServiceId);
                    if (serviceInfo != null)
                    {
                        string[] results = {ServiceManager.COLUMN_SERVICE_ID, serviceInfo.service_id,
                                            ServiceManager.COLUMN_SERVICE_NAME, serviceInfo.service_name,
                                            ServiceManager.COLUMN_SERVICE_NAME_SID, serviceInfo.service_name_sid,
                                            ServiceManager.COLUMN_SERVICE_ICON, serviceInfo.service_icon,
                                            ServiceManager.COLUMN_SERVICE_DEFAULT_OPTION, ServiceManager.BooleanToString(serviceInfo.service_default_option),
                                            ServiceManager.COLUMN_SERVICE_ONOFF_OPTION, ServiceManager.BooleanToString(serviceInfo.service_onoff_option),
                                            ServiceManager.COLUMN_SERVICE_SHOW_POPUP, ServiceManager.BooleanToString(serviceInfo.service_show_popup),
                                            ServiceManager.COLUMN_SERVICE_POPUP_NAME, serviceInfo.service_popup_name};
                        for (int i = 0; i < results.Length; i += 2)
                        {
                            ComUtil.LOGI("key:" + results[i] + ", value:" + results[i+1]);
                        }
                        return new MapGetResult(results, true);
                    }
                }
                else // key is specific item 
                {
                    string value = ServiceManager.GetItem(ServiceId, key);
                    if (!string.IsNullOrEmpty(value))
                    {
                        string[] results = {key, ServiceManager.StringToStringBoolean(value)};
                        ComUtil.LOGI("/" + value + "/");
                        return new MapGetResult(results , true);
                    }
                }

                return new MapGetResult(null, false);
            }
        }

        /// <summary>
        /// Each bundle in the batch becomes one ServiceInfo stored through
        /// ServiceManager.AddService. The same bundle is recorded in the result at its index and
        /// sent to listeners as ChangeType.MapSet.
        /// </summary>
        protected override MapBulkAddResult OnMapBulkAdd(BulkData bulkAddData)
        {
            using (ExitManager exitManager = new ExitManager(ExitManager.TIMEOUT_OPERATION))
            {
                ComUtil.LOGI("item num:" + bulkAddData.GetCount());

                bool ret = true;
                BulkResultData resultData = null;

                // With zero items, resultData stays null and the result still reports success,
                // since ret is never changed.
                for (int i = 0; i < bulkAddData.GetCount(); ++i)
                {
                    ServiceInfo serviceInfo = new ServiceInfo();
                    Bundle sendData = bulkAddData.GetData(i);
                    IEnumerable<string> keys = sendData.Keys;
                    // Keys outside the seven listed columns are ignored. The on/off option is not
                    // among them, so it keeps the ServiceInfo default. A value that is not a
                    // string is read as null by the as casts.
                    foreach (string key in keys)
                    {
                        ComUtil.LOGI(string.Format("key:{0}, value:{1}", key, sendData.GetItem(key)));
                        switch (key)
                        {
                            case ServiceManager.COLUMN_SERVICE_ID:
                                serviceInfo.service_id = sendData.GetItem(key) as string;
                                break;
                            case ServiceManager.COLUMN_SERVICE_NAME:
                                serviceInfo.service_name = sendData.GetItem(key) as string;
                                break;
                            case ServiceManager.COLUMN_SERVICE_NAME_SID:
                                serviceInfo.service_name_sid = sendData.GetItem(key) as string;
                                break;
                            case ServiceManager.COLUMN_SERVICE_ICON:
                                serviceInfo.service_icon = sendData.GetItem(key) as string;
                                break;
                            case ServiceManager.COLUMN_SERVICE_DEFAULT_OPTION:
                                serviceInfo.service_default_option = ServiceManager.StringToBoolean(sendData.GetItem(key) as string);
                                break;
                            case ServiceManager.COLUMN_SERVICE_SHOW_POPUP:
                                serviceInfo.service_show_popup = ServiceManager.StringToBoolean(sendData.GetItem(key) as string);
                                break;
                            case ServiceManager.COLUMN_SERVICE_POPUP_NAME:
                                serviceInfo.service_popup_name = sendData.GetItem(key) as string;
                                break;
                        }
                    }

                    if (resultData == null)
                    {
                        resultData = new BulkResultData();
                    }

                    // add service info
                    ServiceManager.AddService(serviceInfo);
                    // The return of AddService is not checked, so each item is recorded in the
                    // result and sent to listeners.
                    resultData.Add(sendData, i);
                    SendChangingData(ChangeType.MapSet, sendData);
                }

                return new MapBulkAddResult(resultData, ret);
            }
        }

        /// <summary>
        /// Changing the service id is refused. Any other key is written to the database for this
        /// id, then sent to listeners as ChangeType.MapRemove with the new value, and success is
        /// returned.
        /// </summary>
        protected override MapSetResult OnMapSet(string key, string oldValue, string newValue)
        {
            using (ExitManager exitManager = new ExitManager(ExitManager.TIMEOUT_OPERATION))
            {
                ComUtil.LOGI("key:" + key + ", oldValue:" + oldValue + ", newValue:" + newValue);
                if (key.Equals(ServiceManager.COLUMN_SERVICE_ID))
                {
                    ComUtil.LOGE("service id can't be updated"); // this case should not happen by the service app
                    return new MapSetResult(false);
                }

                // update db
                ServiceManager.UpdateItem(ServiceId, key, newValue);
                SendChangingData(ChangeType.MapRemove, key, newValue);
                return new MapSetResult(true);
            }
        }

        /* not implemented */
        protected override SelectResult OnSelect(string query, string where, string[] columList, int columnCount,string order, int pageNum, int countPerPage)
        {
            return null;
        }
        protected override InsertResult OnInsert(string query, Bundle insertData)
        {
            return null;
        }
        protected override UpdateResult OnUpdate(string query, string where, Bundle updateData)
        {
            return null;
        }
        protected override DeleteResult OnDelete(string query, string where)
        {
            return null;
        }
        /* not implemented */
        protected override DataChangeListenResult OnDataChangeListenRequest(string requestAppID)
        {
            // As in the id provider, every requester is accepted.
            ComUtil.LOGI("add data change list request:" + requestAppID);
            return new DataChangeListenResult(ResultType.Success);
        }

        /// <summary>
        /// Common send path for the other overloads. ArgumentException, InvalidOperationException
        /// and UnauthorizedAccessException are logged and swallowed, so callers cannot tell whether
        /// listeners were notified.
        /// </summary>
        private void SendChangingData(ChangeType type, Bundle bundle)
        {
            try
            {
                SendDataChange(type, bundle);
                ComUtil.LOGI("SendDataChange to " + DataID);
            }
            catch (ArgumentException e1)
            {
                ComUtil.LOGE(e1.Message);
            }
            catch (InvalidOperationException e2)
            {
                ComUtil.LOGE (e2.Message);   
            }
            catch (UnauthorizedAccessException e3)
            {
                ComUtil.LOGE(e3.Message);
            }
        }

        /// <summary>
        /// Packs all eight fields into one bundle, with booleans turned into strings by
        /// BooleanToString, and sends it through the bundle overload, which catches send failures.
        /// </summary>
        private void SendChangingData(ChangeType type, ServiceInfo service)
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.AddItem(ServiceManager.COLUMN_SERVICE_ID, service.service_id);
                bundle.AddItem(ServiceManager.COLUMN_SERVICE_NAME, service.service_name);
                bundle.AddItem(ServiceManager.COLUMN_SERVICE_NAME_SID, service.service_name_sid);
                bundle.AddItem(ServiceManager.COLUMN_SERVICE_ICON, service.service_icon);
                bundle.AddItem(ServiceManager.COLUMN_SERVICE_DEFAULT_OPTION, ServiceManager.BooleanToString(service.service_default_option));
                bundle.AddItem(ServiceManager.COLUMN_SERVICE_ONOFF_OPTION, ServiceManager.BooleanToString(service.service_onoff_option));
                bundle.AddItem(ServiceManager.COLUMN_SERVICE_SHOW_POPUP, ServiceManager.BooleanToString(service.service_show_popup));
                bundle.AddItem(ServiceManager.COLUMN_SERVICE_POPUP_NAME, service.service_popup_name);

                SendChangingData(type, bundle);
            }
        }

        /// <summary>
        /// Sends a single-column change. The value goes through StringToStringBoolean first, while
        /// the log shows the value as received.
        /// </summary>
        private void SendChangingData(ChangeType type, string key, string value)
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.AddItem(key, ServiceManager.StringToStringBoolean(value));

                SendChangingData(type, bundle);
                ComUtil.LOGI(key + ", " + value);
            }
        }
    }
}
