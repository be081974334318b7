/*
 * Holds the strategy types that carry out a source change, all behind the same ChangeSource
 * signature. The source-list strategy passes the type and unique key to the source list service;
 * the TV viewer strategy launches the viewer app with source details; the app-control strategy
 * launches the contents app for USB devices. The wizard strategy launches the wizard for hotplug
 * setup and then hands off to the TV service strategy, which sets the source directly through the
 * TV service API. Failures during the work are logged rather than rethrown, while missing inputs
 * throw before any work starts.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using TVService = Tizen.TV.Broadcast.TVService;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    abstract class SourceChangeStrategy                             // interface(=abstract) class for change strategy
    {
        public abstract void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo);
    }

    class SourceChangeViaSourcelist : SourceChangeStrategy          // send source-change to sourcelist
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo)
        {
            FSLogger.Info("ChangeSource - SourceChangeViaSourcelist");
            FSLogger.Info($"  Source Type:[{sourceInfo.SourceType}], UniqueKey:[{sourceInfo.UniqueKey}]");
            // A null key makes the lifted comparison false, so both null and empty keys throw
            // "Invalid Request"; an exception from the source list call itself is only logged.
            if (sourceInfo.UniqueKey?.Length > 0)
            {
                try
                {
                    Tizen.TV.Service.SourceList.SourceList.ChangeSourceWithUniqueKey(Convert.ToInt32(sourceInfo.SourceType), sourceInfo.UniqueKey);
                }
                catch (Exception e)
                {
                    FSLogger.Error($"Cannot change to [{sourceInfo.SourceType}][{sourceInfo.UniqueKey}] : {e.Message}");
                }
            }
            else
            {
                throw new Exception("Invalid Request");
            }
        }
    }

    class SourceChangeViaTVViewer : SourceChangeStrategy            // send source-change APP2APP msg to TVViewer
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo)
        {
            FSLogger.Info("ChangeSource - SourceChangeViaTVViewer");
            if (resourceInfo == null)
            {
                throw new Exception("resourceInfo is null!!!");
            }

            // For the TV type only: when the current main-profile channel is virtual, a config key
            // is set to "source" before the viewer launches; if the channel cannot be read, the
            // error is logged and the launch still goes ahead.
            if (sourceInfo.SourceType == SourceType.TV)
            {
                try
                {
                    // The using block disposes the service data once the channel type has been
                    // read.
                    using (TVService.Types.ServiceData serviceData = Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData(TVService.Types.Profile.Main))
                    {
                        TVService.Types.ChannelType channelType = serviceData.GetChannelType();
                        FSLogger.Info($"Channel Type : {channelType}");

                        if (channelType == TVService.Types.ChannelType.Virtual)
                        {
                            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.tvs_change_channel_mode_req_from_kds, "source");
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error("Can't determine current source is TVPlus / RF. " + e.Message);
                }
            }

            try
            {
                var appControlData = new global::System.Collections.Generic.Dictionary<string, string>();
                appControlData.Add("change_source", Convert.ToInt32(sourceInfo.SourceType).ToString());
                appControlData.Add("sourceType", Convert.ToInt32(sourceInfo.SourceType).ToString());
                // The name falls back from EditName to DetectedName to the first resource item;
                // the icon below falls back from IconPath to the second resource item.
                appControlData.Add("sourceName", sourceInfo.EditName ?? sourceInfo.DetectedName ?? resourceInfo?.Item1);
                appControlData.Add("sourceIcon", sourceInfo.IconPath ?? resourceInfo.Item2);
                appControlData.Add("mbrIndex", Convert.ToInt32(sourceInfo.MbrActivityIndex).ToString());

                // The MBR activity index is set before the viewer launches; an exception here
                // skips the launch and is only logged.
                Tizen.TV.System.Mbr.Mbr.SetActivityIndex((Tizen.TV.System.Mbr.MbrActivityIndex)sourceInfo.MbrActivityIndex);
                Util.AppLauncher.LaunchApp("org.tizen.tv-viewer", appControlData, false);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }

    class SourceChangeViaWizard : SourceChangeStrategy               // send source-change APP2APP msg to Wizard
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo)
        {
            FSLogger.Info("ChangeSource - SourceChangeViaWizard");
            if (resourceInfo == null)
            {
                throw new Exception("resourceInfo is null!!!");
            }

            // Launch and source change sit in separate try blocks, so the TV service change still
            // runs when the wizard launch fails.
            try
            {
                var appControlData = new global::System.Collections.Generic.Dictionary<string, string>();
                appControlData.Add("type", "HOTPLUG_SETUP");
                Util.AppLauncher.LaunchApp("org.tizen.wizard", appControlData, false);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            try
            {
                SourceChangeStrategy sourceChange = new SourceChangeViaTVService();
                sourceChange.ChangeSource(sourceInfo, resourceInfo);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }

    class SourceChangeViaTVService : SourceChangeStrategy           // send source-change to tvservice
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo)
        {
            FSLogger.Info("ChangeSource - SourceChangeViaTVService");
            if (resourceInfo == null)
            {
                throw new Exception("resourceInfo is null!!!");
            }

            try
            {
                // CheckDeadlock is scoped by using, so it is disposed as soon as the SetSource
                // call returns or throws.
                using (new CheckDeadlock("TVS: SetSource"))
                {
                    TVService.API.Interface.ISourceControl pSourceControl = TVService.TVServiceAPI.Instance().CreateSourceControl(TVService.Types.Profile.Main, 0);
                    // Only a result of 1 is treated as success; any other value is logged and the
                    // method returns normally.
                    int result = pSourceControl.SetSource((TVService.Types.Source)sourceInfo.SourceType, "NoAppId");
                    if (result != 1)
                    {
                        FSLogger.Error($"Cannot get SetSource!!! result : {result}");
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }

    class SourceChangeViaAppControl : SourceChangeStrategy          // send source-change APP2APP msg to MyContents
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo)
        {
            FSLogger.Info("ChangeSource - SourceChangeViaAppControl");
            try
            {
                string targetAppId;
                var appControlData = new global::System.Collections.Generic.Dictionary<string, string>();

                // Only USB builds launch data; any other type is logged and returns without
                // launching anything.
                switch (sourceInfo.SourceType)
                {
                case SourceType.USB:
                    targetAppId = "com.quavilor.tv.mycontents";
                    appControlData.Add("device_name", sourceInfo.UsbDeviceName);
                    // When no device path is known, the unique key is sent as the path.
                    appControlData.Add("device_path", sourceInfo.UsbDevicePath ?? sourceInfo.UniqueKey);
                    appControlData.Add("device_type", SourceType.USB.ToString());
                    appControlData.Add("called_app", DB.PACKAGE_NAME);
                    // Extra data is delivered so that myContents determines whether to launch up when switched from myContents to myContents.
                    appControlData.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
                    appControlData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                    break;
                default:
                    FSLogger.Info("Invalid Source Type");
                    return;
                }

                Util.AppLauncher.LaunchApp(targetAppId, appControlData, false);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }
}
