/*
 * Holds the registry that maps an extension id to the agent carrying its factory delegate, version
 * and owning package. Add keeps at most one agent per id and replaces it only with a strictly
 * newer version.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI.Extension;

namespace Tizen.TV.Service.CoBA.Core.Extension
{
    public class ExtensionAgent
    {
        /// <summary>
        /// Set by ExtensionManager after a factory has registered the agent, not by the
        /// constructor.
        /// </summary>
        internal string packageId;
        public DelegateFork function;
        public int version;
        public ExtensionAgent(DelegateFork function, int version)
        {
            this.function = function;
            this.version = version;
        }
    }

    public class ExtensionVersionManager
    {
        internal Dictionary<string, ExtensionAgent> hashs = new Dictionary<string, ExtensionAgent>();

        /// <summary>
        /// Returns false and keeps the existing agent when the new version is equal or lower.
        /// Example: with version 2 stored, adding version 3 replaces it and returns true, while
        /// adding version 2 again returns false.
        /// </summary>
        public bool Add(string instanceId, ExtensionAgent agent)
        {
            if (hashs.ContainsKey(instanceId))
            {
                ExtensionAgent b = hashs[instanceId];
                if (b.version < agent.version)
                {
                    hashs.Remove(instanceId);
                }
                else
                {
                    FSLogger.Debug(instanceId + " was not added because the version of this component is low");
                    return false;
                }
            }
            hashs.Add(instanceId, agent);
            return true;
        }

        public void Remove(string instanceId)
        {
            if (hashs.ContainsKey(instanceId))
            {
                hashs.Remove(instanceId);
            }
        }

        /// <summary>
        /// Returns null when the id is not registered.
        /// </summary>
        public DelegateFork Data(string instanceId)
        {
            if (hashs.ContainsKey(instanceId))
            {
                return hashs[instanceId].function;
            }
            return null;
        }

        public void Clear()
        {
            hashs.Clear();
        }

    }
}
