/*
 * Models a mode of a place. It holds the devices the mode relates to, a reference to its
 * containing place, and an execution-result event. BuildDetailInfo fills the mode from JSON and
 * resolves related device ids against an existing device list. ApplyChanges then copies a newer
 * instance with the same Id into this one. Execute sends a request through ClientService, and
 * Notify raises the result to handlers added through IMode.OnExecutionUpdate.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.IoT.Client
{
    internal class Mode : Base, IMode
    {

        private ThreadSafeList<Device> RelatedDevices;
        private IPlace _Place = null;

        internal Mode()
        {
            RelatedDevices = new ThreadSafeList<Device>();
        }

        /// <summary>
        /// The finalizer takes the inherited Sync lock before emptying the device list and dropping
        /// the place reference, the same lock the Place property uses.
        /// </summary>
        ~Mode()
        {
            lock (Sync)
            {
                Log.Debug("IOT_CLIENT", "delete Mode");
                RelatedDevices.Clear();
                RelatedDevices = null;
                _Place = null;
            }
        }

        /// <summary>
        /// Property for containing place
        /// </summary>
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

        /// <summary>
        /// Merges a newer instance of the same mode into this one. When the Ids differ it only logs
        /// and leaves this mode unchanged. After the base merge, the device list is emptied and
        /// refilled with the other mode's entries, so the result matches the other mode rather than
        /// a union of both.
        /// </summary>
        public void ApplyChanges(Mode other)
        {
            if (Id != other.Id)
            {
                Log.Error("IOT_CLIENT", "different mode:" + SecuredId + ", " + other.SecuredId);
                return;
            }

            base.ApplyChanges(other);

            RelatedDevices.Clear();
            RelatedDevices.AddRange(other.RelatedDevices);
        }

        /// <summary>
        /// Find Device By Id
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns> return Device or Default Object</returns>
        public Device FindDevice(string deviceId)
        {
            Device device = null;

            device = RelatedDevices.Find(x => x.Id == deviceId);

            // Never returns null: an id that matches no related device yields a newly constructed
            // Device.
            return (device == null) ? new Device() : device;
        }

        /// <summary>
        /// Returns a list of devices related to a specific device
        /// </summary>
        /// <param name="option">Sorting Option</param>
        /// <param name="filterType">Filter Option</param>
        /// <returns>List of Device objects</returns>
        public IEnumerable<IDevice> Devices(OrderingOption option, string filterType = "no filtering")
        {
            // Returns the mode's own list, not a copy, so callers see it emptied and refilled
            // whenever BuildDetailInfo or ApplyChanges runs.
            return RelatedDevices;
        }

        /// <summary>
        /// Execute the mode
        /// </summary>
        public void Execute()
        {
            // For a mode with Id "m1", the request text is the JSON of
            // {"ExecuteMode":{"ModeId":"m1"}}.
            ClientService.SetValue(CreateModeExecutionRequestForm(Id).ToString());
        }

        private JObject CreateModeExecutionRequestForm(string id)
        {
            JObject jsonObject = null;

            try
            {
                JObject jsonTempObject = new JObject();

                jsonTempObject.Add("ModeId", id);

                jsonObject = new JObject();
                jsonObject.Add("ExecuteMode", jsonTempObject);
            }
            catch (JsonException ex)
            {
                throw new ClientException("Fail to make mode execution request form", ex);
            }

            return jsonObject;
        }

        /// <summary>
        /// Build the Detail Infomation
        /// When user makes a place info request, it conveys some additional information
        /// </summary>
        /// <param name="jsonObject">object including information</param>
        /// <param name="devices">List of devices ever had been created when Place instance created</param>
        public void BuildDetailInfo(JObject jsonObject, List<Device> devices)
        {
            try
            {
                // Each field is overwritten only when its key is present, so keys missing from the
                // JSON keep their earlier values.
                if (jsonObject["Name"] != null)
                {
                    Name = jsonObject["Name"].ToString();
                }

                if (jsonObject["Nickname"] != null)
                {
                    Nickname = jsonObject["Nickname"].ToString();
                }

                if (jsonObject["Id"] != null)
                {
                    Id = jsonObject["Id"].ToString();
                }

                if (jsonObject["Icon"] != null)
                {
                    Icon = jsonObject["Icon"].ToString();
                }

                if (jsonObject["Score"] != null)
                {
                    // UInt32.Parse throws FormatException or OverflowException for text that is
                    // not an unsigned 32-bit number. The JsonException handler below does not
                    // catch those, so they reach the caller.
                    Score = UInt32.Parse(jsonObject["Score"].ToString());
                }

                if (jsonObject["Index"] != null)
                {
                    Index = UInt32.Parse(jsonObject["Index"].ToString());
                    Log.Debug("IOT_CLIENT", " - Mode [" + Name + "/" + Index + "]");
                }

                // The list is cleared before the key check, so JSON without "Relate Devices"
                // leaves the mode with no related devices.
                RelatedDevices.Clear();
                if (jsonObject["Relate Devices"] != null)
                {
                    JArray devicesJson = JArray.Parse(jsonObject["Relate Devices"].ToString());

                    foreach (JObject deviceObject in devicesJson)
                    {
                        if (deviceObject["Id"] != null)
                        {
                            Device device;
                            // Ids are resolved against the supplied devices. Entries without an
                            // Id, or with an Id not in that list, are skipped, so only devices
                            // from that list are added here.
                            if ((device = devices.Find(x => x.Id == deviceObject["Id"].ToString())) != null)
                            {
                                RelatedDevices.Add(device);
                            }
                        }
                    }
                }
            }
            catch (JsonException ex)
            {
                Log.Info("IOT_CLIENT", ex.Message);
            }
        }

        /// <summary>
        /// Notify mode execution result to user
        /// </summary>
        /// <param name="isSuccess">True if mode is executed</param>
        /// <param name="failedDevices">failed device list</param>
        public void Notify(bool isSuccess, IEnumerable<IDevice> failedDevices)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler set even if a subscriber is removed in between.
            EventHandler<ModeExecutionEventArgs> handler = ExecutionUpdateEvent;

            if (handler == null)
            {
                // With no subscriber the result cannot be delivered, so this throws instead of
                // dropping it.
                throw new ClientException("No handler to notify for mode");
            }

            handler(this, new ModeExecutionEventArgs(isSuccess, failedDevices));
        }

        /// <summary>
        /// This is the private backing event. Outside code subscribes through the explicit
        /// IMode.OnExecutionUpdate accessors below, which log each add and remove with SecuredId.
        /// </summary>
        private event EventHandler<ModeExecutionEventArgs> ExecutionUpdateEvent;
        event EventHandler<ModeExecutionEventArgs> IMode.OnExecutionUpdate
        {
            add
            {
                Log.Info("IOT_CLIENT", "+IMode.OnExecutionUpdate: " + SecuredId);
                ExecutionUpdateEvent += value;
            }

            remove
            {
                Log.Info("IOT_CLIENT", "-IMode.OnExecutionUpdate: " + SecuredId);
                ExecutionUpdateEvent -= value;
            }
        }

        public void RemoveAllExecutionUpdateEventHandler()
        {
            try
            {
                lock (Sync)
                {
                    // GetInvocationList returns a separate array, so removing handlers while
                    // looping over it is allowed. With no subscriber the event field is null and
                    // the call throws the NullReferenceException handled below.
                    foreach (EventHandler<ModeExecutionEventArgs> invoker in ExecutionUpdateEvent.GetInvocationList())
                    {
                        ExecutionUpdateEvent -= invoker;
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                Log.Info("IOT_CLIENT", "No handler in ExecutionUpdateEvent " + ex.Message);
            }
        }
    }
}
