/*
 * Supplies what the notification service needs for one IoT notification source: its id, a
 * localized display name and icon, a registration record, and filters deciding which message codes
 * and devices may raise notifications. The name and icon switch to alternate variants only when
 * the system language list value is exactly CHI_DTV. Message codes are checked against a whitelist
 * read from a JSON file, with a fallback to a default file, and cached once parsing succeeds.
 * Device type strings from SmartThingsDeviceType map to icon paths through DeviceIconList, which
 * is also filled on first use.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Tizen.TV.System;
using LitJson;

using Tizen.Applications;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// All members are static; the two public collections act as lazily filled caches shared by
    /// every caller.
    /// </summary>
    internal class SmartThingsNotification
    {
        /// <summary>
        /// The same id is used as the registered service id and returned by GetServiceId.
        /// </summary>
        private const string IotServiceId = "com.quavilor.notification.iot";
        private const string IotServiceName = "SmartThings";
        private const string IotServiceNameCN = "Quavilor Connect";
        private const string IotServiceIcon = "service/icon_smartthings_acc.png";
        private const string IotServiceIconCN = "service/icon_smartthings_acc_china.png";
        /// <summary>
        /// Passed as the popup name when the service is registered.
        /// </summary>
        private const string IotServiceManagedApp = "Quavilor Connect";
        /// <summary>
        /// Returned by GetButtonName; it is a resource key rather than display text.
        /// </summary>
        private const string IotServiceButtonName = "COM_SID_CLOSE";
        private const string IotDeviceFilter = "tv"; //matching whole string
        /// <summary>
        /// Stays null until LoadIoTWhiteList succeeds, and IsAllowedCode uses null to mean "load
        /// again".
        /// </summary>
        public static HashSet<string> IoTWhiteList { get; internal set; } = null;
        /// <summary>
        /// Null until LoadDeviceIconList runs; GetDeviceIconPath fills it on first call.
        /// </summary>
        public static Dictionary<string, string> DeviceIconList { get; internal set; } = null;

        public static string GetServiceId()
        {
            return IotServiceId;
        }

        public static string GetButtonName()
        {
            return IotServiceButtonName;
        }

        /// <summary>
        /// Falls back to IotServiceName when the lookup throws ArgumentException or returns
        /// anything other than exactly CHI_DTV; a list value holding several languages therefore
        /// keeps the default name.
        /// </summary>
        public static string GetServiceName()
        {
            string serviceName = IotServiceName;
            try
            {
                string systemLanguageData = Tizen.TV.System.Config.system_info.GetString(Tizen.TV.System.Config.SystemInfoKeye.SystemInfoKeyLanguageList);
                if (!string.IsNullOrEmpty(systemLanguageData) && systemLanguageData.Equals("CHI_DTV"))
                    serviceName = IotServiceNameCN;
            }
            catch (ArgumentException ae)
            {
                ComUtil.LOGE(ae.Message);
            }
            return serviceName;
        }

        /// <summary>
        /// Uses the same language test as GetServiceName. The constant is a relative path, so
        /// AppRes is expected to end with a separator, giving AppRes +
        /// "service/icon_smartthings_acc.png" by default.
        /// </summary>
        public static string GetIconPath()
        {
            string iconPath = Resource.Path.AppRes + IotServiceIcon;
            try
            {
                string systemLanguageData = Tizen.TV.System.Config.system_info.GetString(Tizen.TV.System.Config.SystemInfoKeye.SystemInfoKeyLanguageList);
                if (!string.IsNullOrEmpty(systemLanguageData) && systemLanguageData.Equals("CHI_DTV"))
                    iconPath = Resource.Path.AppRes + IotServiceIconCN;
            }
            catch (ArgumentException ae)
            {
                ComUtil.LOGE(ae.Message);
            }
            return iconPath;
        }

        /// <summary>
        /// Builds the registration record from the localized name and icon, enables it by default
        /// with a popup, and hands it to ServiceController.AddServiceToDB before returning the same
        /// object.
        /// </summary>
        public static ServiceInfo RegisterIotService(string msgCode)
        {
            string serviceName = GetServiceName();
            string iconPath = GetIconPath();

            ComUtil.LOGI("service name:" + serviceName);
            ComUtil.LOGI("iot icon:" + iconPath);

            ServiceInfo iotService = new ServiceInfo()
            {
                service_id = IotServiceId,
                service_icon = iconPath, // Using serviceIcon path.
                service_name = serviceName,
                service_default_option = true,
                service_show_popup = true,
                service_popup_name = IotServiceManagedApp,
            };
            ServiceController.AddServiceToDB(iotService);
            return iotService;
        }

        /// <summary>
        /// Loads the whitelist on first use. When loading fails the cache stays null, so this call
        /// returns false and the next call tries the file again instead of caching the failure.
        /// </summary>
        public static bool IsAllowedCode(string code)
        {
            if (IoTWhiteList == null)
            {
                if (!LoadIoTWhiteList())
                {
                    ComUtil.LOGE("failed to get whitelist");
                    return false;
                }
            }
            // An exact, case-sensitive match; a null code is not contained and gives false.
            return IoTWhiteList.Contains(code);
        }

        /// <summary>
        /// Reads and parses the whitelist in three stages, each returning false on its own
        /// failures: file access, JSON parsing, then extraction of the code list. The cache is
        /// replaced only when all three succeed.
        /// </summary>
        private static bool LoadIoTWhiteList()
        {
            string jsonData;
            JsonData jsonRoot;
            string path = Resource.Path.IoTWhiteList;

            try
            {
                // Only absence of the primary file triggers the fallback. If the default file is
                // also missing, ReadAllText throws FileNotFoundException, an IOException, and the
                // method returns false.
                if (!File.Exists(path))
                {
                    ComUtil.LOGI("Whitelist file does not exist: " + path);
                    path = Resource.Path.DefaultWhiteList;
                }

                ComUtil.LOGI("Load whitelist: " + path);
                jsonData = File.ReadAllText(path);
            }
            catch (ArgumentException ae)
            {
                ComUtil.LOGE(ae.Message);
                return false;
            }
            catch (IOException ie)
            {
                ComUtil.LOGE(ie.Message);
                return false;
            }
            catch (System.UnauthorizedAccessException uae)
            {
                ComUtil.LOGE(uae.Message);
                return false;
            }
            catch (NotSupportedException nse)
            {
                ComUtil.LOGE(nse.Message);
                return false;
            }
            catch (System.Security.SecurityException se)
            {
                ComUtil.LOGE(se.Message);
                return false;
            }

            try
            {
                // Malformed text raises JsonException here; valid JSON of any shape passes on to
                // the extraction step below.
                jsonRoot = JsonMapper.ToObject(jsonData);
            }
            catch (JsonException je)
            {
                ComUtil.LOGE(je.Message);
                return false;
            }

            // Only assigned after parsing succeeds. A missing key or an unexpected JSON shape is
            // logged and yields false, and the whitelist is left null.
            HashSet<string> whiteList = new HashSet<string>();
            try
            {
                ComUtil.LOGI($"version:{jsonRoot["version"]}");
                // Expects an object such as {"version": 3, "allowed_code_list": ["A1", "B2"]},
                // which gives a set of two codes. A repeated code collapses to one entry in the
                // set.
                foreach (var code in jsonRoot["allowed_code_list"])
                {
                    ComUtil.LOGI($"allowed code:{code}");
                    // For a JSON string element, ToString returns the bare text, so the entry for
                    // "A1" is A1 without quotes.
                    whiteList.Add(code.ToString());
                }
            }
            catch (KeyNotFoundException ke)
            {
                ComUtil.LOGE(ke.Message);
                return false;
            }
            catch (InvalidOperationException ioe)
            {
                ComUtil.LOGE(ioe.Message);
                return false;
            }
            IoTWhiteList = whiteList;
            return true;
        }

        /// <summary>
        /// Takes a comma-separated list of device types and rejects the whole list when any item,
        /// lowercased, equals the filter exactly. For "Light,TV" the second item becomes "tv" and
        /// the result is false. Items are not trimmed, so "Light, TV" yields " tv", which does not
        /// match and allows the list. A null or empty input is allowed.
        /// </summary>
        public static bool IsAllowedDevice(string code)
        {
            if (!string.IsNullOrEmpty(code))
            {
                string[] splitted = code.Split(",");
                foreach (string item in splitted)
                {
                    ComUtil.LOGI("skip device: " + item);
                    if (item.ToLower() == IotDeviceFilter)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Starts from the generic service icon, not the language-specific one, and replaces it
        /// only when the type is in the map. For "oic.d.washer" the result is AppRes +
        /// "smartthings/devices/sc_list_ic_washer.png"; an unknown type gets AppRes +
        /// "service/icon_smartthings_acc.png".
        /// </summary>
        public static string GetDeviceIconPath(string deviceType)
        {
            string deviceIconPath = IotServiceIcon;

            if (DeviceIconList == null)
                LoadDeviceIconList();

            try
            {
                // A null deviceType makes ContainsKey throw ArgumentNullException, which derives
                // from ArgumentException, so it is logged and the default icon is kept.
                if (DeviceIconList.ContainsKey(deviceType))
                    deviceIconPath = DeviceIconList[deviceType];
            }
            catch (ArgumentException ae)
            {
                ComUtil.LOGE(ae.Message);
            }

            return Resource.Path.AppRes + deviceIconPath;
        }

        /// <summary>
        /// Rebuilds the whole map on every call, replacing any earlier one. Paths are relative to
        /// AppRes. Both contact-sensor types share one image, and a repeated key in this
        /// initializer would throw ArgumentException.
        /// </summary>
        internal static void LoadDeviceIconList()
        {
            DeviceIconList = new Dictionary<string, string>()
            {
                { SmartThingsDeviceType.DEVICE_TYPE_DRYER, "smartthings/devices/sc_list_ic_dryer.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_AIRCONDITIONER, "smartthings/devices/sc_list_ic_floor_ac.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_AIRPURIFIER, "smartthings/devices/sc_list_ic_air_purifier.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ROBOTCLEANER, "smartthings/devices/sc_list_ic_robot_vaccum.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_REFRIGERATOR, "smartthings/devices/sc_list_ic_refrigerator.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_DISHWASHER, "smartthings/devices/sc_list_ic_dishwasher.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_WASHER, "smartthings/devices/sc_list_ic_washer.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_OVEN, "smartthings/devices/sc_list_ic_oven.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_MICRO_OVEN, "smartthings/devices/sc_list_ic_microwave_oven.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_NETWORK_SPEAKER, "smartthings/devices/sc_list_ic_soundbar.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_TV, "smartthings/devices/sc_list_ic_tv.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_BD_PLAYER, "smartthings/devices/sc_list_ic_bd.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_WIRELESS_ROUTER, "smartthings/devices/sc_list_ic_wifi_hub.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_MOISTURE_SENSOR, "smartthings/things/sc_list_ic_moisture_sensors.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_MOTION_SENSOR, "smartthings/things/sc_list_ic_motion_sensors.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_MULTIFUNCTION_SENSOR, "smartthings/things/sc_list_ic_multipurpose_sensor.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_CONTACT_SENSOR, "smartthings/things/sc_list_ic_open_close_sensors.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_CONTACT_SENSOR, "smartthings/things/sc_list_ic_open_close_sensors.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_MOBILE_PRESENCE, "smartthings/devices/sc_list_ic_phone.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_CAMERA, "smartthings/devices/sc_list_ic_camera.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_DOORBELL, "smartthings/things/sc_list_ic_doorbells.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_GARAGEDOOR, "smartthings/things/sc_list_ic_garage_doors.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_HEALTHTRACKER, "smartthings/things/sc_list_ic_health_tracker.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_IRRIGATION, "smartthings/things/sc_list_ic_irrigation.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_LIGHT, "smartthings/things/sc_list_ic_light_bulbs.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_SMARTLOCK, "smartthings/things/sc_list_ic_lock.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_SMARTPLUG, "smartthings/things/sc_list_ic_outlets.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_REMOTECONTROLLER, "smartthings/things/sc_list_ic_remotes_and_buttons.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_SENSOR_SMOKE, "smartthings/things/sc_list_ic_smoke_detectors_and_alarms.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_NETWORKAUDIO, "smartthings/devices/sc_list_ic_speaker.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_SWITCH, "smartthings/things/sc_list_ic_dimmer_and_switches.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_THERMOSTAT, "smartthings/things/sc_list_ic_thermostats.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_WATERVALVE, "smartthings/things/sc_list_ic_valves.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_VENT, "smartthings/things/sc_list_ic_vents.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_ST_VOICEASSISTANCE, "smartthings/things/sc_list_ic_voice_assistance.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_RANGE, "smartthings/devices/sc_list_ic_range.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_SMARTTHING_HUB, "smartthings/things/sc_list_ic_hub.png" },
                { SmartThingsDeviceType.DEVICE_TYPE_SENSOR_PRESENCE, "smartthings/things/sc_list_ic_presence_sensors.png" }
            };
        }
    }

    /// <summary>
    /// Device type identifiers that serve as keys in DeviceIconList; the compared strings are
    /// case-sensitive.
    /// </summary>
    public class SmartThingsDeviceType
    {
        public static readonly string DEVICE_TYPE_TV = "oic.d.tv";
        public static readonly string DEVICE_TYPE_REFRIGERATOR = "oic.d.refrigerator";
        public static readonly string DEVICE_TYPE_WASHER = "oic.d.washer";
        public static readonly string DEVICE_TYPE_OVEN = "oic.d.oven";
        public static readonly string DEVICE_TYPE_CAMERA = "oic.d.camera";
        public static readonly string DEVICE_TYPE_AIRPURIFIER = "oic.d.airpurifier";
        public static readonly string DEVICE_TYPE_ROBOTCLEANER = "oic.d.robotcleaner";
        public static readonly string DEVICE_TYPE_AIRCONDITIONER = "oic.d.airconditioner";
        public static readonly string DEVICE_TYPE_DISHWASHER = "oic.d.dishwasher";
        public static readonly string DEVICE_TYPE_NETWORK_SPEAKER = "oic.d.networkaudio";
        public static readonly string DEVICE_TYPE_LIGHT = "oic.d.light";
        public static readonly string DEVICE_TYPE_SMARTPLUG = "oic.d.smartplug";
        public static readonly string DEVICE_TYPE_CONTACT_SENSOR = "oic.d.sensor.contact";
        public static readonly string DEVICE_TYPE_ST_CONTACT_SENSOR = "x.com.st.d.sensor.contact";
        public static readonly string DEVICE_TYPE_ST_MOTION_SENSOR = "x.com.st.d.sensor.motion";
        public static readonly string DEVICE_TYPE_ST_MOISTURE_SENSOR = "x.com.st.d.sensor.moisture";
        public static readonly string DEVICE_TYPE_MOBILE_PRESENCE = "x.com.st.d.mobile.presence";
        public static readonly string DEVICE_TYPE_SENSOR_PRESENCE = "x.com.st.d.sensor.presence";
        public static readonly string DEVICE_TYPE_BD_PLAYER = "x.com.quavilor.bdplayer";
        public static readonly string DEVICE_TYPE_ST_MULTIFUNCTION_SENSOR = "x.com.st.d.sensor.multifunction";
        public static readonly string DEVICE_TYPE_DOORBELL = "x.com.st.d.doorbell";
        public static readonly string DEVICE_TYPE_SMARTLOCK = "oic.d.smartlock";
        public static readonly string DEVICE_TYPE_DRYER = "oic.d.dryer";
        public static readonly string DEVICE_TYPE_MICRO_OVEN = "oic.d.microoven";
        public static readonly string DEVICE_TYPE_WIRELESS_ROUTER = "oic.d.wirelessrouter";
        public static readonly string DEVICE_TYPE_ST_GARAGEDOOR = "oic.d.garagedoor";
        public static readonly string DEVICE_TYPE_ST_HEALTHTRACKER = "x.com.st.d.healthtracker";
        public static readonly string DEVICE_TYPE_ST_IRRIGATION = "x.com.st.d.irrigation";
        public static readonly string DEVICE_TYPE_ST_REMOTECONTROLLER = "x.com.st.d.remotecontroller";
        public static readonly string DEVICE_TYPE_ST_SENSOR_SMOKE = "x.com.st.d.sensor.smoke";
        public static readonly string DEVICE_TYPE_ST_NETWORKAUDIO = "x.com.st.d.networkaudio";
        public static readonly string DEVICE_TYPE_ST_SWITCH = "oic.d.switch";
        public static readonly string DEVICE_TYPE_ST_THERMOSTAT = "oic.d.thermostat";
        public static readonly string DEVICE_TYPE_ST_WATERVALVE = "oic.d.watervalve";
        public static readonly string DEVICE_TYPE_ST_VENT = "x.com.st.d.vent";
        public static readonly string DEVICE_TYPE_ST_VOICEASSISTANCE = "x.com.st.d.voiceassistance";
        public static readonly string DEVICE_TYPE_RANGE = "oic.d.range";
        public static readonly string DEVICE_TYPE_SMARTTHING_HUB = "x.com.st.d.hub";
    }
}
