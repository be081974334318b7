/*
 * Builds a fixed preview with a title and focused and unfocused icon paths, then returns it as a
 * JSON string through Newtonsoft.Json.
 */
using Tizen;
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    // 多资源预览
    // 数据初始化  demo
    public sealed class ResourceDemo
    {

        // 整个json数据

        public static string Data()
        {
            // A new preview is built on every call.
            ResourcePreview data = new ResourcePreview();
            data.title = "Backup & Restore";
            data.focused_icon = "Resource/settings/Quick Settings Sequence/Network/Disconnected/No access_NETWORK_0.png";
            data.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_Disconnected.png";
      

            return JsonConvert.SerializeObject(data);
        }
    }
}
