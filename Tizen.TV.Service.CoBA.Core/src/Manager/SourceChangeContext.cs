/*
 * Picks a source-change strategy from the requested source's type and runs it. TV, AV and
 * component inputs go through the TV viewer, USB through an app-control launch, and PTP, DLNA, RVU
 * and WIDI through the source list. HDMI inputs go to the wizard only when MBR is supported, the
 * port is connected, its detection state is unknown or not detected, and IsAutoDetectSupport
 * agrees; otherwise they also use the TV viewer. IsAutoDetectSupport reads several configuration
 * values, a marker file and an event, logs each one, and combines them into a single yes or no.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Framework.Lwipc;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    internal static class SourceChangeContext         // static class for control strategy
    {
        /// <summary>
        /// resourceInfo defaults to null, but the TV viewer and wizard strategies throw when it is
        /// null, so callers that reach those paths must supply it.
        /// </summary>
        public static void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo = null)
        {
            /* set strategy */
            SourceChangeStrategy strategy = null;
            switch (sourceInfo.SourceType)
            {
            case SourceType.TV:
            case SourceType.AV1:
            case SourceType.AV2:
            case SourceType.AV3:
            case SourceType.COMP1:
            case SourceType.COMP2:
            case SourceType.COMP3:
            {
                strategy = new SourceChangeViaTVViewer();
                break;
            }
            case SourceType.HDMI1:
            case SourceType.HDMI2:
            case SourceType.HDMI3:
            case SourceType.HDMI4:
            {
                // Both checks must pass before the detection state is read; a port without MBR
                // support or without a connection goes straight to the TV viewer.
                if (SourceManager.GetInstance().IsMbrSupported() && SourceManager.GetInstance().IsHdmiConnected(sourceInfo.SourceType))
                {
                    string state;
                    SourceManager.GetInstance().GetHdmiDetectionState(sourceInfo.SourceType, out state);
                    // Only an undetected device can start the wizard; any other state, or
                    // auto-detect being refused, selects the TV viewer.
                    if ((state == "unknown" || state == "not_detected") && IsAutoDetectSupport())
                    {
                        strategy = new SourceChangeViaWizard();
                    }
                    else
                    {
                        strategy = new SourceChangeViaTVViewer();
                    }
                }
                else
                {
                    strategy = new SourceChangeViaTVViewer();
                }
                break;
            }
            case SourceType.USB:
            {
                strategy = new SourceChangeViaAppControl();
                break;
            }
            case SourceType.PTP:
            case SourceType.DLNA:
            case SourceType.RVU:
            case SourceType.WIDI:
            {
                strategy = new SourceChangeViaSourcelist();
                break;
            }
            // Undefined and every type not listed above end here, so no strategy runs and the
            // caller gets an exception.
            default:
                throw new Exception("Invalid Source Type");
            }

            /* run strategy */
            strategy.ChangeSource(sourceInfo, resourceInfo);
            FSLogger.Info("ChangeSource - DONE");
            strategy = null;
        }

        /// <summary>
        /// Returns true only when the auto-detect menu is not switched off, hotplug auto-detect is
        /// on, the wizard start value is exactly 1, the production marker file is absent, the
        /// TV-to-Mobile value is 0 and no Cx core update is signalled; the IR check near the end
        /// can still veto it.
        /// </summary>
        private static bool IsAutoDetectSupport()
        {
            bool IsAutoDetectMenuSupported = true;
            string _HdmiAutoDetection;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.csc_system_hdmi_autodetection, out _HdmiAutoDetection);
            // A missing string counts as supported; only a value starting with "OFF" turns the
            // menu off.
            if (_HdmiAutoDetection?.StartsWith("OFF") ?? false)
            {
                IsAutoDetectMenuSupported = false;
            }
            FSLogger.Info("  HDMI Auto Detection Menu : " + IsAutoDetectMenuSupported.ToString());

            bool IsSmartControl = false;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.hdmi_smart_control, out IsSmartControl);
            FSLogger.Info("  Quavilor Smart Control : " + IsSmartControl.ToString());

            bool IsCSCSupport = true;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.IR_Blaster, out IsCSCSupport);
            FSLogger.Info("  IR Blaster : " + IsCSCSupport.ToString());

            bool IsEitherBlastingOrOneRCExist;
            var isIrBlasting = false;
            var isIrOneRemote = false;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CxCoreIrBlasting, out isIrBlasting);
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CxCoreIrOneRemote, out isIrOneRemote);
            IsEitherBlastingOrOneRCExist = isIrBlasting || isIrOneRemote;
            FSLogger.Info($"  Support Cx Core : [{IsEitherBlastingOrOneRCExist}] <= [IrBlasting:{isIrBlasting}|IrOneRemote:{isIrOneRemote}]");

            bool IsHotplugAutoDetectSupported = false;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.HotPlugAutoDetectSupport, out IsHotplugAutoDetectSupported);
            FSLogger.Info("  Support Hotplug Auto Detect : " + IsHotplugAutoDetectSupported.ToString());

            int AutoDetectionWizardSupport;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.WizardAutoDetectStart, out AutoDetectionWizardSupport);
            FSLogger.Info("  Auto Detection Wizard Support : " + AutoDetectionWizardSupport);

            bool productionMode = false;
            global::System.IO.FileInfo productionModeFile = new global::System.IO.FileInfo("/tmp/FACTORY_PRODCUTION");
            productionMode = productionModeFile.Exists;
            FSLogger.Info("  Production Mode : " + productionMode.ToString());

            int TvToMobile;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TV_to_Mobile, out TvToMobile);
            FSLogger.Info("  TV to Mobile : " + TvToMobile);

            bool isCxUpdating;
            // A zero timeout makes this a non-blocking poll; a return of 0 is read as the update
            // event already being set.
            isCxUpdating = Lwipc.WaitEvent("/tmp/check_irb_updating", 0) == 0;
            FSLogger.Info("  Cx Core updating : " + isCxUpdating.ToString());

            bool result = false;

            if (IsAutoDetectMenuSupported)
            {
                if (IsHotplugAutoDetectSupported && AutoDetectionWizardSupport == 1 && !productionMode && TvToMobile == 0 && !isCxUpdating)
                {
                    result = true;
                }
            }

            // Veto step: if either smart control or the IR blaster flag is off and neither IR
            // blasting nor one-remote is available, auto-detect is refused. For example smart
            // control on, IR blaster off, blasting off, one-remote off gives (false || true) &&
            // true, so result becomes false.
            if ((!IsSmartControl || !IsCSCSupport) && !IsEitherBlastingOrOneRCExist)
            {
                result = false;
            }

            FSLogger.Error(string.Format("Result : {0} <= [SAD:{1}|SSC:{2}|CSC:{3}|SCx:{4}|SHAD:{5}|SADW:{6}|PM:{7}|T2M:{8}|UCx:{9}]", result, IsAutoDetectMenuSupported, IsSmartControl, IsCSCSupport, IsEitherBlastingOrOneRCExist, IsHotplugAutoDetectSupported, AutoDetectionWizardSupport, productionMode, TvToMobile, isCxUpdating));
            return result;
        }
    }
}
