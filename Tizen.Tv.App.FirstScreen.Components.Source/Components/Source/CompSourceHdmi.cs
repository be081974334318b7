/*
 * Represents one HDMI source as a UI component, keeping the SourceInfo that SourceManager holds
 * for its instance ID and turning selection into a source change. Alloc looks up that SourceInfo.
 * The constructor then subscribes to SourceManager's list-changed and current-source events and,
 * for the original component (parent is a CompSourceLayer), to Vdb CallerAppId changes. OnExit
 * removes the same registrations. Copies placed elsewhere get a ComponentControl whose nested
 * cache picks a child layer (BD player or SetupTV) from the source's category and conditions. The
 * event handlers refresh SourceInfo and the element, and post a reload through EventManager when
 * that child layer no longer matches the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.TV.System.Mbr;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class CompSourceHdmi : Component, IMenuEnabler, IMenuDelegator, IChangeValue
    {
            /// <summary>
            /// Cache used only by non-original copies: it supplies the child component IDs that the
            /// ComponentControl loads, chosen from the owner's GetLayerType.
            /// </summary>
            private class CompSourceHdmiList : ComponentCache
            {
                CompSourceHdmi hdmiComponent = null;

                public CompSourceHdmiList(CompSourceHdmi component)
                {
                    hdmiComponent = component;
                }

                /// <summary>
                /// Returns false only for the BD-player layer when MbrActivityIndex is Invalid;
                /// every other case returns true. The Unknown layer type yields an empty array, so
                /// a plain HDMI copy has no children. For example, a non-original cable box source
                /// gives one SetupTV layer ID.
                /// </summary>
                public override bool GetItems(out String[] items)
                {
                    bool ret = false;
                    List<String> ar = new List<String>();

                    switch (hdmiComponent.GetLayerType())
                    {
                        case Globals.ESourceLocation.AppLayerForBDPlayer:
                            if (hdmiComponent.SourceInfo.MbrActivityIndex == ESourceMbrActivityIndex.Invalid)
                            {
                                Logger.Debug("[" + hdmiComponent.ID + " has invalid mbrActivityIndex...");
                            }
                            else
                            {
                                ar.Add(CompSourceBDFuncLayer.CLASS_ID);
                                ret = true;
                            }
                            break;
                        case Globals.ESourceLocation.AppLayerForSetupTV:
                            Logger.Debug("[" + hdmiComponent.ID + "] has SetupTV Layer.");
                            ar.Add(Component.ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV"));
                            ret = true;
                            break;
                        default:
                            ret = true;
                            break;
                    }

                    // The out parameter is assigned after the switch, so items is set on every
                    // path, including the empty and failing ones.
                    items = ar.ToArray();

                    foreach (String i in items)
                    {
                        Logger.Debug("[" + hdmiComponent.ID + "] : " + i);
                    }
                    return ret;
                }
            }

        // Class Info
        public static readonly string CLASS_ID = "s/source.layer.hdmi";

        // Properties
        public SourceInfo SourceInfo { get; set; } = null;
        /// <summary>
        /// Becomes true only in Run, when the user data string equals the hotplug postfix; it stays
        /// false otherwise.
        /// </summary>
        public bool FromHotplug { get { return fromHotplug; } }

        // Variables
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        /// <summary>
        /// Holds the last payload built for the edit menu; OnChangeValue hands it by ref to
        /// SetEditInfo, and it is null until the edit menu payload has been requested.
        /// </summary>
        private Dictionary<string, string> previousEditPayload = null;

        private bool fromHotplug = false;

        /// <summary>
        /// UpdateSourceInfo runs first because it reads sourceInfo.ConnectionState and stores
        /// SourceInfo, which GetLayerType and the event handlers dereference later, so sourceInfo
        /// must not be null.
        /// </summary>
        public CompSourceHdmi(Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, CLASS_ID, instanceId)
        {
            UpdateSourceInfo(sourceInfo);

            Elements = new Element[] { new CompSourceHdmiElement(this) };
            CurrentElement = Elements[0];

            // IsDuplicated returns true whenever the parent is not a CompSourceLayer, so this
            // branch is taken for every non-original component and they all get the cached
            // control.
            if (IsDuplicated() && !IsOriginalComponent())
            {
                Logger.Debug("Duplicated HDMI component");
                m_control = new ComponentControl(this, new CompSourceHdmiList(this));
            }

            // The delegates are kept in fields so that OnExit can unregister the same instances
            // that were registered here.
            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);

            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

            if (IsOriginalComponent())
            {
                // Only the original component listens for CallerAppId; OnExit repeats the same
                // check before unregistering.
                Singleton<Vdb>.GetInstance().RegisterListener(Vdb.StringKey.CallerAppId, this);
            }
        }

        ~CompSourceHdmi()
        {
        }

        /// <summary>
        /// Undoes the constructor's registrations; the delegate fields are cleared after each
        /// unregister call.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            Logger.Info("");

            if (IsOriginalComponent())
            {
                Singleton<Vdb>.GetInstance().UnregisterListener(Vdb.StringKey.CallerAppId, this);
            }

            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        /// <summary>
        /// Returns null instead of a component when SourceManager has no SourceInfo for the
        /// instance ID, so callers must handle a null result.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {

            SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo info);
            if (info == null)
            {
                Logger.Error(string.Format("Unavailable Instance ID : [{0}]", instanceId));
                return null;
            }

            return new CompSourceHdmi(parent, instanceId, info);
        }

        public override bool WantToMaintainLastFocus()
        {
            Logger.Debug("WantToMaintainLastFocus: " + Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId));
            // Keeps the last focus only when the caller app ID equals this exact string; any other
            // value, including null, returns false.
            if (Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId) == "org.tizen.Add_Channels")
            {
                return true;
            }
            return false;
        }

        public override bool WantToFocus(ref int priority)
        {
            // The current source claims focus with priority 10; all other sources defer to the
            // base rule.
            if (SourceManager.GetInstance().IsCurrentSource(SourceInfo))
            {
                priority = 10;
                return true;
            }
            return base.WantToFocus(ref priority);
        }

        public override void OnSelected(Element element)
        {
            Logger.Debug("OnSelected!!!");

            base.OnSelected(element);
            // When ShowPopup returns true, the selection ends here, before the KPI report and the
            // source change.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            KPIManager.SendSelect(this);

            DoSourceChange();
        }

        public override void OnFocused(Element element)
        {
            Logger.Debug("OnFocused!!!");

            // Focus and unfocus are paired: focus marks this ID for auto source change on the
            // parent layer, and unfocus resets it.
            base.OnFocused(element);

            // to keep the current source.
            if (Parent is CompSourceLayer)
                (Parent as CompSourceLayer).SetAutoSourceChange(ID);

            // update menu
            if (CurrentElement is CompSourceHdmiElement)
            {
                (CurrentElement as CompSourceHdmiElement).UpdateMenu();
                // The menu is rebuilt before UpdateItem so that the redraw shows the refreshed
                // menu state.
                UpdateItem();
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            // to keep the current source.
            if (Parent is CompSourceLayer)
                (Parent as CompSourceLayer).ResetAutoSourceChange(ID);
        }

        public override void Run(int syncCount = 0)
        {
            // A non-string or null user data leaves fromHotplug unchanged; the flag is set before
            // base.Run so that it is ready when the base logic runs.
            string data = UserData() as string;
            if (data != null)
            {
                Logger.Debug(string.Format("  my user data : [{0}]", data));

                fromHotplug = data == Manager.Source.Globals.HOTPLUG_POSTFIX;
                if (fromHotplug)
                {
                    Logger.Error(string.Format("  AddToHome from Hotplug : [{0}]   fromHotplug:[{1} | {2}]", ID, fromHotplug, FromHotplug));
                }
            }

            base.Run(syncCount);
        }

        public override string ContentInfo()
        {
            // The original component reports the fixed "SOURCE" label; copies report their element
            // title, or the source type name when the element is missing.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }

            CompSourceHdmiElement e = CurrentElement as CompSourceHdmiElement;
            return e != null ? e.title : SourceInfo.SourceType.ToString();
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // Reads the title of the grandparent when it is a CompSource, falling back to the
            // literal "Sources".
            CompSource source = Parent.Parent as CompSource;
            return source != null ? source.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            CompSourceHdmiElement e = CurrentElement as CompSourceHdmiElement;
            return e != null ? e.title : SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            CompSourceHdmiElement e = CurrentElement as CompSourceHdmiElement;
            // Uses rawTitle rather than title, so voice matching gets the unformatted name.
            return e != null ? e.rawTitle : SourceInfo.SourceType.ToString();
        }

        // Methods
        public void DoSourceChange()
        {
            // Throws when SourceInfo is null, because every later step reads its fields.
            if (SourceInfo == null)
            {
                throw new Exception(string.Format("Invalid Source Info : [{0}]", this.ID));
            }

            // Powersync is called only for a non-negative activity index, passing the numeric
            // value of the source type.
            if (SourceInfo.MbrActivityIndex >= 0)
            {
                Mbr.Powersync(Convert.ToInt32(SourceInfo.SourceType));
            }

            CompSourceHdmiElement e = CurrentElement as CompSourceHdmiElement;

            // Without MBR support, NON_MBR_FLAG is appended to the type name, so a different
            // preview resource entry is looked up, for example "HDMI1" plus the flag instead of
            // "HDMI1".
            string postfix = !SourceManager.GetInstance().IsMbrSupported() ? ResourceSource.NON_MBR_FLAG : "";
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.EComponentType.SourcePreview, SourceInfo.SourceType.ToString() + postfix, out Tuple<string, string, string, string, string> resInfo);

            string sourceName = InstanceID;
            // The resource title (Item1) is used only when DetectedName is null; when a name was
            // detected, the source type name is passed instead.
            string sourceTitle = SourceInfo.DetectedName == null ? resInfo.Item1 : SourceInfo.SourceType.ToString();
            // Prefers the element's icon path and falls back to the resource icon (Item2) when the
            // element or its path is null.
            string sourceIconUrl = e?.sourceIconPath ?? resInfo.Item2;
            CompSourceCommon.ChangeSource(sourceName, new Tuple<string, string>(sourceTitle, sourceIconUrl));
        }

        private Globals.ESourceLocation GetLayerType()
        {
            // The order decides overlaps: a non-original cable box always maps to SetupTV, even
            // when SupportECS is set. An original cable box with SupportECS maps to the BD-player
            // layer.
            if (IsOriginalComponent() == false &&
                SourceInfo.SourceCategory == ESourceCategory.CABLE_BOX)
            {
                return Globals.ESourceLocation.AppLayerForSetupTV;
            }
            else if ((SourceInfo.Conditions & ESourceCondition.SupportECS) == ESourceCondition.SupportECS)
            {
                return Globals.ESourceLocation.AppLayerForBDPlayer;
            }
            return Globals.ESourceLocation.Unknown;
        }

        // IMenuEnabler 

        public bool CheckMenuEnabler(EMenuEnablerType type)
        {
            bool ret = false;
            // Enabler types not listed here leave ret false, which hides the menu entry.
            switch (type)
            {
                case EMenuEnablerType.MbrAbility: ret = HasMbrAbility(); break;
                case EMenuEnablerType.NotDuplicated: ret = !IsDuplicated(); break;
                case EMenuEnablerType.Editable: ret = IsEditable(); break;
                case EMenuEnablerType.OriginalComponent: ret = IsOriginalComponent(); break;
                case EMenuEnablerType.Receiver: ret = IsReceiver(); break;
                case EMenuEnablerType.Usb: ret = IsUsb(); break;
                case EMenuEnablerType.SetUpTVAvailable: ret = IsSetUpTVAvailable(); break;
            }

            return ret;
        }

        public bool HasMbrAbility()
        {
            // True only when MBR is supported, the detection state can be read, and it is
            // "unknown" or "no_need". Exceptions are logged and give false.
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

                Logger.Debug(string.Format("HDMI Detection State : {0}", state));

                return (state == "unknown" || state == "no_need");
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return false;
        }

        public bool IsDuplicated()
        {
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer parentLayer = Parent as CompSourceLayer;
                string liveTvComponentId = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID);
                // Checks both this component's own ID and the live-TV component ID for the same
                // instance, so a source added either way counts as duplicated.
                return (parentLayer.IsDuplicatedChild(ID) || parentLayer.IsDuplicatedChild(liveTvComponentId));
            }
            else
            {
                return true;
            }
        }

        public bool IsEditable()
        {
            return true;
        }

        public bool IsOriginalComponent()
        {
            return Parent is CompSourceLayer;
        }

        public bool IsReceiver()
        {
            // Only the Receiver and HTS1st states count; a failed query or any other state gives
            // false.
            if (SourceManager.GetInstance().GetReceiverConnectionState(SourceInfo.SourceType, out EReceiverConnectionState state))
            {
                switch (state)
                {
                    case EReceiverConnectionState.Receiver:
                    case EReceiverConnectionState.HTS1st:
                        return true;
                }
            }

            return false;
        }

        public bool IsUsb()
        {
            return false;
        }

        /// <summary>
        /// True only for an HDMI1–HDMI4 cable box with a provider setting on an MBR-capable set,
        /// and only when it differs from the provider's source type. For example, a source on HDMI2
        /// with the provider on HDMI1 gives true, while a source on HDMI1 gives false.
        /// </summary>
        public bool IsSetUpTVAvailable()
        {
            // MBR does not support.
            if (!SourceManager.GetInstance().IsMbrSupported())
            {
                return false;
            }

            // not connected Cable Box.
            if (!SourceManager.GetInstance().IsCableBox(SourceInfo) || !SourceManager.GetInstance().HasProviderSetting())
            {
                return false;
            }

            SourceManager.GetInstance().GetProviderSourceType(out ESourceType cbSourceType);
            Logger.Info(string.Format("Provider SourceType : {0}", cbSourceType));
            Logger.Info(string.Format("Current SourceType : {0}", SourceInfo.SourceType));

            switch (SourceInfo.SourceType)
            {
                case ESourceType.HDMI1:
                case ESourceType.HDMI2:
                case ESourceType.HDMI3:
                case ESourceType.HDMI4:
                    {
                        return cbSourceType != SourceInfo.SourceType;
                    }

                default:
                    return false;
            }
        }


        // IMenuDelegator 

        public void DelegateAddToHome()
        {
            // Only the original component forwards the add to its layer; a live-TV cable box is
            // added under the live-TV component ID instead of its own. The menu refresh below runs
            // for every component.
            Logger.Debug("DelegateAddToHome() called!!!");

            if (Parent is CompSourceLayer)
            {
                string id = ID;
                if (SourceManager.GetInstance().IsLiveTVCableBox(SourceInfo))
                    id = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID);

                (Parent as CompSourceLayer).AddToHome(id);
            }

            CompSourceHdmiElement e = CurrentElement as CompSourceHdmiElement;
            if (e != null)
            {
                e.UpdateMenu();
                UpdateItem();
            }
        }

        public void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            // HDMI sources have no USB details, so the default struct is returned.
            viewInfo = default(ResourceSource.UsbDetailInfo);
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            CompSourceCommon.GetPayloadForEditMenu(InstanceID, out payload);
            // Stored so that a later CallerAppId change can apply edits against this same payload.
            previousEditPayload = payload;
        }

        /// <summary>
        /// Writes the source type and a brand name to config before returning the provider-setup
        /// payload. The first brand entry wins and the second is the fallback. When the list is
        /// null, no brand name is written.
        /// </summary>
        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            // Set cb source type for provider path.
            ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.SetupTvSourceType,
                                            Convert.ToInt32(SourceInfo.SourceType));

            // Set cb brand name for provider path.
            List<string> cbBrandnameList;
            SourceManager.GetInstance().GetBrandNameForSTB(SourceInfo.SourceType, out cbBrandnameList);

            if (cbBrandnameList?[0] != null)
            {
                Logger.Info("Set 1st BrandName : " + cbBrandnameList[0]);
                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.SetupTvBrandName, cbBrandnameList[0]);
            }
            else if (cbBrandnameList?[1] != null)
            {
                Logger.Info("Set 2nd BrandName : " + cbBrandnameList[1]);
                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.SetupTvBrandName, cbBrandnameList[1]);
            }

            payload = new Dictionary<string, string>()
            {
                { "type",  "PROVIDER_SETUP" }
            };
        }


        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            // state is assigned in both branches below before it is passed to Update.
            ECurrentSourceState state;

            // Every current-source event updates the element: Unselected for other IDs,
            // Selected for this one. The item is redrawn only when Update reports a change.
            if (InstanceID != e.sourceID)
            {
                Logger.Debug(e.sourceID + " is not mine!!!");
                state = ECurrentSourceState.Unselected;
            }
            else
            {
                Logger.Debug("OnCurrentSourceEvent : " + e.sourceID);
                state = ECurrentSourceState.Selected;
            }

            // update data
            CompSourceHdmiElement e2 = CurrentElement as CompSourceHdmiElement;
            if (e2 != null && e2.Update(state))
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // A source counts as modified when it is in modifiedList or is a key of
            // mbrChangedList. A renamed source then reads its new data under the new instance ID.
            string newInstanceId = InstanceID;
            bool modified = e.modifiedList.Contains(InstanceID);
            bool need_reload = false;

            if (e.mbrChangedList.Keys.Contains(InstanceID))
            {
                modified = true;
                newInstanceId = e.mbrChangedList[InstanceID];

                Logger.Debug(string.Format("Mbr Changed Source - Old:[{0}] -> New:[{1}]", InstanceID, newInstanceId));

                // The original component moves its SourceCache entry: the key under the ID before
                // the rename is removed, and one under the ID after the rename is added. It then
                // flags ComponentIDChanged.
                if (IsOriginalComponent())
                {
                    if (SourceData.GetInstance().SourceCache.ContainsKey(ID))
                    {
                        SourceData.GetInstance().SourceCache.Remove(ID);
                    }

                    InstanceID = newInstanceId;

                    if (!SourceData.GetInstance().SourceCache.ContainsKey(ID))
                    {
                        SourceData.GetInstance().SourceCache.Add(ID, ID);
                    }

                    SourceData.GetInstance().ComponentIDChanged = true;
                }
                else
                {
                    // A copy is renamed through AppListManager to the ID generated for the new
                    // instance, and its children are reloaded.
                    new AppListManager(null).RenameComponent(ID, CompSourceCommon.GenerateComponentID(SourceInfo.SourceType, newInstanceId));
                    need_reload = true;
                }
            }

            if (modified)
            {
                Logger.Debug("Modified Source : " + newInstanceId);

                UpdateSourceInfo(e.sourceInfoList[newInstanceId], true);
                UpdateItem();

                // Reload when the SetupTV child no longer matches the category. For example, a
                // copy with a SetupTV child whose source stopped being a cable box reloads, and so
                // does a cable box copy without that child.
                if (!IsOriginalComponent() &&
                        ((Child(Component.ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) != null &&
                            SourceInfo.SourceCategory != ESourceCategory.CABLE_BOX) ||
                        (Child(Component.ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) == null &&
                            SourceInfo.SourceCategory == ESourceCategory.CABLE_BOX)))
                {
                    need_reload = true;
                }
            }

            if (need_reload)
            {
                Logger.Info(">>>>> Reload");
                // The reload is posted through EventManager rather than run inside the handler,
                // and OnReload performs it.
                EventManager.Send(OnReload, new EventManager.Object(null));
            }
        }

        private void OnReload(EventManager.Object context)
        {
            Logger.Info("");

            // need_reload is set only on non-original paths, and those components always had
            // m_control assigned in the constructor.
            m_control.Load(0);
        }

        public void OnChangeValue(Vdb.StringKey key, string value)
        {
            // Reacts to any string key change; only when the caller app ID is this value is the
            // stored edit payload applied.
            string preApp = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug(string.Format("OnChangeValue: [{0}]", preApp));
            if (preApp == "org.tizen.Add_Channels")
            {
                CompSourceCommon.SetEditInfo(InstanceID, ref previousEditPayload);
            }
        }
        /// <summary>
        /// Integer key changes are ignored.
        /// </summary>
        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
        }

        public string Title()
        {
            CompSourceHdmiElement e = CurrentElement as CompSourceHdmiElement;
            return e != null ? e.title : null;
        }

        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;
            // Visibility follows the connection state on every update, so a disconnected source is
            // hidden. With updateElement set, the element also reloads its data.
            Visible = SourceInfo.ConnectionState;

            if (updateElement)
            {
                CompSourceHdmiElement e = CurrentElement as CompSourceHdmiElement;
                e?.Update();
            }
        }
    }
}
