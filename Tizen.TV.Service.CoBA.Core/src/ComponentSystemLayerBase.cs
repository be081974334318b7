/*
 * Base for the system-layer component, carrying its class ID. Its two virtual hooks do nothing
 * here, except that GetEdenMobileAllData sets the caller's list to null.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
    // System LAyer Component
    public class ComponentSystemLayerBase : Component
    {
        public static readonly string CLASS_ID = "s/system.layer";

        public ComponentSystemLayerBase(Component parent, string classId, string instanceId) : base(parent, classId, instanceId) { }

        public virtual void ReloadSmartHub(bool force = false){}

        public virtual void GetEdenMobileAllData(ref List<IEdenMobile> list)
        {
            list = null;
        }
    }
}
