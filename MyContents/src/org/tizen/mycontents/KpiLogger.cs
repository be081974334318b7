/*
 * Sends app usage events through the Tizen TV event log as one shared instance. Send wraps the
 * caller's description with the app id and version and logs any send exception instead of
 * throwing. The static AsyncSendCallback only logs the result code it is given.
 */
using System;
using Tizen.TV.Logger;

namespace org.tizen.mycontents
{
    public class KpiLogger
    {
        private string serviceName;

        public static KpiLogger Instance { get { return instance; } }

        public KpiLogger()
        {
            serviceName = "18_mycontents";
        }

        private static readonly KpiLogger instance = new KpiLogger();

        public void Dispose()
        {
        }

        /// <summary>
        /// Logs success only when errorCode is 1. Any other code is logged as a failure.
        /// </summary>
        public static void AsyncSendCallback(int errorCode, IntPtr userData)
        {
            Logger.E("----2222---- AsyncSendCallback userData: " + userData.ToString());
            try
            {
                if (errorCode == 1)
                {
                    Logger.E("Send async kpi logger success");
                }
                else
                {
                    Logger.E("Send async kpi logger fail");
                }
            }
            catch (Exception e)
            {
                Logger.E("AsyncSendCallback error [" + e.Message + "]");
            }
        }

        public void Send(string eventName, string category, string description)
        {
            Logger.E("KpiLogger Send");
            string cliet_id = "com.tizen.tv.mycontents";
            string cliet_version = "18.04261";

            // A null or empty description becomes just the braced app id and version. Otherwise
            // the caller's text is put first, so "a=1" becomes "{a=1; sappid=...; sappver=...;}".
            if (string.IsNullOrEmpty(description))
            {
                description = "{sappid=" + cliet_id + "; sappver=" + cliet_version + ";}";
            }
            else
            {
                description = "{" + description + "; sappid=" + cliet_id + "; sappver=" + cliet_version + ";}";
            }
            Logger.E("KpiLogger send kpi logger event name:" + eventName);
            Logger.E("KpiLogger send kpi logger category: " + category);
            Logger.E("KpiLogger send kpi logger description: " + description);

            try
            {
                // Sends synchronously on the calling thread. Failures are logged and swallowed.
                Tizen.TV.Logger.Logger.AddEventLogSync(serviceName, eventName, category, description);
            }
            catch (Exception e)
            {
                Logger.E("---44444---- Send sync kpi logger error [" + e.Message + "]");
            }
        }
    }
}
