/*
 * Represents one external AV input source as a focusable, selectable component, usually as a child
 * of a CompSourceLayer. Alloc looks up the SourceInfo for an instance ID, and the constructor
 * builds the single element and subscribes to SourceManager's source-list and current-source
 * events. OnExit removes both subscriptions. Those events keep SourceInfo, visibility and the
 * element's selected state in step with SourceManager. When a non-original copy's cable-box
 * category no longer matches whether it has a SetupTV child, a reload is queued so that
 * CompSourceAVList can rebuild its children. Selecting the component switches the TV input through
 * CompSourceCommon.ChangeSource.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class CompSourceAV : Component, IMenuEnabler, IMenuDelegator
    {
        public static readonly string CLASS_ID = "s/source.layer.av";
        public SourceInfo SourceInfo { get; set; } = null;

        /// <summary>
        /// Both delegates are kept so that OnExit can pass the same instances to
        /// UnregisterEventHandler that the constructor registered.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        /// <summary>
        /// Supplies child component IDs for this component. It reads the owning component's layer
        /// type on each call.
        /// </summary>
        private class CompSourceAVList : ComponentCache
        {
            CompSourceAV avComponent;

            public CompSourceAVList(CompSourceAV component)
            {
                this.avComponent = component;
            }

            /// <summary>
            /// Returns true on both paths, so callers only see a difference in items: either one
            /// SetupTV layer ID or an empty array.
            /// </summary>
            public override bool GetItems(out string[] items)
            {
                bool result = false;
                List<string> listItems = new List<string>();

                Globals.SourceLocation layerType = avComponent.GetLayerType();
                // AppLayerForSetupTV only comes back for a non-original copy of a cable-box source
                // on a device where MBR is supported, so only those components get a SetupTV
                // child.
                if(layerType == Globals.SourceLocation.AppLayerForSetupTV)
                {
                    FSLogger.Info(String.Format("[{0}] has SetupTV Layer.", avComponent.ID));
                    listItems.Add(ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV"));
                    result = true;
                }
                else
                {
                    result = true;
                }

                items = listItems.ToArray();

                foreach (string item in items)
                {
                    FSLogger.Debug(String.Format("[{0}] : {1}", avComponent.ID, item));
                }
                return result;
            }
        }

        public CompSourceAV(Component parent, string instanceId, SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId)
        {
            // UpdateSourceInfo runs first so that Visible and SourceInfo are set before the
            // element, which is given this component, is created.
            UpdateSourceInfo(sourceInfo);
            // Do not assign a separate thumbnail when creating a component.
            Elements = new Element[] { new CompSourceAVElement(this) };
            CurrentElement = Elements[0];
            // A duplicated copy is only logged here; it is built and subscribed exactly like an
            // original.
            if (IsDuplicated() && !IsOriginalComponent())
            {
                FSLogger.Debug("Duplicated AV component");
            }

            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);
            // SourceListChangedEvent is registered with an extra false argument, unlike
            // CurrentSourceEvent.
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }

        ~CompSourceAV()
        {
            // nop
        }

        public override void OnExit()
        {
            base.OnExit();
            FSLogger.Info();
            // Each handler is unregistered and then nulled. Without this, a component that has
            // exited would keep receiving source events.
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        /// <summary>
        /// Factory entry point. It returns null instead of a component when SourceManager has no
        /// SourceInfo for instanceId, so the constructor never receives a null SourceInfo from
        /// here.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            SourceInfo sourceInfo;
            SourceManager.GetInstance().GetSourceInfo(instanceId, out sourceInfo);
            if (sourceInfo == null)
            {
                FSLogger.Error(String.Format("Unavailable Instance ID : [{0}]", instanceId));
                return null;
            }

            CompSourceAV newInstance = new CompSourceAV(parent, instanceId, sourceInfo);

            return newInstance;
        }

        public override bool WantToFocus(ref int priority)
        {
            // The input that is currently playing asks for focus with priority 10. Every other
            // input defers to the base rule.
            if (SourceManager.GetInstance().IsCurrentSource(SourceInfo) == true)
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

            // When Valsalin.ShowPopup() returns true, the selection stops here: no KPI select is
            // sent and the source is not changed.
            if (Valsalin.ShowPopup())
                return;

            KPIManager.SendSelect(this);
            DoSourceChange();
        }

        public override void OnFocused(Element element)
        {
            FSLogger.Debug("OnFocused!!!");
            base.OnFocused(element);

            CompSourceLayer layer = Parent as CompSourceLayer;
            if (layer != null)
            {
                // Focus arms the parent layer's automatic source change for this ID. OnUnfocused
                // resets it, so only the focused component holds it.
                layer.SetAutoSourceChange(ID);

                CompSourceAVElement avElement = CurrentElement as CompSourceAVElement;
                if (avElement != null)
                {
                    // The menu is refreshed before UpdateItem so that the item is redrawn with the
                    // updated menu.
                    avElement.UpdateMenu();
                    UpdateItem();
                }
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            CompSourceLayer layer = Parent as CompSourceLayer;
            if (layer != null)
            {
                layer.ResetAutoSourceChange(ID);
            }
        }

        public override string ContentInfo()
        {
            // The original in the source layer always reports the fixed label "SOURCE". A copy
            // reports its element's title, or the source type name if the element is not a
            // CompSourceAVElement.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }
            else
            {
                // Duplicated...
                CompSourceAVElement element = CurrentElement as CompSourceAVElement;
                return element != null ? element.title : SourceInfo.SourceType.ToString();
            }
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // The section title comes from the grandparent, for example the CompSource that owns
            // the source layer. It falls back to "Sources".
            CompSource source = Parent.Parent as CompSource;
            return source != null ? source.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            CompSourceAVElement element = CurrentElement as CompSourceAVElement;
            return element != null ? element.title : SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            CompSourceAVElement element = CurrentElement as CompSourceAVElement;
            // Uses rawTitle rather than title, unlike AcceleratorInfo.
            return element != null ? element.rawTitle : SourceInfo.SourceType.ToString();
        }

        public void DoSourceChange()
        {
            if (SourceInfo == null)
            {
                // Throws rather than returning quietly, so callers such as OnSelected must not
                // reach here without SourceInfo.
                throw new Exception(String.Format("Invalid Source Info : [{0}]", ID));
            }

            CompSourceAVElement avElement = CurrentElement as CompSourceAVElement;
            Tuple<string, string, string, string, string> resInfo;
            // resInfo supplies fallback text and image for the source type: Item1 is used as the
            // title and Item2 as the logo.
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.SourcePreview, SourceInfo.SourceType.ToString(), out resInfo);

            string instanceID = InstanceID;
            // When DetectedName is null, the title is resInfo.Item1. Otherwise it is the
            // SourceType name.
            string title = ((SourceInfo.DetectedName == null) ? resInfo.Item1 : SourceInfo.SourceType.ToString());
            // The element's own icon path takes precedence. The resource image is used only when
            // there is no AV element or its icon path is null.
            string logoImage = (avElement != null) ? avElement.sourceIconPath : null;
            if(logoImage == null)
            {
                logoImage = resInfo.Item2;
            }

            CompSourceCommon.ChangeSource(instanceID, new Tuple<string, string>(title, logoImage));
        }

        private Globals.SourceLocation GetLayerType()
        {
            // All three conditions must hold. For example, the original HDMI component in the
            // layer returns Unknown even if it is a cable box.
            if (SourceManager.GetInstance().IsMbrSupported() && !IsOriginalComponent() && SourceInfo.SourceCategory == SourceCategory.CABLE_BOX)
            {
                return Globals.SourceLocation.AppLayerForSetupTV;
            }
            
            return Globals.SourceLocation.Unknown;
        }

        public bool CheckMenuEnabler(MenuEnablerType type)
        {
            switch (type)
            {
                case MenuEnablerType.MbrAbility:
                    // HasMbrAbility, IsReceiver, IsUsb and IsSetUpTVAvailable all return false, so
                    // menu entries gated on them stay disabled for this component. Editable is
                    // always enabled.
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
                    return false;
            }
        }

        public bool HasMbrAbility()
        {
            return false;
        }

        public bool IsDuplicated()
        {
            // Inside a layer, the component counts as duplicated if the layer has a duplicate
            // under its own ID or under the live-TV class ID with the same instance ID. Outside a
            // layer it is always counted as duplicated.
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer layer = Parent as CompSourceLayer;
                return (layer.IsDuplicatedChild(ID)
                        || layer.IsDuplicatedChild(ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID)));
            }
            return true;
        }

        public bool IsEditable()
        {
            return true;
        }

        public bool IsOriginalComponent()
        {
            // Originality depends only on the parent type, so a component whose parent is not a
            // CompSourceLayer is both duplicated and non-original.
            return (Parent is CompSourceLayer);
        }

        public bool IsReceiver()
        {
            return false;
        }

        public bool IsUsb()
        {
            return false;
        }

        public bool IsSetUpTVAvailable()
        {
            return false;
        }

        public void DelegateAddToHome()
        {
            FSLogger.Debug("DelegateAddToHome() called!!!");

            CompSourceLayer layer = Parent as CompSourceLayer;
            if(layer != null)
            {
                string newID = ID;

                // A cable box that SourceManager treats as live TV is added to Home under the
                // live-TV class ID with this instance ID, the same ID IsDuplicated checks.
                // Otherwise the component's own ID is used.
                if (SourceManager.GetInstance().IsLiveTVCableBox(SourceInfo))
                {
                    newID = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID);
                }

                layer.AddToHome(newID);
            }
        }

        public void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            //no usb support in source AV
            viewInfo = default(ResourceSource.UsbDetailInfo);
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            CompSourceCommon.GetPayloadForEditMenu(InstanceID, out payload);
        }

        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            // The source type is stored as an integer in config before the brand name, so that the
            // setup flow can read both.
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SetupTvSourceType, Convert.ToInt32(SourceInfo.SourceType));

            List<string> currentBrandNameList;
            SourceManager.GetInstance().GetBrandNameForSTB(SourceInfo.SourceType, out currentBrandNameList);

            // The first non-null entry among the first two brand names is stored. If the list is
            // null, neither branch runs and the brand name config is left unchanged.
            if(currentBrandNameList?[0] != null)
            {
                FSLogger.Info(String.Format("Set 1st BrandName : {0}", currentBrandNameList[0]));
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SetupTvBrandName, currentBrandNameList[0]);
            }
            else if (currentBrandNameList?[1] != null)
            {
                FSLogger.Info(String.Format("Set 2nd BrandName : {0}", currentBrandNameList[1]));
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SetupTvBrandName, currentBrandNameList[1]);
            }

            // The payload always carries only the PROVIDER_SETUP type. The source details travel
            // through the config values set above.
            payload = new Dictionary<string, string>
            {
                { "type", "PROVIDER_SETUP" }
            };
        }

        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;
            // Visibility follows ConnectionState, so a disconnected input is hidden. sourceInfo
            // must not be null.
            Visible = SourceInfo.ConnectionState;
            if(updateElement)
            {
                // The element is only refreshed when asked, because the constructor calls this
                // before Elements exists.
                var component = CurrentElement as CompSourceAVElement;
                component?.Update();
            }
        }

        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            CurrentSourceState focusState;
            // Every AV component receives every current-source event. Each component whose
            // instance ID does not match marks itself Unselected, so only one can be Selected.
            if (InstanceID != e.sourceID)
            {
                FSLogger.Debug(String.Format("{0} is not mine!!!", e.sourceID));
                focusState = CurrentSourceState.Unselected;
            }
            else
            {
                FSLogger.Debug(String.Format("OnCurrentSourceEvent : {0}", e.sourceID));
                focusState = CurrentSourceState.Selected;
            }

            CompSourceAVElement avElement = CurrentElement as CompSourceAVElement;
            // UpdateItem runs only when the element reports that its state actually changed. This
            // avoids redrawing every source on each event.
            if (avElement != null && avElement.Update(focusState))
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Events for other instance IDs are ignored entirely.
            if (e.modifiedList.Contains(InstanceID))
            {
                FSLogger.Debug(String.Format("Modified Source : {0}", InstanceID));

                SourceInfo modifiedSourceInfo;
                SourceManager.GetInstance().GetSourceInfo(InstanceID, out modifiedSourceInfo);
                if (modifiedSourceInfo != null)
                {
                    UpdateSourceInfo(modifiedSourceInfo, true);
                }
                else
                {
                    // When the source has disappeared, the component is hidden but keeps its
                    // previous SourceInfo. The reload check below then uses that old category.
                    FSLogger.Error(String.Format("Cannot find [{0}] from SourceManager!!! ---> make it invisible!!!", InstanceID));
                    Visible = false;
                }
                UpdateItem();

                // A reload is queued only for a loaded non-original copy whose SetupTV child no
                // longer matches its category. For example, if the source becomes CABLE_BOX with
                // no SetupTV child, the reload lets CompSourceAVList add one. If it stops being
                // CABLE_BOX while the child exists, the child is dropped.
                if (m_control != null
                    && IsOriginalComponent() == false
                    && ((Child(ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) == null && SourceInfo.SourceCategory == SourceCategory.CABLE_BOX)
                        || (Child(ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) != null && SourceInfo.SourceCategory != SourceCategory.CABLE_BOX))
                   )
                {
                    FSLogger.Info(">>>>> Reload");
                    // The reload goes through FSEventManager at high priority instead of calling
                    // Load directly from the event handler.
                    FSEventManager.Send(OnReload, new FSEventManager.Object(null), FSEventManager.Priority.High);
                }
            }
        }
        private void OnReload(FSEventManager.Object context)
        {
            FSLogger.Info();
            // Reloads the control with argument 0. Nothing happens if the control has not been
            // created.
            m_control?.Load(0);
        }
    }
}
