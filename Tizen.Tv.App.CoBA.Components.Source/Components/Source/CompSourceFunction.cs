/*
 * Represents one remote-control function inside a function layer and, when selected, sends the
 * matching key through Mbr to a connected device. The instance ID is parsed into the Type enum,
 * whose numeric value is cast to MbrKeyIndex. When the layer sits under an HDMI source, selection
 * first switches to that source if needed. It then picks the receiving device from the current
 * activity and the MBR mode; otherwise the key goes to DeviceNone. The title helpers read the HDMI
 * grandparent or the function layer, falling back to the static default title.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.System.Mbr;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class CompSourceFunction : Component
    {
        public static readonly string CLASS_ID = "s/source.func_layer.function";

        /// <summary>
        /// Several names share a value: UHDBDDiscMenu and SoundMode, UHDBDOpenCloseTray and
        /// DiskTray, UHDBDTools and Tools. Each pair sends the same key index, while Enum.Parse
        /// still resolves them by name.
        /// </summary>
        public enum Type
        {
            Unknown = -1,
            UHDBDPlayDisc = 79,
            UHDBDDiscMenu = 61,
            UHDBDTitleMenu = 47,
            UHDBDTools = 48,
            UHDBDSettings = 46,
            UHDBDConnectedDevice = 74,
            UHDBDOpenCloseTray = 44,
            UHDBDPower = 10,
            Record = 21,
            Source = 33,
            SoundMode = 61,
            DiskTray = 44,
            Tools = 48,
        };

        public CompSourceFunction(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[]
            {
                new CompSourceFunctionElement(this, instanceId),
            };

            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceFunction(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // When Valsalin.ShowPopup() returns true, the selection ends here, before the KPI log
            // and before any key is sent.
            if (Valsalin.ShowPopup()) return;

            KPIManager.SendSelect(this); // KPI Log

            MbrDeviceType receiver = MbrDeviceType.DeviceNone;

            // A source change is made and a receiver chosen only under an HDMI grandparent;
            // otherwise receiver stays DeviceNone.
            if (Parent.Parent is CompSourceHdmi hdmi)
            {
                bool doSourceChange = true;
                // The source change is skipped only when the HDMI element is already marked
                // Selected, so an input that is already active is not switched again.
                if ((hdmi.CurrentElement is CompSourceHdmiElement hdmiElement) &&
                    (hdmiElement.currentSourceState == CurrentSourceState.Selected))
                {
                    doSourceChange = false;
                }
                if (doSourceChange == true)
                {
                    hdmi.DoSourceChange();
                }

                ActivityInfoUnit activityInfo = null;
                try
                {
                    Mbr.GetCurrentActivityInfo(out activityInfo);
                }
                catch (Exception e)
                {
                    FSLogger.Error(string.Format("Cannot get Activity Info - Exception: {0}", e));
                    // Without activity info no receiver can be chosen, so the method returns
                    // before sending the key.
                    return;
                }

                SourceMbrActivityMode mode = hdmi.SourceInfo.MbrActivityMode;
                mode = SourceManager.GetInstance().MbrActivityMode(hdmi.SourceInfo);

                switch (mode)
                {
                    case SourceMbrActivityMode.STB:
                    case SourceMbrActivityMode.BD:
                    case SourceMbrActivityMode.OTT:
                    case SourceMbrActivityMode.STBHTS:
                    case SourceMbrActivityMode.BDHTS:
                    case SourceMbrActivityMode.OTTHTS:
                        receiver = activityInfo.firstDeviceType;
                        break;
                    case SourceMbrActivityMode.HTSOut:
                    case SourceMbrActivityMode.HTSIn:
                        // In HTS modes the receiver is the first device unless that device is the
                        // HTS itself. For example, with an HTS first and another device second,
                        // the key goes to the second device.
                        receiver = (activityInfo.firstDeviceType != MbrDeviceType.DeviceHTS ? activityInfo.firstDeviceType : activityInfo.secondDeviceType);
                        break;
                    default:
                        FSLogger.Error("Invalid MBR Device Type");
                        return;
                }
            }

            Type icon = FunctionType(InstanceID);
            if (icon == Type.Unknown)
            {
                FSLogger.Error("Invalid FunctionType: [" + InstanceID + "]");
                return;
            }

            // Pause is reached only if SendKeyIndex does not throw. Exceptions are logged and
            // swallowed, and the final debug log still runs.
            try
            {
                FSLogger.Debug(string.Format("Send Key [{0}] to [{1}]", icon, receiver));
                Mbr.SendKeyIndex((MbrKeyIndex)icon, receiver, false);
                BPIFactory.GetInstance().Pause();
            }
            catch (InvalidOperationException e)
            {
                FSLogger.Error(string.Format("Invalid Operation Exception: {0}", e));
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: {0}", e));
            }

            FSLogger.Debug("OnSelected() called!!! KEY:" + InstanceID);
        }

        public override string ContentInfo()
        {
            CompSourceHdmi hdmi = Parent.Parent as CompSourceHdmi;
            // Falls back to the static default title from CompSourceFuncLayerElement when there is
            // no HDMI grandparent.
            return hdmi != null ? hdmi.Title() : CompSourceFuncLayerElement.DefaultTitle;
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            CompSourceFuncLayer component = Parent as CompSourceFuncLayer; // Function Layer Component
            return component != null ? component.Title() : CompSourceFuncLayerElement.DefaultTitle;
        }

        public override string AcceleratorInfo()
        {
            return AcceleratorSectionInfo();
        }

        public override string AcceleratorType()
        {
            return "function";
        }

        public static Type FunctionType(string instanceID)
        {
            try
            {
                return (Type)Enum.Parse(typeof(Type), instanceID, true);
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: {0}", e));
                return Type.Unknown;
            }
        }
    }
}
