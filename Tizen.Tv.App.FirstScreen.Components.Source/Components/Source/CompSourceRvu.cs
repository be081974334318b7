/*
 * Represents one RVU source as a tile in the source layer. Alloc looks up its SourceInfo in
 * SourceManager and builds the component. The constructor creates one CompSourceRvuElement and
 * subscribes to source-list and current-source events, and OnExit removes both subscriptions.
 * Those events keep the tile's visibility, title and selected state current. Focus priority,
 * accelerator text and voice text come from the element, or else from the source type. Menu
 * availability is answered through IMenuEnabler, and selecting the tile switches the TV source
 * through CompSourceCommon.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class CompSourceRvu : Component, IMenuEnabler, IMenuDelegator
    {
        public static readonly string CLASS_ID = "s/source.layer.rvu";

        /// <summary>
        /// Component.ComponentID combines the live TV class ID with "RVU" to make one fixed ID.
        /// DelegateAddToHome uses this ID for the home entry, whatever this instance's own ID is.
        /// </summary>
        public static readonly string LIVETV_RVU_ID = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, "RVU");

        public SourceInfo SourceInfo { get; set; } = null;

        /// <summary>
        /// These fields hold the exact delegate instances given to SourceManager. OnExit can then
        /// pass the same objects to UnregisterEventHandler before it clears them.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSourceRvu(Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, CLASS_ID, instanceId)
        {
            // This runs before Elements is assigned, so the element refresh is left off. It also
            // reads sourceInfo.ConnectionState, so the constructor needs a non-null SourceInfo,
            // which Alloc checks for.
            UpdateSourceInfo(sourceInfo);

            Elements = new Element[] { new CompSourceRvuElement(this) };

            CurrentElement = Elements[0];

            // A duplicated copy only gets a log entry here. It is built and subscribed to events
            // in the same way as the original.
            if (IsDuplicated() && !IsOriginalComponent())
            {
                /* Nothing to do yet */
                Logger.Debug("Duplicated RVU component");
            }
            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            delegateCurrentSourceEvent = OnCurrentSourceEvent;

            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);

            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }

        ~CompSourceRvu()
        {
        }

        /// <summary>
        /// Event handlers are detached only after the base class has run its own exit steps. Once
        /// this returns, no source events update the tile.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            Logger.Info("");
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        /// <summary>
        /// This factory returns null when SourceManager has no SourceInfo for instanceId. Callers
        /// must handle a null component instead of an exception.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo sourceInfo);

            if (sourceInfo == null)
            {
                Logger.Error($"Unavailable Instance ID : [{instanceId}]");

                return null;
            }

            return new CompSourceRvu(parent, instanceId, sourceInfo);
        }

        /// <summary>
        /// The tile of the source that is currently on screen claims focus with priority 10. Every
        /// other RVU tile defers to the base component's rule.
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
            Logger.Debug("OnSelected!!!");

            base.OnSelected(element);

            // If Common.Util.Valsalin.ShowPopup() returns true, selecting does nothing more.
            // Otherwise the selection is reported to KPIManager and the source change starts.
            if (Common.Util.Valsalin.ShowPopup())
            {
            }
            else
            {
                KPIManager.SendSelect(this);

                DoSourceChange();
            }
        }

        public override void OnFocused(Element element)
        {
            Logger.Debug("OnFocused!!!");

            base.OnFocused(element);

            // Focus registers this tile's ID for automatic source change on the parent layer.
            // OnUnfocused resets it with the same ID, so the two calls stay paired.
            if (Parent is CompSourceLayer sourceLayer)
            {
                sourceLayer.SetAutoSourceChange(ID);
            }
            //Currently name of SourceInfo could be changed via DB Property editing but SourceComponent could not reflect it on its name.
            //So manual updating is needed.

            if (CurrentElement is CompSourceRvuElement sourceElement)
            {
                sourceElement.UpdateMenu();
                UpdateItem();
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            if (Parent is CompSourceLayer sourceLayer)
            {
                sourceLayer.ResetAutoSourceChange(ID);
            }
        }

        public override string ContentInfo()
        {
            // The original tile in the layer always reports the generic "SOURCE". Copies report
            // the element's title, or the source type name if no RVU element is current.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }

            return CurrentElement is CompSourceRvuElement element ? element.title : SourceInfo.SourceType.ToString();
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // The section name comes from the grandparent when it is a CompSource. In any other
            // case it falls back to the literal "Sources".
            return Parent.Parent is CompSource source ? source.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            return CurrentElement is CompSourceRvuElement element ? element.title : SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            // Voice uses the element's rawTitle, while the accelerator and content info use the
            // formatted title.
            return CurrentElement is CompSourceRvuElement element ? element.rawTitle : SourceInfo.SourceType.ToString();
        }

        /// <summary>
        /// The switch is keyed by InstanceID, which is the SourceManager source ID, not the
        /// component ID. A missing SourceInfo raises an exception instead of attempting the change.
        /// </summary>
        public void DoSourceChange()
        {
            if (SourceInfo == null)
            {
                throw new Exception($"Invalid Source Info : [{ID}]");
            }

            CompSourceCommon.ChangeSource(InstanceID, null);
        }

        /// <summary>
        /// Each enabler type maps to one predicate below, and any type not listed disables the menu
        /// entry. For example, NotDuplicated on a tile whose parent is not a CompSourceLayer
        /// returns false.
        /// </summary>
        public bool CheckMenuEnabler(EMenuEnablerType type)
        {
            switch (type)
            {
                case EMenuEnablerType.MbrAbility:
                    return HasMbrAbility();
                case EMenuEnablerType.NotDuplicated:
                    return !IsDuplicated();
                case EMenuEnablerType.Editable:
                    return IsEditable();
                case EMenuEnablerType.OriginalComponent:
                    return IsOriginalComponent();
                case EMenuEnablerType.Receiver:
                    return IsReceiver();
                case EMenuEnablerType.Usb:
                    return IsUsb();
                case EMenuEnablerType.SetUpTVAvailable:
                    return IsSetUpTVAvailable();
                default:
                    return false;
            }
        }

        public bool HasMbrAbility()
        {
            return false;
        }

        /// <summary>
        /// Any tile outside a CompSourceLayer counts as duplicated. Inside a layer, the layer
        /// decides by ID, so a tile can be both original and duplicated at once.
        /// </summary>
        public bool IsDuplicated()
        {
            if (Parent is CompSourceLayer)
            {
                var parent = Parent as CompSourceLayer;
                return parent.IsDuplicatedChild(ID);
            }
            else
            {
                return true;
            }
        }

        public bool IsEditable()
        {
            // Menus for RVU component could appear on every non-duplicate component.
            return true;
        }

        public bool IsOriginalComponent()
        {
            return Parent is CompSourceLayer;
        }

        public bool IsReceiver()
        {
            // RVU will not show AddToHome menu.
            return false;
        }

        public bool IsUsb()
        {
            // MORE MENU for RVU is not for USB device.

            return false;
        }

        public bool IsSetUpTVAvailable()
        {
            return false;
        }

        public void DelegateAddToHome()
        {
            Logger.Debug("DelegateAddToHome() called!!!");

            if (Parent is CompSourceLayer parent)
            {
                // The home entry always uses the fixed LIVETV_RVU_ID; this instance's ID goes along
                // for the add's KPI. The menu is rebuilt afterwards because adding changes which
                // entries apply.
                parent.AddToHome(LIVETV_RVU_ID, ID);
            }
            if (CurrentElement is CompSourceRvuElement currentElement)
            {
                currentElement.UpdateMenu();
                UpdateItem();
            }
        }

        /// <summary>
        /// RVU has no detail view, so this delegate always throws NotSupportedException.
        /// </summary>
        public void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            throw new NotSupportedException();
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            Logger.Debug("DelegateGetPayloadForEditMenu() called!!!");

            // The source is looked up again by InstanceID only to find its resources. The numeric
            // and type fields below still come from the cached SourceInfo property.
            SourceManager.GetInstance().GetSourceInfo(InstanceID, out SourceInfo sourceInfo);

            // Item1 of the resource tuple fills both sourceTypeName and sourceName, and Item2
            // fills sourceIcon. The other three items are unused.
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.EComponentType.SourcePreview, sourceInfo.SourceType.ToString(),
                out Tuple<string, string, string, string, string> sourceInfoInResource);

            var multilang = ResourceSource.EditMenu();

            var payloadForMenu = new Dictionary<string, string>
            {
                ["__LEGACY_LAUNCH__"] = "true",
                ["sourceId"] = InstanceID,
                ["sourceNumber"] = Convert.ToInt32(SourceInfo.SourceType).ToString(),
                ["sourceType"] = SourceInfo.SourceType.ToString(),
                ["sourceTypeName"] = sourceInfoInResource.Item1,
                ["sourceIcon"] = sourceInfoInResource.Item2,
                ["sourceKey"] = "",
                ["mbrIndex"] = Convert.ToInt32(SourceInfo.MbrActivityIndex).ToString(),
                ["deviceType"] = "",
                ["sourceName"] = sourceInfoInResource.Item1,
                ["calledApp"] = DB.PACKAGE_NAME,
                ["multiLang"] = multilang
            };

            // Keys with empty values are collected into a list before any removal, because
            // removing entries while enumerating Keys would throw InvalidOperationException.
            // sourceKey and deviceType are always empty, so they are always dropped. Resource or
            // multiLang values are dropped only when they come back empty.
            var removeList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(payloadForMenu.Keys, k => payloadForMenu[k].Length == 0));
            foreach (var deleteKey in removeList)
            {
                _ = payloadForMenu.Remove(deleteKey);
            }

            payload = payloadForMenu;
        }

        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Visibility follows ConnectionState, so a disconnected source hides its tile. The element
        /// is redrawn only when updateElement is true and an RVU element is current.
        /// </summary>
        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;

            Visible = SourceInfo.ConnectionState;

            if (updateElement && CurrentElement is CompSourceRvuElement element)
            {
                element.Update();
            }
        }

        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            ECurrentSourceState state;

            // Any other source becoming current moves this tile to Unselected; only its own ID sets
            // Selected. The item is redrawn only when the element reports a change.
            if (InstanceID != e.sourceID)
            {
                Logger.Debug($"{e.sourceID} is not mine!!!");

                state = ECurrentSourceState.Unselected;
            }
            else
            {
                Logger.Debug($"OnCurrentSourceEvent : {e.sourceID}");

                state = ECurrentSourceState.Selected;
            }

            if (CurrentElement is CompSourceRvuElement element)
            {
                if (element.Update(state))
                {
                    UpdateItem();
                }
            }
        }

        /// <summary>
        /// Only list changes that include this InstanceID are handled. sourceInfoList must then
        /// have an entry for that ID, because the indexer reads it directly.
        /// </summary>
        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            if (e.modifiedList.Contains(InstanceID))
            {
                Logger.Debug($"Modified Source : {InstanceID}");

                UpdateSourceInfo(e.sourceInfoList[InstanceID], true);

                // UpdateSourceInfo has already refreshed the element, so this call pushes the new
                // title and visibility to the displayed item.
                UpdateItem();
            }
        }
    }
}
