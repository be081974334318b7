using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The TV's vconf keys through the service (module "Vconf"). A change of a watched key comes on
    /// the callback id "Vconf:" and the key, with the key and its new value ("return") in "rsp".
    /// </summary>
    public class SealVconf
    {
        private const string Module = "Vconf";

        public delegate void OnChangeHandler(object value);

        public static int GetVconfInt(string key)
        {
            return SealCall.SyncInt(Module, "getInt", "key", key);
        }

        public static string GetVconfString(string key)
        {
            return SealCall.Sync(Module, "getString", "key", key);
        }

        public static bool GetVconfBool(string key)
        {
            return SealCall.SyncBool(Module, "getBool", "key", key);
        }

        public static bool SetVconfInt(string key, int value)
        {
            return SealCall.SyncBool(Module, "setInt", "key", key, "value", value);
        }

        public static bool SetVconfString(string key, string value)
        {
            return SealCall.SyncBool(Module, "setString", "key", key, "value", value);
        }

        /// <summary>
        /// handler gets the whole event message; a later handler of the key takes the place of an
        /// earlier one.
        /// </summary>
        public static void setOnChangeHandler(string key, OnChangeHandler handler)
        {
            string id = SealCall.On("Vconf:" + key, (JsonData msg) => handler(msg));
            SealCall.Sync(Module, "watch", "key", key, "callbackId", id);
        }

        public static void UnsetOnChangeHandler(string key)
        {
            SealCall.On("Vconf:" + key, null);
            SealCall.Sync(Module, "unwatch", "key", key);
        }
    }
}
