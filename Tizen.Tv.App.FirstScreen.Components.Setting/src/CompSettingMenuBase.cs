/*
 * Abstract menu-item base; its voice command id defaults to an empty string unless overridden.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public abstract class CompSettingMenuBase : CommonMenuItem
    {
        public virtual string VoiceMenuCommandSid()
        {
            return "";
        }
    }
}
