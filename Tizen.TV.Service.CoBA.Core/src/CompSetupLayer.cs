/*
 * Defines the setup layer component. It holds one CompSetupLayerElement as its current element,
 * and its control's cache lists a single setup preview child that uses the same instance ID.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    class CompSetupLayer : Component
    {
        public const string CLASS_ID = "s/setup.layer";

        public CompSetupLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        public override void SetID(string instanceID)
        {
            // Each call rebuilds the element array and the control, so the constructor calls it
            // once to set both up.
            base.SetID(instanceID);
            Elements = new Element[]
            {
                new CompSetupLayerElement(this),
            };

            CurrentElement = Elements[0];
            m_control= new ComponentControl(this, new CompCacheSetupLayer(this));
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSetupLayer(parent, instanceId);
        }
    }

    class CompCacheSetupLayer : ComponentCache
    {
        public CompCacheSetupLayer(Component component) : base(component)
        {
        }

        public override bool GetItems(out string[] items)
        {
            // The only child is the preview component sharing this layer's instance ID; returning
            // true reports that the list is available.
            items = new string[]
            {
                    Component.ComponentID(CompSetupPreview.CLASS_ID, m_component.InstanceID),
            };
            return true;
        }
    }
}
