/*
 * Converts a places JSON string into an InstanceManager of places, groups, devices (with their
 * resources) and modes. For each place, Build creates the Place, then each group's devices, then
 * modes linked only to the devices kept in that place; the place is registered last. A place
 * without groups gets a synthesized default group holding the place's own device list. Devices
 * whose DeviceType is on a fixed list, or whose Id equals the TV's own id from the signup info,
 * are skipped. Each Build*Info helper creates an empty model and lets its BuildDetailInfo fill it.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.IoT.Client
{
    /// <summary>
    /// Turns the service's places JSON into an InstanceManager holding places, groups, devices and
    /// modes.
    /// </summary>
    internal class PlaceBuilder
    {
        /// <summary>
        /// The connected SSO uid is passed with the JSON so the place's detail parsing can use it;
        /// the new Place is not registered anywhere here.
        /// </summary>
        private Place BuildPlaceInfo(JObject placeObject, string uid)
        {
            Place place = new Place();

            place.BuildDetailInfo(placeObject, uid);

            return place;
        }

        private Group BuildGroupInfo(JObject placeObject)
        {
            Group group = new Group();

            group.BuildDetailInfo(placeObject);
            return group;
        }

        /// <summary>
        /// The document-level IsCachedData flag is handed to every device, so all devices of one
        /// build share the same value.
        /// </summary>
        private Device BuildDeviceInfo(JObject deviceObject, bool IsCachedData)
        {
            Device device = new Device();

            device.BuildDetailInfo(deviceObject, IsCachedData);

            return device;
        }

        /// <summary>
        /// The mode sees only the devices that passed filtering in its own place, so the list
        /// cannot link it to skipped devices or to other places' devices.
        /// </summary>
        private Mode BuildModeInfo(JObject modeObject, List<Device> devices)
        {
            Mode mode = new Mode();

            mode.BuildDetailInfo(modeObject, devices);

            return mode;
        }

        private Resource BuildResourceInfo(JObject resourceObject)
        {
            Resource resource = new Resource();

            resource.BuildDetailInfo(resourceObject);

            return resource;
        }

        private Property BuildPropertyInfo(JObject propertyObject)
        {
            Property property = new Property();

            property.BuildDetailInfo(propertyObject);

            return property;
        }

        /// <summary>
        /// A missing key or bad array gives an empty JArray instead of an exception.
        /// </summary>
        private JArray ParseObject(string key, JObject jsonObject)
        {
            try
            {
            if (jsonObject[key] == null)
            {
                throw new JsonException("There is no key: ");
            }

                // The token is serialized and reparsed, so the caller gets a new array; a value
                // that is not an array makes JArray.Parse throw a JsonReaderException, which the
                // handler below catches as a JsonException.
                return JArray.Parse(jsonObject[key].ToString());
            }
            catch (JsonException ex)
            {
                // The key is appended to the message, so a missing "Groups" key logs "There is no
                // key: Groups".
                Log.Info("IOT_CLIENT", ex.Message + key);
                return new JArray();
            }
        }

        // Filter out hubs, bridges, routers, presence sensors and the TV itself
        private bool NeedFilterOut(JObject jsonObject, string selfDI)
        {
            // DeviceType is compared by its string form against four exact values; a missing or
            // unlisted type goes on to the id check.
            if (jsonObject["DeviceType"] != null)
            {
                string devTypeStr = jsonObject["DeviceType"].ToString();

                if (devTypeStr == "x.com.st.d.hub" ||
                    devTypeStr == "x.com.st.d.bridge" ||
                    devTypeStr == "oic.d.wirelessrouter" ||
                    devTypeStr == "x.com.st.d.mobile.presence")
                {
                    // Assumes a filtered device has a Name; without one this throws
                    // NullReferenceException.
                    Log.Info("IOT_CLIENT", jsonObject["Name"].ToString() + "is filtered out");
                    return true;
                }
            }

            // With no TV id known, only the type filter applies.
            if (selfDI == string.Empty)
            {
                Log.Info("IOT_CLIENT", "There is no registered TV Thing");
                return false;
            }

            if (jsonObject["Id"] != null)
            {
                string deviceId = jsonObject["Id"].ToString();

                // Example: if the signup info's "di" is "abc" and a device's Id is "abc", that
                // device is skipped in every group that lists it.
                if (deviceId == selfDI)
                {
                    Log.Info("IOT_CLIENT", jsonObject["Name"].ToString() + "is filtered out [TV itself]");
                    return true;
                }
            }

            return false;
        }

        private string GetThisTVThingDI()
        {
            // The TV's own device id comes from the "di" field of the signup info; any parse
            // failure yields an empty string.
            string signup_info = Tizen.TV.System.Vconf.GetString("db/iot/thing/signup_info");
            JObject jsonObject = null;

            try
            {
                using (JsonTextReader reader = new JsonTextReader(new global::System.IO.StringReader(signup_info)))
                {
                    // A signup value whose top level is valid JSON but not an object fails this
                    // cast and ends in the InvalidCastException handler.
                    jsonObject = (JObject)JToken.ReadFrom(reader);

                    if (jsonObject["di"] != null)
                    {
                        return jsonObject["di"].ToString();
                    }
                }
            }
            catch (JsonException e)
            {
                Log.Info("IOT_CLIENT", e.Message);
            }
            catch (InvalidCastException e)
            {
                Log.Info("IOT_CLIENT", "Invalid Cast Exception : " + e.Message);
            }

            return string.Empty;
        }

        public InstanceManager Build(string placesJson)
        {
            InstanceManager iManager = new InstanceManager();

            try
            {
                // The TV id is read once per build and reused for every device filter check.
                string selfDI = GetThisTVThingDI();
                JObject jsonObject = JObject.Parse(placesJson);
                // IsCachedData must be present and boolean, or the cast throws and the build
                // stops.
                bool IsCachedData = (bool)jsonObject["IsCachedData"];
                JArray locationsJson;
                // Places, Groups, Devices, Resources and Modes must exist; a null key throws
                // NullReferenceException, caught by the general handler, ending the build with
                // what was added so far.
                if (jsonObject["Places"].Type == JTokenType.Array)
                {
                    locationsJson = (JArray)jsonObject["Places"];
                }
                else
                {
                    locationsJson = new JArray();
                }
                string ssoUid;
                // The uid is read once and shared by every Place built in this call.
                ClientService.GetConnectedSsoUid(out ssoUid);
                foreach (JObject locationObject in locationsJson)
                {
                    Place place = BuildPlaceInfo(locationObject, ssoUid);

                    // Collects the kept devices of all groups of this place and starts empty for
                    // each place.
                    List<Device> filteredDeviceList = new List<Device>();

                    // Groups that is not an array is treated as an empty list.
                    JArray groupsJson;
                    if (locationObject["Groups"].Type == JTokenType.Array)
                    {
                        groupsJson = (JArray)locationObject["Groups"];
                    }
                    else
                    {
                        groupsJson = new JArray();
                    }



                    // Make a default group holding the place's devices when the place has no group
                    if (groupsJson.Count == 0)
                    {
                        // Example: a place with Id "p1" gets a group named "DefaultGroup" with Id
                        // "p1_0" and Index 1, whose Devices is the place's own Devices token; a
                        // non-array Devices value makes that cast throw InvalidCastException.
                        JObject jsonGroupObject = new JObject();
                        jsonGroupObject.Add("Name", "DefaultGroup");
                        jsonGroupObject.Add("Id", place.Id + "_0");
                        jsonGroupObject.Add("Icon", "url");
                        jsonGroupObject.Add("Devices", (JArray)locationObject["Devices"]);
                        jsonGroupObject.Add("Index", 1);
                        groupsJson.Add(jsonGroupObject);
                    }

                    foreach (JObject groupObject in groupsJson)
                    {
                        Group group = BuildGroupInfo(groupObject);

                        JArray devicesJson;
                        // A group whose Devices is not an array adds no devices but is still added
                        // to the place.
                        if (groupObject["Devices"].Type == JTokenType.Array)
                        {
                            devicesJson = (JArray)groupObject["Devices"];
                        }
                        else
                        {
                            devicesJson = new JArray();
                        }

                        // Each element is cast to JObject, so a non-object entry in a Devices
                        // array throws InvalidCastException and ends the build.
                        foreach (JObject deviceObject in devicesJson)
                        {
                            if (NeedFilterOut(deviceObject, selfDI) == true)
                            {
                                continue;
                            }

                            Device device = BuildDeviceInfo(deviceObject, IsCachedData);
                            // The back-references point to the Place and Group objects of this
                            // iteration, which are the same instances later added to the place and
                            // the manager.
                            device.Place = place;
                            device.Group = group;

                            JArray resourcesJson;
                            if (deviceObject["Resources"].Type == JTokenType.Array)
                            {
                                resourcesJson = (JArray)deviceObject["Resources"];
                            }
                            else
                            {
                                resourcesJson = new JArray();
                            }

                            foreach (JObject resourceObject in resourcesJson)
                            {
                                Resource resource = BuildResourceInfo(resourceObject);
                                device.AddResource(resource);
                            }

                            // The device is registered both in its group and in the manager; a
                            // device listed in two groups is built twice, as two separate objects.
                            group.AddDevice(device);
                            iManager.AddDevice(device);
                            // Modes can only link devices kept here, so they are built after all
                            // groups of the place.
                            filteredDeviceList.Add(device);
                        }

                        // The group is added even when every one of its devices was filtered out.
                        place.AddGroup(group);
                    }

                    JArray modesJson;
                    if (locationObject["Modes"].Type == JTokenType.Array)
                    {
                        modesJson = (JArray)locationObject["Modes"];
                    }
                    else
                    {
                        modesJson = new JArray();
                    }
                    // Modes come after all groups so that filteredDeviceList holds every kept
                    // device of the place.
                    foreach (JObject modeObject in modesJson)
                    {
                        Mode mode = BuildModeInfo(modeObject, filteredDeviceList);
                        mode.Place = place;

                        place.AddMode(mode);
                        iManager.AddMode(mode);
                    }

                    // The place is registered last, after its groups and modes are complete.
                    iManager.AddPlace(place);
                }
            }
            catch (ClientException e)
            {
                // The ClientException and JsonException handlers only log, so the caller gets
                // whatever places and devices were added before the failure.
                Log.Info("IOT_CLIENT", "Failed to Buiild Place Map" + e.Message);
            }
            catch (JsonException e)
            {
                Log.Info("IOT_CLIENT", "Failed to Buiild Place Map" + e.Message);
            }
            catch (InvalidCastException e)
            {
                // This is the only handler that raises the manager's error count, so casting
                // failures such as a non-object entry in a Places, Groups, Devices, Resources or
                // Modes array are counted while other failures are only logged.
                Log.Info("IOT_CLIENT", "Invalid Cast Exception : " + e.Message);
                iManager.IncreaseErrorCount();
            }
            catch (Exception e)
            {
                // Catches everything else, including the NullReferenceException from a missing
                // required key, and logs it without counting it.
                Log.Info("IOT_CLIENT", "Failed to Buiild Place Map" + e.Message);
            }

            // A manager is always returned, even when parsing failed on the first place.
            return iManager;
        }

        /// <summary>
        /// Reads a JSON file from the given path; I/O and parse errors other than those caught
        /// propagate.
        /// </summary>
        private JObject OpenBuildScript(string placeJson)
        {
            // The argument is a file path; a missing file or malformed JSON is rethrown as
            // ClientException with the path in the message.
            JObject jsonObject = null;

            try
            {
                using (global::System.IO.StreamReader file = global::System.IO.File.OpenText(placeJson))
                {
                    using (JsonTextReader reader = new JsonTextReader(file))
                    {
                        // A file whose top level is not an object throws InvalidCastException
                        // here, which is not wrapped.
                        jsonObject = (JObject)JToken.ReadFrom(reader);
                    }
                }
            }
            catch (JsonException e)
            {
                throw new ClientException("open error: " + placeJson, e);
            }
            catch (global::System.IO.FileNotFoundException e)
            {
                throw new ClientException("open error: " + placeJson, e);
            }

            return jsonObject;
        }

        /// <summary>
        /// Parses JSON text rather than a file; only JsonException is wrapped in ClientException,
        /// and that message includes the whole input text.
        /// </summary>
        private JObject OpenBuildString(string placeJson)
        {
            JObject jsonObject = null;

            try
            {
                using (JsonTextReader reader = new JsonTextReader(new global::System.IO.StringReader(placeJson)))
                {
                    // As with the file variant, a non-object top level throws InvalidCastException
                    // unwrapped.
                    jsonObject = (JObject)JToken.ReadFrom(reader);
                }
            }
            catch (JsonException e)
            {
                throw new ClientException("open error: " + placeJson, e);
            }

            return jsonObject;
        }
    }
}
