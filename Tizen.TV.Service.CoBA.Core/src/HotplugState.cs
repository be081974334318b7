/*
 * A state machine tracks one hotplug detection cycle for an AddToHomeHandler. InitialState waits
 * for a vconf event, snapshots the current source list and hands over to DetectingState.
 * DetectingState waits until both a vconf event and a source-list event have arrived, in either
 * order. It then polls until the new sources have detected names, builds the add-to-home list,
 * notifies the handler and moves to DetectedState, which keeps that list until Reset returns to
 * InitialState. Each transition assigns Handler.HotplugState a new state built from the current
 * one, which carries Handler plus PreSourceList (into Detecting) or AddToHomeSourceList (into
 * Detected).
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    // interface of State
    internal abstract class HotplugState
    {
        /// <summary>
        /// Owner whose HotplugState property holds the active state; every transition replaces that
        /// property, so a state object is never reused after it is left.
        /// </summary>
        public AddToHomeHandler Handler { get; set; }

        /// <summary>
        /// Kept as a protected field rather than only a property because GetCurrentSourceList fills
        /// it through an out argument, which a property cannot receive.
        /// </summary>
        protected Dictionary<string, SourceInfo> preSourceList;
        public Dictionary<string, SourceInfo> PreSourceList
        {
            get
            {
                return preSourceList;
            }
            set
            {
                preSourceList = value;
            }
        }
        /// <summary>
        /// Protected for the same reason: CreateAddToHomeSourceList writes it through an out
        /// argument.
        /// </summary>
        protected Dictionary<string, AddToHomeHandler.AddToHomeMode> addToHomeSourceList;
        public Dictionary<string, AddToHomeHandler.AddToHomeMode> AddToHomeSourceList
        {
            get
            {
                return addToHomeSourceList;
            }
            set
            {
                addToHomeSourceList = value;
            }
        }

        public abstract void HandleVconf();

        public abstract void HandleSourceList(Dictionary<string, SourceInfo> sourceList);

        public abstract void Reset();

        /// <summary>
        /// Only DetectedState yields a real list; InitialState and DetectingState set the out value
        /// to null.
        /// </summary>
        public abstract void GetAddToHomeSourceList(out Dictionary<string, AddToHomeHandler.AddToHomeMode> sourceList);
    }

    internal class InitialState : HotplugState
    {
        /// <summary>
        /// Only the handler is carried over; both lists start null, so a Reset discards any
        /// snapshot or result.
        /// </summary>
        public InitialState(HotplugState state)
            : this(state.Handler)
        {
        }

        public InitialState(AddToHomeHandler handler)
        {
            this.Handler = handler;
            this.PreSourceList = null;
            this.AddToHomeSourceList = null;
        }

        public override void HandleVconf()
        {
            FSLogger.Error("HandleVconf - InitialState");
            // The snapshot must be stored before the transition, because the DetectingState
            // constructor copies PreSourceList from this object.
            AddToHomeHandler.GetCurrentSourceList(out preSourceList);
            Handler.HotplugState = new DetectingState(this); // transition to DetectingState
        }

        public override void HandleSourceList(Dictionary<string, SourceInfo> sourceList)
        {
            // A source-list event before any vconf event is dropped, so it does not count toward
            // the next detection.
            FSLogger.Error("InitialState ==> Do Nothing!!!");
        }

        public override void Reset()
        {
            FSLogger.Error("InitialState ==> Do Nothing!!!");
        }

        // query
        public override void GetAddToHomeSourceList(out Dictionary<string, AddToHomeHandler.AddToHomeMode> sourceList)
        {
            FSLogger.Error("GetAddToHomeSourceList");
            sourceList = null;
        }
    }

    internal class DetectingState : HotplugState
    {
        public DetectingState(HotplugState state)
            : this(state.Handler, state.PreSourceList)
        {
        }

        /// <summary>
        /// The two done flags let the vconf and source-list events arrive in either order;
        /// checkStarted lets StateChangeCheck run its body at most once per state object.
        /// </summary>
        private bool doneVconf = false;
        private bool doneSourceList = false;
        private bool checkStarted = false;
        private Dictionary<string, SourceInfo> postSourceList;

        public DetectingState(AddToHomeHandler handler, Dictionary<string, SourceInfo> preSourceList)
        {
            this.Handler = handler;
            this.PreSourceList = preSourceList;
            this.AddToHomeSourceList = null;
        }

        public override void HandleVconf()
        {
            FSLogger.Error("HandleVconf - DetectingState");

            doneVconf = true;
            // Only taken when the source list arrived first; StateChangeCheck overwrites
            // postSourceList again after polling anyway.
            if (doneSourceList)
            {
                AddToHomeHandler.GetCurrentSourceList(out postSourceList);
            }

            StateChangeCheck();
        }

        public override void HandleSourceList(Dictionary<string, SourceInfo> sourceList)
        {
            FSLogger.Error("HandleSourceList - DetectingState");

            doneSourceList = true;
            StateChangeCheck();
        }

        public override void Reset()
        {
            FSLogger.Error("Reset - DetectingState");
            // Abandons detection; a StateChangeCheck still waiting sees the replaced state and
            // stops.
            Handler.HotplugState = new InitialState(this); // transition to InitialState
        }

        // query
        public override void GetAddToHomeSourceList(out Dictionary<string, AddToHomeHandler.AddToHomeMode> sourceList)
        {
            FSLogger.Error("GetAddToHomeSourceList");
            sourceList = null;
        }

        /// <summary>
        /// async void: the caller returns at the first await; vconf and source-list events that
        /// arrive meanwhile start no second check, and a Reset during the wait replaces this
        /// state, after which the continuation stops without notifying or changing
        /// Handler.HotplugState. Exceptions thrown after the await are not seen by the caller.
        /// </summary>
        private async void StateChangeCheck()
        {
            FSLogger.Error("StateChangeCheck - DetectingState");
            if (doneVconf && doneSourceList && !checkStarted)
            {
                checkStarted = true;
                await TryToCheckCandidates();

                if (!ReferenceEquals(Handler.HotplugState, this))
                {
                    return;
                }

                // latest info is needed for adapt missing info not to be missed
                AddToHomeHandler.GetCurrentSourceList(out postSourceList);
                // Order matters: the list is built before Notify reads it, and both happen before
                // the transition, because DetectedState copies AddToHomeSourceList from this
                // object.
                CreateAddToHomeSourceList();
                Notify();
                Handler.HotplugState = new DetectedState(this); // transition to DetectedState
            }
        }

        /// <summary>
        /// Polls at most 6 rounds, each after a 500 ms delay, so about 3 s at worst. It stops early
        /// when no source is added or modified, or when every candidate has a non-empty
        /// DetectedName. For example, with 2 candidates and only 1 named, count 1 differs from 2
        /// and another round runs. After the sixth round it returns whatever the state.
        /// </summary>
        private async Task TryToCheckCandidates()
        {
            for (int n = 0; n < 6; n++)
            {
                await Task.Delay(500);

                Dictionary<string, SourceInfo> currentSourceList;
                AddToHomeHandler.GetCurrentSourceList(out currentSourceList);
                List<string> candidates;
                AddToHomeHandler.GetAddedAndModifiedSourceIDList(currentSourceList, out candidates);
                if (candidates.Count == 0)
                    break;

                int count = 0;
                FSLogger.Error("Candidate Count:[" + candidates.Count + "]");
                foreach (string id in candidates)
                {
                    if ((currentSourceList[id].DetectedName != null) && currentSourceList[id].DetectedName.Length > 0)
                    {
                        FSLogger.Error("   candidates:[" + id + "]");
                        count++;
                    }
                }
                if (count == candidates.Count)
                    break;

                FSLogger.Error("Check Again!!!");
            }
        }

        private void CreateAddToHomeSourceList()
        {
            FSLogger.Error("CreateAddToHomeSourceList - DetectingState");
            // Combines the handler's InitSourceListFromHotplug with the post-wait snapshot; the
            // result goes straight into the protected field.
            AddToHomeHandler.GetAddToHomeSourceList(Handler.InitSourceListFromHotplug, postSourceList, out addToHomeSourceList);
        }

        private void Notify()
        {
            FSLogger.Error("DetectingState - Notify - Count : [" + AddToHomeSourceList?.Count + "]");
            // A null list makes the lifted comparison false, so neither null nor an empty list
            // triggers a notification.
            if (AddToHomeSourceList?.Count > 0)
                Handler.NotifyAddToHome(AddToHomeSourceList, AddToHomeHandler.AddToHomeFrom.Hotplug);
        }
    }

    internal class DetectedState : HotplugState
    {
        public DetectedState(HotplugState state)
            : this(state.Handler, state.AddToHomeSourceList)
        {
        }

        /// <summary>
        /// A terminal state until Reset: vconf and source-list events are ignored here.
        /// </summary>
        public DetectedState(AddToHomeHandler handler, Dictionary<string, AddToHomeHandler.AddToHomeMode> addToHomeSourceList)
        {
            this.Handler = handler;
            this.PreSourceList = null;
            this.AddToHomeSourceList = addToHomeSourceList;
        }

        public override void HandleVconf()
        {
            // Do Nothing
        }

        public override void HandleSourceList(Dictionary<string, SourceInfo> sourceList)
        {
            // Do Nothing
        }

        public override void Reset()
        {
            FSLogger.Error("Reset - DetectedState");
            Handler.HotplugState = new InitialState(this); // transition to InitialState
        }

        // query
        public override void GetAddToHomeSourceList(out Dictionary<string, AddToHomeHandler.AddToHomeMode> sourceList)
        {
            FSLogger.Error("GetAddToHomeSourceList");
            // Hands out the same dictionary reference, not a copy.
            sourceList = this.AddToHomeSourceList;
        }
    }
}
