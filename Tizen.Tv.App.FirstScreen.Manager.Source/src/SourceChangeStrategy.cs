/*
 * Chooses one way of switching the TV to a given source and runs it.
 * SourceChangeContext.ChangeSource maps the source type to a strategy object and calls that
 * object's ChangeSource once. TV, AV, component and most HDMI sources go to the TV viewer app as
 * launch extras, USB opens a content app, and PTP, DLNA, RVU and WIDI go through the source list
 * service by unique key. An HDMI input whose hotplug detection has not identified the device can
 * start the setup wizard instead, depending on several config flags, a marker file and an IPC
 * event. The wizard strategy also sets the source directly through the TV service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Config = Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Service.SourceList;
using Tizen.TV.System.Mbr;
using Tizen.TV.System.Framework.Lwipc;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    using Common;

    /// <summary>
    /// Exceptions from a strategy pass through to the caller, so a missing resourceInfo or unique
    /// key reaches whoever asked for the change.
    /// </summary>
    public static class SourceChangeContext
    {
        public static void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo = null)
        {
            SourceChangeStrategy scs = null;

            // Each branch assigns scs or throws, so the call below never runs on a null strategy.
            // Undefined and every unlisted type end in the default exception.
            switch (sourceInfo.SourceType)
            {
                case ESourceType.TV:
                case ESourceType.AV1:
                case ESourceType.AV2:
                case ESourceType.AV3:
                case ESourceType.COMP1:
                case ESourceType.COMP2:
                case ESourceType.COMP3:
                    scs = new SourceChangeViaTVViewer();
                    break;
                case ESourceType.HDMI1:
                case ESourceType.HDMI2:
                case ESourceType.HDMI3:
                case ESourceType.HDMI4:
                    // The wizard is considered only when MBR is supported and the HDMI port
                    // reports a connection. Any other HDMI case opens the viewer directly.
                    if (SourceManager.GetInstance().IsMbrSupported() &&
                        SourceManager.GetInstance().IsHdmiConnected(sourceInfo.SourceType))
                    {
                        string hpdStatus;
                        SourceManager.GetInstance().GetHdmiDetectionState(sourceInfo.SourceType, out hpdStatus);
                        // Both parts must hold. For example, a status of "detected", or "unknown"
                        // with auto detection off, opens the TV viewer.
                        if ((hpdStatus == "unknown" || hpdStatus == "not_detected") && IsAutoDetectSupport())
                        {
                            scs = new SourceChangeViaWizard();
                        }
                        else
                        {
                            scs = new SourceChangeViaTVViewer();
                        }
                    }
                    else
                    {
                        scs = new SourceChangeViaTVViewer();
                    }
                    break;
                case ESourceType.USB:
                    scs = new SourceChangeViaAppControl();
                    break;
                case ESourceType.PTP:
                case ESourceType.DLNA:
                case ESourceType.RVU:
                case ESourceType.WIDI:
                    scs = new SourceChangeViaSourcelist();
                    break;
                default:
                    throw new Exception("Invalid Source Type");
            }

            // resourceInfo defaults to null here, but the TV viewer, wizard and TV service
            // strategies throw without it. Callers switching to those sources must therefore pass
            // it.
            scs.ChangeSource(sourceInfo, resourceInfo);
            scs = null;

            Logger.Info("ChangeSource - DONE");
        }

        /// <summary>
        /// Collects settings into a single yes or no on whether the hotplug auto-detection wizard
        /// should run. Each input is logged as it is read.
        /// </summary>
        private static bool IsAutoDetectSupport()
        {
            // The out arguments below are assigned by each Get call on normal return, so these
            // initial values only matter if a call throws.
            bool sad = true;
            string hacc = null;
            Config.ConfigAdapter.GetInstance().GetConfigStr(Config.ConfigAdapter.EStrKey.HdmiAutoDetection, out hacc);
            // The menu counts as off only when the string starts with "OFF". A null or any other
            // value leaves it on.
            if (hacc?.StartsWith("OFF") == true)
            {
                sad = false;
            }
            Logger.Info("  HDMI Auto Detection Menu : " + sad.ToString());

            bool sscs = false;
            Config.ConfigAdapter.GetInstance().GetConfigBool(Config.ConfigAdapter.EBoolKey.BtProfileBtSmartRc, out sscs);
            Logger.Info("  Quavilor Smart Control : " + sscs.ToString());

            bool cscs = true;
            Config.ConfigAdapter.GetInstance().GetConfigBool(Config.ConfigAdapter.EBoolKey.IrBlasterSupport, out cscs);
            Logger.Info("  IR Blaster : " + cscs.ToString());

            bool scx = false;
            Config.ConfigAdapter.GetInstance().GetConfigBool(Config.ConfigAdapter.EBoolKey.CxCoreIrBlasting, out scx);
            Logger.Info("  Support Cx Core : " + scx.ToString());

            bool shad = false;
            Config.ConfigAdapter.GetInstance().GetConfigBool(Config.ConfigAdapter.EBoolKey.HotPlugAutoDetectSupport, out shad);
            Logger.Info("  Support Hotplug Auto Detect : " + shad.ToString());

            int sadw = 0;
            Config.ConfigAdapter.GetInstance().GetConfigInt(Config.ConfigAdapter.EIntKey.WizardAutoDetectStart, out sadw);
            Logger.Info("  Auto Detection Wizard Support : " + sadw);

            bool pm = false;
            // Production mode is true only when this file exists. When it does, it blocks the
            // wizard.
            FileInfo aa = new FileInfo("/tmp/FACTORY_PRODCUTION");
            pm = aa.Exists;
            Logger.Info("  Production Mode : " + pm.ToString());

            int t2m = 0;
            Config.ConfigAdapter.GetInstance().GetConfigInt(Config.ConfigAdapter.EIntKey.TvToMobile, out t2m);
            Logger.Info("  TV to Mobile : " + t2m);

            // The updating flag is set when WaitEvent on this path returns 0. It also blocks the
            // wizard.
            bool ucx = Lwipc.WaitEvent("/tmp/check_irb_updating", 0) == 0;
            Logger.Info("  Cx Core updating : " + ucx.ToString());

            bool result = false;
            // Every one of these must favour the wizard. Examples: the hotplug auto-detect flag
            // must be on, the wizard start value must be exactly 1, and the TV to Mobile value
            // must be exactly 0.
            if (sad && shad && sadw == 1 && !pm && t2m == 0 && !ucx)
            {
                result = true;
            }
            // This overrides the result above. If either remote-control flag is false and the Cx
            // core flag is also false, the answer is false even when every earlier condition held.
            if ((!sscs || !cscs) && !scx)
                result = false;

            Logger.Error(String.Format("Result : {0} <= [SAD:{1}|SSC:{2}|CSC:{3}|SCx:{4}|SHAD:{5}|SADW:{6}|PM:{7}|T2M:{8}|UCx:{9}]",
                result, sad, sscs, cscs, scx, shad, sadw, pm, t2m, ucx));
            return result;
        }
    }

    /// <summary>
    /// Each subclass performs one kind of source switch. The context creates a new instance for
    /// every request.
    /// </summary>
    abstract class SourceChangeStrategy
    {
        public abstract void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo);
    }

    class SourceChangeViaSourcelist : SourceChangeStrategy
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo)
        {
            Logger.Info("ChangeSource - SourceChangeViaSourcelist");
            Logger.Info(String.Format("  Source Type:[{0}], UniqueKey:[{1}]", sourceInfo.SourceType, sourceInfo.UniqueKey));

            // A null key makes the comparison false, so both null and empty keys reach the
            // "Invalid Request" throw.
            if (sourceInfo.UniqueKey?.Length > 0)
            {
                try
                {
                    // The source type goes in as its integer enum value.
                    Tizen.TV.Service.SourceList.SourceList.ChangeSourceWithUniqueKey(Convert.ToInt32(sourceInfo.SourceType), sourceInfo.UniqueKey);
                }
                catch (Exception e)
                {
                    // A failure in the service call is logged and not rethrown, so the caller
                    // still logs the change as done.
                    Logger.Error(String.Format("Cannot change to [{0}][{1}] : {2}", sourceInfo.SourceType, sourceInfo.UniqueKey, e.Message));
                }
            }
            else
            {
                throw new Exception("Invalid Request");
            }
        }
    }

    class SourceChangeViaTVViewer : SourceChangeStrategy
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo)
        {
            Logger.Info("ChangeSource - SourceChangeViaTVViewer");

            // This check is outside the try block, so the exception escapes to the caller.
            // Failures inside the try are only logged.
            if (resourceInfo == null)
            {
                throw new Exception("resourceInfo is null!!!");
            }

            try
            {
                var extras = new Dictionary<string, string>();
                extras.Add("change_source", Convert.ToInt32(sourceInfo.SourceType).ToString());
                extras.Add("sourceType", Convert.ToInt32(sourceInfo.SourceType).ToString());
                // The display name falls back in order: edited name, then detected name, then the
                // first item of resourceInfo.
                extras.Add("sourceName", sourceInfo.EditName ?? sourceInfo.DetectedName ?? resourceInfo?.Item1);
                // The icon uses the source's own path if set, and otherwise the second item of
                // resourceInfo.
                extras.Add("sourceIcon", sourceInfo.IconPath ?? resourceInfo.Item2);
                extras.Add("mbrIndex", Convert.ToInt32(sourceInfo.MbrActivityIndex).ToString());

                // The MBR activity index is set before the viewer is launched, and it matches the
                // mbrIndex extra passed above.
                Mbr.SetActivityIndex((MbrActivityIndex)sourceInfo.MbrActivityIndex);               

                AppLauncher.LaunchApp("org.tizen.tv-viewer", extras, false);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
    }

    class SourceChangeViaWizard : SourceChangeStrategy
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo)
        {
            Logger.Info("ChangeSource - SourceChangeViaWizard");

            if (resourceInfo == null)
            {
                throw new Exception("resourceInfo is null!!!");
            }

            // The launch and the source switch each have their own try block, so a failed wizard
            // launch still lets the TV service set the source.
            try
            {
                var extras = new Dictionary<string, string>();
                extras.Add("type", "HOTPLUG_SETUP");

                AppLauncher.LaunchApp("org.tizen.wizard", extras, false);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            try
            {
                // Delegates to the TV service strategy, whose own null check on resourceInfo is
                // already satisfied by the check above.
                SourceChangeStrategy scs = new SourceChangeViaTVService();
                scs.ChangeSource(sourceInfo, resourceInfo);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }            
        }
    }

    class SourceChangeViaTVService : SourceChangeStrategy
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo)
        {
            Logger.Info("ChangeSource - SourceChangeViaTVService");

            if (resourceInfo == null)
            {
                throw new Exception("resourceInfo is null!!!");
            }

            try
            {
                // The source control is created and SetSource is called inside the scope of this
                // CheckDeadlock object, which is disposed when the block exits.
                using (CheckDeadlock cdl = new CheckDeadlock("TVS: SetSource"))
                {
                    Tizen.TV.Broadcast.TVService.API.Interface.ISourceControl sourceControl = TVServiceAPI.Instance().CreateSourceControl(Tizen.TV.Broadcast.TVService.Types.Profile.Main, 0);
                    // The cast keeps the numeric value of SourceType. Any result other than 1 is
                    // treated as a failure and logged, not thrown.
                    int res = sourceControl.SetSource((Tizen.TV.Broadcast.TVService.Types.Source)sourceInfo.SourceType, "NoAppId");
                    if (res != 1)
                    {
                        Logger.Error(String.Format("Cannot get SetSource!!! result : {0}", res));
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
    }

    /// <summary>
    /// Only USB is handled, by launching a content app that receives the device details as extras.
    /// </summary>
    class SourceChangeViaAppControl : SourceChangeStrategy
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo)
        {
            Logger.Info("ChangeSource - SourceChangeViaAppControl");

            try
            {
                string appId;
                Dictionary<string, string> extras = new Dictionary<string, string>();

                switch (sourceInfo.SourceType)
                {
                    case ESourceType.USB:
                        appId = "com.quavilor.tv.mycontents";
                        extras.Add("device_name", sourceInfo.UsbDeviceName);
                        // When no device path was stored, the unique key is sent as the path.
                        extras.Add("device_path", sourceInfo.UsbDevicePath ?? sourceInfo.UniqueKey);
                        extras.Add("device_type", ESourceType.USB.ToString());
                        extras.Add("called_app", Tizen.Tv.App.FirstScreen.Common.DB.PACKAGE_NAME);
                        extras.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
                        extras.Add("__K_RELOCATE_BELOW", Tizen.Tv.App.FirstScreen.Common.DB.PACKAGE_NAME);                        
                        break;
                    // Any other type is logged and the method returns without launching anything.
                    default:
                        Logger.Info("Invalid Source Type");
                        return;
                }

                AppLauncher.LaunchApp(appId, extras, false);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
    }
}
