using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The TV's reminders (module "Notification").
    /// </summary>
    public class SealNotification
    {
        private const string Module = "Notification";

        public delegate void CallbackDelegate(JsonData result);

        /// <summary>
        /// Sets a reminder of the program described by data (JSON text); the result comes to cb.
        /// </summary>
        public static void RemindMe(string data, string callerId, CallbackDelegate cb)
        {
            SealCall.Async(Module, "remindMe", cb == null ? null : new System.Action<JsonData>(cb), "data", data, "callerId", callerId);
        }
    }
}
