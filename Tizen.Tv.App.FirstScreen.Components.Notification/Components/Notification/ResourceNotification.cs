/*
 * Builds the JSON string that describes the system notification entry. The entry holds a localized
 * title, the type "System", a focused icon, and an unfocused icon picked by the high-contrast
 * flag. When notifications are pending it also holds a badge count, capped at 99. The nested
 * helper finds the title by reflection over the static properties of the text resources class.
 * Errors in either method are logged rather than thrown, so callers get an empty string or a null
 * title.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Notification
{
    public static class ResourceNotification
    {
        private static readonly string FOCUSED_ICON = "Resource/notification/eden_lt_icon_notification_f.png";
        private static readonly string UNFOCUSED_ICON = "Resource/notification/eden_lt_icon_notification.png";
        private static readonly string CONTRAST_UNFOCUSED_ICON = "Resource/notification/eden_lt_icon_notification_hc.png";
        private static readonly int MAX_BADGE_NUMBER = 99;

        /// <summary>
        /// Any nonzero highContrast selects the contrast icon. If building the JSON throws, the
        /// method returns an empty string, never null.
        /// </summary>
        public static string SystemLayer(int highContrast, int notiCount)
        {
            var strResult = "";
            try
            {
                // A missing resource leaves the title null instead of raising an error.
                var instance = ResourceHelper.Text("COM_SID_VOICE_NOTIFICATION");
                var unfocusedIcon = highContrast == 0 ? UNFOCUSED_ICON : CONTRAST_UNFOCUSED_ICON;
                var jsonObject = new JObject
                {
                    { "title", instance },
                    { "type", "System" },
                    { "focused_icon", FOCUSED_ICON },
                    { "unfocused_icon", unfocusedIcon }
                };

                // When the count is zero or negative, the "extension" object is left out entirely,
                // not sent with a zero badge.
                if (notiCount > 0)
                {
                    // For example, 150 becomes 99 and 5 stays 5.
                    var newBadgeNumber = (notiCount > MAX_BADGE_NUMBER) ? MAX_BADGE_NUMBER : notiCount;

                    var extensionObject = new JObject
                    {
                        { "badge_number", newBadgeNumber }
                    };
                    jsonObject.Add("extension", extensionObject);
                }

                // Newtonsoft's parameterless ToString gives indented JSON.
                strResult = jsonObject.ToString();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            return strResult;
        }

        private static class ResourceHelper
        {
            /**
	         * @brief Text resource method to retrieve a localized string from the text resources
	         *
	         * @param[in] string The property name in the text resources
	         * @return The value of the specified property name.
	         */
            public static string Text(string propertyName)
            {
                string returnValue;
                if (propertyName == null)
                {
                    Logger.Debug("No Property Name ==> return...");
                    returnValue = null;
                }
                else
                {
                    string strPropertyValue = null;
                    try
                    {
                        var properties = typeof(Tizen.Tv.App.FirstScreen.Text.Resources).GetRuntimeProperties();
                        // The name must match exactly, including case. With no match, property is
                        // null and the lookup yields null.
                        var property = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where(properties, prop => prop.Name == propertyName));
                        // Passing a null target works only for static properties. A value that is
                        // not a string makes the cast throw, which is logged below and returns
                        // null.
                        strPropertyValue = (string)property?.GetValue(null, null);
                        Logger.Debug(string.Format("  {0} : {1}", propertyName, strPropertyValue));
                    }
                    catch (Exception e)
                    {
                        Logger.Exception(e);
                    }
                    returnValue = strPropertyValue;
                }
                return returnValue;
            }
        }
    }
}
