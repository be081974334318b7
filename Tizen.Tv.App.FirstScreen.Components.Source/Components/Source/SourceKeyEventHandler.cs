/*
 * Cycles focus through the source entries of a source layer when the source key is pressed, then
 * switches the actual input source after a short wait. A key event from the BPI registration runs
 * OnProcessSourceKey, which computes the next entry, stops any pending timer and focuses that
 * entry, remembering its ID in toBeSetFocusedComponentID. Callers then use SetAutoSourceChange
 * with the focused ID to start a background timer thread. If that ID still matches when about two
 * seconds pass and TTS is off, DoSourceChange is queued through EventManager and calls the
 * matching component's own DoSourceChange. RequestStopTimer and ResetAutoSourceChange cancel or
 * restart that wait by clearing timerEnable and joining the thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;


namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    /// <summary>
    /// The app-list callbacks of IChangeApp are empty here; OnBPIEvent is the entry point for key
    /// presses.
    /// </summary>
    public class SourceKeyEventHandler : IChangeApp, OnBPIListener
    {
        /// <summary>
        /// Layer whose visible children form the cycle of source entries; OnBPIEvent ignores keys
        /// unless this component is still valid.
        /// </summary>
        private CompSourceLayer sourceLayerComponent = null;
        /// <summary>
        /// Built with this handler as its listener and used only to look up components by ID in
        /// SourceComponent.
        /// </summary>
        private AppListManager alm;

        /// <summary>
        /// Set by SetFocus and compared against the ID given to SetAutoSourceChange, so a timer
        /// only starts for the entry this handler itself focused. It is cleared on a failed focus,
        /// on a finished or stopped timer, or on a mismatched request.
        /// </summary>
        private string toBeSetFocusedComponentID = null;     // to set focus to each component
        /// <summary>
        /// Layer children that are never cycled to; focusing one of them makes a source key press
        /// keep the current source.
        /// </summary>
        private readonly List<string> defaultSourceList = new List<string> { CompSourceConnectionGuide.CLASS_ID, CompSourceUniversalRemote.CLASS_ID };

        /// <summary>
        /// The timer thread fires only once its counted time exceeds this value, so with 10 ms
        /// steps it fires after 201 sleeps, about 2010 ms.
        /// </summary>
        private static readonly int AUTO_SOURCE_CHANGE_ELAPSEDTIME = 2000;       // 2 seconds
        private static readonly int DELAY_FOR_LOOP = 10;    // 10 ms


        /// <summary>
        /// At most one reference is kept; RequestStopTimer joins it and sets it back to null.
        /// </summary>
        private System.Threading.Thread autoSourceChangeTimerThread = null;
        /// <summary>
        /// Written by the caller's thread and polled by the timer thread every DELAY_FOR_LOOP ms;
        /// setting it false makes the loop end without firing.
        /// </summary>
        private bool timerEnable = false;


        /// <summary>
        /// Registration with BPI happens last, after the layer and the AppListManager exist,
        /// because OnBPIEvent uses both.
        /// </summary>
        public SourceKeyEventHandler(CompSourceLayer sourceLayerComponent)
        {
            using (new CheckTime("SourceKeyEventHandler:Constructor"))
            {
                this.sourceLayerComponent = sourceLayerComponent;
                this.alm = new AppListManager(this);

                this.timerEnable = false;

                Presentation.BPI.GetInstance().RegisterEvent(this);
            }
        }

        /// <summary>
        /// Unregisters from key events and joins any running timer thread before dropping its
        /// references.
        /// </summary>
        ~SourceKeyEventHandler()
        {
            Common.Logger.Debug("");
            Presentation.BPI.GetInstance().UnregisterEvent(this);

            this.RequestStopTimer();

            alm = null;
            sourceLayerComponent = null;
        }

        /// <summary>
        /// Only the source key is handled, and only while the layer component is still valid.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            if (e == BPIEvent.KeySource)
            {
                if (CompSourceCommon.IsValidComponent(CompSourceLayer.CLASS_ID, this.sourceLayerComponent))
                {
                    Common.Logger.Debug("Source key pressed");
                    OnProcessSourceKey();
                }
            }
        }

        /// <summary>
        /// Any exception from the steps below, such as NextSourceComponentID finding no focused
        /// entity, is logged and leaves focus unchanged. The timer is stopped before the new focus
        /// is set, so an earlier countdown cannot switch to a stale entry.
        /// </summary>
        private void OnProcessSourceKey()
        {
            using (new CheckTime("SourceKeyEventHandler:OnProcessSourceKey"))
            {
                try
                {
                    string currentSourceComponentID = this.CurrentSourceComponentID();
                    if (currentSourceComponentID == null)
                    {
                        /* Nothing in the layer source - From SourceInfo --> NP will send TV source to start even without any event */
                        Common.Logger.Debug("currentSourceComponentID is null ---> Set To TV!!!");
                        // Falling back to the TV source ID keeps cycling possible before
                        // SourceManager reports any current source.
                        currentSourceComponentID = CompSourceCommon.GenerateComponentID(ESourceType.TV, ESourceType.TV.ToString());
                    }

                    /* Get Next Source Component ID */
                    string nextSourceComponentID = this.NextSourceComponentID(currentSourceComponentID);

                    /* Next Source Component */
                    Component sourceComponentNext = this.SourceComponent(nextSourceComponentID);

                    /* Timer Stop */
                    this.RequestStopTimer();

                    /* SetFocus */
                    this.SetFocus(sourceComponentNext);
                }
                catch (Exception e)
                {
                    Common.Logger.Debug("Exception: " + e);
                }
            }
        }

        /// <summary>
        /// Returns null when SourceManager gives no ID; otherwise it builds the component ID from
        /// the source's type and ID, the same form the layer's children use.
        /// </summary>
        private string CurrentSourceComponentID()
        {
            string sourceID = null;
            SourceManager.GetInstance().GetCurrentSourceID(out sourceID);

            if (sourceID == null)
            {
                Common.Logger.Debug("Cannot get Current Source ID");
                return null;
            }

            ESourceType type = SourceManager.GetInstance().SourceType(sourceID);
            string sourceComponentID = CompSourceCommon.GenerateComponentID(type, sourceID);
            Common.Logger.Debug("  current sourceID : " + sourceComponentID);
            return sourceComponentID;
        }

        /// <summary>
        /// Returns the ID after the focused one among the layer's visible children, leaving out the
        /// default entries, and wraps around at the end. For example, with sources [TV, HDMI1,
        /// HDMI2] and HDMI2 focused, index 2 equals count minus 1, so TV comes next. Focus outside
        /// the layer or on a default entry returns the current source instead.
        /// </summary>
        private string NextSourceComponentID(string currentSourceComponentID)
        {
            string sourceComponentIDNext;
            List<string> list = new List<string>();
            sourceLayerComponent.GetSortedVisibleChildList(ref list);

            foreach (string source in list)
            {
                Common.Logger.Debug("  source  : " + source);
            }

            // The exception ends OnProcessSourceKey through its catch, so nothing gets focused.
            if (Component.FocusedEntity() == null)
            {
                throw new Exception("Component.FocusedEntity() returns null ---> DO NOT SetFocus");
            }

            Component component = Component.FocusedEntity() as Component;
            Common.Logger.Debug("focused component ID : " + component?.ID);

            if ((component != null) && (component.Parent.ID == sourceLayerComponent.ID))      // if focused componet is source layer child
            {
                if ((component.ID != CompSourceConnectionGuide.CLASS_ID) && (component.ID != CompSourceUniversalRemote.CLASS_ID))       // cannot select as default source
                {
                    // Except also drops repeated IDs, so the order is that of the sorted visible
                    // list without its defaults.
                    List<string> onlySourceList = list.Except(defaultSourceList).ToList();
                    foreach (var source in onlySourceList)
                    {
                        Common.Logger.Debug("  source only : " + source);
                    }

                    int totalSourceCount = onlySourceList.Count;
                    int currentSourceIndex = onlySourceList.IndexOf(currentSourceComponentID);
                    int focusedComponentIndex = onlySourceList.IndexOf(component.ID);

                    /* For Debugging */
                    Common.Logger.Debug(String.Format("   total : {0}    current source index: {1}   focused component index: {2}", totalSourceCount, currentSourceIndex, focusedComponentIndex));


                    // The focused entry takes priority over the playing source, so repeated key
                    // presses advance from where focus already is.
                    if (focusedComponentIndex >= 0)     // if selected component is in the source list
                    {
                        Common.Logger.Debug(String.Format("    valid focusedComponentIndex:[{0}]", focusedComponentIndex));
                        currentSourceIndex = focusedComponentIndex;
                    }

                    // If neither ID is in the list, the index stays -1 and the next entry is at
                    // index 0. An empty list also gives -1 == -1, and reading index 0 then throws
                    // into the caller's catch.
                    if (currentSourceIndex == totalSourceCount - 1)         // if current source is the last one...
                    {
                        sourceComponentIDNext = onlySourceList[0];      // --> 0
                    }
                    else                                                    // else...
                    {
                        sourceComponentIDNext = onlySourceList[currentSourceIndex + 1];     // --> current + 1
                    }
                }
                else        // if focused component is default source...
                {
                    sourceComponentIDNext = currentSourceComponentID;       // --> do not change (only request timing change)
                }
            }
            else        // if focused component is not source layer child...
            {
                sourceComponentIDNext = currentSourceComponentID;       // --> do not change (only request timing change)
            }

            Common.Logger.Debug(String.Format("    Next Source Component ID:[{0}]", sourceComponentIDNext));

            return sourceComponentIDNext;
        }

        /// <summary>
        /// Of all components AppListManager returns for the ID, the first one placed directly under
        /// a source layer is chosen; if there is none, null is returned.
        /// </summary>
        private Component SourceComponent(string sourceComponentID)
        {
            List<Component> componentList = new List<Component>();
            alm.GetComponents(sourceComponentID, ref componentList);

            foreach (var comp in componentList)
            {
                Common.Logger.Debug("  Source Candidates : " + comp.ClassID);
            }

            Component sourceComponent = componentList.Where(comp => comp.Parent.ClassID == CompSourceLayer.CLASS_ID).FirstOrDefault();

            Common.Logger.Debug("  Found!!! Source Component : " + sourceComponent?.ID);

            return sourceComponent;
        }

        /// <summary>
        /// A null or failing component lands in the catch, which clears the pending ID so a later
        /// SetAutoSourceChange cannot start a timer for it.
        /// </summary>
        private void SetFocus(Component component)
        {
            try
            {
                Common.Logger.Debug(String.Format("SetFocus to {0}", component.ID));
                // The ID is stored before SetFocus, so a call to SetAutoSourceChange made while
                // focusing already sees it.
                toBeSetFocusedComponentID = component.ID;
                component.SetFocus();
            }
            catch (Exception e)
            {
                toBeSetFocusedComponentID = null;
                Common.Logger.Error(String.Format("Cannot do SetFocus() - Exception : {0}", e));
            }
        }

        /// <summary>
        /// Returns true only when ID differs from the playing source and equals the entry this
        /// handler last focused; a timer thread then starts. Every other path, including an
        /// exception, clears the pending ID and returns false.
        /// </summary>
        public bool SetAutoSourceChange(string ID)
        {
            Common.Logger.Debug(String.Format("SetAutoSourceChange --- ID:[{0}]", ID));

            try
            {
                string sourceComponentIDCurr = CurrentSourceComponentID();     // Get Current Source Component ID
                Common.Logger.Debug(string.Format("Current Source:[{0}]  New ID:[{1}]", sourceComponentIDCurr, ID));

                // Focusing the source that is already playing needs no switch, so no timer starts.
                if (sourceComponentIDCurr == ID)        // if requested ID is current source...
                {
                    Common.Logger.Debug(string.Format("  Current Source Component ID was requested... ID:[{0}] ---> need to stop!!!", ID));
                    toBeSetFocusedComponentID = null;
                    return false;               // do not start timer...
                }

                if (toBeSetFocusedComponentID == ID)     // if ID to be set to Focus...
                {
                    this.autoSourceChangeTimerThread = null;
                    this.timerEnable = true;
                    // The thread polls timerEnable, so timerEnable is set true before Start.
                    this.autoSourceChangeTimerThread = new Thread(this.AutoSourceChangeTimerThread);
                    autoSourceChangeTimerThread.Start();
                    return true;            // start timer
                }
            }
            catch (Exception e)
            {
                Common.Logger.Error(String.Format("{0}", e));
            }

            toBeSetFocusedComponentID = null;
            return false;
        }

        /// <summary>
        /// Joins the running timer but keeps the pending ID, so a later SetAutoSourceChange with
        /// the same ID can start a fresh full two-second wait.
        /// </summary>
        public void ResetAutoSourceChange(string ID)
        {
            Common.Logger.Debug(String.Format("ResetAutoSourceChange - Next:[{0}], Request:[{1}]", toBeSetFocusedComponentID, ID));
            /* Return to start from zero time */
            this.RequestStopTimer(keepID: true);
        }

        /// <summary>
        /// Runs on its own thread. It counts sleeps rather than reading a clock and ends either
        /// when timerEnable turns false or when time runs out.
        /// </summary>
        private void AutoSourceChangeTimerThread()
        {
            int elapsedTime = 0;
            bool isTimerEnd = false;

            while (timerEnable == true)
            {
                Thread.Sleep(DELAY_FOR_LOOP);

                elapsedTime += DELAY_FOR_LOOP;      // elapsed Time calculation

                if (elapsedTime > AUTO_SOURCE_CHANGE_ELAPSEDTIME)
                {
                    isTimerEnd = true;
                    break;
                }
            }

            // With TTS on, the time running out changes nothing, but the pending ID is still
            // cleared below.
            if (FlagTtsEnable())
            {
                Common.Logger.Error(String.Format("TTS is ON - Do Not Change Source : [{0}]", toBeSetFocusedComponentID));
            }
            else if (timerEnable && isTimerEnd)     // it is time to source change in the timer thread...
            {
                Common.Logger.Debug(String.Format("Time to Source Change : [{0}]", toBeSetFocusedComponentID));

                if (toBeSetFocusedComponentID != null)
                {
                    // The ID is passed as the only parameter and this handler as userdata, which
                    // is the form DoSourceChange reads back.
                    EventManager.Send(DoSourceChange, new EventManager.Object(this, new object[] { toBeSetFocusedComponentID }), EventManager.Priority.High);
                }
            }

            /* Timer is stopped */
            if (isTimerEnd)
            {
                // Cleared only when time ran out; when a stop ended the loop, RequestStopTimer
                // decides whether the ID is kept.
                toBeSetFocusedComponentID = null;
            }
            Common.Logger.Debug("Timer is successfully stopped!!!");
        }
        /// <summary>
        /// Clears the flag first, then blocks until the timer thread has left its loop, which takes
        /// up to one DELAY_FOR_LOOP step. Only then is the pending ID cleared, unless keepID is
        /// true.
        /// </summary>
        private void RequestStopTimer(bool keepID = false)
        {
            this.timerEnable = false;

            try
            {
                this.autoSourceChangeTimerThread?.Join();
                Common.Logger.Debug("Timer is successfully joined!!!");
                this.autoSourceChangeTimerThread = null;

                if (keepID == false)
                {
                    toBeSetFocusedComponentID = null;
                }
            }
            catch (Exception e)
            {
                Common.Logger.Exception(e);
            }
        }

        /// <summary>
        /// If the config read does not set a value, the result stays false, so the switch goes
        /// ahead.
        /// </summary>
        private bool FlagTtsEnable()
        {
            bool isTTSEnabled = false;
            ConfigAdapter.GetInstance().GetConfigBool(ConfigAdapter.EBoolKey.Tts, out isTTSEnabled);

            return isTTSEnabled;
        }

        /// <summary>
        /// Does nothing unless userdata is a SourceKeyEventHandler. The source type taken from the
        /// second part of the component ID chooses which component class receives DoSourceChange.
        /// </summary>
        private static void DoSourceChange(EventManager.Object context)
        {
            SourceKeyEventHandler context1;
            if ((context1 = context.userdata as SourceKeyEventHandler) != null)
            {
                string sourceComponentIDNext = context.param[0].ToString();

                // Only the source part is used, for the type lookup; the full ID still selects the
                // component.
                Component.SeperateComponentID(sourceComponentIDNext, out string mainIDNext, out string sourceIDNext);

                Component sourceComponentNext = context1.SourceComponent(sourceComponentIDNext);

                // Each case casts to the class for that source type; a failed cast or missing
                // component gives null, and ?. then skips the call.
                switch (SourceManager.GetInstance().SourceType(sourceIDNext))
                {
                    case ESourceType.TV:
                        (sourceComponentNext as CompSourceTV)?.DoSourceChange();
                        break;
                    case ESourceType.AV1:
                    case ESourceType.AV2:
                    case ESourceType.AV3:
                        (sourceComponentNext as CompSourceAV)?.DoSourceChange();
                        break;
                    case ESourceType.COMP1:
                    case ESourceType.COMP2:
                    case ESourceType.COMP3:
                        (sourceComponentNext as CompSourceComponent)?.DoSourceChange();
                        break;
                    case ESourceType.HDMI1:
                    case ESourceType.HDMI2:
                    case ESourceType.HDMI3:
                    case ESourceType.HDMI4:
                        (sourceComponentNext as CompSourceHdmi)?.DoSourceChange();
                        break;
                    case ESourceType.USB:
                        (sourceComponentNext as CompSourceUsb)?.DoSourceChange();
                        break;
                    case ESourceType.PTP:
                        (sourceComponentNext as CompSourcePtp)?.DoSourceChange();
                        break;
                    case ESourceType.DLNA:
                        (sourceComponentNext as CompSourceDlna)?.DoSourceChange();
                        break;
                    case ESourceType.RVU:
                        (sourceComponentNext as CompSourceRvu)?.DoSourceChange();
                        break;
                    case ESourceType.WIDI:
                        (sourceComponentNext as CompSourceWIDI)?.DoSourceChange();
                        break;
                    // Other source types have no switch action here.
                    default:
                        break;
                }
            }
        }

        /* Not used in Source Key Event Handler */
        public void OnAddApp(string id)
        {
        }

        public void OnRemoveApp(string id)
        {
        }

        public void OnMoveApp(string id)
        {
        }
    }
}
