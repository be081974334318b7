/*
 * Builds a layer component whose children are web-app tiles, listed through a PreviewManager and
 * filtered by each tile's availability window. The nested cache's GetItems turns the child ids of
 * this layer's instance into tile component ids, keeping only tiles that are currently available.
 * ResetProgressTimer posts an event that replaces any running UpdateTimer. Each timer tick posts
 * OnUpdateTiles, which reloads the children if any tile's progress bar has timed out, and
 * otherwise refreshes the tiles when at least one has a progress bar. OnExit stops the timer.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI.Library;
using System.Linq;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Cache WebAppLayer components
    /// </summary>
    class CompWebAppLayer : Component
    {
        public static readonly string CLASS_ID = "d/webapp.layer";
        private class UpdateTimer : ITimer
        {
            private CompWebAppLayer parent = null;
            private CSTimer updateTimer = null;
            /// <summary>
            /// Tick period handed to the library timer as a uint; it is also shown in the start
            /// log.
            /// </summary>
            public const int CHANNEL_UPDATE_INTERVAL = 60000;
            public UpdateTimer(CompWebAppLayer parentComp)
            {
                parent = parentComp;

                FSLogger.Info(string.Format("Starting webapptile update timer [{0}] Inverval: {1}", this.parent.ID, CHANNEL_UPDATE_INTERVAL));
                // The handler is set before Start so that the first tick already reaches OnTimer.
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer((uint)CHANNEL_UPDATE_INTERVAL);
                updateTimer.SetHandler(this);
                updateTimer.Start();
            }

            /// <summary>
            /// Only logs; the library timer is stopped by Destroy, not here.
            /// </summary>
            ~UpdateTimer()
            {
                FSLogger.Info("Stop webapptile update timer [" + parent.ID + "]");
            }

            public void Destroy()
            {
                // Clearing the field after stopping makes a second Destroy call do nothing,
                // because of the null-conditional call.
                updateTimer?.Stop(true);
                updateTimer = null;
            }

            public bool OnTimer()
            {
                FSLogger.Info("Send Event to update the progress bar on the preivew channel [" + parent.ID + "].");
                // The tick does no tile work itself; it posts OnUpdateTiles through
                // FSEventManager, so the refresh runs on the same event path as
                // ResetProgressTimer's callback.
                FSEventManager.Send(parent.OnUpdateTiles, new FSEventManager.Object(null));
                return true;
            }
        }

        /// <summary>
        /// Supplies the layer's own data to its element in the constructor; the cache keeps a
        /// separate instance.
        /// </summary>
        PreviewManager pm = new PreviewManager();
        UpdateTimer tileUpdateTimer = null;

        protected class ComponentCacheWebAppLayer : ComponentCache
        {
            public string InstanceID
            {
                get;
                set;
            }

            private Component parent = null;
            PreviewManager pm = new PreviewManager();

            public ComponentCacheWebAppLayer(Component parent)
            {
                this.parent = parent;
            }

            public override bool GetItems(out string[] items)
            {
                FSLogger.Debug("parent:" + parent.Parent.InstanceID + ", InstanceID:" + InstanceID);

                List<string> componentList = new List<string>();

                // The int timestamp is compared with the uint bounds below, so both sides are
                // promoted to long.
                int curTimestamp = FSLogger.CurrentUTC();

                var list = pm.Childs(InstanceID);
                // A null child list yields false with null items, while an empty list yields true
                // with an empty array.
                if (list == null)
                {
                    FSLogger.Debug("item null");
                    items = null;
                    return false;
                }

                FSLogger.Debug(string.Format("CompWebAppLayer CompList Count: {0}", list.Length));

                for (int i = 0; i < list.Length; i++)
                {
                    uint availFrom = 0, availUntil = 0;
                    bool hasProgressBar = false;
                    // The bounds start at 0, so a tile whose data leaves them unset has availUntil
                    // 0 and is kept.
                    CompWebAppTile.GetExtension(pm.Data(list[i]), ref availFrom, ref availUntil, ref hasProgressBar);
                    FSLogger.Debug(string.Format("cur:{0}, from:{1}, until:{2}", curTimestamp, availFrom, availUntil));
                    // For example, with cur=1000, a tile with from=900 and until=1100 is kept, one
                    // with until=950 is dropped, and one with from=1200 and until=0 is kept
                    // because until 0 skips the window check entirely.
                    if ((availFrom <= curTimestamp &&  curTimestamp <= availUntil) || availUntil == 0)
                    {
                        componentList.Add(Component.ComponentID(CompWebAppTile.CLASS_ID, list[i]));
                        FSLogger.Debug("Add Item, CompWebAppTile ID: " + list[i]);
                    }
                    else
                    {
                        FSLogger.Debug("Delete Item, CompWebAppTile ID: " + list[i]);
                    }
                }
                items = componentList.ToArray();

                // Only warns in develop mode when the count exceeds MAX_TILE; the list is never
                // truncated.
                if (FSSystemProperty.IsDevelopMode)
                {
                    if (items.Length > AppListManager.MAX_TILE)
                    {
                        BPIFactory.GetInstance().ShowToastPopup(new ToastPopup(string.Format("The number of the {0}'s tils is the {1}", parent.Parent.InstanceID, items.Length)));
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Constructor for WebAppLayer component.
        /// </summary>
        /// <param name="parent">Parent component</param>
        /// <param name="instanceId">Instance id</param>
        public CompWebAppLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // The cache needs the instance id so that GetItems asks PreviewManager for this
            // layer's children.
            ComponentCacheWebAppLayer cache = new ComponentCacheWebAppLayer(this);
            cache.InstanceID = instanceId;

            m_control = new ComponentControl(this, cache);

            // The layer has a single element, built from its own preview data, and it is selected
            // as current.
            this.Elements = new Element[] { new WebAppLayerElement(this, pm.Data(instanceId)) };
            CurrentElement = Elements[0];
        }

        /// <summary>
        /// Static method to create WebAppLayer component. This is being used at the ComponentFactory.
        /// </summary>
        /// <param name="parent">Parent component</param>
        /// <param name="instanceId">Instance id</param>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompWebAppLayer(parent, instanceId);
        }

        public override void OnExit()
        {
            base.OnExit();

            // Clearing the field afterwards lets a later ResetProgressTimer start a fresh timer.
            if(tileUpdateTimer != null)
            {
                tileUpdateTimer.Destroy();
            }
            tileUpdateTimer = null;
        }

        public void ResetProgressTimer()
        {
            // The old timer is destroyed before the new one is created, so repeated calls leave
            // only one timer running.
            FSEventManager.Send((FSEventManager.Object obj) =>
            {
                if (tileUpdateTimer != null)
                {
                    tileUpdateTimer.Destroy();
                }

                tileUpdateTimer = new UpdateTimer(this);
            }, new FSEventManager.Object(null));
        }

        /// <summary>
        /// Timeouts take priority over updates. For example, with three tiles where two have
        /// progress bars and one has timed out, all children are reloaded. With no timeouts and two
        /// progress tiles, every web-app tile is refreshed, including those without a bar. Timeouts
        /// are counted whether or not HasProgressBar is true.
        /// </summary>
        private void OnUpdateTiles(FSEventManager.Object obj)
        {
            int totalCount = 0;
            int timeoutCount = 0;

            // Guards ticks that arrive when no control has been set.
            if(m_control == null)
            {
                FSLogger.Debug("m_conitrol of " + this.ID + " is null");
                return;
            }

            foreach(Component child in m_control.listComponent)
            {
                if (child is CompWebAppTile)
                {
                    CompWebAppTile tile = (CompWebAppTile)child;
                    if (tile.HasProgressBar())
                        totalCount++;

                    if (tile.IsProgressBarTimeOut())
                        timeoutCount++;
                }
            }
            FSLogger.Debug(string.Format("[{0}] ProgressTile {1}, TimeoutTile {2}",this.ID, totalCount, timeoutCount));

            if (timeoutCount > 0)
            {
                FSLogger.Debug("[" + this.ID + "] Reload children tiles.");
                this.ReloadChild();
            }
            else if(totalCount > 0)
            {
                FSLogger.Debug("[" + this.ID + "] Update children tiles.");

                foreach (Component child in m_control.listComponent)
                {
                    if (child is CompWebAppTile)
                    {
                        // Elements are updated before the item, so the item is rebuilt from the
                        // refreshed element data.
                        child.UpdateElements();
                        child.UpdateItem();
                    }
                }
            }
        }

        /// <summary>
        /// Implementation of WebAppLayer's element.
        /// </summary>
        private class WebAppLayerElement : Element
        {
            /// <summary>
            /// The json string is passed to the base element unchanged; it defaults to null.
            /// </summary>
            public WebAppLayerElement(Entity parent, string json = null)
                : base(parent, json)
            { 
            }

            /// <summary>
            /// Overridden update method; the layer element has nothing to update.
            /// </summary>
            public override void Update()
            {
            }
        }
    }
}
