/*
 * Models one source entry as a focusable UI component with a single element, and keeps its
 * SourceInfo in step with SourceManager. Alloc looks up the SourceInfo for an instance ID and
 * builds the component. The constructor sets visibility from the connection state and subscribes
 * to source-list and current-source events, and OnExit unsubscribes them. Focus, selection and the
 * text queries read from the current element, falling back to the SourceInfo, and selection ends
 * in a source change through CompSourceCommon. Whether the component sits directly under a
 * CompSourceLayer decides if it counts as the original or as a duplicate.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class CompSourcePtp : Component, IMenuEnabler, IMenuDelegator
    {
        public static readonly string CLASS_ID = "s/source.layer.ptp";
        public SourceInfo SourceInfo { get; set; } = null;
        /// <summary>
        /// Both handlers are kept in fields so OnExit can unregister the same delegate instances
        /// the constructor registered, then clear them.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSourcePtp(Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, CLASS_ID, instanceId)
        {
            // This runs before Elements exists, with updateElement left false, so it only sets
            // SourceInfo and Visible; a null sourceInfo would fail on ConnectionState, which is
            // why Alloc filters nulls out first.
            UpdateSourceInfo(sourceInfo);

            Elements = new Tizen.TV.Service.CoBA.BPI.Element[]
            {
                new CompSourcePtpElement(this),
            };
            // There is only one element, so focus and text queries always start from this
            // CompSourcePtpElement.
            CurrentElement = Elements[0];

            // IsDuplicated is true and IsOriginalComponent is false exactly when the parent is not
            // a CompSourceLayer, so this logs only for components placed elsewhere.
            if (IsDuplicated() && !IsOriginalComponent())
            {
                FSLogger.Debug("Duplicated PTP component");
            }

            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);

            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }

        ~CompSourcePtp()
        {
        }

        /// <summary>
        /// Undoes the two registrations from the constructor; without this, SourceManager would
        /// keep calling into an exited component.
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
        /// Returns null instead of a component when SourceManager has no SourceInfo for the
        /// instance ID.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo sourceInfo);
            if (sourceInfo == null)
            {
                FSLogger.Error("Unavailable Instance ID : [" + instanceId + "]");
                return null;
            }
            return new CompSourcePtp(parent, instanceId, sourceInfo);
        }

        public override bool WantToFocus(ref int priority)
        {
            // The entry for the currently active source claims focus with priority 10; every other
            // entry defers to the base rule.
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

        public override void OnSelected(Tizen.TV.Service.CoBA.BPI.Element element)
        {
            FSLogger.Debug("OnSelected!!!");
            base.OnSelected(element);

            // When Valsalin.ShowPopup returns true, selection stops here, and neither the KPI
            // report nor the source change happens.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            KPIManager.SendSelect(this);
            DoSourceChange();
        }

        public override void OnFocused(Tizen.TV.Service.CoBA.BPI.Element element)
        {
            FSLogger.Debug("OnFocused!!!");
            base.OnFocused(element);
            // Only an original component, one directly under a CompSourceLayer, arms the layer's
            // auto source change and refreshes the menu; OnUnfocused disarms it under the same
            // condition.
            if (Parent is CompSourceLayer parent)
            {
                parent.SetAutoSourceChange(this.ID);
                if (this.CurrentElement is CompSourcePtpElement)
                {
                    ((CompSourcePtpElement)this.CurrentElement).UpdateMenu();
                    UpdateItem();
                }
            }
        }

        public override void OnUnfocused(Tizen.TV.Service.CoBA.BPI.Element element)
        {
            base.OnUnfocused(element);
            if (Parent is CompSourceLayer parent)
            {
                parent.ResetAutoSourceChange(this.ID);
            }
        }
        public override string ContentInfo()
        {
            // The original reports the generic "SOURCE" text, while a duplicate reports its
            // element title, or the source type name if the element is of another type.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }
            if (this.CurrentElement is CompSourcePtpElement element)
            {
                return element.title;
            }
            else
            {
                return SourceInfo.SourceType.ToString();
            }
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // Uses the grandparent's title when it is a CompSource, otherwise the fixed "Sources"
            // label.
            return (Parent.Parent is CompSource component) ? component.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            if (this.CurrentElement is CompSourcePtpElement element)
            {
                return element.title;
            }
            else
            {
                return SourceInfo.SourceType.ToString();
            }
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            if (this.CurrentElement is CompSourcePtpElement element)
            {
                // Voice output uses rawTitle rather than the display title used by ContentInfo and
                // AcceleratorInfo.
                return element.rawTitle;
            }
            else
            {
                return SourceInfo.SourceType.ToString();
            }
        }

        public void DoSourceChange()
        {
            // The error message names ID, but the change itself is requested by InstanceID, the
            // key SourceManager knows this source by.
            if (this.SourceInfo == null)
            {
                throw new System.Exception("Invalid Source Info : [" + ID + "]");
            }
            CompSourceCommon.ChangeSource(InstanceID);
        }

        public bool CheckMenuEnabler(MenuEnablerType type)
        {
            // Any enabler type not listed here is reported as disabled.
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
            // Under a CompSourceLayer, the layer decides whether this ID is a duplicate child;
            // under any other parent the component always counts as a duplicate.
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer layerComponent = Parent as CompSourceLayer;
                return layerComponent.IsDuplicatedChild(this.ID);
            }
            else
            {
                return true;
            }
        }

        public bool IsEditable()
        {
            return false;
        }

        public bool IsOriginalComponent()
        {
            return Parent is CompSourceLayer ? true : false;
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
            if (Parent is CompSourceLayer layerComponent)
            {
                layerComponent.AddToHome(this.ID);
            }
        }
        /// <summary>
        /// These three delegations throw; the matching enabler checks (IsUsb, IsEditable,
        /// IsSetUpTVAvailable) all return false for this component.
        /// </summary>
        public void DelegateGetDetailInformation(out UsbDetailInfo viewInfo)
        {
            throw new System.NotSupportedException();
        }

        public void DelegateGetPayloadForEditMenu(out System.Collections.Generic.Dictionary<string, string> payload)
        {
            throw new System.NotSupportedException();
        }

        public void DelegateGetPayloadForSetUpTVMenu(out System.Collections.Generic.Dictionary<string, string> payload)
        {
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Visibility always follows ConnectionState; the element is refreshed only when
        /// updateElement is true and the current element is a CompSourcePtpElement.
        /// </summary>
        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;
            Visible = SourceInfo.ConnectionState;
            if (updateElement)
            {
                // Update Element
                if (!(this.CurrentElement is CompSourcePtpElement element))
                {
                    return;
                }
                element.Update();
            }
        }

        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            CurrentSourceState result;
            // Every registered component receives each event, so each one marks itself Selected or
            // Unselected. For example, with entries A and B and an event for B, A becomes
            // Unselected and B becomes Selected.
            if (InstanceID != e.sourceID)
            {
                FSLogger.Debug(e.sourceID + " is not mine!!!");
                result = CurrentSourceState.Unselected;
            }
            else
            {
                FSLogger.Debug("OnCurrentSourceEvent : " + e.sourceID);
                result = CurrentSourceState.Selected;
            }

            // UpdateItem runs only when the element reports that its state actually changed, which
            // avoids redrawing unchanged entries.
            if (CurrentElement is CompSourcePtpElement elem && elem.Update(result))
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // The event covers the whole list, so entries whose instance ID is not in modifiedList
            // ignore it.
            if (e.modifiedList.Contains(InstanceID) == false)
            {
                // Nothing to be modified for this component
                return;
            }
            FSLogger.Debug("Modified Source : " + this.InstanceID);

            // Passing true refreshes both visibility and the element from the new SourceInfo
            // before UpdateItem redraws the entry.
            UpdateSourceInfo(e.sourceInfoList[InstanceID], true);
            UpdateItem();
        }

    }
}
