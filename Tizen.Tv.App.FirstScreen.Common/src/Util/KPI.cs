/*
 * Sends one event log entry synchronously through Tizen.TV.Logger and reports whether the call
 * went through.
 */
using System;
using Tizen.TV.Logger;
namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public class KPI
    {

        /// <summary>
        /// Returns true only when AddEventLogSync didn't throw. A LoggerException is logged at
        /// debug level and any other exception through Logger.Exception; both give false.
        /// </summary>
        public bool SendKPI(string serviceName, string eventName, string category, string description)
        {
            try
            {
                Tizen.TV.Logger.Logger.AddEventLogSync(serviceName, eventName, category, description);
                return true;
            }
            catch (LoggerException e)
            {
                Logger.Debug($"MESSAGE :{e}");
                return false;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return false;
            }
        }
    }
}
