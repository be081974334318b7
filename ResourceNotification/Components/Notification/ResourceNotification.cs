/*
 * Builds the JSON string that describes the notification entry for the system layer. It combines a
 * localized title, icon paths prefixed with the caller's path, and an extension block that carries
 * a capped badge count. The path is stored in BASE_PATH before the title lookup, because
 * ResourceHelper reads it to find the culture resource assembly. Any exception is logged and an
 * empty string is returned.
 */
namespace Tizen.Tv.App.CoBA.Components.Notification
{
    using System;
    using Newtonsoft.Json.Linq;
    using Tizen.TV.Service.CoBA.Common;

    public static partial class ResourceNotification
    {
        private static readonly string FOCUSED_ICON = "Resource/notification/eden_lt_icon_notification_f.png";
        private static readonly string UNFOCUSED_ICON = "Resource/notification/eden_lt_icon_notification.png";
        private static readonly string CONTRAST_UNFOCUSED_ICON = "Resource/notification/eden_lt_icon_notification_hc.png";
        private static readonly int MAX_BADGE_NUMBER = 99;

        internal static string BASE_PATH { get; set; } = null;

        /// <summary>
        /// SystemLayer json string data
        /// </summary>
        /// <param name="highContrast">0=off, 1=on</param>
        /// <param name="notiCount">0~</param>
        public static string SystemLayer(int highContrast, int notiCount, string path)
        {
            string ret = "";
            // This must run before ResourceHelper.Text, which builds the resource assembly folder
            // from BASE_PATH.
            BASE_PATH = path;

            try
            {
                string title = ResourceHelper.Text("COM_SID_VOICE_NOTIFICATION");
                // The high-contrast icon is chosen when highContrast is any nonzero value or when
                // IsTheWall is true.
                string unfocused_icon = (highContrast == 0 && FSSystemProperty.IsTheWall == false) ? UNFOCUSED_ICON : CONTRAST_UNFOCUSED_ICON;

                JObject json = new JObject()
                {
                    { "title", title },
                    { "type", "System" },
                    { "focused_icon", path + FOCUSED_ICON },
                    { "unfocused_icon", path + unfocused_icon }
                };
                JObject extension = new JObject()
                {
                    { "composition_item", true }
                };

                // For zero or negative counts, badge_number is left out entirely.
                if (notiCount > 0)
                {
                    // For example, 150 becomes 99 and 7 stays 7.
                    int cnt = notiCount > MAX_BADGE_NUMBER ? MAX_BADGE_NUMBER : notiCount;
                    extension.Add("badge_number", cnt); // max 99
                }
                json.Add("extension", extension);

                ret = json.ToString();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            // The result stays empty if building or serializing threw.
            return ret;
        }
    }
}
