using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// component agent
    /// </summary>
    public class ComponentAgent
    {
        /// <summary>
        /// package id
        /// </summary>
        internal string packageId;
        
        /// <summary>
        /// component path
        /// path : /usr/apps/xxxxyyyy/res/coba/package.tpk
        /// </summary>
        internal string path;
        
        /// <summary>
        /// handler
        /// </summary>
        public DelegateFork function;
        
        /// <summary>
        /// component version
        /// </summary>
        public int version;

        /// <summary>
        /// Construct
        /// </summary>
        public ComponentAgent(DelegateFork function, int version)
        {
            this.function = function;
            this.version = version;
        }
    }

    /// <summary>
    /// The version a plug-in's factory gives its components (the core's own are 1): a higher one replaces a lower.
    /// </summary>
    public static class ComponentVersion
    {
        public const int Version_2 = 2;
    }

    /// <summary>
    /// component version manager
    /// </summary>
    public class ComponentVersionManager
    {
        /// <summary>
        /// hashs store component Component id and component agent
        /// </summary>
        internal Dictionary<string, ComponentAgent> hashs = new Dictionary<string, ComponentAgent>();
        
        /// <summary>
        /// add a component,
        /// only one component per id is kept,
        /// a component replaces the existing one only if its version is higher
        /// </summary>
        public bool Add(string id, ComponentAgent agent)
        {
            lock (hashs)
            {
                // An equal version does not replace the stored agent: the first one added at that
                // version stays.
                if (hashs.ContainsKey(id))
                {
                    var exceptAgent = hashs[id];
                    if (exceptAgent.version < agent.version)
                    {
                        // the version of the newly added component is higher than that of the original one, 
                        // and the original one is deleted
                        hashs.Remove(id);
                    }
                    else
                    {
                        // the component can not be added because the version is low
                        FSLogger.Debug($"{id} was not added because the version of this component is low");
                        return false;
                    }
                }

                // Reached when the id is new or the older agent was just removed, so Add never
                // throws on a duplicate key here.
                hashs.Add(id, agent);
            }

            return true;
        }

        public bool Add(string classId, string instanceId, ComponentAgent agent)
        {
            // The key is the combined class and instance id, which must match what Data builds
            // when it is given an instance id.
            return Add(Component.ComponentID(classId, instanceId), agent);
        }

        /// <summary>
        /// delete component by id
        /// </summary>
        public void Remove(string id)
        {
            lock (hashs)
            {
                // A missing id is ignored, so removing twice has no effect.
                if (hashs.ContainsKey(id))
                {
                    hashs.Remove(id);
                }
            }
        }

        public void Remove(string classId, string instanceId)
        {
            Remove(Component.ComponentID(classId, instanceId));
        }

        /// <summary>
        /// get component handler
        /// </summary>
        /// <param name="classId">classId</param>
        /// <param name="instanceId">instanceId can be null</param>
        /// <returns>component handler</returns>
        public DelegateFork Data(string classId, string instanceId = null)
        {
            string newId;
            // Null or empty instanceId means the key is the bare classId, so agents meant for this
            // lookup must be stored under the class id alone.
            if (string.IsNullOrEmpty(instanceId))
            {
                newId = classId;
            }
            else
            {
                newId = Component.ComponentID(classId, instanceId);
            }

            lock (hashs)
            {
                if (hashs.ContainsKey(newId))
                {
                    return hashs[newId].function;
                }

                // Null means no agent is registered under that key; callers must check before
                // invoking.
                return null;
            }
        }
        
        /// <summary>
        /// clear all components
        /// </summary>
        public void Clear()
        {
            lock (hashs)
            {
                hashs.Clear();
            }
        }
    }
}
