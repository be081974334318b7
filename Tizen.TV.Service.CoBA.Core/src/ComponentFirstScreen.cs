/*
 * Defines the component of class "s/firstscreen", whose control is built over a cache that lists
 * the system-layer and app-layer class ids as its items, and whose single element produces a fixed
 * JSON description. Alloc is the factory delegate the component manager registers for this class
 * id, and OnShow and OnPrepare only log before deferring to the base class.
 */
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// first screen extend Component
    /// </summary>
    internal class ComponentFirstScreen : Component
    {
        /// <summary>
        /// class id
        /// </summary>
        public static readonly string CLASS_ID = "s/firstscreen";
        /// <summary>
        /// Construct
        /// </summary>
        public ComponentFirstScreen(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("Create ComponentFirstScreen");
            // The cache passed to ComponentControl decides which child classes are listed for this
            // component (see CompFirstScreenCache).
            m_control = new ComponentControl(this, new CompFirstScreenCache());
            Elements = new Element[] {new CompFirstScreenElement(this)};
            // The only element is made current right away, so CurrentElement is never null after
            // construction.
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new ComponentFirstScreen(parent, instanceId);
        }

        public override void OnShow()
        {
            FSLogger.Debug("FirstScreen OnShow");
            base.OnShow();
        }

        public override void OnPrepare()
        {
            FSLogger.Debug("FirstScreen OnPrepare");
            base.OnPrepare();
        }
    }

    internal class CompFirstScreenCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            // Always succeeds and always yields the same two class ids; nothing is read from
            // storage.
            items = new string[] {ComponentSystemLayerBase.CLASS_ID, ComponentAppLayerBase.CLASS_ID};
            return true;
        }
    }

    internal class CompFirstScreenElement : Element
    {
        public CompFirstScreenElement(Entity parent, string json = null) : base(parent, json)
        {
        }

        public override void Update()
        {
            JObject jsonObj = new JObject()
            {
                {"mode", ResourceHelper.Text("TV_SID_THEWALL_ENTERTAINMENT")},
                {"title", "Smart Hub"},
                {"type", "Config"},
                {"hide_priority", "window"}
            };
            // Only the "mode" value comes from the resource lookup, so the JSON changes only with
            // that localized text.
            UIJson = jsonObj.ToString();
        }
    }
}
