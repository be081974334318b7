/*
 * Reads the sign-up info string from Vconf, parses it as JSON with LitJson, and returns its "di"
 * value as a string, logging it; it returns null when the key is absent or parsing throws a
 * JsonException.
 */
using System;
using System.Text;
using Tizen.Applications;
using Tizen.Applications.Notifications;
using LitJson;
using TextResources;
using Environment = System.Environment;
using Tizen.TV.System;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    class PushHelper
    {
        public static string GetDI()
        {
            string signUpInfoStr = Vconf.GetString(Resource.Vconf.SignUpInfo);

            try
            {
                JsonData json = JsonMapper.ToObject(signUpInfoStr);

                if (json.ContainsKey("di"))
                {
                    string di = json.GetValue("di").ToString();
                    ComUtil.LOGI("DI:" + di);
                    return di;
                }
            }
            catch (JsonException ex)
            {
                // Only JsonException is caught here; after logging, control falls through to the
                // null return.
                ComUtil.LOGE("error:", ex.Message);
            }

            return null;
        }
    }
}
