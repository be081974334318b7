using System;
using System.Collections.Generic;

namespace SmartView
{
    /// <summary>
    /// Immutable snapshot of the device details from a service-info map. Every key below must be
    /// present.
    /// </summary>
    public class Device
    {
        private static PrivilegeUtil privTest = new PrivilegeUtil();
        private const string LogTag = "smartviewsdk-api";
        private const string DUID_KEY = "duid";
        private const string MODEL_KEY = "model";
        private const string DESCRIPTION_KEY = "description";
        private const string NETWORK_TYPE_KEY = "networkType";
        private const string SSID_KEY = "ssid";
        private const string IP_KEY = "ip";
        private const string FIRMWARE_VERSION_KEY = "firmwareVersion";
        /// <summary>
        /// Keys are matched with case sensitivity, so the JSON field names must match exactly. The
        /// platform key is "OS" in upper case, while the others are lower camel case.
        /// </summary>
        private const string NAme_KEY = "name";
        private const string ID_KEY = "id";
        private const string UDN_KEY = "udn";
        private const string RESOLUTION_KEY = "resolution";
        private const string COUNTRY_CODE_KEY = "countryCode";
        private const string PLATFORM_KEY = "OS";
        private const string WIFIMAC_KEY = "wifiMac";

        /// <summary>
        /// 
        /// A string that represents the TV serial number.
        /// 
        /// </summary>
        public string Duid
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that represents the TV model name.
        /// 
        /// </summary>
        public string Model
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that represents the service description.
        /// 
        /// </summary>
        public string Description
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that represents a connection type of Wi-Fi.
        /// 
        /// </summary>
        public string NetworkType
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that refers to Service Set IDentifier (SSID) of Wi-Fi.
        /// 
        /// </summary>
        public string Ssid
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that represents the IP of Wi-Fi.
        /// 
        /// </summary>
        public string Ip
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that represents the firmware version of a TV/Mobile.
        /// 
        /// </summary>
        public string FirmwareVersion
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that represents the name of a service.
        /// 
        /// </summary>
        public string Name
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that determines the unique service identifier.
        /// 
        /// </summary>
        public string Id
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that is the Universal Device ID. UDN value is usually consist of UUID string and device type.
        /// 
        /// </summary>
        public string Udn
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that represents the resolution of a display. Normally support 128 pixel encoded format, such as 3840*2160.
        /// 
        /// </summary>
        public string Resolution
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that represents the country code. ex) “US”
        /// 
        /// </summary>
        public string CountryCode
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that represents the platform of the TV device. ex) “Tizen”
        /// 
        /// </summary>
        public string Platform
        {
            get;
        }

        /// <summary>
        /// 
        /// A string that represents the MAC address of Wi-Fi.
        /// 
        /// </summary>
        public string WifiMac
        {
            get;
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for any missing key. A value that is not a
        /// string, such as a number, throws InvalidCastException. A key holding JSON null gives a
        /// null property.
        /// </summary>
        private Device(Dictionary<string, object> data)
        {
            try
            {
                // The privilege check comes before any field is read. A denied caller therefore
                // gets "Access Denied" even when the map is malformed.
                privTest.PrivilegeChecker();
                Duid = (string)data[DUID_KEY];
                Model = (string)data[MODEL_KEY];
                Description = (string)data[DESCRIPTION_KEY];
                NetworkType = (string)data[NETWORK_TYPE_KEY];
                Ssid = (string)data[SSID_KEY];
                Ip = (string)data[IP_KEY];
                FirmwareVersion = (string)data[FIRMWARE_VERSION_KEY];
                Name = (string)data[NAme_KEY];
                Id = (string)data[ID_KEY];
                Udn = (string)data[UDN_KEY];
                Resolution = (string)data[RESOLUTION_KEY];
                CountryCode = (string)data[COUNTRY_CODE_KEY];
                Platform = (string)data[PLATFORM_KEY];
                WifiMac = (string)data[WIFIMAC_KEY];
            }
            catch (MethodAccessException me)
            {
                throw new Exception("Access Denied", me);
            }
        }

        /// <summary>
        /// This is the only way to build a Device. The privilege check is inside the constructor.
        /// </summary>
        public static Device Create(Dictionary<string, object> data)
        {
            return new Device(data);
        }

        public override string ToString()
        {
            // Fields are separated by blank lines, each "\n" + "\n" pair. Ssid is not printed.
            // Null properties show as empty text.
            return Id + "\n" + "\n" + Name + "\n" + "\n" + Duid + "\n" + "\n" + Model + "\n" + "\n" + Ip + "\n" + "\n" + Description + "\n" + "\n" + NetworkType + "\n" + "\n" + FirmwareVersion
                + "\n" + "\n" + Udn + "\n" + "\n" + Resolution + "\n" + "\n" + CountryCode + "\n" + "\n" + Platform + "\n" + "\n" + WifiMac;
        }
    }
}
