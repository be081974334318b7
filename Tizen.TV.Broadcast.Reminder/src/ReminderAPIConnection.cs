using System.Runtime.InteropServices;
using System.Text;

namespace Tizen.TV.Broadcast.Reminder
{
    /// <summary>
    /// Asks the reminder service for the channel information of a service.
    /// </summary>
    internal class ReminderAPIConnection
    {
        /// <summary>
        /// Capacity of the buffer the native side writes the UTF-8 JSON into.
        /// </summary>
        private const uint JsonBufferSize = 4096;

        [DllImport(Interop.Libraries.Reminder, EntryPoint = "reminder_api_set")]
        private static extern bool reminder_api_set(ulong serviceId, byte[] json, ref uint size);

        /// <summary>
        /// Returns the service's JSON for the current channel when serviceId is 0, or for the
        /// matching channel otherwise; an empty string when the service finds none.
        /// </summary>
        public string Set(ulong serviceId)
        {
            uint size = JsonBufferSize;
            byte[] json = new byte[JsonBufferSize];
            if (!reminder_api_set(serviceId, json, ref size))
            {
                return "";
            }
            return Encoding.UTF8.GetString(json, 0, (int)size);
        }
    }
}
