/*
 * Models one IoT device as a set of resources keyed by URI, plus one notification entry for each
 * notification type those resources declare. Device data arrives through BuildDetailInfo, which
 * fills fields from JSON, and ApplyChanges, which merges another Device snapshot. The public
 * request methods check their arguments, look up a resource with FindResource, build a JSON
 * request with the matching Create...RequestForm helper and pass its text to ClientService. Scalar
 * fields share the Sync lock from Base, while the two lists are ThreadSafeList instances used
 * without that lock. The two Notify overloads pass property and status changes to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace Tizen.TV.Service.IoT.Client
{
    internal class Device : Base, IDevice
    {
        /// <summary>
        /// Unlike the IBase event, these accessors do not take Sync. They log the masked id and
        /// update the private field-like event directly.
        /// </summary>
        event EventHandler<PropertyEventArgs> IDevice.OnPropertyUpdate
        {
            add
            {
                Log.Info("IOT_CLIENT", "+IDevice.OnPropertyUpdate: " + SecuredId);
                PropertyUpdateEvent += value;
            }

            remove
            {
                Log.Info("IOT_CLIENT", "-IDevice.OnPropertyUpdate: " + SecuredId);
                PropertyUpdateEvent -= value;
            }
        }

        event EventHandler<DeviceStatusEventArgs> IDevice.OnStatusUpdate
        {
            add
            {
                Log.Info("IOT_CLIENT", "+IDevice.OnStatusUpdate: " + SecuredId);
                StatusUpdateEvent += value;
            }

            remove
            {
                Log.Info("IOT_CLIENT", "-IDevice.OnStatusUpdate: " + SecuredId);
                StatusUpdateEvent -= value;
            }
        }

        /// <summary>
        /// These are the private backing events for the two explicit IDevice events, and the Notify
        /// overloads read them to raise updates.
        /// </summary>
        private event EventHandler<PropertyEventArgs> PropertyUpdateEvent;
        private event EventHandler<DeviceStatusEventArgs> StatusUpdateEvent;

        private ThreadSafeList<Resource> _Resources = null;
        private ThreadSafeList<Notification> _Notifications = null;

        private string _DeviceType = "";
        private DeviceStatus _Status = DeviceStatus.UNKNOWN;
        private int _CardColor = 0;
        private IPlace _Place = null;
        private IGroup _Group = null;

        internal Device()
        {
            Log.Debug("IOT_CLIENT", "create Device");
            _Resources = new ThreadSafeList<Resource>();
            _Notifications = new ThreadSafeList<Notification>();
            _DeviceType = "";
            _Status = DeviceStatus.UNKNOWN;
            _Place = null;
            _Group = null;
            _CardColor = 0;
        }

        /// <summary>
        /// Runs on finalization: it empties both lists and drops the place, group and device type
        /// references.
        /// </summary>
        ~Device()
        {
            Log.Debug("IOT_CLIENT", "delete Device");
            _Resources.Clear();
            _Resources = null;
            _Notifications.Clear();
            _Notifications = null;
            lock(Sync)
            {
                _Place = null;
                _Group = null;
                _DeviceType = null;
            }
        }


        public string DeviceType
        {
            get
            {
                lock (Sync)
                {
                    return _DeviceType;
                }
            }

            set
            {
                lock (Sync)
                {
                    _DeviceType = value;
                }
            }
        }

        public DeviceStatus Status
        {
            get
            {
                lock (Sync)
                {
                    return _Status;
                }
            }

            set
            {
                lock (Sync)
                {
                    _Status = value;
                }
            }
        }

        public IPlace Place
        {
            get
            {
                lock (Sync)
                {
                    return _Place;
                }
            }

            set
            {
                lock (Sync)
                {
                    _Place = value;
                }
            }
        }
        public IGroup Group
        {
            get
            {
                lock (Sync)
                {
                    return _Group;
                }
            }

            set
            {
                lock (Sync)
                {
                    _Group = value;
                }
            }
        }

        public int CardColor
        {
            get
            {
                lock (Sync)
                {
                    return _CardColor;
                }
            }

            set
            {
                lock (Sync)
                {
                    _CardColor = value;
                }
            }
        }

        /// <summary>
        /// Returns the list instance itself, so callers enumerate the live ThreadSafeList rather
        /// than a copy.
        /// </summary>
        public IEnumerable<IResource> Resources
        {
            get
            {
                return _Resources;
            }
        }

        public IEnumerable<INotification> Notifications
        {
            get
            {
                return _Notifications;
            }
        }

        /// <summary>
        /// An empty array throws ArgumentNullException just as null does. The request has the shape
        /// {"Subscribe":{"DeviceId":Id,"URI":[...]}}. IsSubscribed flags are set only after
        /// ClientService.Subscribe returns, and URIs with no matching resource are sent but get no
        /// flag.
        /// </summary>
        public void Subscribe(string[] uris)
        {
            if (uris == null || uris.Count() == 0)
            {
                throw new ArgumentNullException("uris is empty");
            }
            JObject requestForm = new JObject();
            requestForm.Add("Subscribe", CreateSubscribeRequestForm(uris));

            ClientService.Subscribe(requestForm.ToString());

            MarkIsSubscribedFlag(uris, true);
        }

        /// <summary>
        /// Mirrors Subscribe: the same checks and payload under an "Unsubscribe" key, with flags
        /// cleared only after the service call returns.
        /// </summary>
        public void Unsubscribe(string[] uris)
        {
            if (uris == null || uris.Count() == 0)
            {
                throw new ArgumentNullException("uris is empty");
            }
            JObject requestForm = new JObject();
            requestForm.Add("Unsubscribe", CreateSubscribeRequestForm(uris));

            ClientService.Unsubscribe(requestForm.ToString());

            MarkIsSubscribedFlag(uris, false);
        }

        /// <summary>
        /// Any null argument throws, and an unknown URI throws ClientException before anything is
        /// sent. The payload puts the resource JSON built for this property and value, together
        /// with DeviceId, under "SetPropertyValue".
        /// </summary>
        public void SetValue(string uri, string propertyName, string value)
        {
            if (uri == null || propertyName == null || value == null)
            {
                throw new ArgumentException("check arguments: " + uri + ", " + propertyName + ", " + value);
            }

            Resource resource = FindResource(uri);
            if (!resource.IsValidObject())
            {
                throw new ClientException("Could NOT find " + uri);
            }

            JObject requestForm = CreateSetValueRequestForm(resource, propertyName, value);

            ClientService.SetValue(requestForm.ToString());
        }

        /// <summary>
        /// Returns the value cached on the local Property, and no service call is made. The
        /// resource and the property must both exist, each checked with IsValidObject, or
        /// ClientException is thrown.
        /// </summary>
        public string GetValue(string uri, string propertyName)
        {
            if (uri == null || propertyName == null)
            {
                throw new ArgumentException("check arguments: " + uri + ", " + propertyName);
            }

            Resource resource = FindResource(uri);
            if (!resource.IsValidObject())
            {
                throw new ClientException("Could NOT find " + uri);
            }

            Property property = resource.FindProperty(propertyName);
            if (!property.IsValidObject())
            {
                throw new ClientException("There is no matched URI and Property: " + uri + " [" + propertyName + "]");
            }

            return property.Value;
        }

        /// <summary>
        /// Sends the resource JSON from GetJsonObject(true), together with DeviceId, under
        /// "RequestPropertyValue". The service call returns nothing to this method, so no value
        /// comes back here.
        /// </summary>
        public void RequestValueRefresh(string uri)
        {
            if (uri == null)
            {
                throw new ArgumentException("check arguments: " + uri);
            }
            Resource resource = FindResource(uri);
            if (!resource.IsValidObject())
            {
                throw new ClientException("Could NOT find " + uri);
            }

            JObject requestForm = CreateRefreshRequestForm(resource);

            ClientService.RequestValueRefresh(requestForm.ToString());
        }

        /// <summary>
        /// This parameterless overload does nothing. The overload that takes a URI performs the
        /// actual refresh.
        /// </summary>
        public void RefreshAllValues()
        {
            // Do nothing
        }

        /// <summary>
        /// Each bundle pair becomes a {"Key":...,"Data":...} entry, and the condition's property
        /// and value are embedded in the resource JSON. An empty bundles array is accepted and
        /// sends an empty Bundle list.
        /// </summary>
        public void SetAppLaunchCondition(string appid, Tuple<string, string>[] bundles, Condition condition)
        {
            if (appid == null || bundles == null || condition == null)
            {
                throw new ArgumentException("check arguments!");
            }
            Log.Info("IOT_CLIENT", "Given arguments : " + appid + " : " + condition.uri + ", " + condition.property + ", " + condition.value);
            Resource resource = FindResource(condition.uri);
            if (!resource.IsValidObject())
            {
                throw new ClientException("Could NOT find " + condition.uri);
            }

            JObject requestForm = CreateSetAppLaunchConditionRequestForm(appid, bundles, resource, condition);
            ClientService.SetAppLaunchCondition(requestForm.ToString());
        }

        /// <summary>
        /// Makes the same checks as SetAppLaunchCondition but takes no bundles. The condition must
        /// still name a known resource URI.
        /// </summary>
        public void UnsetAppLaunchCondition(string appid, Condition condition)
        {
            if (appid == null || condition == null)
            {
                throw new ArgumentException("check arguments!");
            }
            Log.Info("IOT_CLIENT", "Given arguments : " + appid + " : " + condition.uri + ", " + condition.property + ", " + condition.value);

            Resource resource = FindResource(condition.uri);
            if (!resource.IsValidObject())
            {
                throw new ClientException("Could NOT find " + condition.uri);
            }

            JObject requestForm = CreateUnsetAppLaunchConditionRequestForm(appid, resource, condition);
            ClientService.UnsetAppLaunchCondition(requestForm.ToString());
        }

        /// <summary>
        /// A null event field makes GetInvocationList throw NullReferenceException, which is caught
        /// and logged, as in Base.
        /// </summary>
        public void RemoveAllPropertyUpdateEventHandler()
        {
            try
            {
                lock (Sync)
                {
                    var eventhandlers = this.PropertyUpdateEvent.GetInvocationList();
                    foreach (EventHandler<PropertyEventArgs> value in eventhandlers)
                    {
                        this.PropertyUpdateEvent -= value;
                    }
                }
            }
            catch (global::System.NullReferenceException exception)
            {
                Log.Info("IOT_CLIENT", "No handler in PropertyUpdateEvent " + exception.Message);
            }
        }

        public void RemoveAllStatusUpdateEventHandler()
        {
            try
            {
                lock (Sync)
                {
                    var eventhandlers = this.StatusUpdateEvent.GetInvocationList();
                    foreach (EventHandler<DeviceStatusEventArgs> value in eventhandlers)
                    {
                        this.StatusUpdateEvent -= value;
                    }
                }
            }
            catch (global::System.NullReferenceException exception)
            {
                Log.Info("IOT_CLIENT", "No handler in StatusUpdateEvent " + exception.Message);
            }
        }

        /// <summary>
        /// Merges a snapshot of the same device. The base fields (Name, Icon, Score) and Status are
        /// copied, and resources with a known URI are merged in place. New resources go through
        /// AddResource, so their notification types are registered as well. Resources missing from
        /// other are kept, and a different Id only logs and returns.
        /// </summary>
        public void ApplyChanges(Device other)
        {
            if (this.Id != other.Id)
            {
                Log.Error("IOT_CLIENT", "different device:" + SecuredId + ", " + other.SecuredId);
                return;
            }
            base.ApplyChanges(other);
            Status = other.Status;
            foreach (Resource otherResource in other._Resources)
            {
                Resource resource = FindResource(otherResource.URI);

                if (resource.IsValidObject())
                {
                    resource.ApplyChanges(otherResource);
                }
                else
                {
                    AddResource(otherResource);
                }
            }
        }

        public void AddResource(Resource resource)
        {
            // Add into _Resources
            if (!_Resources.Contains(resource))
            {
                _Resources.Add(resource);
            }

            // Add into _Notifications
            if (resource.Notification == "NONE") { return; }

            // The notification text must match a NotificationType member name, otherwise
            // Enum.Parse throws ArgumentException. Only one Notification is kept per type: two
            // resources that declare the same type produce one entry, and "NONE" adds none.
            NotificationType notificationType = (NotificationType)Enum.Parse(typeof(NotificationType), resource.Notification);
            Notification notification = _Notifications.Find(x => x.Type == notificationType);
            if (notification == null)
            {
                _Notifications.Add(new Notification(this.Id, notificationType));
            }
        }

        /// <summary>
        /// Every key is optional, and the keys are applied in order. A FormatException from Score,
        /// Color or Index is logged and skips the remaining keys. For example, with Score "abc" the
        /// Name, Nickname, DeviceType and Id already read stay set, while State, Color and Index
        /// are skipped. Enum.Parse failures and out-of-range numbers raise other exception types,
        /// which are not caught here.
        /// </summary>
        public void BuildDetailInfo(JObject jsonObject, Boolean isCachedData)
        {
            try
            {
                if (jsonObject["Name"] != null)
                {
                    Name = jsonObject["Name"].ToString();
                }
                if (jsonObject["Nickname"] != null)
                {
                    Nickname = jsonObject["Nickname"].ToString();
                }
                if (jsonObject["DeviceType"] != null)
                {
                    DeviceType = jsonObject["DeviceType"].ToString();
                }
                if (jsonObject["Id"] != null)
                {
                    Id = jsonObject["Id"].ToString();
                }
                if (jsonObject["Score"] != null)
                {
                    Score = UInt32.Parse(jsonObject["Score"].ToString());
                }
                if (jsonObject["State"] != null)
                {
                    // For cached data the stored State is ignored and Status becomes UNKNOWN.
                    // Otherwise the text must name a DeviceStatus member.
                    if (isCachedData) Status = DeviceStatus.UNKNOWN;
                    else Status = (DeviceStatus)Enum.Parse(typeof(DeviceStatus), jsonObject["State"].ToString());
                }
                if (jsonObject["Color"] != null)
                {
                    string temp = jsonObject["Color"].ToString();
                    // Parsing with a fixed en-US culture makes the result independent of the
                    // device's current culture. An empty string gives color 0.
                    global::System.Globalization.CultureInfo invariantInfo = global::System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                    CardColor = string.IsNullOrEmpty(temp) ? 0 : int.Parse(temp, invariantInfo);
                }
                if (jsonObject["Index"] != null)
                {
                    Index = UInt32.Parse(jsonObject["Index"].ToString());
                    Log.Debug("IOT_CLIENT", " -- Device [" + Name + "/" + Nickname + "/" + Index + "]");
                }
            }
            catch (JsonException je)
            {
                Log.Info("IOT_CLIENT", je.StackTrace);
            }
            catch (FormatException e)
            {
                Log.Info("IOT_CLIENT", e.Message);
            }
        }

        /// <summary>
        /// URIs with no matching resource are skipped without any log entry.
        /// </summary>
        private void MarkIsSubscribedFlag(string[] uris, bool isSubscribed)
        {
            foreach (string uri in uris)
            {
                Resource resource = FindResource(uri);
                if (resource.IsValidObject())
                {
                    resource.IsSubscribed = isSubscribed;
                }
            }
        }

        /// <summary>
        /// A JsonException raised while building the form is rethrown as ClientException with the
        /// original as the inner exception, and the other Create helpers follow the same pattern.
        /// </summary>
        private JObject CreateSubscribeRequestForm(string[] uris)
        {
            JObject requestForm = null;

            try
            {
                requestForm = new JObject();
                requestForm.Add("DeviceId", Id);

                JArray array = new JArray();
                foreach (string uri in uris)
                {
                    array.Add(uri);
                }
                requestForm.Add("URI", array);
            }
            catch (JsonException e)
            {
                throw new ClientException("Fail to CreateSubscribeRequestForm", e);
            }

            return requestForm;
        }

        /// <summary>
        /// Only RefreshAllValues(uri) uses this helper. Its "GetPropertyValue" key is the same key
        /// UpdateValue looks for in the reply.
        /// </summary>
        private JObject CreateGetValueRequestForm(Resource resource)
        {
            JObject requestForm = null;

            try
            {
                JObject jsonResource = resource.GetJsonObject(true);
                JObject jsonTarget = new JObject();
                jsonTarget.Add("Resource", jsonResource);
                jsonTarget.Add("DeviceId", Id);
                requestForm = new JObject();
                requestForm.Add("GetPropertyValue", jsonTarget);
            }
            catch (JsonException e)
            {
                throw new ClientException("Fail to make the get value request form", e);
            }

            return requestForm;
        }

        private JObject CreateRefreshRequestForm(Resource resource)
        {
            JObject requestForm = null;

            try
            {
                JObject jsonResource = resource.GetJsonObject(true);
                JObject jsonTarget = new JObject();
                jsonTarget.Add("Resource", jsonResource);
                jsonTarget.Add("DeviceId", Id);
                requestForm = new JObject();
                requestForm.Add("RequestPropertyValue", jsonTarget);
            }
            catch (JsonException e)
            {
                throw new ClientException("Fail to make the resource refresh request form", e);
            }

            return requestForm;
        }

        private JObject CreateSetValueRequestForm(Resource resource, string propertyName, string propertyValue)
        {
            JObject requestForm = null;

            try
            {
                JObject jsonResource = resource.GetJsonObject(propertyName, propertyValue);
                JObject jsonTarget = new JObject();
                jsonTarget.Add("Resource", jsonResource);
                jsonTarget.Add("DeviceId", Id);
                requestForm = new JObject();
                requestForm.Add("SetPropertyValue", jsonTarget);
            }
            catch (JsonException e)
            {
                Log.Error("IOT_CLIENT", e.Message);
                throw new ClientException("Fail to make the set value request form", e);
            }

            return requestForm;
        }

        private JObject CreateSetAppLaunchConditionRequestForm(string appid,
                                                                Tuple<string, string>[] bundles,
                                                                Resource resource,
                                                                Condition condition)
        {
            JObject requestForm = null;

            try
            {
                JArray bundleJsonList = new JArray();
                foreach (var item in bundles)
                {
                    JObject pair = new JObject();
                    pair.Add("Key", item.Item1);
                    pair.Add("Data", item.Item2);
                    bundleJsonList.Add(pair);
                }
                JObject conditionJson = new JObject();
                JObject jsonResource = resource.GetJsonObject(condition.property, condition.value);
                conditionJson.Add("DeviceId", Id);
                conditionJson.Add("Resource", jsonResource);

                JObject launchApp = new JObject();
                launchApp.Add("AppId", appid);
                launchApp.Add("Bundle", bundleJsonList);
                launchApp.Add("Condition", conditionJson);

                requestForm = new JObject();
                requestForm.Add("SetAppLaunchCondition", launchApp);
            }
            catch (JsonException e)
            {
                throw new ClientException("Fail to make the SetAppLaunchCondition request form", e);
            }

            return requestForm;
        }

        private JObject CreateUnsetAppLaunchConditionRequestForm(string appid,
                                                                Resource resource,
                                                                Condition condition)
        {
            JObject requestForm = null;

            try
            {
                JObject conditionJson = new JObject();
                JObject jsonResource = resource.GetJsonObject(condition.property, condition.value);
                conditionJson.Add("DeviceId", Id);
                conditionJson.Add("Resource", jsonResource);

                JObject launchApp = new JObject();
                launchApp.Add("AppId", appid);
                launchApp.Add("Condition", conditionJson);

                requestForm = new JObject();
                requestForm.Add("UnsetAppLaunchCondition", launchApp);
            }
            catch (JsonException e)
            {
                throw new ClientException("Fail to make the UnsetAppLaunchCondition request form", e);
            }

            return requestForm;
        }

        /// <summary>
        /// Ignores replies that lack "GetPropertyValue" or whose DeviceId differs from Id. Each
        /// part is parsed again from its text, which yields separate JObject copies. The expected
        /// reply is {"GetPropertyValue":{"DeviceId":...,"Resource":{"URI":...}}}. The matching
        /// resource, or a placeholder when the URI is unknown, rebuilds itself from that resource
        /// JSON.
        /// </summary>
        private void UpdateValue(JObject updatedJsonObject)
        {
            try
            {
                // Get resource json object
                if (updatedJsonObject["GetPropertyValue"] != null)
                {
                    JObject jsonObject = JObject.Parse(updatedJsonObject["GetPropertyValue"].ToString());
                    if (jsonObject["DeviceId"].ToString() == this.Id)
                    {
                        JObject jsonResource = JObject.Parse(jsonObject["Resource"].ToString());
                        Resource updatedResource = this.FindResource(jsonResource["URI"].ToString());
                        updatedResource.BuildDetailInfo(jsonResource);
                    }
                }
            }
            catch (JsonException e)
            {
                throw new ClientException("Fail to UpdateValue", e);
            }
        }

        /// <summary>
        /// Never returns null: an unknown URI yields a new placeholder Resource, which callers
        /// detect with IsValidObject. The placeholder is not added to the list.
        /// </summary>
        public Resource FindResource(string uri)
        {
            Resource result = _Resources.Find(x => x.URI == uri);
            return (result == null) ? new Resource() : result;
        }

        /// <summary>
        /// Refreshes synchronously: it sends a GetPropertyValue request, takes the reply text from
        /// ClientService.GetValue and passes it to UpdateValue. An unknown URI is not rejected
        /// first, and its placeholder resource is still serialized into the request. JSON errors,
        /// ArgumentNullException and ClientException all surface as a new ClientException that
        /// wraps the cause.
        /// </summary>
        public void RefreshAllValues(string uri)
        {
            try
            {
                Resource resource = FindResource(uri);

                JObject requestForm = CreateGetValueRequestForm(resource);
                string returnValue = GetUpdatedJson(requestForm.ToString());
                using (JsonReader updatedJson = new JsonTextReader(new StringReader(returnValue)))
                {
                    this.UpdateValue((JObject)JToken.ReadFrom(updatedJson));
                }
            }
            catch (JsonException e)
            {
                throw new ClientException("Failed to update values of " + uri, e);
            }
            catch (ArgumentNullException e)
            {
                throw new ClientException("Failed to update values due to invalid resource URI ", e);
            }
            catch (ClientException e)
            {
                throw new ClientException("Failed to update values of " + uri, e);
            }
        }

        private string GetUpdatedJson(string requestForm)
        {
            string returnValue;

            ClientService.GetValue(requestForm.ToString(), out returnValue);

            return returnValue;
        }

        /// <summary>
        /// Reads the event field once into a local, so the null check and the call use the same
        /// delegate. When a handler is attached but the URI is unknown, it logs and still returns
        /// true, so false means only that no handler is attached.
        /// </summary>
        public bool Notify(string uri)
        {
            EventHandler<PropertyEventArgs> tmpEventHandler = this.PropertyUpdateEvent;
            if (tmpEventHandler != null)
            {
                Resource resource = FindResource(uri);
                if (resource.IsValidObject())
                {
                    tmpEventHandler(this, new PropertyEventArgs(uri));
                    return true;
                }
                else
                {
                    Log.Debug("IOT_CLIENT", uri + " has not been subscribed in this client");
                }
            }
            else
            {
                Log.Info("IOT_CLIENT", "No handler to notify");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Raises the status event with the given value. Status itself is not changed here.
        /// </summary>
        public bool Notify(DeviceStatus status)
        {
            EventHandler<DeviceStatusEventArgs> tmpEventHandler = this.StatusUpdateEvent;
            if (tmpEventHandler != null)
            {
                tmpEventHandler(this, new DeviceStatusEventArgs(status));
                return true;
            }
            else
            {
                Log.Info("IOT_CLIENT", "No handler to notify");
                return false;
            }
        }
    }
}
