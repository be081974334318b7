/*
 * Hotplug part of the launcher-source logic. It keeps the current HotplugState object and turns
 * HotplugStatus config values into resets, snapshots and state changes. On the main-thread
 * handler, plug-in records the starting source list, and a successful detection switches the state
 * and asks the source manager to refresh its list.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class AddToHomeHandler
    {
        /// <summary>
        /// State object that NotifySourceListChangedEvent passes source lists to. It starts as an
        /// InitialState.
        /// </summary>
        public HotplugState HotplugState { get; set; }
        /// <summary>
        /// Source list taken when a device is plugged in. It is null if no HDMI, AV or component
        /// source existed at that moment.
        /// </summary>
        public Dictionary<string, SourceInfo> InitSourceListFromHotplug { get; private set; }

        private void InitializeHotplug()
        {
            HotplugState = new InitialState(this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.HotplugStatus, this);
        }

        /// <summary>
        /// Runs through FSEventManager.Send from OnChange. When a success arrives while in
        /// DetectedState, the state is wrapped in a new DetectingState and a source refresh is
        /// requested before HandleVconf runs. Failures and unknown values only reset.
        /// </summary>
        private void OnHotplugEvent(FSEventManager.Object context)
        {
            FSLogger.Error("OnHotplugEvent for MAIN Thread");

            switch((int)context.param[0])
            {
                case (int)CoBADefine.ExternalDeviceHotplugStates.PluggedIn:
                    {
                        FSLogger.Error("  Hotplug - Initial --> Update InitSourceListFromHotplug");

                        HotplugState.Reset();
                        Dictionary<string, SourceInfo> sourceList;
                        GetCurrentSourceList(out sourceList);
                        InitSourceListFromHotplug = sourceList;
                        break;
                    }

                case (int)CoBADefine.ExternalDeviceHotplugStates.Detecting:
                    {
                        FSLogger.Error("  Hotplug - Detecting");

                        HotplugState.Reset();
                        HotplugState.HandleVconf();
                        break;
                    }

                case (int)CoBADefine.ExternalDeviceHotplugStates.DetectSucceed:
                    {
                        FSLogger.Error("  Hotplug - DetectingSuccess");

                        if (HotplugState is DetectedState)
                        {
                            HotplugState = new DetectingState(HotplugState);
                            SourceManager.GetInstance().TryToUpdateSourceList();
                        }
                        HotplugState.HandleVconf();
                        break;
                    }

                case (int)CoBADefine.ExternalDeviceHotplugStates.DetectFail:
                default:
                    {
                        FSLogger.Error("  Hotplug - DetectingFailure or NONE");

                        HotplugState.Reset();
                        break;
                    }
            }
        }
    }
}
