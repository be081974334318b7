/*
 * Defines the setup layer component. Its constructor runs SetID, which installs one element whose
 * Update takes the layer's UI JSON from ResourceSetup. SetID also installs a ComponentControl
 * backed by a cache that lists one child, the setup preview for the same instance ID. Alloc is the
 * allocation method that Factory registers.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Common
{
    public class CompSetupLayer : Component
    {
        public const string CLASS_ID = "s/setup.layer";

        public CompSetupLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);

            // Set Elements
            Elements = new Element[]
            {
                new CompSetupLayerElement(this),
            };
            // With a single element, index 0 is the only valid choice for CurrentElement.
            CurrentElement = Elements[0];

            // Set ComponentCache Class
            m_control = new ComponentControl(this, new CompCacheSetupLayer(this));
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSetupLayer(parent, instanceId);
        }
    }

    public class CompCacheSetupLayer : ComponentCache
    {
        public CompCacheSetupLayer(Component component) : base(component)
        {
        }

        public override bool GetItems(out string[] items)
        {
            // The child is built from the preview class ID and this layer's InstanceID, so the
            // layer and its preview share one instance ID, which the preview uses to pick its
            // setup type.
            items = new string[]
            {
                Component.ComponentID(CompSetupPreview.CLASS_ID, m_component.InstanceID),
            };
            return true;
        }
    }

    class CompSetupLayerElement : Element
    {
        public CompSetupLayerElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            UIJson = ResourceSetup.GenerateUIJsonLayer();
        }
    }
}
