/*
 * Tracks one hotplug detection through three states. Each state is an object that replaces itself
 * by assigning Handler.HotplugState. The initial state takes a snapshot of the current source list
 * on the first vconf event and then moves to detecting. Detecting waits until both a vconf event
 * and a source-list event have arrived, in either order. It then polls the source list for up to
 * six half-second rounds, until every candidate has a detected name, builds the add-to-home list,
 * notifies the handler and moves to the detected state, which only answers queries. Reset from
 * detecting or detected goes back to the initial state, and data moves forward through the copy
 * constructors.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using static Tizen.Tv.App.FirstScreen.Components.AddToHomeHandler;
using static Tizen.Tv.App.FirstScreen.Components.HandlerManager;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public abstract class HotplugState
    {
        public enum EHotplugState
        {
            Initializing = 0,
            Detecting,
            DetectedSuccess,
            DetectedFailure
        }

        public AddToHomeHandler Handler { get; set; }
        public Dictionary<string, SourceInfo> PreSourceList
        {
            get { return preSourceList; }
            set { preSourceList = value; }
        }
        public Dictionary<string, EAddToHomeMode> AddToHomeSourceList
        {
            get { return addToHomeSourceList; }
            set { addToHomeSourceList = value; }
        }

        // HandleVconf
        public abstract void HandleVconf();

        // HandleHotplugSourceList
        public abstract void HandleSourceList(Dictionary<string, SourceInfo> sourceList);

        // reset
        public abstract void Reset();

        // GetAddToHomeSourceList
        public abstract void GetAddToHomeSourceList(out Dictionary<string, EAddToHomeMode> sourceList);

        /// <summary>
        /// These backing fields are protected so that subclasses can pass them directly as out
        /// arguments, which C# does not allow for properties.
        /// </summary>
        protected Dictionary<string, SourceInfo> preSourceList = null;
        protected Dictionary<string, EAddToHomeMode> addToHomeSourceList = null;
    }

    // InitialState
    //      - vconf 처리           ==> Detecting
    //      - source list 처리     ==> N/A
    //      - reset 호출           ==> Do Nothing
    // Detecting
    //      - vconf 처리           ==> Detecting
    //      - source list 처리     ==> Detected
    //      - reset 호출           ==> InitialState
    // Detected(Success)
    //      - vconf 처리           ==> NA
    //      - source list 처리     ==> NA
    //      - reset 호출           ==> InitialState
    internal class InitialState : HotplugState
    {
        /// <summary>
        /// Only the handler is carried over, so any snapshot or result held by the old state is
        /// dropped.
        /// </summary>
        public InitialState(HotplugState state)
            : this(state.Handler)
        { }

        public InitialState(AddToHomeHandler handler)
        {
            Handler = handler;
            PreSourceList = null;
            AddToHomeSourceList = null;
        }

        /// <summary>
        /// The snapshot must be stored before the transition, because the DetectingState copy
        /// constructor reads PreSourceList from this object.
        /// </summary>
        public override void HandleVconf()
        {
            Logger.Error(@"HandleVconf - InitialState");

            // Get Current Source List
            GetCurrentSourceList(out preSourceList);

            // 이전 source list를 먼저 받는다.
            // Move to Next Step
            Handler.HotplugState = new DetectingState(this);
        }

        public override void HandleSourceList(Dictionary<string, SourceInfo> sourceList)
        {
            Logger.Error("InitialState ==> Do Nothing!!!");
        }
        public override void Reset()
        {
            Logger.Error("InitialState ==> Do Nothing!!!");
        }
        /// <summary>
        /// No result exists before detection completes, so callers always get null here.
        /// </summary>
        public override void GetAddToHomeSourceList(out Dictionary<string, EAddToHomeMode> sourceList)
        {
            Logger.Error("GetAddToHomeSourceList");
            sourceList = null;
        }
    }

    internal class DetectingState : HotplugState
    {
        public DetectingState(HotplugState state)
            : this(state.Handler, state.PreSourceList)
        { }

        /// <summary>
        /// Both done flags must be set, in either order, before checking starts; checkStarted keeps
        /// later events from starting a second check.
        /// </summary>
        private bool doneVconf = false;
        private bool doneSourceList = false;
        private bool checkStarted = false;
        /// <summary>
        /// Holds the source list read after polling, which CreateAddToHomeSourceList passes on.
        /// </summary>
        private Dictionary<string, SourceInfo> postSourceList;

        public DetectingState(AddToHomeHandler handler, Dictionary<string, SourceInfo> preSourceList)
        {
            Handler = handler;
            PreSourceList = preSourceList;
            AddToHomeSourceList = null;
        }
        public override void HandleVconf()
        {
            Logger.Error("HandleVconf - DetectingState");

            doneVconf = true;

            // The list is read here only when the source-list event arrived first; otherwise
            // postSourceList stays unset until StateChangeCheck reads it.
            if (doneSourceList)
            {
                // Hotplug 로 들어온 SourceList 는 신뢰할 수 없다.
                // 진짜 Source List 를 받는다.
                GetCurrentSourceList(out postSourceList);
            }

            StateChangeCheck();
        }

        /// <summary>
        /// The passed list is not used; only the arrival of the event is recorded.
        /// </summary>
        public override void HandleSourceList(Dictionary<string, SourceInfo> sourceList)
        {
            Logger.Error("HandleSourceList - DetectingState");

            doneSourceList = true;
            StateChangeCheck();
        }
        public override void Reset()
        {
            Logger.Error("Reset - DetectingState");

            // Move to Next Step
            Handler.HotplugState = new InitialState(this);
        }

        public override void GetAddToHomeSourceList(out Dictionary<string, EAddToHomeMode> sourceList)
        {
            Logger.Error("GetAddToHomeSourceList");
            sourceList = null;
        }

        /// <summary>
        /// async void, so callers return before the wait ends. A Reset during the wait replaces
        /// this state, and the continuation then stops without notifying or changing
        /// Handler.HotplugState.
        /// </summary>
        private async void StateChangeCheck()
        {
            Logger.Error("StateChangeCheck - DetectingState");

            // Example: a vconf event and then a source-list event. The first call sees
            // doneSourceList false and returns; the second call passes. Any later event sees
            // checkStarted true and returns.
            if (doneVconf && doneSourceList && !checkStarted)
            {
                checkStarted = true;
                // Candidates 마무리 확인
                // 최대 500 msec * 6회 우선 처리

                await TryToCheckCandidates();

                if (!ReferenceEquals(Handler.HotplugState, this))
                {
                    return;
                }

                // The list is read again after polling so that it includes names filled in during
                // the wait.
                GetCurrentSourceList(out postSourceList);
                CreateAddToHomeSourceList();
                // Notify and the transition come after CreateAddToHomeSourceList, because
                // DetectedState copies AddToHomeSourceList from this object.
                Notify();

                // Move to Next Step
                Handler.HotplugState = new DetectedState(this);
            }
        }

        private async System.Threading.Tasks.Task TryToCheckCandidates()
        {
            // There are at most six rounds of 500 ms, about 3 s. The delay comes before each read,
            // so even a quick success waits 500 ms.
            for (int i = 0; i < 6; i++)
            {
                await System.Threading.Tasks.Task.Delay(500);

                Dictionary<string, SourceInfo> postSourceList;
                GetCurrentSourceList(out postSourceList);
                List<string> candidates;
                GetAddedAndModifiedSourceIDList(postSourceList, out candidates);
                // With no added or modified sources there is nothing to wait for.
                if (candidates.Count == 0)
                {
                    break;
                }

                int count = 0;
                Logger.Error($"Candidate Count:[{candidates.Count}]");

                foreach (string id in candidates)
                {
                    // A candidate counts as ready when its DetectedName is non-empty; for example,
                    // 3 candidates with 2 named give count 2, so another round follows.
                    if (postSourceList[id].DetectedName != null && postSourceList[id].DetectedName.Length > 0)
                    {
                        Logger.Error($"   candidates:[{id}]");
                        ++count;
                    }
                }

                if (count != candidates.Count)
                {
                    Logger.Error($@"Check Again!!!");
                }
                else
                {
                    break;
                }
            }
        }

        private void CreateAddToHomeSourceList()
        {
            Logger.Error(@"CreateAddToHomeSourceList - DetectingState");

            // The handler's InitSourceListFromHotplug and the newly read list produce the result,
            // which is written straight into the protected field.
            AddToHomeHandler.GetAddToHomeSourceList(Handler.InitSourceListFromHotplug, postSourceList, out addToHomeSourceList);
        }

        private void Notify()
        {
            Logger.Error($"DetectingState - Notify - Count : [{addToHomeSourceList?.Count}]");

            // The null-conditional comparison is false for a null list, so nothing is sent when
            // the list is null or empty.
            if (addToHomeSourceList?.Count > 0)
            {
                Handler.NotifyAddToHome(addToHomeSourceList, EAddToHomeFrom.Hotplug);
            }
        }

    }

    internal class DetectedState : HotplugState
    {
        public DetectedState(HotplugState state)
            : this(state.Handler, state.AddToHomeSourceList)
        { }

        /// <summary>
        /// PreSourceList is cleared, and only the detection result is kept.
        /// </summary>
        public DetectedState(AddToHomeHandler handler, Dictionary<string, EAddToHomeMode> addToHomeSourceList)
        {
            Handler = handler;
            PreSourceList = null;
            AddToHomeSourceList = addToHomeSourceList;
        }

        /// <summary>
        /// Events after detection are ignored until Reset.
        /// </summary>
        public override void HandleVconf()
        {
        }

        public override void HandleSourceList(Dictionary<string, SourceInfo> sourceList)
        {
        }
        public override void Reset()
        {
            Logger.Error("Reset - DetectedState");

            // Move to Next Step
            Handler.HotplugState = new InitialState(this);
        }

        public override void GetAddToHomeSourceList(out Dictionary<string, EAddToHomeMode> sourceList)
        {
            Logger.Error("GetAddToHomeSourceList");
            // Returns the stored result, which may be null or empty if detection found nothing.
            sourceList = this.AddToHomeSourceList;
        }
    }
}
