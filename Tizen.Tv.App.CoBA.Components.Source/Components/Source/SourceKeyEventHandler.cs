/*
 * Handles the remote's Source key by moving focus through the source components shown in the
 * source layer, then switching to the focused source on its own after a pause. A BPI key event
 * drives OnProcessSourceKey. It works out the current source, picks the next visible source
 * component, stops any running countdown, focuses that component and remembers its ID. When
 * SetAutoSourceChange is later called with that same ID, a background thread counts about two
 * seconds; ResetAutoSourceChange or another key press stops it. On expiry, unless TTS is on, a
 * high-priority event runs DoSourceChange, which finds the component and calls its type-specific
 * source change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.System.Mbr;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using System.Threading;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    /// <summary>
    /// Registers with BPI as a listener for the Source key and passes itself to AppListManager as
    /// the IChangeApp callback; the IChangeApp methods at the end do nothing.
    /// </summary>
    public class SourceKeyEventHandler : IChangeApp, OnBPIListener
    {
        /// <summary>
        /// Layer whose sorted visible children are cycled; a focused component counts as a source
        /// only if its parent has this layer's ID.
        /// </summary>
        private CompSourceLayer sourceLayerComponent;
        /// <summary>
        /// Resolves a component ID to its registered components in SourceComponent.
        /// </summary>
        private AppListManager alm;
        /// <summary>
        /// ID focused by the last Source key press. SetAutoSourceChange starts the countdown only
        /// for this ID, and DoSourceChange receives it on expiry. SetFocus sets it; failure,
        /// expiry, or a stop without keepID clears it.
        /// </summary>
        private string toBeSetFocusedComponentID;

        public void OnBPIEvent(BPIEvent e)
        {
            // Other BPI events are ignored, and the key is handled only while the source layer is
            // still a valid component.
            if (e == BPIEvent.KeySource)
            {
                if (CompSourceCommon.IsValidComponent(CompSourceLayer.CLASS_ID, sourceLayerComponent))
                {
                    FSLogger.Debug("Source key pressed");
                    OnProcessSourceKey();
                }
            }
        }

        // CompSourceLayer 새로운 방식 Sort 맵 로직에 따라 목록을 정렬한 후, 보여지고 있는 SourceComponent 들만 뽑아서 순환시켜 주는 방식

        private readonly List<string> defaultSourceList = new List<string>()
        {
            "s/source.layer.remoteworkspace",
            CompSourceConnectionGuide.CLASS_ID,
            CompSourceUniversalRemote.CLASS_ID
        };

        /// <summary>
        /// Countdown thread and its run flag. RequestStopTimer clears the flag and joins, so the
        /// loop exits after its current 10 ms sleep without counting as expired.
        /// </summary>
        private Thread autoSourceChangeTimerThread = null;
        private bool timerEnable = false;

        /// <summary>
        /// Registration with BPIFactory comes last, so events delivered after registration find alm
        /// and the layer already set.
        /// </summary>
        public SourceKeyEventHandler(CompSourceLayer sourceLayerComponent)
        {
            using (CheckTime ct = new CheckTime("SourceKeyEventHandler:Constructor"))
            {
                this.sourceLayerComponent = sourceLayerComponent;
                alm = new AppListManager(this);
                timerEnable = false;
                BPIFactory.GetInstance().RegisterEvent(this);
            }
        }

        /// <summary>
        /// Undoes the constructor: unregisters from BPI, then stops and joins any countdown before
        /// dropping references.
        /// </summary>
        ~SourceKeyEventHandler()
        {
            FSLogger.Debug();
            BPIFactory.GetInstance().UnregisterEvent(this);
            RequestStopTimer();
            alm = null;
            sourceLayerComponent = null;
        }

        private void OnProcessSourceKey()
        {
            using (CheckTime ct = new CheckTime("SourceKeyEventHandler:OnProcessSourceKey"))
            {
                try
                {
                    // A null current source, when SourceManager gives no ID, falls back to the TV
                    // component ID.
                    string currentSourceComponentID = CurrentSourceComponentID();
                    if (currentSourceComponentID == null)
                    {
                        FSLogger.Debug("currentSourceComponentID is null ---> Set To TV!!!");
                        currentSourceComponentID = CompSourceCommon.GenerateComponentID(SourceType.TV, SourceType.TV.ToString());
                    }
                    // NextSourceComponentID throws when nothing has focus; the catch below then
                    // leaves focus unchanged.
                    string nextSourceComponentID = NextSourceComponentID(currentSourceComponentID);
                    Component sourceComponent = SourceComponent(nextSourceComponentID);
                    // Stopping comes before SetFocus because RequestStopTimer clears
                    // toBeSetFocusedComponentID; called afterwards, it would wipe the ID that
                    // SetFocus just recorded.
                    RequestStopTimer();
                    // If SourceComponent found no match, sourceComponent is null; SetFocus then
                    // fails inside its own catch, clears the pending ID and logs.
                    SetFocus(sourceComponent);
                }
                catch (Exception e)
                {
                    FSLogger.Debug(string.Format("Exception: {0}", e));
                }
            }
        }

        private string CurrentSourceComponentID()
        {
            string sourceID;
            // SourceManager fills the ID through an out parameter; null means there is no current
            // source, and the caller substitutes TV.
            SourceManager.GetInstance().GetCurrentSourceID(out sourceID);
            if (sourceID == null)
            {
                FSLogger.Debug("Cannot get Current Source ID");
                return null;
            }
            SourceType sourceType = SourceManager.GetInstance().SourceType(sourceID);
            // The component ID combines the source type with the source ID, so it can be matched
            // against the layer's child IDs.
            string currentSourceComponentID = CompSourceCommon.GenerateComponentID(sourceType, sourceID);
            FSLogger.Debug("  current sourceID : " + currentSourceComponentID);

            return currentSourceComponentID;
        }

        private string NextSourceComponentID(string currentSourceComponentID)
        {
            string nextSourceComponentID;
            List<string> sourceListCurrent = new List<string>();
            // The layer fills the list in its sorted order with visible children only, which can
            // include entries from defaultSourceList.
            sourceLayerComponent.GetSortedVisibleChildList(ref sourceListCurrent);
            foreach (var item in sourceListCurrent)
            {
                FSLogger.Debug("  source  : " + item);
            }
            if (Component.FocusedEntity() == null)
            {
                throw new Exception("Component.FocusedEntity() returns null ---> DO NOT SetFocus");
            }
            Component focusedComponent = Component.FocusedEntity() as Component;
            FSLogger.Debug("focused component ID : " + focusedComponent?.ID);
            // Cycling applies only when focus is already on a real source child of this layer.
            // Focus elsewhere, or on a default entry, yields the current source, so the first
            // press just focuses it.
            if (focusedComponent != null && focusedComponent.Parent.ID == sourceLayerComponent.ID
                && !defaultSourceList.Contains(focusedComponent.ID))
            {
                // current focused component is SourceComponent !!! change next SourceComponent based on current focused component
                List<string> sourceListOnly = sourceListCurrent.Except(defaultSourceList).ToList();
                foreach (var item in sourceListOnly)
                {
                    FSLogger.Debug("  source only : " + item);
                }
                int nTotalSourceCount = sourceListOnly.Count;
                int currentSourceIndex = sourceListOnly.IndexOf(currentSourceComponentID);
                // current source is not saved in focusedComponent.ID so that when removed from the list(FSP issue) , find index with focusedComponent.ID
                int focusedComponentIndex = sourceListOnly.IndexOf(focusedComponent.ID);
                FSLogger.Debug($"   total : {nTotalSourceCount}    current source index: {currentSourceIndex}   focused component index: {focusedComponentIndex}");
                // The focused component's index wins over the playing source's, so repeated
                // presses keep advancing from the focus even when the playing source is absent
                // from the list.
                if (focusedComponentIndex >= 0)
                {
                    FSLogger.Debug($"    valid focusedComponentIndex:[{focusedComponentIndex}]");
                    currentSourceIndex = focusedComponentIndex;
                }
                // Wraps around. With sources [A, B, C] and focus on C (index 2 = count - 1), the
                // next is A; with focus on A, it is B. An index of -1, when neither ID is in the
                // list, gives index 0.
                if (currentSourceIndex == nTotalSourceCount - 1)
                {
                    nextSourceComponentID = sourceListOnly[0];
                }
                else
                {
                    nextSourceComponentID = sourceListOnly[currentSourceIndex + 1];
                }
            }
            else
            {
                // current focused component is NOT SourceComponent !!!  based on current visible source.
                nextSourceComponentID = currentSourceComponentID;
            }

            FSLogger.Debug("    Next Source Component ID:[" + nextSourceComponentID + "]");
            return nextSourceComponentID;
        }

        private Component SourceComponent(string sourceComponentID)
        {
            List<Component> componentList = new List<Component>();
            // AppListManager fills the list with every component registered under that ID.
            alm.GetComponents(sourceComponentID, ref componentList);
            foreach (var item in componentList)
            {
                FSLogger.Debug("  Source Candidates : " + item.ClassID);
            }
            // The same ID may map to several components; only the one whose parent is the source
            // layer is used. If none matches, the result is null.
            Component sourceComponent = componentList.Where(comp => comp.Parent.ClassID == CompSourceLayer.CLASS_ID).FirstOrDefault();
            FSLogger.Debug("  Found!!! Source Component : " + sourceComponent?.ID);
            return sourceComponent;
        }

        /// <summary>
        /// Records the ID before focusing so that a later SetAutoSourceChange call can match it;
        /// any exception, including one from a null component, clears it again.
        /// </summary>
        private void SetFocus(Component component)
        {
            try
            {
                FSLogger.Debug("SetFocus to " + component.ID);
                toBeSetFocusedComponentID = component.ID;
                component.SetFocus();
            }
            catch (Exception e)
            {
                toBeSetFocusedComponentID = null;
                FSLogger.Error($"Cannot do SetFocus() - Exception : {e}");
            }
        }

        /// <summary>
        /// Returns true only when a countdown was started: ID must differ from the current source
        /// and equal the ID the last Source key focused. Requesting the current source, an
        /// unmatched ID or an exception clears the pending ID and returns false.
        /// </summary>
        public bool SetAutoSourceChange(string ID)
        {
            FSLogger.Debug("SetAutoSourceChange --- ID:[" + ID + "]");
            try
            {
                string prevID = CurrentSourceComponentID();
                FSLogger.Debug($"Current Source:[" + prevID + "]  New ID:[" + ID + "]");
                if (prevID == ID)
                {
                    FSLogger.Debug("  Current Source Component ID was requested... ID:[" + ID + "] ---> need to stop!!!");
                    toBeSetFocusedComponentID = null;
                    return false;
                }
                else if (toBeSetFocusedComponentID == ID)
                {
                    // A fresh thread is created for each start, and timerEnable is set before
                    // Start so the loop does not exit at once.
                    autoSourceChangeTimerThread = null;
                    timerEnable = true;
                    autoSourceChangeTimerThread = new Thread(new ThreadStart(AutoSourceChangeTimerThread));
                    autoSourceChangeTimerThread.Start();
                    return true;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error($"{e}");
            }
            toBeSetFocusedComponentID = null;
            return false;
        }

        /// <summary>
        /// The ID argument is only logged. The countdown stops but the pending ID stays, so a later
        /// SetAutoSourceChange with the same ID can restart it.
        /// </summary>
        public void ResetAutoSourceChange(string ID)
        {
            FSLogger.Debug("ResetAutoSourceChange - Next:[" + toBeSetFocusedComponentID + "], Request:[" + ID + "]");
            RequestStopTimer(keepID: true);
        }

        // Set Focus to "Auto Source Change component (SourceModel)" when no key input and allowed time was exceeded
        private void AutoSourceChangeTimerThread()
        {
            int elapsedTime = 0;
            bool timerExpired = false;

            // Each pass sleeps 10 ms, and elapsedTime must exceed 2000, so expiry comes after 201
            // passes, about 2010 ms. Clearing timerEnable ends the loop with timerExpired still
            // false.
            while (timerEnable)
            {
                // Lock 을 걸어서 할 수도 있지만, 일단은 sleep 했다가 wake up 해서 필요조건들을 검사함.
                Thread.Sleep(DELAY_FOR_LOOP);
                elapsedTime += DELAY_FOR_LOOP;
                if (elapsedTime > AUTO_SOURCE_CHANGE_ELAPSEDTIME)
                {
                    timerExpired = true;
                    break;
                }
            }

            // TTS is checked once the loop ends, whether it expired or was stopped; when TTS is
            // on, nothing is sent.
            if (FlagTtsEnable())
            {
                // do not change source when TTS is on
                FSLogger.Error("TTS is ON - Do Not Change Source : [" + toBeSetFocusedComponentID + "]");
            }
            else if (timerEnable && timerExpired)
            {
                // Timeout
                FSLogger.Debug("Time to Source Change : [" + toBeSetFocusedComponentID + "]");
                if (toBeSetFocusedComponentID != null)
                {
                    // The change runs through FSEventManager rather than on this thread; the
                    // handler and the ID travel in the event object and are read back by
                    // DoSourceChange.
                    FSEventManager.Send(DoSourceChange, new FSEventManager.Object(this, new object[] { toBeSetFocusedComponentID }), FSEventManager.Priority.High);
                }
            }
            // The reserved ID is cleared whenever the countdown expires, so a second expiry cannot
            // replay the same change; on a stop request RequestStopTimer decides.
            if (timerExpired)
            {
                toBeSetFocusedComponentID = null;
            }
            FSLogger.Debug("Timer is successfully stopped!!!");
        }

        /// <summary>
        /// Clears the flag, then blocks until the timer thread has finished. With keepID false, the
        /// pending ID is dropped as well.
        /// </summary>
        private void RequestStopTimer(bool keepID = false)
        {
            timerEnable = false;
            try
            {
                autoSourceChangeTimerThread?.Join();
                FSLogger.Debug("Timer is successfully joined!!!");
                autoSourceChangeTimerThread = null;
                if (!keepID)
                {
                    toBeSetFocusedComponentID = null;
                }
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Reads the TTS setting from FSConfigAdapter through an out parameter.
        /// </summary>
        private bool FlagTtsEnable()
        {
            bool flagTtsEnable;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.Tts, out flagTtsEnable);
            return flagTtsEnable;
        }

        /// <summary>
        /// Runs as the FSEventManager callback; when userdata is not a SourceKeyEventHandler,
        /// nothing happens.
        /// </summary>
        private static void DoSourceChange(FSEventManager.Object context)
        {
            SourceKeyEventHandler handler = context.userdata as SourceKeyEventHandler;
            if (handler != null)
            {
                string reservedAutoSourceID = context.param[0].ToString();

                string ssID, ssInstanceID;
                // Splits the reserved component ID into two parts; only the instance part is used
                // below.
                Component.SeperateComponentID(reservedAutoSourceID, out ssID, out ssInstanceID);

                // Resolved through the handler's own SourceComponent, so it may be null; the ?.
                // calls below then do nothing, and so does a cast to the wrong class.
                Component component = handler.SourceComponent(reservedAutoSourceID);
                // The type is looked up by the instance part of the component ID; other types
                // do nothing.
                switch (SourceManager.GetInstance().SourceType(ssInstanceID))
                {
                    case SourceType.TV:
                        (component as CompSourceTV)?.DoSourceChange();
                        break;
                    case SourceType.AV1:
                    case SourceType.AV2:
                    case SourceType.AV3:
                        (component as CompSourceAV)?.DoSourceChange();
                        break;
                    case SourceType.COMP1:
                    case SourceType.COMP2:
                    case SourceType.COMP3:
                        (component as CompSourceComponent)?.DoSourceChange();
                        break;
                    case SourceType.HDMI1:
                    case SourceType.HDMI2:
                    case SourceType.HDMI3:
                    case SourceType.HDMI4:
                        (component as CompSourceHdmi)?.DoSourceChange();
                        break;
                    case SourceType.USB:
                        (component as CompSourceUsb)?.DoSourceChange();
                        break;
                    case SourceType.PTP:
                        (component as CompSourcePtp)?.DoSourceChange();
                        break;
                    case SourceType.DLNA:
                        (component as CompSourceDlna)?.DoSourceChange();
                        break;
                    case SourceType.RVU:
                        (component as CompSourceRvu)?.DoSourceChange();
                        break;
                    case SourceType.WIDI:
                        (component as CompSourceWIDI)?.DoSourceChange();
                        break;
                    default:
                        // Tuners (menu, channel list) and apps are not changed automatically.
                        break;
                }
            }
        }
        /// <summary>
        /// IChangeApp callbacks are accepted and ignored.
        /// </summary>
        public void OnAddApp(string id) { return; }
        public void OnRemoveApp(string id) { return; }
        public void OnMoveApp(string id) { return; }

        /// <summary>
        /// Countdown length in milliseconds before an automatic source change, and the sleep per
        /// loop pass in AutoSourceChangeTimerThread.
        /// </summary>
        private static readonly int AUTO_SOURCE_CHANGE_ELAPSEDTIME = 2000;
        private static readonly int DELAY_FOR_LOOP = 10;
    }
}
