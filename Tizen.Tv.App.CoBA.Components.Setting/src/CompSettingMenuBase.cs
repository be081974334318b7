/*
 * Base for setting menu items; VoiceMenuCommandSid returns an empty string unless a subclass
 * overrides it.
 */
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public abstract class CompSettingMenuBase : CommonMenuItem
    {
        public virtual string VoiceMenuCommandSid()
        {
            return "";
        }
    }
}
