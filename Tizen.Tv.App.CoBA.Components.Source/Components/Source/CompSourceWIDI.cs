/*
 * Represents one screen-mirroring (WIDI) input source as a selectable menu component, built from
 * the SourceInfo that SourceManager keeps for its instance ID. Alloc fetches that info and returns
 * null when none exists. Otherwise the constructor stores the info, creates a single
 * CompSourceWIDIElement and subscribes to SourceManager's source-list and current-source events,
 * which OnExit later unsubscribes. Incoming events update SourceInfo, visibility and the element's
 * selection state, and the item is redrawn when something changed. Focus and selection go to a
 * CompSourceLayer parent for auto source change and to CompSourceCommon for the switch. The menu
 * interfaces report a non-USB source with no detail, edit or set-up payloads.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Util = Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    /// <summary>
    /// Counts as the original component only under a CompSourceLayer parent; anywhere else it is
    /// treated as a duplicate.
    /// </summary>
    public class CompSourceWIDI : Component, IMenuEnabler, IMenuDelegator
    {
        public readonly static string CLASS_ID = "s/source.layer.widi";

        /// <summary>
        /// Replaced whenever a source-list event names this InstanceID; the constructor fills it
        /// before any other member can read it.
        /// </summary>
        public SourceInfo SourceInfo { get; set; } = null;

        /// <summary>
        /// The registered delegates are held here so OnExit can unregister the same instances.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSourceWIDI(Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, CLASS_ID, instanceId)
        {
            // Called before Elements is assigned, with updateElement left false, so no element is
            // touched yet.
            UpdateSourceInfo(sourceInfo);

            Elements = new Element[] { new CompSourceWIDIElement(this) };
            CurrentElement = Elements[0];

            // True exactly when the parent is not a CompSourceLayer, since IsDuplicated returns
            // true in that case and IsOriginalComponent returns false.
            if (IsDuplicated() && !IsOriginalComponent())
            {
                FSLogger.Debug("Duplicated WIDI(ScreenMirroring) component");
            }

            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            delegateCurrentSourceEvent = OnCurrentSourceEvent;

            // Both handlers receive events for all sources and filter on InstanceID themselves.
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }

        ~CompSourceWIDI()
        {
        }

        public override void OnExit()
        {
            base.OnExit();

            FSLogger.Info("");

            // Reverses the constructor's two registrations and clears the stored delegates.
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        /// <summary>
        /// A missing SourceInfo yields null instead of a component, which keeps UpdateSourceInfo
        /// from reading ConnectionState on null.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            SourceInfo sourceInfo;
            SourceManager.GetInstance().GetSourceInfo(instanceId, out sourceInfo);

            if (sourceInfo == null)
            {
                FSLogger.Error("Unavailable Instance ID : [" + instanceId + "]");
                return null;
            }

            return new CompSourceWIDI(parent, instanceId, sourceInfo);
        }

        public override bool WantToFocus(ref int priority)
        {
            // Claims focus with priority 10 while this source is the current one; otherwise the
            // base implementation decides.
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

            // A shown popup ends the selection before the KPI report and the source change.
            if (Util.Valsalin.ShowPopup())
            {
                return;
            }
            KPIManager.SendSelect(this);
            DoSourceChange();
        }

        public override void OnFocused(Element element)
        {
            FSLogger.Debug("OnFocused!!!");
            base.OnFocused(element);

            // Only the original component under a CompSourceLayer enables auto source change and
            // refreshes its menu on focus.
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer sourceLayer = Parent as CompSourceLayer;
                // Undone by ResetAutoSourceChange with the same ID when focus leaves.
                sourceLayer.SetAutoSourceChange(ID);

                if (CurrentElement is CompSourceWIDIElement)
                {
                    CompSourceWIDIElement element1 = CurrentElement as CompSourceWIDIElement;
                    element1.UpdateMenu();

                    UpdateItem();
                }
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            if (Parent is CompSourceLayer)
            {
                CompSourceLayer sourceLayer = Parent as CompSourceLayer;
                sourceLayer.ResetAutoSourceChange(ID);
            }
        }

        public override string ContentInfo()
        {
            // The original component always reports "SOURCE"; others use the element title or,
            // failing that, the source type name.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }

            CompSourceWIDIElement element = CurrentElement as CompSourceWIDIElement;

            return element != null ? element.title : SourceInfo.SourceType.ToString();
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // Falls back to "Sources" when the grandparent is not a CompSource.
            CompSource source = Parent.Parent as CompSource;
            return source != null ? source.Title() : "Sources";
        }

        public override string AcceleratorInfo() 
        {
            CompSourceWIDIElement element = CurrentElement as CompSourceWIDIElement;
            return element != null ? element.title : SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            CompSourceWIDIElement element = CurrentElement as CompSourceWIDIElement;
            // Voice uses rawTitle instead of the displayed title.
            return element != null ? element.rawTitle : SourceInfo.SourceType.ToString();
        }

        public void DoSourceChange()
        {
            // Throws without SourceInfo; the change is requested by InstanceID.
            if (SourceInfo == null)
            {
                throw new System.Exception("Invalid Source Info : [" + ID + "]");
            }

            CompSourceCommon.ChangeSource(InstanceID);
        }

        public bool CheckMenuEnabler(MenuEnablerType type)
        {
            // Unlisted types give false; here NotDuplicated and OriginalComponent depend on the
            // parent, and every other listed type is false.
            switch(type)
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

        public bool IsDuplicated()
        {
            // Any parent other than a CompSourceLayer makes this return true; under a layer, the
            // layer checks the ID.
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer sourceLayer = Parent as CompSourceLayer;
                return sourceLayer.IsDuplicatedChild(this.ID);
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

            // Adds to home only through a CompSourceLayer parent; otherwise nothing beyond the log
            // happens.
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer sourceLayer = Parent as CompSourceLayer;
                sourceLayer.AddToHome(this.ID);
            }
        }

        /// <summary>
        /// No detail view data exists for this source type, so the call always throws.
        /// </summary>
        public void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            throw new NotSupportedException();
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            throw new NotSupportedException();
        }

        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            throw new NotSupportedException();
        }

        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement=false)
        {
            // Needs a non-null sourceInfo, as ConnectionState is read at once to set visibility.
            SourceInfo = sourceInfo;
            Visible = SourceInfo.ConnectionState;

            // Refreshes the element only on request and only if CurrentElement is a
            // CompSourceWIDIElement.
            if (updateElement == true)
            {
                CompSourceWIDIElement element = CurrentElement as CompSourceWIDIElement;
                if (element == null)
                {
                    return;
                }

                element.Update();
            }
        }

        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            CurrentSourceState state;
            // Each event sets this element to Selected if the sourceID is its own and to
            // Unselected otherwise, so a switch elsewhere clears the old mark.
            if (InstanceID != e.sourceID)
            {
                FSLogger.Debug(e.sourceID + " is not mine!!!");
                state = CurrentSourceState.Unselected;
            }
            else
            {
                FSLogger.Debug("OnCurrentSourceEvent : " + e.sourceID);
                state = CurrentSourceState.Selected;
            }

            CompSourceWIDIElement element = CurrentElement as CompSourceWIDIElement;
            // Redraws only when Update reports a change.
            if (element != null && element.Update(state) == true)
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Ignores events whose modified list lacks this InstanceID; otherwise it takes the new
            // info, refreshes the element and redraws.
            if (e.modifiedList.Contains(InstanceID))
            {
                FSLogger.Debug("Modified Source : " + InstanceID);
                UpdateSourceInfo(e.sourceInfoList[InstanceID], true);
                UpdateItem();
            }
        }
    }
}
