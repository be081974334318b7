/*
 * Runs the hotplug state object from the HotplugStatus config value. InitializeHotplug starts in
 * InitialState and subscribes to HotplugStatus. Its changes reach OnHotplugEvent through the int
 * OnChange callback and EventManager.Send.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public partial class AddToHomeHandler : IReset, IConfigIntListener, IConfigStrListener, IServiceListChangedListener
    {
        /// <summary>
        /// Replaced by OnHotplugEvent when a success event arrives in DetectedState. It is also fed
        /// by NotifySourceListChangedEvent.
        /// </summary>
        public HotplugState HotplugState { get; set; }
        /// <summary>
        /// Snapshot taken at the INITIAL event. It is null when no HDMI, AV or component input
        /// exists.
        /// </summary>
        public Dictionary<string, SourceInfo> InitSourceListFromHotplug { get; private set; }

        private void InitializeHotplug()
        {
            HotplugState = new InitialState(this);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.HotplugStatus, this);
        }

        private void OnHotplugEvent(EventManager.Object context)
        {
            Logger.Error("OnHotplugEvent for MAIN Thread");
            switch ((int)context.param[0])
            {
                case (int)ConfigAdapter.EIntHotplugEvent.HOTPLUG_EVENT_INITIAL:
                    Logger.Error("  Hotplug - Initial --> Update InitSourceListFromHotplug");
                    HotplugState.Reset();
                    Dictionary<string, SourceInfo> srcInfoList;
                    GetCurrentSourceList(out srcInfoList);
                    InitSourceListFromHotplug = srcInfoList;
                    break;

                case (int)ConfigAdapter.EIntHotplugEvent.HOTPLUG_EVENT_DETECTING:
                    Logger.Error("  Hotplug - Detecting");
                    HotplugState.Reset();
                    HotplugState.HandleVconf();
                    break;

                case (int)ConfigAdapter.EIntHotplugEvent.HOTPLUG_EVENT_DETECTING_SUCCESS:
                    Logger.Error("  Hotplug - DetectingSuccess");

                    // A success while already in DetectedState wraps that state in a new
                    // DetectingState and asks SourceManager to refresh the list. HandleVconf then
                    // runs on the new state.
                    if (HotplugState is DetectedState)
                    {
                        HotplugState = new DetectingState(HotplugState);
                        SourceManager.GetInstance().TryToUpdateSourceList();
                    }

                    HotplugState.HandleVconf();
                    break;

                // Failure, NONE and any unknown value all just reset the state.
                case (int)ConfigAdapter.EIntHotplugEvent.HOTPLUG_EVENT_DETECTING_FAIL:
                case (int)ConfigAdapter.EIntHotplugEvent.HOTPLUG_EVENT_NONE:
                default:
                    Logger.Error("  Hotplug - DetectingFailure or NONE");
                    HotplugState.Reset();
                    break;
            }
        }
    }
}
