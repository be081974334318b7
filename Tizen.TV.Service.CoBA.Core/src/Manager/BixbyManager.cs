/*
 * Public side of BixbyManager: action ids and handlers registered here feed the reflection layer
 * that talks to the Bixby library. Action ids set before Initialize wait in actionIdList and are
 * bound in one pass once the library is loaded; after that, SetAction binds them directly.
 * Handlers live in bixbyHandler, keyed by action id and item, where the static Bixby callback
 * looks them up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public partial class BixbyManager : Singleton<BixbyManager>
    {
        public void Initialize()
        {
            using (var checkTime = new CheckTime("Initialize Bixby"))
            {
                try
                {
                    // Once a call has completed, later calls return here, so queued ids are never
                    // bound twice.
                    if (isInitialized)
                    {
                        FSLogger.Error("BixbyManager already initialized");
                        return;
                    }

                    // The bool result is not checked. If a queued SetBixbyAction then throws, the
                    // catch skips both Clear and isInitialized = true, so the queue is kept and a
                    // later Initialize tries it again.
                    LoadBixby();

                    // If there are accumulated Action before load, apply Action.
                    if (actionIdList.Count > 0)
                    {
                        foreach (string actionId in actionIdList)
                        {
                            SetBixbyAction(actionId);
                        }
                        actionIdList.Clear();
                    }

                    isInitialized = true;
                }
                catch (Exception ex)
                {
                    FSLogger.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Set Bixby action
        /// </summary>
        /// <param name="actionId">Bixby capsule action id</param>
        public void SetAction(string actionId)
        {
            if (string.IsNullOrEmpty(actionId))
            {
                FSLogger.Error("actionId is null or empty");
                return;
            }

            FSLogger.Debug("actionId : " + actionId);

            if (!isInitialized)
            {
                // Ids are queued as they come, duplicates included, until Initialize drains the
                // list.
                actionIdList.Add(actionId);
                FSLogger.Debug("Bixby is not initialized.");
                return;
            }

            SetBixbyAction(actionId);
        }

        /// <summary>
        /// Unset Bixby action
        /// </summary>
        /// <param name="actionId">Bixby capsule action id</param>
        public void UnsetAction(string actionId)
        {
            if (string.IsNullOrEmpty(actionId))
            {
                FSLogger.Error("actionId is null or empty");
                return;
            }

            // Before Initialize nothing is bound yet, and an id still waiting in actionIdList
            // stays queued.
            if (!isInitialized)
            {
                FSLogger.Error("Bixby is not initialized.");
                return;
            }

            FSLogger.Debug("actionId : " + actionId);

            UnsetBixbyAction(actionId);
        }

        /// <summary>
        /// Uses ActionKeyEqualityComparer so that two separately built keys with equal strings
        /// match. Access is guarded by locking the dictionary itself.
        /// </summary>
        Dictionary<ActionKey, IBixbyHandler> bixbyHandler = new Dictionary<ActionKey, IBixbyHandler>(new ActionKeyEqualityComparer());

        List<string> actionIdList = new List<string>();

        private bool isInitialized = false;

        /// <summary>
        /// Register Handler
        /// </summary>
        /// <param name="actionId"> Bixby capsule action Id </param>
        /// <param name="item"> Bixby capsule action parameter item </param>
        /// <param name="handler"> It is a class that implements IBixbyHandler. It calls back when a request occurs from Bixby. </param>
        public void RegisterHandler(string actionId, string item, IBixbyHandler handler)
        {
            // Empty values are only logged; the key is still built and stored.
            if (string.IsNullOrEmpty(actionId) || string.IsNullOrEmpty(item))
            {
                FSLogger.Error("actionId: " + actionId);
            }

            ActionKey key = new ActionKey(actionId, item);
            lock (bixbyHandler)
            {
                // The first handler for a pair wins. Registering the same pair again is ignored
                // without notice, so UnregisterHandler must come first to replace a handler.
                if (!bixbyHandler.ContainsKey(key))
                {
                    FSLogger.Debug("RegisterHandler Add, actionID: " + key.ActionId + ", itme: " + key.Item);
                    bixbyHandler.Add(key, handler);
                }
            }
        }

        public void UnregisterHandler(string actionId, string item)
        {
            if (string.IsNullOrEmpty(actionId) || string.IsNullOrEmpty(item))
            {
                FSLogger.Error("actionId: " + actionId);
            }

            ActionKey key = new ActionKey(actionId, item);
            lock (bixbyHandler)
            {
                // Removing a pair that is not present does nothing.
                if (bixbyHandler.ContainsKey(key))
                {
                    FSLogger.Debug("UnregisterHandler, actionID: " + key.ActionId + ", itme: " + key.Item);
                    bixbyHandler.Remove(key);
                }
            }
        }
    }
}
