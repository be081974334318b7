/*
 * Base for setting accelerator elements. It passes null JSON to Element and gives UpdateEnable an
 * empty default, which GameModeElement overrides.
 */
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public abstract class SettingAcceleratorElementBase : Element
    {
        public SettingAcceleratorElementBase(Entity parent) : base(parent: parent, json: null)
        {
        }
        public virtual void UpdateEnable(bool enable)
        {
        }
    }
}
