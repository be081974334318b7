using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The TV's ad agent (module "AdAgent"): a request or a report, answered to the callback with
    /// the answer's type and data.
    /// </summary>
    public class SealAdAgent
    {
        public delegate void CallbackDelegate(int type, JsonData data);

        public static void AdExecute(string param, CallbackDelegate cb)
        {
            SealCall.Async("AdAgent", "adExecute", cb == null ? null : (JsonData msg) =>
            {
                JsonData rsp = msg.GetValue("rsp");
                JsonData type = rsp?.GetValue("type");
                cb(type != null && type.IsInt ? (int)type : -1, rsp);
            }, "param", param);
        }
    }
}
