/*
 * Keeps the client's model: the list of places, flat lists of every device and mode drawn from
 * them, and the distinct device types seen. ApplyChanges merges places from a freshly built
 * manager, keeping existing Place objects for matching Ids. It then rebuilds the flat lists by
 * walking each place's groups and modes and setting their Place and Group back-references. Getters
 * hand out copies, sorted on request, and Find methods return empty placeholders rather than null.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.IoT.Client
{
    internal class InstanceManager
    {
        /// <summary>
        /// Only ever incremented; Error reports true once any error has been counted, and nothing
        /// here resets it.
        /// </summary>
        private int ErrorCount = 0;

        private ThreadSafeList<Place> Places;
        private ThreadSafeList<Device> Devices;
        private ThreadSafeList<Mode> Modes;
        private ThreadSafeList<string> ConnectedDeviceTypes;

        internal InstanceManager()
        {
            Log.Info("IOT_CLIENT", "create InstanceManager");

            Places = new ThreadSafeList<Place>();
            Devices = new ThreadSafeList<Device>();
            Modes = new ThreadSafeList<Mode>();
            ConnectedDeviceTypes = new ThreadSafeList<string>();
        }
        ~InstanceManager()
        {
            // Destroy all
            Log.Debug("IOT_CLIENT", "delete InstanceManager");

            RemoveAllPlaces();
            RemoveAllModes();
            RemoveAllDevices();
            ConnectedDeviceTypes.Clear();

            Places = null;
            Devices = null;
            Modes = null;
            ConnectedDeviceTypes = null;
        }

        public void IncreaseErrorCount()
        {
            ErrorCount++;
        }

        public bool Error()
        {
            return ErrorCount > 0;
        }

        private void RemoveAllPlaces()
        {
            Places.Clear();
        }
        private void RemoveAllModes()
        {
            Modes.Clear();
        }
        private void RemoveAllDevices()
        {
            Devices.Clear();
        }

        public void ApplyChanges(InstanceManager other)
        {
            // The flat lists are cleared because they are rebuilt below, and AddDevice and AddMode
            // skip entries already contained, so stale items would otherwise survive. Places is
            // merged instead, to keep its existing objects.
            Devices.Clear();
            Modes.Clear();
            ConnectedDeviceTypes.Clear();

            ApplyChanges(other.Places);

            foreach (Place x in Places)
            {
                // Cloud order is used so devices and modes are collected unsorted from each group
                // and place before AddDevice and AddMode position them.
                OrderingOption option = OrderingOption.AsCloudSent;
                foreach (Group y in x.Groups)
                {
                    foreach (Device z in y.Devices(option))
                    {
                        z.Place = x;
                        z.Group = y;
                        AddDevice(z);
                    }
                }

                foreach (Mode z in x.Modes(option))
                {
                    z.Place = x;
                    AddMode(z);
                }
            }
        }
        private void ApplyChanges(ThreadSafeList<Place> other)
        {
            if (other.Count == 0)
            {
                Places.Clear();
            }
            else
            {
                // Same merge as Group.ApplyChanges: the result follows the incoming order, keeps
                // and updates existing places whose Id matches, adopts new ones, and drops places
                // the incoming list lacks.
                Place[] places = new Place[other.Count];
                int count = 0;
                foreach (Place otherPlace in other)
                {
                    Place place = FindPlace(otherPlace.Id);

                    if (place.IsValidObject() == true)
                    {
                        place.ApplyChanges(otherPlace);
                        places[count++] = place;
                    }
                    else
                    {
                        places[count++] = otherPlace;
                    }
                }
                Places.Clear();
                Places.AddRange(places);
            }
        }

        public IEnumerable<string> GetConnectedDeviceTypes()
        {
            // Returns the live list, unlike the other getters, which return copies.
            return ConnectedDeviceTypes;
        }
        public IEnumerable<IPlace> GetPlaces(OrderingOption option = OrderingOption.AsCloudSent)
        {
            // The copy lets callers sort or enumerate without affecting the stored list;
            // AsFrequentlyUsed sorts it with Place's default comparison.
            List<Place> list = new List<Place>(Places);

            // Re-order
            if (list.Count != 0 && option == OrderingOption.AsFrequentlyUsed)
            {
                list.Sort();
            }

            return list;
        }
        public IEnumerable<IDevice> GetDevices(OrderingOption option = OrderingOption.AsCloudSent)
        {
            List<Device> list = new List<Device>(Devices);

            // Re-order
            if (list.Count != 0 && option == OrderingOption.AsFrequentlyUsed)
            {
                list.Sort();
            }

            return list;
        }
        public IEnumerable<IMode> GetModes(OrderingOption option = OrderingOption.AsCloudSent)
        {
            List<Mode> list = new List<Mode>(Modes);

            // Re-order
            if (list.Count != 0 && option == OrderingOption.AsFrequentlyUsed)
            {
                list.Sort();
            }

            return list;
        }

        public Place FindPlace(string placeId)
        {
            Place place = Places.Find(x => x.Id == placeId);
            return place == null ? new Place() : place;
        }
        public Group FindGroup(string groupId)
        {
            foreach (Place place in Places)
            {
                // Returns the first group with this Id found in place order, or a placeholder
                // Group when none matches.
                Group group = place?.FindGroup(groupId); 
                if (group.IsValidObject() == true) 
                    return group;
            }
            return new Group();
        }
        public Device FindDevice(string deviceId)
        {
            Device device = Devices?.Find(x => x.Id == deviceId);
            // A placeholder Device is returned on a miss, so callers check IsValidObject instead
            // of null.
            return device == null ? new Device() : device;
        }
        public Mode FindMode(string modeId)
        {
            Mode mode = Modes?.Find(x => x.Id == modeId);
            return mode == null ? new Mode() : mode;
        }
        public void AddPlace(Place place)
        {
            if (Places.Contains(place) == false)
            {
                BaseSearch placeSearch = new BaseSearch((int)place.Index);
                int index = Places.FindIndex(placeSearch.Find);
                Places.Insert(index, place);
            }
        }
        public void AddDevice(Device device)
        {
            if (Devices.Contains(device) == false)
            {
                BaseSearch deviceSearch = new BaseSearch((int)device.Index);
                int index = Devices.FindIndex(deviceSearch.Find);
                Devices.Insert(index, device);

                // Records each device type once: two devices of type "tv" add a single "tv" entry.
                // The type is checked only when the device itself was newly inserted.
                if (ConnectedDeviceTypes.Contains(device.DeviceType) == false)
                {
                    ConnectedDeviceTypes.Add(device.DeviceType);
                }
            }
        }
        public void AddMode(Mode mode)
        {
            if (Modes.Contains(mode) == false)
            {
                BaseSearch modeSearch = new BaseSearch((int)mode.Index);
                int index = Modes.FindIndex(modeSearch.Find);
                Modes.Insert(index, mode);
            }
        }
    }
}
