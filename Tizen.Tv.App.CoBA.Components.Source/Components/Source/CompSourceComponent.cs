/*
 * Represents one input source as a selectable component, keeping its SourceInfo in step with
 * SourceManager. The constructor stores the source info and builds a single
 * CompSourceComponentElement as the current element. It also subscribes two SourceManager
 * handlers, which OnExit unregisters. Source-list changes refresh the info and visibility, and
 * schedule a reload when the presence of a SetupTV child no longer matches the cable-box category;
 * current-source changes update the element's selected state. Selecting the component reports to
 * KPIManager and asks CompSourceCommon to switch to this source, while the nested cache lists a
 * SetupTV child only for non-original cable-box components when Mbr support is on.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    /// <summary>
    /// SOURCE COMP Component
    /// </summary>
    public class CompSourceComponent : Component, IMenuEnabler, IMenuDelegator
    {
        /// <summary>
        /// Child cache whose GetItems decides which child component IDs this component gets, based
        /// on the owner's GetLayerType result.
        /// </summary>
        private class CompSourceComponentList : ComponentCache
        {
            private CompSourceComponent componentComponent;

            public CompSourceComponentList(CompSourceComponent component)
            {
                this.componentComponent = component;
            }

            /// <summary>
            /// Always returns true. The list holds the one SetupTV layer ID when the layer type is
            /// AppLayerForSetupTV and is empty otherwise, so an original component, whose parent is
            /// a CompSourceLayer, yields zero items.
            /// </summary>
            public override bool GetItems(out string[] items)
            {
                bool ret = false;
                List<string> list = new List<string>();
                Globals.SourceLocation layerType = componentComponent.GetLayerType();
                if(layerType == Globals.SourceLocation.AppLayerForSetupTV)
                {
                    FSLogger.Info("[" + componentComponent.ID + "] has SetupTV Layer.");
                    list.Add(Component.ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV"));
                    ret = true;
                }
                else
                {
                    ret = true;
                }
                items = list.ToArray();
                foreach (string str in items)
                {
                    FSLogger.Debug("[" + componentComponent.ID + "] : " + str);
                }
                return ret;
            }
        }

        public static readonly string CLASS_ID = "s/source.layer.comp";

        public SourceInfo SourceInfo { get; set; } = null;

        /// <summary>
        /// The delegate instances are kept in fields so that OnExit unregisters the very objects
        /// registered in the constructor.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSourceComponent(Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, CLASS_ID, instanceId)
        {
            // Must run before anything reads SourceInfo, and it sets Visible from the connection
            // state; the element is not built yet, so no element refresh is requested here.
            UpdateSourceInfo(sourceInfo);

            Elements = new Element[] { new CompSourceComponentElement(this) };
            CurrentElement = Elements[0];

            if (IsDuplicated() && !IsOriginalComponent())
            {
                FSLogger.Debug($"Duplicated COMP component");
            }

            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            delegateCurrentSourceEvent = OnCurrentSourceEvent;
            // Both handlers stay registered until OnExit, so every component receives every list
            // and current-source event.
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }

        ~CompSourceComponent()
        {
        }

        /// <summary>
        /// Unregisters both handlers after the base exit and clears the fields, so SourceManager
        /// stops calling into this component.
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
        /// Factory that looks up SourceInfo by instance ID and returns null, not a component, when
        /// SourceManager has none, so callers must handle a null result.
        /// </summary>
        static public Component Alloc(Component parent, string instanceId)
        {
            SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo sourceInfo);
            if (sourceInfo == null)
            {
                FSLogger.Error($"Unavailable Instance ID : [{instanceId}]");
                return null;
            }
            return new CompSourceComponent(parent, instanceId, sourceInfo);
        }

        /// <summary>
        /// Claims focus with priority 10 only while this source is the current one; otherwise the
        /// base class decides.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            if (SourceManager.GetInstance().IsCurrentSource(SourceInfo))
            {
                priority = 10;
                return true;
            }
            else
            {
                return base.WantToFocus(ref priority);
            }
        }

        public override void OnSelected(Element element)
        {
            FSLogger.Debug("OnSelected!!!");
            base.OnSelected(element);

            // When Valsalin.ShowPopup() returns true, selection stops before the KPI report and the
            // source change.
            if (Valsalin.ShowPopup()) return;

            // Runs only after base selection handling and after the popup check; the source change
            // follows the KPI report.
            KPIManager.SendSelect(this as Component);

            DoSourceChange();
        }

        public override void OnFocused(Element element)
        {
            FSLogger.Debug("OnFocused!!!");
            base.OnFocused(element);

            // Only a component whose direct parent is a CompSourceLayer sets the layer's auto
            // source change to its ID and refreshes menu and item; OnUnfocused resets the same ID,
            // so the two calls pair up.
            if (Parent is CompSourceLayer sourceLayers)
            {
                sourceLayers.SetAutoSourceChange(ID);
                if (CurrentElement is CompSourceComponentElement lastElement)
                {
                    lastElement.UpdateMenu();
                    UpdateItem();
                }
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            if (Parent is CompSourceLayer sourceLayers)
            {
                sourceLayers.ResetAutoSourceChange(ID);
            }
        }

        public override string ContentInfo()
        {
            // Original components always report the fixed text "SOURCE"; others use the element
            // title, falling back to the source type name.
            if(IsOriginalComponent() == true)
                return "SOURCE";

            CompSourceComponentElement element = CurrentElement as CompSourceComponentElement;

            return (element != null) ? element.title : SourceInfo.SourceType.ToString();
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // Looks two levels up; when the grandparent is not a CompSource the section is
            // "Sources".
            CompSource parentComp = Parent.Parent as CompSource;
            return (parentComp != null) ? parentComp.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            CompSourceComponentElement element = CurrentElement as CompSourceComponentElement;
            return (element != null) ? element.title : SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        /// <summary>
        /// Uses rawTitle rather than title, falling back to the source type name as the other info
        /// methods do.
        /// </summary>
        public override string VoiceName()
        {
            CompSourceComponentElement element = CurrentElement as CompSourceComponentElement;
            return (element != null) ? element.rawTitle : SourceInfo.SourceType.ToString();
        }

        /// <summary>
        /// Throws when SourceInfo is null. The name sent is info.Item1 from the resource lookup
        /// only when DetectedName is null, otherwise the source type text; the icon prefers the
        /// element's sourceIconPath and falls back to info.Item2.
        /// </summary>
        public void DoSourceChange()
        {
            if (SourceInfo == null)
                throw new Exception($"Invalid Source Info : [{ID}]");

            Tuple<string, string, string, string, string> info;
            CompSourceComponentElement element = CurrentElement as CompSourceComponentElement;
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.SourcePreview, SourceInfo.SourceType.ToString(), out info);
            CompSourceCommon.ChangeSource(base.InstanceID, new Tuple<string, string>((SourceInfo.DetectedName == null) ? info.Item1 : SourceInfo.SourceType.ToString(),
                element?.sourceIconPath ?? info.Item2));
        }

        private Globals.SourceLocation GetLayerType()
        {
            // All three conditions are required: Mbr support, not an original component, and the
            // CABLE_BOX category.
            if (SourceManager.GetInstance().IsMbrSupported() == true && 
                IsOriginalComponent() == false && 
                (SourceInfo.SourceCategory == SourceCategory.CABLE_BOX))
            {
                return Globals.SourceLocation.AppLayerForSetupTV;
            }
            return Globals.SourceLocation.Unknown;
        }
        #region // IMenuEnabler
        /// <summary>
        /// Maps each enabler type to one predicate; any type not listed yields false.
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
            }
            return false;
        }

        public bool HasMbrAbility()
        {
            return false;
        }

        /// <summary>
        /// True when the parent is not a CompSourceLayer; otherwise checks the layer for this ID
        /// and for the LIVETV class ID with the same instance ID.
        /// </summary>
        public bool IsDuplicated()
        {
            if (Parent is CompSourceLayer layer)
            {
                string category = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID);
                return layer.IsDuplicatedChild(ID) || layer.IsDuplicatedChild(category);
            }
            return true;
        }

        public bool IsEditable()
        {
            return true;
        }

        /// <summary>
        /// Original means placed directly under a CompSourceLayer; copies placed under other
        /// parents are not original.
        /// </summary>
        public bool IsOriginalComponent()
        {
            return Parent is CompSourceLayer;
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
        #endregion

        #region // IMenuDelegator
        /// <summary>
        /// Only original components add to home. For a live TV cable box the category ID uses the
        /// LIVETV class ID with the same instance ID instead of this component's ID.
        /// </summary>
        public void DelegateAddToHome()
        {
            FSLogger.Debug("DelegateAddToHome() called!!!");
            if (Parent is CompSourceLayer layer)
            {
                string categoryId = ID;
                if(SourceManager.GetInstance().IsLiveTVCableBox(SourceInfo) == true)
                {
                    categoryId = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID);
                }
                layer.AddToHome(categoryId);
            }
        }

        /// <summary>
        /// Returns the default struct; this component type supplies no detail information.
        /// </summary>
        public void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            viewInfo = default(ResourceSource.UsbDetailInfo);
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            CompSourceCommon.GetPayloadForEditMenu(InstanceID, out payload);
        }

        /// <summary>
        /// Stores the source type as an int and a brand name in config before returning the
        /// PROVIDER_SETUP payload. The first brand name is preferred and the second is used when
        /// the first is null; if neither is set, the stored brand name is left as it was.
        /// </summary>
        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SetupTvSourceType, Convert.ToInt32(SourceInfo.SourceType));
            SourceManager.GetInstance().GetBrandNameForSTB(SourceInfo.SourceType, out List<string> brandNameList);
            if(brandNameList?[0] != null)
            {
                FSLogger.Info("Set 1st BrandName : " + brandNameList?[0]);
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SetupTvBrandName, brandNameList?[0]);
            }
            else if (brandNameList?[1] != null) 
            {
                FSLogger.Info("Set 2nd BrandName : " + brandNameList?[1]);
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SetupTvBrandName, brandNameList?[1]);
            }

            payload = new Dictionary<string, string> { {"type", "PROVIDER_SETUP"} };
        }
        #endregion

        /// <summary>
        /// Always sets SourceInfo and Visible; the element is refreshed only when updateElement is
        /// true and the current element is a CompSourceComponentElement.
        /// </summary>
        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;
            Visible = SourceInfo.ConnectionState;

            if (updateElement == false)
                return;

            if (!(this.CurrentElement is CompSourceComponentElement element))
                return;

            element.Update();
        }

        /// <summary>
        /// Each component receives every event: the one whose InstanceID equals e.sourceID marks
        /// itself Selected and all others Unselected. UpdateItem runs only when element.Update
        /// reports a change.
        /// </summary>
        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            CurrentSourceState stateStopped = CurrentSourceState.Unselected;
            if (InstanceID != e.sourceID)
            {
                FSLogger.Debug(e.sourceID + " is not mine!!!");
            }
            else
            {
                FSLogger.Debug("OnCurrentSourceEvent : " + e.sourceID);
                stateStopped = CurrentSourceState.Selected;
            }

            CompSourceComponentElement element = CurrentElement as CompSourceComponentElement;
            if (element != null && element.Update(stateStopped))
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Events whose modified list lacks this InstanceID are ignored.
            if (e.modifiedList.Contains(InstanceID))
            {
                FSLogger.Debug("Modified Source : " + InstanceID);
                SourceManager.GetInstance().GetSourceInfo(InstanceID, out SourceInfo sourceInfo);
                if (sourceInfo != null)
                {
                    UpdateSourceInfo(sourceInfo, true);
                }
                else
                {
                    // SourceInfo keeps its previous value here; only visibility changes.
                    FSLogger.Error($"Cannot find [{InstanceID}] from SourceManager!!! ---> make it invisible!!!");
                    Visible = false;
                }
                UpdateItem();

                // Reloads when the children disagree with what GetItems would now produce: a
                // SetupTV child exists but the category is no longer CABLE_BOX, or no SetupTV
                // child exists but the category is now CABLE_BOX. Requires an attached control and
                // a non-original component.
                if(m_control != null && !IsOriginalComponent() &&
                ((Child(Component.ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) != null &&
                    (SourceInfo.SourceCategory != SourceCategory.CABLE_BOX)) ||
                (Child(Component.ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) == null &&
                    (SourceInfo.SourceCategory == SourceCategory.CABLE_BOX))))
                {
                    FSLogger.Info(">>>>> Reload");
                    // Queued at low priority, so the reload runs later through FSEventManager
                    // rather than inside this handler.
                    FSEventManager.Send(OnReload, new FSEventManager.Object(), FSEventManager.Priority.Low);
                }
            }
        }

        /// <summary>
        /// Calls Load with 0 on the attached control; does nothing when no control is attached.
        /// </summary>
        private void OnReload(FSEventManager.Object context)
        {
            FSLogger.Info("");
            m_control?.Load(0);
        }
    }
}
