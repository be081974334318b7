/*
 * Represents one input source as a focusable component, built from the SourceInfo that
 * SourceManager returns for its instance id. The constructor subscribes to SourceManager's
 * source-list and current-source events, and OnExit unsubscribes from both. Original components,
 * those whose parent is a CompSourceLayer, also listen for changes to the caller app id in Vdb.
 * Current-source events mark the element Selected or Unselected, list changes refresh SourceInfo
 * and visibility and can queue a reload, and selection ends in CompSourceCommon.ChangeSource. The
 * nested cache lists a SetupTV layer child only for non-original copies of cable-box sources.
 */
#pragma warning disable CA1031 // Do not catch general exception types
#pragma warning disable CA1034 // Nested types should not be visible
#pragma warning disable CA1303 // Do not pass literals as localized parameters
#pragma warning disable SA1402 // File may only contain a single type

using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class CompSourceComponent : Component, IMenuEnabler, IMenuDelegator, IChangeValue
    {
        /// <summary>
        /// Passed to the base constructor as the class id shared by every instance of this
        /// component.
        /// </summary>
        public static readonly string CLASS_ID = "s/source.layer.comp";

        /// <summary>
        /// Replaced only through UpdateSourceInfo, which reads ConnectionState from it at once, so
        /// a null value there would fail immediately.
        /// </summary>
        public SourceInfo SourceInfo { get; set; } = null;

        /// <summary>
        /// Keeps the payload from the last DelegateGetPayloadForEditMenu call so OnChangeValue can
        /// hand it to SetEditInfo when the Add Channels app is invoked; it stays null until an edit
        /// payload is requested.
        /// </summary>
        private Dictionary<string, string> previousEditPayload = null;

        /// <summary>
        /// The delegates are kept in fields so OnExit can unregister the same instances that the
        /// constructor registered.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        /// <summary>
        /// UpdateSourceInfo runs before Elements exists, which works only because updateElement
        /// defaults to false and CurrentElement is then left untouched.
        /// </summary>
        public CompSourceComponent(Component parent, string instanceId, SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId)
        {
            // Setting SourceInfo
            UpdateSourceInfo(sourceInfo);

            // Setting Element
            Elements = new Element[]
            {
                new CompSourceComponentElement(this)
            };

            // Setting Current Element
            CurrentElement = Elements[0];

            // Only logs; a non-original component always reports IsDuplicated as true, so this
            // fires for every copy.
            if (IsDuplicated() == true && IsOriginalComponent() == false)
            {
                Logger.Debug("Duplicated COMP component");
            }

            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);

            // Both handlers stay registered until OnExit, and both are called on the source
            // changer thread according to their own summaries.
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

            // OnExit checks the same condition before unregistering, so the Vdb listener is added
            // and removed only for originals.
            if (IsOriginalComponent() == true)
            {
                Vdb.GetInstance().RegisterListener(Vdb.StringKey.CallerAppId, (IChangeValue)this);
            }
        }

        ~CompSourceComponent()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            Logger.Info();

            if (IsOriginalComponent() == true)
            {
                Vdb.GetInstance().UnregisterListener(Vdb.StringKey.CallerAppId, (IChangeValue)this);
            }

            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        /// <summary>
        /// Returns null instead of a component when SourceManager has no SourceInfo for the
        /// instance id, so callers must handle a null result.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            SourceInfo targetInfo;

            SourceManager.GetInstance().GetSourceInfo(instanceId, out targetInfo);
            if (targetInfo == null)
            {
                Logger.Error($"Unavailable Instance ID : [{instanceId}]");
                return null;
            }

            return new CompSourceComponent(parent, instanceId, targetInfo);
        }

        /// <summary>
        /// Returns true only while the caller app id in Vdb equals the Add Channels id; any other
        /// value, including null, returns false.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            Logger.Debug("WantToMaintainLastFocus: " + Vdb.GetInstance().Data(Vdb.StringKey.CallerAppId));

            // If invoked app is the Add Channels app, this component will retain focus.
            if (Vdb.GetInstance().Data(Vdb.StringKey.CallerAppId) == "org.tizen.Add_Channels")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The current source claims focus with priority 10; every other source falls back to the
        /// base decision and priority.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            if (SourceManager.GetInstance().IsCurrentSource(SourceInfo) == true)
            {
                priority = 10;
                return true;
            }

            return base.WantToFocus(ref priority);
        }

        /// <summary>
        /// The base handler runs first. If the operator popup is shown, the method returns early,
        /// so no KPI select is sent and the source is not changed.
        /// </summary>
        public override void OnSelected(Element element)
        {
            Logger.Debug("OnSelected!!!");
            base.OnSelected(element);

            // Invoke Long Popup for the operator.
            if (Common.Util.Valsalin.ShowPopup() == true)
            {
                return;
            }

            KPIManager.SendSelect(this);
            DoSourceChange();
        }

        /// <summary>
        /// Focus tells the parent layer to arm automatic source change for this ID, and OnUnfocused
        /// resets it. The menu and item are refreshed only when the element has the expected type.
        /// </summary>
        public override void OnFocused(Element element)
        {
            Logger.Debug("OnFocused!!!");

            base.OnFocused(element);

            if (Parent is CompSourceLayer parent)
            {
                parent.SetAutoSourceChange(ID);
            }

            // Update menu list
            if (CurrentElement is CompSourceComponentElement currentElement)
            {
                currentElement.UpdateMenu();
                UpdateItem();
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            if (Parent is CompSourceLayer parent)
            {
                parent.ResetAutoSourceChange(ID);
            }
        }

        /// <summary>
        /// Originals report the fixed text "SOURCE". Copies report the element title, or the source
        /// type name if the element has another type.
        /// </summary>
        public override string ContentInfo()
        {
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }
            else
            {
                return CurrentElement is CompSourceComponentElement currentElement ? currentElement.title : SourceInfo.SourceType.ToString();
            }
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // Uses the grandparent's title when it is a CompSource and falls back to "Sources"
            // otherwise.
            return Parent.Parent is CompSource grandParent ? grandParent.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            return CurrentElement is CompSourceComponentElement currentElement ? currentElement.title : SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            return CurrentElement is CompSourceComponentElement currentElement ? currentElement.rawTitle : SourceInfo.SourceType.ToString();
        }

        /// <summary>
        /// Throws when SourceInfo is null. The tuple's first item is the default preview resource
        /// name when DetectedName is null and the source type name otherwise. The second item is
        /// the element's icon path, or the default path when the element or its path is null. For
        /// example, an undetected source with no icon path gets both items from defaultResource.
        /// </summary>
        public void DoSourceChange()
        {
            if (SourceInfo == null)
            {
                throw new Exception($"Invalid Source Info : [{ID}]");
            }

            var currentElement = CurrentElement as CompSourceComponentElement;

            // Check Default Resource
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.EComponentType.SourcePreview, SourceInfo.SourceType.ToString(), out var defaultResource);

            string instanceId = InstanceID;
            var sourceResource = new Tuple<string, string>(SourceInfo.DetectedName == null ? defaultResource.Item1 : SourceInfo.SourceType.ToString(), currentElement?.sourceIconPath ?? defaultResource.Item2);
            CompSourceCommon.ChangeSource(instanceId, sourceResource);
        }

        private Globals.ESourceLocation GetLayerType()
        {
            // Only a non-original copy of a CABLE_BOX source gets the setup layer. The
            // short-circuit means SourceInfo is read only for copies.
            if (IsOriginalComponent() == false && SourceInfo.SourceCategory == ESourceCategory.CABLE_BOX)
            {
                return Globals.ESourceLocation.AppLayerForSetupTV;
            }

            return Globals.ESourceLocation.Unknown;
        }

        /// <summary>
        /// Each enabler type maps to one predicate, and types not listed return false. With the
        /// current predicates, MbrAbility, Receiver, Usb and SetUpTVAvailable are always false and
        /// Editable is always true.
        /// </summary>
        public bool CheckMenuEnabler(EMenuEnablerType type)
        {
            switch (type)
            {
                case EMenuEnablerType.MbrAbility:
                    return HasMbrAbility();
                case EMenuEnablerType.NotDuplicated:
                    return IsDuplicated() == false;
                case EMenuEnablerType.Editable:
                    return IsEditable() == true;
                case EMenuEnablerType.OriginalComponent:
                    return IsOriginalComponent() == true;
                case EMenuEnablerType.Receiver:
                    return IsReceiver() == true;
                case EMenuEnablerType.Usb:
                    return IsUsb() == true;
                case EMenuEnablerType.SetUpTVAvailable:
                    return IsSetUpTVAvailable() == true;
            }

            return false;
        }

        public bool HasMbrAbility()
        {
            return false;
        }

        /// <summary>
        /// A component outside a CompSourceLayer always counts as duplicated. An original counts as
        /// duplicated when the layer reports either its own ID or the Live TV ID built from the
        /// same instance id as a duplicated child.
        /// </summary>
        public bool IsDuplicated()
        {
            if (Parent is CompSourceLayer == false)
            {
                return true;
            }

            // In TV case, Provider listed from UI have also Live TV index.
            // Duplicated if this component or its Live TV counterpart is a duplicated child.
            CompSourceLayer parentComponent = Parent as CompSourceLayer;
            string backupId = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID);

            return parentComponent.IsDuplicatedChild(ID) || parentComponent.IsDuplicatedChild(backupId);
        }

        public bool IsEditable()
        {
            return true;
        }

        /// <summary>
        /// Being original depends only on the current parent, so the same check gives the same
        /// answer in the constructor and in OnExit only while the parent is unchanged.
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

        /// <summary>
        /// Only an original asks its layer to add itself to home. For a Live TV cable box it passes
        /// the Live TV component ID instead of its own. The menu and item are refreshed in every
        /// case so the menu reflects the new home state.
        /// </summary>
        public void DelegateAddToHome()
        {
            Logger.Debug("DelegateAddToHome() called!!!");

            var parentComponent = Parent as CompSourceLayer;

            if (parentComponent != null)
            {
                string id = ID;

                if (SourceManager.GetInstance().IsLiveTVCableBox(SourceInfo) == true)
                {
                    id = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID);
                }

                parentComponent.AddToHome(id);
            }

            if (CurrentElement is CompSourceComponentElement currentElement)
            {
                currentElement.UpdateMenu();
                UpdateItem();
            }
        }

        /// <summary>
        /// Supplies an empty default value, since this component type has no USB detail
        /// information.
        /// </summary>
        public void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            viewInfo = default;
        }

        /// <summary>
        ///  Get payload information for editSetting  menu.
        /// </summary>
        /// <param name="payload">The Payload information.</param>
        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            CompSourceCommon.GetPayloadForEditMenu(InstanceID, out payload);
            previousEditPayload = payload;
        }

        /// <summary>
        /// Stores the source type as an int in config, then stores the first brand name if it is
        /// non-null, otherwise the second if that is non-null. If both are null, the brand name
        /// config is left as it was. The returned payload always contains only type PROVIDER_SETUP.
        /// </summary>
        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.SetupTvSourceType, Convert.ToInt32(SourceInfo.SourceType));

            Manager.Source.SourceManager.GetInstance().GetBrandNameForSTB(SourceInfo.SourceType, out var brandNameList);

            if (brandNameList?[0] != null)
            {
                Logger.Info("Set 1st BrandName : " + brandNameList[0]);
                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.SetupTvBrandName, brandNameList[0]);
            }
            else if (brandNameList?[1] != null)
            {
                Logger.Info("Set 2nd BrandName : " + brandNameList[1]);
                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.SetupTvBrandName, brandNameList[1]);
            }

            payload = new Dictionary<string, string>
            {
                { "type", "PROVIDER_SETUP" },
            };
        }

        /// <summary>
        /// Change property value of this component
        /// </summary>
        /// <param name="sourceInfo">Target source information</param>
        /// <param name="updateElement">Update element with new sourceInfo or not</param>
        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            // Visibility always follows ConnectionState, so a disconnected source is hidden
            // without being removed.
            SourceInfo = sourceInfo;
            Visible = SourceInfo.ConnectionState;

            // updateElement flag is becoming true only when Source List is changed.
            if (updateElement == true)
            {
                if (!(CurrentElement is CompSourceComponentElement currentElement))
                {
                    return;
                }

                currentElement.Update();
            }
        }

        /// <summary>
        /// Event handler for CurrentSourceChange, Called inside SourceChangerThread Context
        /// </summary>
        /// <param name="sender">Source Manager</param>
        /// <param name="e">SourceID and SourceState</param>
        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            ECurrentSourceState sourceState;

            // Every component receives every current-source event, so a component that does not
            // match marks itself Unselected; this is what clears the highlight on the previously
            // current source.
            if (InstanceID != e.sourceID)
            {
                Logger.Debug(e.sourceID + " is not mine!!!");
                sourceState = ECurrentSourceState.Unselected;
            }
            else
            {
                Logger.Debug("OnCurrentSourceEvent : " + e.sourceID);
                sourceState = ECurrentSourceState.Selected;
            }

            // Update reports whether the state actually changed, so UpdateItem is skipped when the
            // state is already Selected or Unselected.
            if (CurrentElement is CompSourceComponentElement currentElement)
            {
                // If value is changed, update presentation
                if (currentElement.Update(sourceState))
                {
                    UpdateItem();
                }
            }
        }

        /// <summary>
        /// Event handler for SourceListChange, Called inside SourceChangerThread Context
        /// </summary>
        /// <param name="sender">Source Manager</param>
        /// <param name="e">SourceList</param>
        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Events that do not list this instance id are ignored completely.
            if (e.modifiedList.Contains(InstanceID))
            {
                Logger.Debug("Modified Source : " + InstanceID);

                // Update SourceInfo instance
                SourceManager.GetInstance().GetSourceInfo(InstanceID, out var sourceInfo);

                if (sourceInfo != null)
                {
                    UpdateSourceInfo(sourceInfo, true);
                }
                else
                {
                    // Set Visible False If Source is NULL
                    Logger.Error($"Cannot find [{ InstanceID }] from SourceManager!!! ---> make it invisible!!!");
                    Visible = false;
                }

                // Runs in both branches, so the item is redrawn whether the info was refreshed or
                // the component was just hidden.
                UpdateItem();

                // Check Layer - If SetupTV Layer is null or AppType is SETUP_TV, then Reload
                if (m_control != null && IsOriginalComponent() == false &&
                    ((Child(Component.ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) == null && SourceInfo.SourceCategory == ESourceCategory.CABLE_BOX) ||
                     (Child(Component.ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) != null && SourceInfo.SourceCategory != ESourceCategory.CABLE_BOX)))
                {
                    // Action should exist in one context to avoid race condtion with OnExit()
                    Logger.Info(">>>>> Reload");
                    EventManager.Send(OnReload, new EventManager.Object(), EventManager.Priority.High);
                }
            }
        }

        /// <summary>
        /// Runs from the EventManager queue, not on the source changer thread. It does nothing if
        /// the control has already been cleared.
        /// </summary>
        private void OnReload(EventManager.Object context)
        {
            Logger.Info();

            m_control?.Load(0);
        }

        /// <summary>
        /// The key and value arguments are not read; the method reads the caller app id from Vdb
        /// again and saves edit info only for Add Channels.
        /// </summary>
        public void OnChangeValue(Vdb.StringKey key, string value)
        {
            var appId = Vdb.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug($"OnChangeValue: [{appId}]");

            // When the Add Channels app is invoked,
            // save the edit state of the previous source
            if (appId == "org.tizen.Add_Channels")
            {
                CompSourceCommon.SetEditInfo(InstanceID, ref previousEditPayload);
            }
        }

        /// <summary>
        /// Integer key changes need no action.
        /// </summary>
        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
        }

        /// <summary>
        /// Cache that supplies the child component ids for the owning component, based on its layer
        /// type.
        /// </summary>
        private class CompSourceComponentList : ComponentCache
        {
            private CompSourceComponent componentComponent;

            public CompSourceComponentList(CompSourceComponent component)
            {
                componentComponent = component;
            }

            /// <summary>
            /// Always returns true. Items holds the SetupTV layer id for AppLayerForSetupTV and is
            /// empty for every other location, so an empty array is a valid result, not a failure.
            /// </summary>
            public override bool GetItems(out string[] items)
            {
                bool ret = false;

                var componentList = new List<string>();

                var sourceLocation = componentComponent.GetLayerType();

                switch (sourceLocation)
                {
                    case Globals.ESourceLocation.AppLayerForSetupTV:
                        Logger.Info($"[{componentComponent.ID}] has SetupTV Layer.");
                        componentList.Add(Component.ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV"));
                        ret = true;
                        break;
                    default:
                        ret = true;
                        break;
                }

                items = componentList.ToArray();

                foreach (var item in items)
                {
                    Logger.Debug($"[{componentComponent.ID}] : {item}");
                }

                return ret;
            }
        }
    }
}
