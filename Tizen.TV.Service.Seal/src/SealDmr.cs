using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The TV as a media renderer for phones (module "Dmr"): an app attaches, gets the renderer's
    /// requests on its callback ("Dmr:requests") and notifies its state back.
    /// </summary>
    public class SealDmr
    {
        private const string Module = "Dmr";

        public delegate void CallbackDelegate(JsonData value);

        public static void init()
        {
            SealCall.Sync(Module, "init");
        }

        public static void Attach(string param, CallbackDelegate success, CallbackDelegate failed)
        {
            SealCall.Async(Module, "attach", (JsonData msg) =>
            {
                if (msg.GetValue("rsp")?.ToString() == bool.TrueString)
                {
                    success?.Invoke(msg);
                }
                else
                {
                    failed?.Invoke(msg);
                }
            }, "param", param);
        }

        public static void SetCallback(CallbackDelegate cb)
        {
            string id = SealCall.On("Dmr:requests", cb == null ? null : new System.Action<JsonData>(cb));
            SealCall.Sync(Module, "setCallback", "callbackId", id);
        }

        public static void Detach(string param)
        {
            SealCall.Sync(Module, "detach", "param", param);
        }

        public static bool Notify(string state)
        {
            return SealCall.SyncBool(Module, "notify", "state", state);
        }

        public static void Destroy()
        {
            SealCall.Sync(Module, "destroy");
        }
    }
}
