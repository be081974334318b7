/*
 * Holds a group of devices in a thread-safe list and refreshes it from a newly built copy. Group
 * details come either from a JSON object or from a default-group template derived from a place Id.
 * ApplyChanges then merges a fresh Group with the same Id into this one, keeping existing Device
 * objects whose Ids survive and adopting new ones. Lookups return an empty placeholder Device
 * instead of null, so callers test IsValidObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.IoT.Client
{
    internal class Group : Base, IGroup
    {
        private ThreadSafeList<Device> _Devices;
        /// <summary>
        /// Starts true in the constructor; BuildDetailInfo recomputes it from Id and Name, and the
        /// property guards it with the base Sync lock.
        /// </summary>
        private bool _IsDefaultGroup;

        // Constructor
        internal Group()
        {
            _Devices = new ThreadSafeList<Device>();
            _IsDefaultGroup = true;
        }
        ~Group()
        {
            Log.Debug("IOT_CLIENT", "delete Group");

            RemoveAllDevices();
            _Devices = null;
        }

        /// <summary>
        /// Returns the live internal list when it is empty, and otherwise a copy, so filtering and
        /// sorting never touch the stored order. The filter keeps devices whose DeviceType contains
        /// filterType as a substring, so "light" would also keep "smartlight"; the sentinel default
        /// skips filtering.
        /// </summary>
        public IEnumerable<IDevice> Devices(OrderingOption option, string filterType = "no filtering")
        {
            // If there is no information about devices, returns empty list.
            if (_Devices.Count == 0)
            {
                return _Devices;
            }

            List<Device> list = new List<Device>(_Devices);

            // Find index [filterType]
            if (filterType != "no filtering")
            {
                list.RemoveAll(x => x.DeviceType.Contains(filterType) == false);
            }

            // Re-order
            if (option == OrderingOption.AsFrequentlyUsed)
            {
                list.Sort();
            }

            return list;
        }

        public bool IsDefaultGroup
        {
            get
            {
                lock (Sync)
                {
                    return _IsDefaultGroup;
                }
            }
            set
            {
                lock (Sync)
                {
                    _IsDefaultGroup = value;
                }
            }
        }

        public void ApplyChanges(Group other)
        {
            if (Id != other.Id)
            {
                Log.Error("IOT_CLIENT", "different group:" + SecuredId + ", " + other.SecuredId);
                return;
            }

            // Apply changes to Group
            base.ApplyChanges(other);

            // Apply changes to Devices
            if (other._Devices.Count == 0)
            {
                RemoveAllDevices();
            }
            else
            {
                // The result follows the incoming group's order. With current [A, B] and incoming
                // [B', C], B is updated in place from B' and kept, C is adopted as is, and A is
                // dropped.
                Device[] devices = new Device[other._Devices.Count];
                int count = 0;
                foreach (Device otherDevice in other._Devices)
                {
                    Device device = FindDevice(otherDevice.Id);

                    // FindDevice returns a fresh placeholder when the Id is absent, so validity,
                    // not null, decides between updating and adopting.
                    if (device.IsValidObject() == true)
                    {
                        device.ApplyChanges(otherDevice);
                        devices[count++] = device;
                        _Devices.Remove(device);
                    }
                    else
                    {
                        Log.Info("IOT_CLIENT", "add new device:" + otherDevice.SecuredId + ", " + otherDevice.Name);
                        devices[count++] = otherDevice;
                    }
                }
                RemoveAllDevices();
                _Devices.AddRange(devices);
            }
        }

        private void RemoveAllDevices()
        {
            _Devices.Clear();
        }

        public void AddDevice(Device device)
        {
            if (_Devices.Contains(device) == false)
            {
                // Inserts at the first position where the BaseSearch predicate built from the
                // device's Index matches; a device already contained is skipped.
                BaseSearch deviceSearch = new BaseSearch((int)device.Index);
                int deviceIndex = _Devices.FindIndex(deviceSearch.Find);
                _Devices.Insert(deviceIndex, device);
            }
        }

        public Device FindDevice(string deviceId)
        {
            Device device = null;
            device = _Devices.Find(x => x.Id == deviceId);
            return device == null ? new Device() : device;
        }

        public void BuildDefaultGroup(string placeId)
        {
            Name = "DefaultGroup";
            // With placeId "p1" the Id becomes "p1_0"; together with the "DefaultGroup" name, this
            // is the pattern BuildDetailInfo checks.
            Id = placeId + "_0";

            IsDefaultGroup = true;
        }
        /// <summary>
        /// Build Group information from JSON [read Group information from Cloud] 
        /// </summary>
        /// <param name="jsonObject"></param>
        public void BuildDetailInfo(JObject jsonObject)
        {
            // Keys missing from the JSON leave the current values unchanged; only JsonException is
            // caught and logged.
            try
            {
                // Group Name
                if (jsonObject["Name"] != null)
                {
                    Name = jsonObject["Name"].ToString();
                }

                // Group Nickname
                if (jsonObject["Nickname"] != null)
                {
                    Nickname = jsonObject["Nickname"].ToString();
                }

                // Group Id
                if (jsonObject["Id"] != null)
                {
                    Id = jsonObject["Id"].ToString();
                }

                // Group Icon
                if (jsonObject["Icon"] != null)
                {
                    Icon = jsonObject["Icon"].ToString();
                }

                // Group Index
                if (jsonObject["Index"] != null)
                {
                    Index = uint.Parse(jsonObject["Index"].ToString());
                    Log.Debug("IOT_CLIENT", " - Group [" + Name + "/" + Index +"]");
                }

            }
            catch(Newtonsoft.Json.JsonException e)
            {
                Log.Info("IOT_CLIENT", e.Message);
            }
            finally
            {
                // Runs even after a caught parse error, deriving the flag from whatever Id and
                // Name hold at that point.
                IsDefaultGroup = ( Id.Contains("_0") && Name == "DefaultGroup" ) ?true:false;
            }
        }
    }
}
