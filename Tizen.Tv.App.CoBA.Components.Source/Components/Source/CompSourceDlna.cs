/*
 * Represents one DLNA input source as a selectable component, built from the SourceInfo that
 * SourceManager holds for its instance ID. Alloc looks that info up and builds the component only
 * when it exists. The constructor sets visibility from the connection state, creates a single
 * element and subscribes to source-list and current-source events, which OnExit unsubscribes.
 * Focus, unfocus and add-to-home are forwarded to a parent CompSourceLayer when there is one. The
 * event handlers refresh the element and redraw the item when this instance's data or selected
 * state changes.
 */
using System;
using System.Collections.Generic;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class CompSourceDlna : Component, IMenuEnabler, IMenuDelegator
    {
        // Public Members ...
        public static readonly string CLASS_ID = "s/source.layer.dlna";
        /// <summary>
        /// Assigned through UpdateSourceInfo; DoSourceChange throws while it is null.
        /// </summary>
        public SourceInfo SourceInfo { get; set; } = null;

        // Private Members ...
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        // CompSourceDlna Constructor
        public CompSourceDlna(Component parent, string instanceId, SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId)
        {
            // Runs with updateElement false because CurrentElement is not assigned yet; it reads
            // sourceInfo.ConnectionState, which is why Alloc rejects a null info first.
            UpdateSourceInfo(sourceInfo);

            Elements = new Element[]
            {
                new CompSourceDlnaElement(this)
            };

            // default element
            CurrentElement = Elements[0];
            // Only logs; a component whose parent is not a CompSourceLayer counts as duplicated
            // and not original, so it always takes this branch.
            if (IsDuplicated() && !IsOriginalComponent())
            {
                FSLogger.Debug("Duplicated DLNA component");
            }

            // register handler
            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            delegateCurrentSourceEvent = OnCurrentSourceEvent;
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }

        // CompSourceDlna Destructor
        ~CompSourceDlna()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            FSLogger.Info("");
            // Unregistration happens after base.OnExit, and the fields are nulled so the handlers
            // are not referenced afterwards.
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            // A null out value means SourceManager has no entry for this instance ID, and Alloc
            // then returns null instead of a component.
            SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo sourceInfo);
            if (sourceInfo == null)
            {
                FSLogger.Error("Unavailable Instance ID : [" + instanceId + "]");
                return null;
            }

            return new CompSourceDlna(parent, instanceId, sourceInfo);
        }

        public override bool WantToFocus(ref int priority)
        {
            // The component that is the current source claims focus with priority 10; any other
            // defers to the base decision.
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
            // When ShowPopup returns true nothing else happens here: no KPI select is sent and the
            // source is not changed.
            if (Valsalin.ShowPopup())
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
            FSLogger.Debug("OnFocused!!!");
            base.OnFocused(element);
            var pComp = Parent as CompSourceLayer;
            if (pComp != null)
            {
                // Auto source change is armed for this ID while focused and reset in OnUnfocused,
                // so the two must stay paired.
                pComp.SetAutoSourceChange(ID);
                var elem = CurrentElement as CompSourceDlnaElement;
                if (elem != null)
                {
                    elem.UpdateMenu();
                    UpdateItem();
                }
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);
            var pComp = Parent as CompSourceLayer;
            if (pComp != null)
            {
                pComp.ResetAutoSourceChange(ID);
            }
        }

        public override string ContentInfo()
        {
            // The original component, whose parent is a CompSourceLayer, reports the generic
            // "SOURCE"; other copies report the element title, falling back to the source type
            // name.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }

            if (CurrentElement is CompSourceDlnaElement pElement)
            {
                return pElement.title;
            }

            return SourceInfo.SourceType.ToString();
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // The section name comes from the grandparent; if that is not a CompSource, the fixed
            // "Sources" is used.
            var parent = Parent.Parent as CompSource;
            if (parent != null)
            {
                return parent.Title();
            }

            return "Sources";
        }

        public override string AcceleratorInfo()
        {
            if (CurrentElement is CompSourceDlnaElement pElement)
            {
                return pElement.title;
            }

            return SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            if (CurrentElement is CompSourceDlnaElement pElement)
            {
                // Voice uses rawTitle, unlike ContentInfo and AcceleratorInfo, which use title.
                return pElement.rawTitle;
            }

            return SourceInfo.SourceType.ToString();
        }

        public void DoSourceChange()
        {
            if (SourceInfo == null)
            {
                // The change itself is keyed by InstanceID, while the error message reports ID.
                throw new Exception("Invalid Source Info : [" + ID + "]");
            }

            CompSourceCommon.ChangeSource(InstanceID, null);
        }

        public bool CheckMenuEnabler(MenuEnablerType type)
        {
            // Each enabler type maps to one predicate below; any type not listed is reported as
            // disabled.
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
                    return false;
            }
        }

        public bool HasMbrAbility()
        {
            return false;
        }

        public bool IsDuplicated()
        {
            // Under a CompSourceLayer the layer decides by ID; under any other parent the
            // component is treated as a duplicate, so NotDuplicated is false for it.
            if (Parent is CompSourceLayer)
            {
                var layer = Parent as CompSourceLayer;
                return layer.IsDuplicatedChild(ID);
            }

            return true;
        }

        public bool IsEditable()
        {
            return false;
        }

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

        public void DelegateAddToHome()
        {
            FSLogger.Debug("DelegateAddToHome() called!!!");
            var pComp = Parent as CompSourceLayer;
            if (pComp != null)
            {
                // Adding to home works only through a CompSourceLayer parent; otherwise the call
                // does nothing.
                pComp.AddToHome(ID);
            }
        }

        public void DelegateGetDetailInformation(out UsbDetailInfo viewInfo)
        {
            // DLNA has no detail view or edit/setup payloads, so these delegators return null
            // outputs, matching the false IsEditable and IsSetUpTVAvailable.
            viewInfo = null;
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            payload = null;
        }

        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            payload = null;
        }

        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;
            // Visibility follows the connection state, so a disconnected DLNA source is hidden on
            // each info update.
            Visible = SourceInfo.ConnectionState;

            if (updateElement)
            {
                // Only the list-changed handler asks for the element refresh; the constructor
                // cannot, since no element exists yet.
                var elem = CurrentElement as CompSourceDlnaElement;
                elem?.Update();
            }
        }

        // Event Handler ...
        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            CurrentSourceState curSourceState;
            // Every instance receives every current-source event; an ID that differs from this
            // InstanceID means this one is Unselected, so a switch away also clears its selected
            // state.
            if (InstanceID != e.sourceID)
            {
                FSLogger.Debug(e.sourceID + " is not mine!!!");
                curSourceState = CurrentSourceState.Unselected;
            }
            else
            {
                FSLogger.Debug("OnCurrentSourceEvent : " + e.sourceID);
                curSourceState = CurrentSourceState.Selected;
            }

            // The item is redrawn only when the element's Update returns true.
            if (CurrentElement is CompSourceDlnaElement element && element.Update(curSourceState))
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Ignores changes to other sources; when this InstanceID is listed, sourceInfoList is
            // indexed by it, so that list must carry an entry for every modified ID.
            if (e.modifiedList.Contains(InstanceID))
            {
                FSLogger.Debug("Modified Source : " + InstanceID);
                // Refreshes the stored info, visibility and element, then redraws the item.
                UpdateSourceInfo(e.sourceInfoList[InstanceID], true);
                UpdateItem();
            }
        }
    }
}
