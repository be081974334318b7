/*
 * Represents one HDMI input as a component, keeps its SourceInfo in step with SourceManager
 * events, and switches the TV to that input when the component is selected. The constructor stores
 * the source info, creates a single element and registers two SourceManager handlers, which OnExit
 * unregisters. A copy whose parent is not a CompSourceLayer gets a ComponentControl backed by the
 * nested list. That list builds child items from GetLayerType: a SetupTV layer, a function layer
 * for BD, HTS, STB or UHD BD devices, or an extra section for a listed game console. When the
 * source list changes, the instance ID can be renamed, and a reload of the copy's child list is
 * queued through FSEventManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.System.Mbr;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public partial class CompSourceHdmi : Component, IMenuEnabler, IMenuDelegator
    {
        /// <summary>
        /// Class part of the component ID; it is passed to the base constructor.
        /// </summary>
        public static readonly string CLASS_ID = "s/source.layer.hdmi";
        
        /// <summary>
        /// Put in front of the ads class ID in GetGameConsoleItems to form the child ID for a game
        /// console.
        /// </summary>
        private static readonly string PREFIX_ADDITIONAL_SECTION = "extrasection&";

        /// <summary>
        /// IsGameConsole accepts only whole, case-sensitive matches of DetectedName against these
        /// names.
        /// </summary>
        private static readonly List<string> GameConsoleSourceList = new List<string>
        {
            "XBOX", "XBOX One", "XBOX 360",
            "PlayStation", "PlayStation 4", "PlayStation 3",
            "NintendoSwitch"
        };

        /// <summary>
        /// Supplies the child list for a copied HDMI component; the outer component's layer type
        /// decides which child component IDs are returned.
        /// </summary>
        private class CompSourceHdmiList : ComponentCache
        {
            private CompSourceHdmi hdmiComponent;

            public CompSourceHdmiList(CompSourceHdmi component)
            {
                hdmiComponent = component;
            }

            /// <summary>
            /// Returns false only for a BD, HTS, STB or UHD BD layer whose MbrActivityIndex is -2,
            /// and then items is empty. Every other path returns true with zero or one item.
            /// Example: a source whose MbrActivityMode is STB gives one ID, built from the function
            /// layer class ID and the converted layer type.
            /// </summary>
            public override bool GetItems(out string[] items)
            {
                bool retVal = false;
                List<string> itemList = new List<string>();

                Globals.SourceLocation type = hdmiComponent.GetLayerType();
                FSLogger.Debug($"[{type}]");

                switch (type)
                {
                    case Globals.SourceLocation.AppLayerForSetupTV:
                        FSLogger.Debug("[" + hdmiComponent.ID + "] has SetupTV Layer.");
                        itemList.Add(ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV"));
                        retVal = true;
                        break;
                    case Globals.SourceLocation.AppLayerForUHDBD:
                    case Globals.SourceLocation.AppLayerForBD:
                    case Globals.SourceLocation.AppLayerForHTS:
                    case Globals.SourceLocation.AppLayerForSTB:
                        // Only the exact value -2 is rejected; any other index, negative ones
                        // included, still produces a function layer child.
                        if ((int)hdmiComponent.SourceInfo.MbrActivityIndex == -2)
                        {
                            FSLogger.Debug("[" + hdmiComponent.ID + " has invalid mbrActivityIndex...");
                        }
                        else
                        {
                            itemList.Add(ComponentID(CompSourceFuncLayer.CLASS_ID, CompSourceFuncLayer.ConvertSourceLocationToFunctionLayerType(type).ToString()));
                            retVal = true;
                        }
                        break;
                    case Globals.SourceLocation.AppLayerForGameConsole:
                        // Reports success even when GetGameConsoleItems leaves the list empty.
                        GetGameConsoleItems(out itemList);
                        retVal = true;
                        break;
                    // An unknown layer has no children but still counts as success.
                    default:
                        retVal = true;
                        break;
                }

                items = itemList.ToArray();

                foreach (string _item in items)
                {
                    FSLogger.Debug("[" + hdmiComponent.ID + "] : " + _item);
                }

                return retVal;
            }

            /// <summary>
            /// Always replaces the out list with a new one. The child ID passes DetectedName, for
            /// example "PlayStation 4", as the instance part to ComponentID.
            /// </summary>
            private void GetGameConsoleItems(out List<string> gameConsoleItems)
            {
                gameConsoleItems = new List<string>();

                // Checks the name again, so the list stays empty if DetectedName is no longer a
                // listed console.
                if (hdmiComponent.IsGameConsole())
                {
                    string gameConsoleComponent = ComponentID(PREFIX_ADDITIONAL_SECTION + "s/ads", hdmiComponent.SourceInfo.DetectedName);
                    FSLogger.Debug("GameConsole Component : [" + gameConsoleComponent + "|" + hdmiComponent.ID + "]");
                    gameConsoleItems.Add(gameConsoleComponent);
                }
                else
                {
                    FSLogger.Error("[" + hdmiComponent.ID + "] is not a GameConsole Component!");
                }
            }
        }

        /// <summary>
        /// Set by UpdateSourceInfo, which also ties Visible to its ConnectionState.
        /// </summary>
        public SourceInfo SourceInfo { get; set; } = null;

        /// <summary>
        /// The delegates are kept in fields so that OnExit unregisters the same instances that were
        /// registered.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        /// <summary>
        /// Set in Run from the user data; it is true only when that data equals the hotplug
        /// postfix.
        /// </summary>
        private bool fromHotplug = false;
        public bool FromHotplug => fromHotplug;

        /// <summary>
        /// sourceInfo must not be null, because UpdateSourceInfo reads its ConnectionState at once;
        /// Alloc checks for null before calling this.
        /// </summary>
        public CompSourceHdmi(Component parent, string instanceId, SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId)
        {
            UpdateSourceInfo(sourceInfo);

            Elements = new Element[] { new CompSourceHdmiElement(this) };
            CurrentElement = Elements[0];

            // IsDuplicated is always true when the parent is not a CompSourceLayer, so only copies
            // get this ComponentControl with the HDMI child list. The original component gets none
            // here.
            if (IsDuplicated() && !IsOriginalComponent())
            {
                FSLogger.Debug("Duplicated HDMI component");
                m_control = new ComponentControl(this, new CompSourceHdmiList(this));
            }

            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);

            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }

        ~CompSourceHdmi()
        {

        }

        /// <summary>
        /// Unregisters both handlers and clears the delegate fields.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            FSLogger.Info("");

            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        /// <summary>
        /// Looks up the source by instance ID and returns null instead of a component when
        /// SourceManager has no info for that ID.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo sourceInfo);
            if (sourceInfo == null)
            {
                FSLogger.Error("Unavailable Instance ID : [" + instanceId + "]");
                return null;
            }

            return new CompSourceHdmi(parent, instanceId, sourceInfo);
        }

        /// <summary>
        /// Claims focus with priority 10 when this input is the current source; otherwise the base
        /// class decides.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            if (SourceManager.GetInstance().IsCurrentSource(SourceInfo))
            {
                priority = 10;
                return true;
            }

            return base.WantToFocus(ref priority);
        }

        public override void OnSelected(Element element)
        {
            FSLogger.Debug("OnSelected!!!");
            base.OnSelected(element);

            // When ShowPopup returns true, selection stops here, and neither the KPI event nor the
            // source change happens.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            KPIManager.SendSelect(this);
            DoSourceChange();
        }

        /// <summary>
        /// Only when the parent is a CompSourceLayer, which means only for the original component,
        /// does focus arm the parent's auto source change for this ID and refresh the element's
        /// menu and the item.
        /// </summary>
        public override void OnFocused(Element element)
        {
            FSLogger.Debug("OnFocused!!!");
            base.OnFocused(element);

            CompSourceLayer parent = Parent as CompSourceLayer;
            if (parent != null)
            {
                parent.SetAutoSourceChange(ID);

                CompSourceHdmiElement childElement = CurrentElement as CompSourceHdmiElement;
                if(childElement != null)
                {
                    childElement.UpdateMenu();
                    UpdateItem();
                }
            }
        }

        /// <summary>
        /// Counterpart of OnFocused; it resets the auto source change that focus armed.
        /// </summary>
        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            CompSourceLayer parent = Parent as CompSourceLayer;
            if (parent != null)
            {
                parent.ResetAutoSourceChange(ID);
            }
        }

        /// <summary>
        /// FromHotplug is updated before base.Run is called. User data that is not a string leaves
        /// the flag at its earlier value.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            string myUserData = UserData() as string;
            if (myUserData != null)
            {
                FSLogger.Debug("  my user data : [" + myUserData + "]");
                fromHotplug = myUserData == Tizen.TV.Service.CoBA.Core.Manager.Globals.HOTPLUG_POSTFIX;
                if (fromHotplug)
                {
                    FSLogger.Error(string.Format("  AddToHome from Hotplug : [{0}]   fromHotplug:[{1} | {2}]", ID, fromHotplug, FromHotplug));
                }
            }

            base.Run(syncCount);
        }

        /// <summary>
        /// The original component reports the fixed text SOURCE. A copy reports its element's
        /// title, or the source type name when the element is not a CompSourceHdmiElement.
        /// </summary>
        public override string ContentInfo()
        {
           
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }
            else
            {
                CompSourceHdmiElement childElement = CurrentElement as CompSourceHdmiElement;
                return childElement != null ? childElement.title : SourceInfo.SourceType.ToString();
            }
        }

        public override string ContentType()
        {
            return "source";
        }

        /// <summary>
        /// The section name is the grandparent's title when the grandparent is a CompSource, and
        /// "Sources" otherwise.
        /// </summary>
        public override string AcceleratorSectionInfo()
        {
            CompSource parent = Parent.Parent as CompSource;
            return parent != null ? parent.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            CompSourceHdmiElement childElement = CurrentElement as CompSourceHdmiElement;
            return childElement != null ? childElement.title : SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        /// <summary>
        /// Uses rawTitle, while AcceleratorInfo and ContentInfo use title.
        /// </summary>
        public override string VoiceName()
        {
            CompSourceHdmiElement childElement = CurrentElement as CompSourceHdmiElement;
            return childElement != null ? childElement.rawTitle : SourceInfo.SourceType.ToString();
        }

        /// <summary>
        /// Throws when SourceInfo is null. Otherwise it may power-sync the device, then asks
        /// CompSourceCommon to switch to this instance, passing a pair of title and icon.
        /// </summary>
        public void DoSourceChange()
        {
            if (SourceInfo == null)
            {
                throw new Exception("Invalid Source Info : [" + ID + "]");
            }

            // Mbr.Powersync runs only for an MbrActivityIndex of zero or more, and receives the
            // source type as its integer value.
            if (SourceInfo.MbrActivityIndex >= 0)
            {
                Mbr.Powersync(Convert.ToInt32(SourceInfo.SourceType));
            }

            CompSourceHdmiElement childElement = CurrentElement as CompSourceHdmiElement;

            // When MBR is not supported, NON_MBR_FLAG is added to the source type name, so a
            // different preview resource entry is looked up.
            string typeExt = SourceManager.GetInstance().IsMbrSupported() ? "" : ResourceSource.NON_MBR_FLAG;
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.SourcePreview, SourceInfo.SourceType.ToString() + typeExt, out Tuple<string, string, string, string, string> imagePath);

            // The first item is the resource's first string when no name was detected, and the
            // source type name otherwise. The second is the element's icon path, or the resource's
            // second string when the element or its path is null.
            CompSourceCommon.ChangeSource(InstanceID,
                new Tuple<string, string>(
                    SourceInfo.DetectedName == null ? imagePath.Item1 : SourceInfo.SourceType.ToString(),
                    childElement?.sourceIconPath ?? imagePath.Item2
                    ));
        }

        /// <summary>
        /// Checks run in priority order, and the first match wins: SetupTV for a copied cable box
        /// on an MBR-capable TV, then the bit with value 8 in Conditions, then the MBR activity
        /// mode, then the game console name. Example: a copied cable box that also has bit 8 set
        /// still gets SetupTV, because that check comes first.
        /// </summary>
        private Globals.SourceLocation GetLayerType()
        {
            if (SourceManager.GetInstance().IsMbrSupported() && !IsOriginalComponent() && SourceInfo.SourceCategory == SourceCategory.CABLE_BOX)
            {
                return Globals.SourceLocation.AppLayerForSetupTV;
            }

            if (((int)SourceInfo.Conditions & 8) == 8)
            {
                return Globals.SourceLocation.AppLayerForUHDBD;
            }

            switch (SourceInfo.MbrActivityMode)
            {
                case SourceMbrActivityMode.BD:
                case SourceMbrActivityMode.BDHTS:
                    return Globals.SourceLocation.AppLayerForBD;
                case SourceMbrActivityMode.HTSOut:
                case SourceMbrActivityMode.HTSIn:
                    return Globals.SourceLocation.AppLayerForHTS;
                case SourceMbrActivityMode.STB:
                case SourceMbrActivityMode.STBHTS:
                    return Globals.SourceLocation.AppLayerForSTB;
                default:
                    break;
            }

            if (IsGameConsole())
            {
                return Globals.SourceLocation.AppLayerForGameConsole;
            }

            return Globals.SourceLocation.Unknown;
        }

        /// <summary>
        /// Maps each menu enabler type to its check; any type not listed here turns the menu item
        /// off.
        /// </summary>
        public bool CheckMenuEnabler(MenuEnablerType type)
        {
            switch (type)
            {
                case MenuEnablerType.MbrAbility:
                    return HasMbrAbility();
                case MenuEnablerType.NotDuplicated:
                    return !IsDuplicated();
                case MenuEnablerType.Editable:
                    return IsEditable();
                case MenuEnablerType.OriginalComponent:
                    return IsOriginalComponent();
                case MenuEnablerType.Receiver:
                    return IsReceiver();
                case MenuEnablerType.Usb:
                    return IsUsb();
                case MenuEnablerType.SetUpTVAvailable:
                    return IsSetUpTVAvailable();

                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// True only when MBR is supported, the detection state can be read, and that state is
        /// "unknown" or "no_need". An exception is logged and the result is false.
        /// </summary>
        public bool HasMbrAbility()
        {
            if (!SourceManager.GetInstance().IsMbrSupported())
            {
                return false;
            }

            try
            {
                if (!SourceManager.GetInstance().GetHdmiDetectionState(SourceInfo.SourceType, out string state))
                {
                    return false;
                }

                FSLogger.Debug("HDMI Detection State : " + state);
                return (state == "unknown" || state == "no_need");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return false;
        }

        /// <summary>
        /// A component whose parent is not a CompSourceLayer always counts as duplicated. The
        /// original counts as duplicated when its layer reports a duplicate of its own ID, or of
        /// the Live TV ID built from the same instance ID.
        /// </summary>
        public bool IsDuplicated()
        {
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer layer = Parent as CompSourceLayer;
                string livetvID = ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID);

                return layer.IsDuplicatedChild(ID) || layer.IsDuplicatedChild(livetvID);
            }

            return true;
        }

        public bool IsEditable()
        {
            // Always true, so the Editable enabler never hides a menu item.
            return true;
        }

        public bool IsOriginalComponent()
        {
            return Parent is CompSourceLayer;
        }

        /// <summary>
        /// True only when the receiver state can be read and is Receiver or HTS1st.
        /// </summary>
        public bool IsReceiver()
        {
            if (SourceManager.GetInstance().GetReceiverConnectionState(SourceInfo.SourceType, out ReceiverConnectionState state))
            {
                switch (state)
                {
                    case ReceiverConnectionState.Receiver:
                    case ReceiverConnectionState.HTS1st:
                        return true;
                    default:
                        break;
                }
            }

            return false;
        }

        public bool IsUsb()
        {
            // Always false, so the Usb enabler never shows an item for HDMI.
            return false;
        }

        /// <summary>
        /// Requires MBR support, a cable box source and a provider setting. After that, only HDMI1
        /// to HDMI4 qualify, and only when the provider sits on a different input. Example: a cable
        /// box on HDMI2 with the provider on HDMI1 gives true; a cable box on HDMI1 with the
        /// provider on HDMI1 gives false.
        /// </summary>
        public bool IsSetUpTVAvailable()
        {
            if (!SourceManager.GetInstance().IsMbrSupported())
            {
                return false;
            }

            if (!SourceManager.GetInstance().IsCableBox(SourceInfo) ||
                !SourceManager.GetInstance().HasProviderSetting())
            {
                return false;
            }

            SourceManager.GetInstance().GetProviderSourceType(out SourceType providerType);
            FSLogger.Info($"Provider SourceType : {providerType}");
            FSLogger.Info($"Current SourceType : {SourceInfo.SourceType}");

            switch (SourceInfo.SourceType)
            {
                case SourceType.HDMI1:
                case SourceType.HDMI2:
                case SourceType.HDMI3:
                case SourceType.HDMI4:
                    return (providerType != SourceInfo.SourceType);
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Only the original component, whose parent is a CompSourceLayer, can add itself to Home.
        /// A Live TV cable box is added under the Live TV component ID instead of its own ID.
        /// </summary>
        public void DelegateAddToHome()
        {
            FSLogger.Debug("DelegateAddToHome() called!!!");
            CompSourceLayer parent = Parent as CompSourceLayer;
            if (parent != null)
            {
                string componentid = ID;
                if (SourceManager.GetInstance().IsLiveTVCableBox(SourceInfo))
                {
                    componentid = ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID);
                }
                parent.AddToHome(componentid);
            }
        }

        public void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            // HDMI has no USB detail, so the out value is the default struct.
            viewInfo = default(ResourceSource.UsbDetailInfo);
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            CompSourceCommon.GetPayloadForEditMenu(InstanceID, out payload);
        }

        /// <summary>
        /// Writes the source type and a brand name to config before returning the PROVIDER_SETUP
        /// payload. The first brand name is preferred, the second is used only when the first is
        /// null, and a null list writes no brand name.
        /// </summary>
        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SetupTvSourceType, Convert.ToInt32(SourceInfo.SourceType));
            SourceManager.GetInstance().GetBrandNameForSTB(SourceInfo.SourceType, out List<string> brandName);
            if (brandName?[0] != null)
            {
                FSLogger.Info("Set 1st BrandName : " + brandName[0]);
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SetupTvBrandName, brandName[0]);
            }
            else if (brandName?[1] != null)
            {
                FSLogger.Info("Set 2nd BrandName : " + brandName[1]);
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SetupTvBrandName, brandName[1]);

            }
            payload = new Dictionary<string, string> { { "type", "PROVIDER_SETUP" } };
        }

        /// <summary>
        /// Visible follows ConnectionState, so a disconnected input is hidden. Refreshing the
        /// element is optional because the constructor calls this method before the element is
        /// created.
        /// </summary>
        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;
            Visible = SourceInfo.ConnectionState;

            if (updateElement)
            {
                (CurrentElement as CompSourceHdmiElement)?.Update();
            }
        }

        /// <summary>
        /// Each registered component receives every current source change. It marks its element
        /// Selected only when the event's sourceID matches its InstanceID, and calls UpdateItem
        /// only when the element's Update returns true.
        /// </summary>
        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            CurrentSourceState state;

            if (InstanceID == e.sourceID)
            {
                FSLogger.Debug("OnCurrentSourceEvent : " + e.sourceID);
                state = CurrentSourceState.Selected;
            }
            else
            {
                FSLogger.Debug(e.sourceID + " is not mine!!!");
                state = CurrentSourceState.Unselected;
            }

            CompSourceHdmiElement element = CurrentElement as CompSourceHdmiElement;
            if (element != null && element.Update(state))
            {
                UpdateItem();
            }
        }

        /// <summary>
        /// Handles changes and MBR-driven renames in one pass. An entry in mbrChangedList forces an
        /// update under the new instance ID: the original component moves its SourceCache entry and
        /// flags ComponentIDChanged, while a copy is renamed through AppListManager and marked for
        /// reload.
        /// </summary>
        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            string changedInstanceID = InstanceID;

            bool needUpdate = e.modifiedList.Contains(InstanceID);
            bool supportReload = e.mbrChangedList.Keys.Contains(InstanceID);
            bool needReload = false;

            if (supportReload)
            {
                needUpdate = true;
                changedInstanceID = e.mbrChangedList[InstanceID];

                FSLogger.Debug("Mbr Changed Source - Old:[" + InstanceID + "] -> New:[" + changedInstanceID + "]");

                if (IsOriginalComponent())
                {
                    // The entry is removed before InstanceID changes and added after, so the cache
                    // moves from the old ID to the new one.
                    if (SourceData.GetInstance().SourceCache.ContainsKey(ID))
                    {
                        SourceData.GetInstance().SourceCache.Remove(ID);
                    }

                    InstanceID = changedInstanceID;
                    if (!SourceData.GetInstance().SourceCache.ContainsKey(ID))
                    {
                        SourceData.GetInstance().SourceCache.Add(ID, ID);
                    }

                    SourceData.GetInstance().ComponentIDChanged = true;
                }
                else
                {
                    // The copy's own InstanceID is not changed here; its rename goes through
                    // AppListManager using the generated component ID.
                    new AppListManager(null)
                        .RenameComponent(ID, CompSourceCommon.GenerateComponentID(SourceInfo.SourceType, changedInstanceID));

                    needReload = true;
                }
            }

            if (needUpdate)
            {
                FSLogger.Debug("Modified Source : " + changedInstanceID);

                // Indexes e.sourceInfoList directly, so the list must hold an entry for
                // changedInstanceID.
                UpdateSourceInfo(e.sourceInfoList[changedInstanceID], updateElement: true);
                UpdateItem();

                // For a copy, a reload is needed when the SetupTV child and the cable box category
                // disagree: the child exists but the source is no longer a cable box, or the
                // source is a cable box with no child yet.
                if (!IsOriginalComponent() && (Child(ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) != null && SourceInfo.SourceCategory != SourceCategory.CABLE_BOX ||
                    Child(ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) == null && SourceInfo.SourceCategory == SourceCategory.CABLE_BOX))
                {
                    needReload = true;
                }
            }

            if (needReload)
            {
                FSLogger.Info(">>>>> Reload");
                // The reload is posted as an event, so m_control.Load runs later rather than
                // inside this handler.
                FSEventManager.Send(OnReload, new FSEventManager.Object(null));
            }
        }

        /// <summary>
        /// Rebuilds the child list through m_control. It is queued only for copies, which are the
        /// components that got a ComponentControl in the constructor.
        /// </summary>
        private void OnReload(FSEventManager.Object context)
        {
            FSLogger.Info("");
            m_control.Load();
        }

        /// <summary>
        /// Null when the current element is not a CompSourceHdmiElement.
        /// </summary>
        public string Title()
        {
            CompSourceHdmiElement element = CurrentElement as CompSourceHdmiElement;
            return element != null ? element.title : null;
        }
    }
}
