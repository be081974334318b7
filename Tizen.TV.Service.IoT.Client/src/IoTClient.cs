/*
 * Implements IClient on top of ClientService. Init starts the native client and subscribes OnEvent
 * for native events. Places, Devices and Modes build the object model on first use: they fetch the
 * client-info string and turn it into an InstanceManager through PlaceBuilder. Later rebuilds are
 * merged into the existing instance through ApplyChanges instead of replacing it. Native events
 * arrive as JSON in OnEvent, which picks a handler by the first known top-level key; each handler
 * updates the cached model and notifies the affected object or the ClientEvent subscribers. Sync
 * guards Init, Deinit, SSOUid, instance swapping and handler removal, but not lookups.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using Interop;

namespace Tizen.TV.Service.IoT.Client
{
    internal class IoTClient : IClient
    {
        /// <summary>
        /// Member names double as the top-level JSON keys of incoming events, and declaration order
        /// sets which key WhichType checks first. Unknown is only the fallback and is never matched
        /// against a key.
        /// </summary>
        enum EventType
        {
            ClientEvent,
            DeviceStateEvent,
            PropertyUpdateEvent,
            ModeExecutionResult,
            ProfileUpdateEvent,
            ResourceUpdate,
            Unknown
        }

        private readonly object Sync;
        /// <summary>
        /// The current model. It is replaced on the first successful build and merged on later
        /// builds.
        /// </summary>
        private InstanceManager Instance;
        /// <summary>
        /// Held in a field so one delegate instance serves both subscribe and unsubscribe, and
        /// stays referenced for the object's lifetime.
        /// </summary>
        private LibIoTClient.EventCallback EventCB;
        private string CodeVersion = "18.08.31";
        /// <summary>
        /// Set only after a build without errors. It decides whether listings build lazily and
        /// whether ManageInstance adopts or merges a new instance.
        /// </summary>
        private bool IsInitialized;

        internal IoTClient()
        {
            Log.Info("IOT_CLIENT", "IoT Client Service version: " + CodeVersion);

            Sync = new object();
            IsInitialized = false;

            Instance = new InstanceManager();
            // No native call happens here; events only flow after Init subscribes this delegate.
            EventCB = OnEvent;
        }
        /// <summary>
        /// Deinit sets Instance to null, so after an explicit Deinit the finalizer skips a second
        /// teardown.
        /// </summary>
        ~IoTClient()
        {
            Log.Info("IOT_CLIENT", "Destructor!!!");

            if (Instance != null)
            {
                Deinit();
            }
        }

        public string SSOUid
        {
            get
            {
                // Each read queries the native layer again; nothing is cached, and a native
                // failure surfaces as ClientException.
                lock (Sync)
                {
                    string uid;

                    ClientService.GetConnectedSsoUid(out uid);

                    return uid;
                }
            }
        }

        #region API functions
        public void Init()
        {
            lock (Sync)
            {
                ClientService.InitClient();
                // OnEvent never reads userData, so a zero pointer is passed.
                ClientService.SubscribeClientEvent(EventCB, global::System.IntPtr.Zero);
            }
        }
        public void Deinit()
        {
            lock (Sync)
            {
                // Events are unsubscribed before the native client is deinitialised. IsInitialized
                // is reset so the next listing rebuilds the model.
                ClientService.UnsubscribeClientEvent(EventCB);
                ClientService.DeinitClient();
                // After Deinit, lookups dereference a null Instance until a listing or a list
                // change builds it anew.
                Instance = null;
                IsInitialized = false;
            }
            Log.Info("IOT_CLIENT", "Deinit of Client objectsss!!!");
        }


        public IEnumerable<IPlace> Places(OrderingOption option)
        {
            // build place map if its not available at start
            if (!IsInitialized)
            {
                // If the build reports an error, IsInitialized stays false, Instance keeps the
                // object set in the constructor, and the next listing tries again.
                BuildNewPlaceMap();
            }

            return Instance.GetPlaces(option);
        }

        public IEnumerable<IDevice> Devices(OrderingOption option, string filterType = "no filtering")
        {
            // build place map if its not available at start
            if (!IsInitialized)
            {
                BuildNewPlaceMap();
            }

            // The result is copied into a new list, so filtering never changes the manager's own
            // collection.
            List<IDevice> devices = new List<IDevice>(Instance.GetDevices(option));
            // The string "no filtering" is the default and acts as the no-filter marker. Any other
            // value keeps only the devices whose DeviceType Contains it.
            if (filterType != "no filtering")
            {
                devices.RemoveAll(x => !x.DeviceType.Contains(filterType));
            }
            return devices;
        }
        public IEnumerable<IMode> Modes(OrderingOption option)
        {
            // build place map if its not available at start
            if (!IsInitialized)
            {
                BuildNewPlaceMap();
            }

            return Instance.GetModes(option);
        }

        public ClientStatus GetClientStatus()
        {
            Stopwatch sw = Stopwatch.StartNew();
            // This starting value is never returned: a successful native call overwrites it, and a
            // failed one throws.
            ClientStatus clientStatus = ClientStatus.NetworkDisable;

            ClientService.GetClientStatus(out clientStatus);
            Log.Info("IOT_CLIENT3", "1. GetClientStatus() : " + sw.ElapsedMilliseconds);
            sw.Stop();

            return clientStatus;
        }

        public bool GetConnectionStatus()
        {
            bool isConnected = false;

            ClientService.GetConnectionStatus(out isConnected);

            return isConnected;
        }

        public IPlace FindPlace(string placeId)
        {
            // Unlike the listings, the find methods do not build the model first. An object that
            // fails IsValidObject becomes a ClientException carrying the id.
            Place place = Instance.FindPlace(placeId);
            if (place.IsValidObject())
            {
                return place;
            }
            else
            {
                throw new ClientException("Place ID[" + placeId + "] is Invalid.");
            }
        }
        public IGroup FindGroup(string groupId)
        {
            Group group = Instance.FindGroup(groupId);
            if (group.IsValidObject())
            {
                return group;
            }
            else
            {
                throw new ClientException("Group ID[" + groupId + "] is Invalid.");
            }
        }
        public IDevice FindDevice(string deviceId)
        {
            Device device = Instance.FindDevice(deviceId);
            if (device.IsValidObject())
            {
                return device;
            }
            else
            {
                throw new ClientException("Device ID[" + deviceId + "] is Invalid.");
            }
        }
        public IMode FindMode(string modeId)
        {
            Mode mode = Instance.FindMode(modeId);
            if (mode.IsValidObject())
            {
                return mode;
            }
            else
            {
                throw new ClientException("Mode ID[" + modeId + "] is Invalid.");
            }
        }

        public IEnumerable<string> ConnectedDeviceTypes
        {
            get
            {
                // Like the find methods, this reads the current Instance without a lazy build.
                return Instance.GetConnectedDeviceTypes();
            }
        }

        public string GetUIMetadata(string mnmn, string vid)
        {
            Stopwatch sw = Stopwatch.StartNew();

            string uiMeta = string.Empty;
            ClientService.GetUiMeta(mnmn, vid, out uiMeta);
            Log.Info("IOT_CLIENT3", "1. GetUIMetadata() : " + sw.ElapsedMilliseconds);
            sw.Stop();

            return uiMeta;
        }

        public void RequestAccessoryList()
        {
            ClientService.RequestAccessoryList();
        }

        #endregion

        /// <summary>
        /// Runs from the listings and from the native event callback. GetClientInfo and Build run
        /// outside Sync; only the adopt-or-merge step takes the lock.
        /// </summary>
        public void BuildNewPlaceMap()
        {
            Stopwatch sw = Stopwatch.StartNew();

            Log.Info("IOT_CLIENT", "BuildNewPlaceMap!!!!");

            InstanceManager newInstance = null;

            string clientInfo;
            ClientService.GetClientInfo(out clientInfo);
            Log.Info("IOT_CLIENT3", "1. GetClientInfo() : " + sw.ElapsedMilliseconds);

            // Each step logs the difference between two stopwatch reads. For example, if
            // GetClientInfo finishes at 40 ms and the builder exists at 42 ms, step 2 logs 2.
            long prevElapsedTime = sw.ElapsedMilliseconds;
            PlaceBuilder builder = new PlaceBuilder();
            Log.Info("IOT_CLIENT3", "2. new PlaceBuilder() : " + (sw.ElapsedMilliseconds - prevElapsedTime));

            prevElapsedTime = sw.ElapsedMilliseconds;
            newInstance = builder.Build(clientInfo);
            Log.Info("IOT_CLIENT3", "3. builder.Build() : " + (sw.ElapsedMilliseconds - prevElapsedTime));

            // When the build reports an error, the current model and IsInitialized are left
            // untouched.
            if (newInstance.Error() == false)
            {
                ManageInstance(newInstance);
                IsInitialized = true;
            }
            
            newInstance = null;
            builder = null;
            sw.Stop();
        } 

        /// <summary>
        /// Under Sync, the first successful build is adopted as Instance and later ones are merged
        /// into it. A ClientException from the merge is logged and swallowed, so the caller still
        /// marks the client initialised.
        /// </summary>
        private void ManageInstance(InstanceManager newInstance)
        {
            try
            {
                lock (Sync)
                {
                    if (IsInitialized)
                    {
                        Instance.ApplyChanges(newInstance);
                    }
                    else
                    {
                        Instance = newInstance;
                    }
                }
            }
            catch (ClientException e)
            {
                Log.Error("IOT_CLIENT", e.Message);
            }
        }
        /// <summary>
        /// Receives events such as {"DeviceStateEvent":{"DeviceId":…,"State":…}}. The value under
        /// the matched key is re-parsed as its own JObject and passed to that type's handler.
        /// </summary>
        private void OnEvent(string eventDetails, global::System.IntPtr userData)
        {
            try
            {
                using (JsonTextReader jtrEvent = new JsonTextReader(new global::System.IO.StringReader(eventDetails)))
                {
                    JObject jsonObject = (JObject)JToken.ReadFrom(jtrEvent);
                    EventType eventType = WhichType(jsonObject);

                    switch (eventType)
                    {
                        case EventType.ClientEvent:
                            // A value under the key that is not a JSON object fails JObject.Parse;
                            // the JsonException catch below logs it.
                            OnClientEventHandler(JObject.Parse(jsonObject[eventType.ToString()].ToString()));
                            break;
                        case EventType.DeviceStateEvent:
                            OnDeviceStatusEventHandler(JObject.Parse(jsonObject[eventType.ToString()].ToString()));
                            break;
                        case EventType.PropertyUpdateEvent:
                            OnPropertyUpdateEventHandler(JObject.Parse(jsonObject[eventType.ToString()].ToString()));
                            break;
                        case EventType.ModeExecutionResult:
                            OnModeExecutionResultHandler(JObject.Parse(jsonObject[eventType.ToString()].ToString()));
                            break;
                        case EventType.ProfileUpdateEvent:
                            OnProfileUpdateEventHandler(JObject.Parse(jsonObject[eventType.ToString()].ToString()));
                            break;
                        case EventType.ResourceUpdate:
                            OnResourceUpdateHandler(JObject.Parse(jsonObject[eventType.ToString()].ToString()));
                            break;
                        default:
                            Log.Error("IOT_CLIENT", "Unknown Event Type");
                            break;
                    }
                }
            }
            catch (ClientException e)
            {
                Log.Error("IOT_CLIENT", e.Message);
            }
            catch (JsonException je)
            {
                Log.Error("IOT_CLIENT", je.StackTrace);
            }
            catch (global::System.NullReferenceException nre)
            {
                Log.Error("IOT_CLIENT", nre.Message);
            }
        }

        /// <summary>
        /// Returns the first declared type whose name is a top-level key. If a payload carried both
        /// ClientEvent and PropertyUpdateEvent keys, ClientEvent would win. Returns Unknown when no
        /// key matches.
        /// </summary>
        private EventType WhichType(JObject jsonObject)
        {
            try
            {
                foreach (EventType element in global::System.Enum.GetValues(typeof(EventType)))
                {
                    if (element == EventType.Unknown)
                        continue;
                    if (jsonObject[element.ToString()] != null)
                    {
                        return element;
                    }
                }
            }
            catch (JsonException je)
            {
                Log.Error("IOT_CLIENT", je.StackTrace);
            }
            return EventType.Unknown;
        }

        private void SendClientEvent(ClientEventArgs args)
        {
            // Reading the event into a local first means a concurrent removal between the null
            // check and the call cannot leave a null delegate to invoke. With no subscribers this
            // throws, and OnEvent catches and logs it.
            var eventHandler = ClientEvent;
            if (eventHandler == null)
            {
                throw new ClientException("There is no registered handler for client event");
            }

            Log.Info("IOT_CLIENT", "Send Client Event....type : " + args.Type.ToString());
            eventHandler(this, args);
        }

        private void OnClientEventHandler(JObject eventDetails)
        {
            // MaxEvent also serves as a "not parsed" marker. The finally block forwards the event
            // only when parsing set some other type.
            ClientEventType cEventType = ClientEventType.MaxEvent;

            try
            {
                // Enum.Parse matches the "Type" string to a member name and also accepts numeric
                // strings.
                cEventType = (ClientEventType)global::System.Enum.Parse(typeof(ClientEventType), eventDetails["Type"].ToString());

                Log.Info("IOT_CLIENT", "Event type : " + cEventType.ToString());

                switch (cEventType)
                {
                    case ClientEventType.ModeListChanged:
                    case ClientEventType.DeviceListChanged:
                    case ClientEventType.PlaceListChanged:
                        // The model is rebuilt before the finally block forwards the event, so
                        // subscribers see the updated lists. A ClientException from the rebuild is
                        // logged, and the event is still forwarded.
                        BuildNewPlaceMap();
                        break;
                    case ClientEventType.ConnectionStatusChanged:
                        BuildNewPlaceMap();
                        break;
                    // These types change no model state. The finally block still forwards them,
                    // except MaxEvent.
                    case ClientEventType.AccessaryListResult:
                        break;
                    case ClientEventType.ConnectionFailEvent:
                        break;
                    case ClientEventType.MaxEvent:
                        break;
                }
            }
            catch (ClientException e)
            {
                Log.Error("IOT_CLIENT", e.Message);
            }
            finally
            {
                if (cEventType != ClientEventType.MaxEvent)
                {
                    SendClientEvent(new ClientEventArgs(cEventType, eventDetails["Description"].ToString()));
                }
            }
        }

        private void OnDeviceStatusEventHandler(JObject eventDetails)
        {
            try
            {
                // Devices failing IsValidObject are ignored silently.
                Device device = Instance.FindDevice(eventDetails["DeviceId"].ToString());
                if (device.IsValidObject())
                {
                    DeviceStatus status = (DeviceStatus)global::System.Enum.Parse(typeof(DeviceStatus), eventDetails["State"].ToString());

                    // Notify runs only when the state actually changes, so repeating the current
                    // state produces no notification. A false return from Notify is logged through
                    // the ClientException catch.
                    if (device.Status != status)
                    {
                        device.Status = status;

                        if (device.Notify(status) == false)
                        {
                            throw new ClientException("There is no device to notify");
                        }
                    }
                }
            }
            catch (ClientException e)
            {
                Log.Error("IOT_CLIENT", e.Message);
            }
        }

        private void OnPropertyUpdateEventHandler(JObject eventDetails)
        {
            try
            {
                // No validity check is made here. The resource named by the payload's "URI" gets
                // the new detail info, and the device is notified with that URI.
                Device device = Instance.FindDevice(eventDetails["DeviceId"].ToString());

                JObject jsonResource = JObject.Parse(eventDetails["Resource"].ToString());
                string uri = jsonResource["URI"].ToString();

                Resource resource = device.FindResource(uri);
                resource.BuildDetailInfo(jsonResource);

                device.Notify(uri);
            }
            catch (ClientException e)
            {
                Log.Error("IOT_CLIENT", e.Message);
            }
            catch (JsonException je)
            {
                Log.Error("IOT_CLIENT", je.StackTrace);
            }
        }

        private Base GetBaseObject(string type, string id)
        {
            Base result = null;

            // Only the strings "Device", "Mode", "Place" and "Group" are recognised. Any other
            // type leaves result null and throws below.
            switch (type)
            {
                case "Device":                
                    result = Instance.FindDevice(id);
                    break;

                case "Mode":                
                    result = Instance.FindMode(id);
                    break;

                case "Place":                
                    result = Instance.FindPlace(id);
                    break;

                case "Group":                
                    result = Instance.FindGroup(id);
                    break;
            }

            if (result == null || result.IsValidObject() == false)
            {
                throw new ClientException ("failed to find a proper object: " + type + " & " + id);
            }

            return result;
        }

        private void OnProfileUpdateEventHandler(JObject eventDetails)
        {
            try
            {
                // When several keys are present, property ends up naming the last one in the order
                // Name, Nickname, Icon, Color. For example, Name plus Icon gives one ProfileNotify
                // with "Icon". With none present, ProfileNotify still runs with an empty string.
                string property = string.Empty;
                Base baseObject = GetBaseObject(eventDetails["Type"].ToString(), eventDetails["Id"].ToString());

                JObject newProperties = JObject.Parse(eventDetails["Properties"].ToString());
                if (newProperties["Name"] != null)
                {
                    baseObject.Name = newProperties["Name"].ToString();
                    property = "Name";
                }
                if (newProperties["Nickname"] != null)
                {
                    baseObject.Nickname = newProperties["Nickname"].ToString();
                    property = "Nickname";
                }
                if (newProperties["Icon"] != null)
                {
                    baseObject.Icon = newProperties["Icon"].ToString();
                    property = "Icon";
                }
                if (newProperties["Color"] != null)
                {
                    string strColor = newProperties["Color"].ToString();
                    Device device = baseObject as Device;
                    if (device != null)
                    {
                        // Color applies only to devices; other object kinds just record "Color" as
                        // the property. An empty string maps to 0.
                        device.CardColor = (!string.IsNullOrEmpty(strColor)) ? int.Parse(strColor) : 0;
                    }
                    property = "Color";
                }

                baseObject.ProfileNotify(eventDetails["Type"].ToString(), property);
            }
            catch (ClientException e)
            {
                Log.Error("IOT_CLIENT", e.Message);
            }
            catch (JsonException je)
            {
                Log.Error("IOT_CLIENT", je.StackTrace);
            }
        }

        private void OnModeExecutionResultHandler(JObject eventDetails)
        {
            try
            {
                Mode mode = Instance.FindMode(eventDetails["ModeId"].ToString());

                string strResult = eventDetails["Result"].ToString();
                // bool.Parse accepts "true" or "false" in any letter case; an empty Result counts
                // as false.
                bool result = (!string.IsNullOrEmpty(strResult)) ? bool.Parse(strResult) : false;
                List<IDevice> failedDevices = new List<IDevice>();

                if (eventDetails["FailedDevices"] != null)
                {
                    JArray jsonObject = JArray.Parse(eventDetails["FailedDevices"].ToString());

                    foreach (JObject obj in jsonObject)
                    {
                        if (obj["Id"] != null)
                        {
                            // Failed-device ids are looked up within the mode, and only valid
                            // devices are reported, so ids unknown to the mode are dropped. Notify
                            // may receive an empty list.
                            Device device = mode.FindDevice(obj["Id"].ToString());
                            if (device.IsValidObject())
                            {
                                failedDevices.Add(device);
                            }
                        }
                    }
                }

                mode.Notify(result, failedDevices);
            }
            catch (ClientException e)
            {
                Log.Error("IOT_CLIENT", e.Message);
            }
            catch (JsonException je)
            {
                Log.Error("IOT_CLIENT", je.StackTrace);
            }
        }

        private void OnResourceUpdateHandler(JObject eventDetails)
        {
            try
            {
                Device device = Instance.FindDevice(eventDetails["Id"].ToString());

                if (!device.IsValidObject())
                {
                    // Private infromation (i.e. securedid) should be obfuscated for logging
                    string[] array = eventDetails["Id"].ToString().Split('-');
                    // The last hyphen-separated part of the id is replaced by stars of equal
                    // length. For example, "ab-cd-1234" logs as "ab-cd-****", and an id without
                    // hyphens becomes all stars.
                    string obfuscatedId = string.Empty;
                    for (int i=0; i<array.Length-1; i++)
                    {
                        obfuscatedId += array[i] + "-";
                    }
                    obfuscatedId += new string('*', array[array.Length-1].Length);
                    throw new ClientException("Unkonwn device : " + obfuscatedId);
                }

                // A temporary device is built from the payload and its "Resources" array, then
                // merged into the existing device through ApplyChanges. Callers keep the same
                // object and see the new data.
                Device newdevice = new Device();
                newdevice.BuildDetailInfo(eventDetails, false);

                JArray jsonResourceArray = JArray.Parse(eventDetails["Resources"].ToString());
                foreach (JObject resourceObject in jsonResourceArray)
                {
                    Resource resource = new Resource();
                    resource.BuildDetailInfo(resourceObject);
                    newdevice.AddResource(resource);
                }

                Log.Info("IOT_CLIENT", newdevice.SecuredId + " will be updated by ResourceUpdate Event");
                device.ApplyChanges(newdevice);

                // The device is notified with the payload's "State" string after the merge.
                device.Notify(eventDetails["State"].ToString());
            }
            catch (ClientException e)
            {
                Log.Error("IOT_CLIENT", e.Message);
            }
            catch (JsonException je)
            {
                Log.Error("IOT_CLIENT", je.StackTrace);
            }
        }

        #region Interface Client
        /// <summary>
        /// Subscribers reach this private event through the explicit IClient.OnClientUpdate
        /// accessors, which log each add and remove. Those accessors do not take Sync.
        /// </summary>
        private event global::System.EventHandler<ClientEventArgs> ClientEvent;
        event global::System.EventHandler<ClientEventArgs> IClient.OnClientUpdate
        {
            add
            {
                Log.Info("IOT_CLIENT", "+IClient.OnClientUpdate");
                this.ClientEvent += value;
            }
            remove
            {
                Log.Info("IOT_CLIENT", "-IClient.OnClientUpdate");
                this.ClientEvent -= value;
            }
        }

        public void RemoveAllClientEventHandler()
        {
            // just try/catch exception from event delegate is nullptr casting 
            try
            {
                lock(Sync)
                {
                    // Each handler is removed one by one from a snapshot of the invocation list,
                    // under Sync. With no handlers the event is null, and the resulting exception
                    // is logged at info level.
                    global::System.Delegate[] array = ClientEvent.GetInvocationList();
                    foreach( global::System.EventHandler<ClientEventArgs> element in array)
                    {
                        this.ClientEvent -= element;
                    }
                }
            }
            catch (global::System.NullReferenceException nre)
            {
                Log.Info("IOT_CLIENT", "No handler in ClientEvent " + nre.Message);
            }
        }

        #endregion
    }
}
