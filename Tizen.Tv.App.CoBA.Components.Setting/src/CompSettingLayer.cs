/*
 * Defines the setting layer component, which shows one SettingLayerElement and gets its child list
 * from CompSettingLayerList.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public class CompSettingLayer : Component
    {
        public static readonly string CLASS_ID = "s/setting.layer";

        public CompSettingLayer(Component parent, string instanceId) : base (parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("Constructor");
            // The array holds exactly one element, so index 0 below is always valid and becomes
            // the current element.
            Elements = new Element[] {
                new SettingLayerElement(this),
            };
            CurrentElement = Elements[0];
            // The control ties this component to CompSettingLayerList, whose GetItems supplies the
            // region-specific child class ids.
            m_control = new ComponentControl(this, new CompSettingLayerList());
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingLayer(parent, instanceId);
        }

        ~CompSettingLayer()
        {
            FSLogger.Debug("Destructor");
        }
    }
}
