using System;

namespace Tizen.TV.Service.Seal
{
    /**
     * @brief This is for using the APIs of SealDevice.
     * @since_tizen 5.0
     */
    public class SealDevice
    {

        /**
         * @brief This is to get sw Version.
         *        It return SW Version of DeviceInfo Products
         *
	     * @param [in] device_type If 0, the displayVersion of the ProductVersion is obtained.
	     *                  else, the chipsetVersion of ProductVersion is obtained.
         * @param [in] product_version_type type of version
         *       - PRODUCT_VERSION_FOR_SERVICE = 0
         *       - PRODUCT_VERSION_FOR_HW = 1
         *       - PRODUCT_VERSION_FOR_ODK = 2
         * @return a string value
         * @since_tizen 5.0
         * @platform TV
         */
        public static string GetSWVersion(String device_type = "0", String product_version_type = "0")
        {
            SealLogger.D("SealDevice - GetSWVersion");
            CommandObject obj = new CommandObject();
            obj.SetModule("Device");
            obj.SetFunction("getSWVersion");
            // Both values are sent as strings, not numbers, under the keys "DeviceType" and
            // "ProductVersionType"; the defaults "0" request the displayVersion for service use.
            obj.AddParameters("DeviceType", device_type);
            obj.AddParameters("ProductVersionType", product_version_type);
            // The version text is returned exactly as the service sends it, without parsing.
            string retVal =  WebsocketConnection.SendSync(obj.GetCommand());
            SealLogger.D("SealDevice - GetSWVersion = " + retVal);
            return retVal;
        }

    }
}
