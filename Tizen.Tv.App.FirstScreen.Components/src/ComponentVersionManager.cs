/*
 * Keeps one factory per component class id together with its version number. The class takes no
 * lock itself; ComponentManager calls it under autolock.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class ComponentAgent
    {
        public DelegateFork function;
        public int version;
        public ComponentAgent(DelegateFork function, int version)
        {
            this.function = function;
            this.version = version;
        }
    }

    public class ComponentVersionManager
    {
        /// <summary>
        /// Public because ComponentManager reads it directly for lookups and for logging the
        /// registered ids.
        /// </summary>
        public Dictionary<string, ComponentAgent> hashs = new Dictionary<string, ComponentAgent>();

        /// <summary>
        /// An existing entry is replaced only by a strictly higher version. With version 1
        /// registered, adding version 2 replaces it and returns true, while adding version 1 again
        /// is refused and returns false.
        /// </summary>
        public bool Add(string id, ComponentAgent agent)
        {
            if (hashs.ContainsKey(id))
            {
                var old = hashs[id];
                if (old.version < agent.version)
                {
                    hashs.Remove(id);
                }
                else
                {
                    Logger.Debug($"{id} was not added because the version of this component is low");
                    return false;
                }
            }

            hashs.Add(id, agent);
            return true;
        }

        public void Remove(string id)
        {
            if (hashs.ContainsKey(id))
            {
                hashs.Remove(id);
            }
        }

        /// <summary>
        /// Returns null for an unknown id, and ComponentManager.Instance treats that as a failed
        /// lookup.
        /// </summary>
        public DelegateFork Data(string id)
        {
            if (hashs.ContainsKey(id))
            {
                return hashs[id].function;
            }
            return null;
        }

        public void Clear()
        {
            hashs.Clear();
        }
    }
}
