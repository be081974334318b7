/*
 * Shows one source as a focusable, selectable tile in the source layer and keeps it in step with
 * SourceManager. Alloc looks up the SourceInfo for an instance ID and builds the component. The
 * constructor subscribes to source-list and current-source events, and OnExit unsubscribes them.
 * Those events refresh SourceInfo, the single CompSourceRvuElement and the item. Selecting the
 * tile calls CompSourceCommon.ChangeSource, and the menu-enabler and delegator answers mostly
 * depend on whether the parent is a CompSourceLayer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    /// <summary>
    /// Holds one element and answers menu queries through IMenuEnabler and IMenuDelegator; most
    /// answers are fixed constants.
    /// </summary>
    public class CompSourceRvu : Component, IMenuEnabler, IMenuDelegator
    {
        /// <summary>
        /// Replaced by UpdateSourceInfo; besides driving Visible, its SourceType name is the
        /// fallback title when the current element is not a CompSourceRvuElement.
        /// </summary>
        public SourceInfo SourceInfo { get; set; } = null;
        /// <summary>
        /// Both delegates are kept in fields so that OnExit can unregister the same instances that
        /// the constructor registered.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public static readonly string CLASS_ID = "s/source.layer.rvu";
        /// <summary>
        /// Built with ComponentID from the live TV class ID and "RVU"; DelegateAddToHome passes it
        /// in place of this tile's own ID.
        /// </summary>
        public static readonly string LIVETV_RVU_ID = ComponentID(CompSourceTV.LIVETV_CLASSID, "RVU");

        public CompSourceRvu(Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, CLASS_ID, instanceId)
        {
            // Runs with updateElement false, so only SourceInfo and Visible are set; the element
            // it would refresh is created on the next line.
            UpdateSourceInfo(sourceInfo);
            Elements = new Element[1] { new CompSourceRvuElement(this) };
            CurrentElement = Elements[0];

            // Because IsOriginalComponent is true exactly when the parent is a CompSourceLayer,
            // and IsDuplicated is then false, this logs only when the parent is some other type.
            if (IsDuplicated() && !IsOriginalComponent())
            {
                FSLogger.Debug("Duplicated RVU component");
            }

            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);

            SourceManager.GetInstance().RegisterEventHandler(this.delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(this.delegateCurrentSourceEvent);
        }

        ~CompSourceRvu()
        {
        }


        /// <summary>
        /// Unregisters the handlers after base.OnExit, so this component stops reacting to
        /// SourceManager changes once it exits.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            FSLogger.Info();

            SourceManager.GetInstance().UnregisterEventHandler(this.delegateSourceListChangedEvent);
            this.delegateSourceListChangedEvent = null;
            SourceManager.GetInstance().UnregisterEventHandler(this.delegateCurrentSourceEvent);
            this.delegateCurrentSourceEvent = null;
        }

        /// <summary>
        /// Factory for the layer; returns null when SourceManager has no SourceInfo for instanceId,
        /// so callers must expect a null component.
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
            return new CompSourceRvu(parent, instanceId, sourceInfo);
        }

        public override bool WantToFocus(ref int priority)
        {
            // The tile that is currently the active source asks for focus with priority 10;
            // otherwise the base class decides.
            if (SourceManager.GetInstance().IsCurrentSource(this.SourceInfo))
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

            // When Valsalin.ShowPopup() returns true, selection ends here, with no KPI report and
            // no source change.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            // The selection KPI is sent before the change is requested, so it is recorded even if
            // DoSourceChange throws.
            KPIManager.SendSelect(this);
            this.DoSourceChange();
        }

        public override void OnFocused(Element element)
        {
            FSLogger.Debug("OnFocused!!!");
            base.OnFocused(element);

            // Only inside a CompSourceLayer does focusing arm auto source change under this ID and
            // refresh the element's menu and the item; OnUnfocused resets it with the same ID.
            CompSourceLayer compSourceLayer = this.Parent as CompSourceLayer;
            if (compSourceLayer != null)
            {
                compSourceLayer.SetAutoSourceChange(ID);
                CompSourceRvuElement source = this.CurrentElement as CompSourceRvuElement;
                if (source != null)
                {
                    source.UpdateMenu();
                    this.UpdateItem();
                }
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            CompSourceLayer compSourceLayer = this.Parent as CompSourceLayer;
            if (compSourceLayer != null)
            {
                compSourceLayer.ResetAutoSourceChange(ID);
            }
        }

        public override string ContentInfo()
        {
            // The tile inside the layer reports the fixed "SOURCE"; any other placement reports
            // the element title, or the SourceType name as a fallback.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }
            else
            {
                CompSourceRvuElement source = this.CurrentElement as CompSourceRvuElement;
                return source != null ? source.title : this.SourceInfo.SourceType.ToString();
            }
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // Uses the grandparent, the layer's parent, to get the section title, with "Sources"
            // when that is not a CompSource.
            CompSource sourceParent = this.Parent.Parent as CompSource;
            return sourceParent != null ? sourceParent.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            CompSourceRvuElement source = this.CurrentElement as CompSourceRvuElement;
            return source != null ? source.title : this.SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            CompSourceRvuElement source = this.CurrentElement as CompSourceRvuElement;
            // Uses rawTitle where ContentInfo and AcceleratorInfo use title.
            return source != null ? source.rawTitle : this.SourceInfo.SourceType.ToString();
        }

        public void DoSourceChange()
        {
            // Guards a null set through the public setter; UpdateSourceInfo itself dereferences
            // its argument before assigning anything else.
            if (this.SourceInfo == null)
            {
                throw new Exception("Invalid Source Info : [" + this.ID + "]");
            }
            // The change is requested by InstanceID, not by the component ID.
            CompSourceCommon.ChangeSource(InstanceID, null);
        }

        public bool CheckMenuEnabler(MenuEnablerType type)
        {
            // Maps each enabler type to its check; any type not listed is reported as disabled.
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

        /// <summary>
        /// Outside a CompSourceLayer the tile always counts as duplicated, so the NotDuplicated
        /// enabler returns false there.
        /// </summary>
        public bool IsDuplicated()
        {
            if (this.Parent is CompSourceLayer)
            {
                CompSourceLayer parent = this.Parent as CompSourceLayer;
                return parent.IsDuplicatedChild(ID);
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
            return this.Parent is CompSourceLayer;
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

        /* Delegator Methods */
        public void DelegateAddToHome()
        {
            FSLogger.Debug("DelegateAddToHome() called!!!");
            CompSourceLayer layerOfSource = this.Parent as CompSourceLayer;
            if (layerOfSource != null)
            {
                // Add-to-home always passes the shared LIVETV_RVU_ID, with this tile's ID for the
                // add's KPI, and does nothing when the parent is not a CompSourceLayer.
                layerOfSource.AddToHome(LIVETV_RVU_ID, ID);
            }
        }
        /// <summary>
        /// Throws NotSupportedException rather than filling viewInfo.
        /// </summary>
        public void DelegateGetDetailInformation(out UsbDetailInfo viewInfo)
        {
            throw new NotSupportedException();
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            FSLogger.Debug("DelegateGetPayloadForEditMenu() called!!!");
            // The resource lookup uses a fresh SourceInfo from SourceManager, while sourceNumber
            // and mbrIndex below read the SourceInfo property.
            SourceManager.GetInstance().GetSourceInfo(InstanceID, out var sourceInfo);
            // Item1 of the result is used for both sourceTypeName and sourceName, and Item2 for
            // sourceIcon.
            ResourceSource.GetResourceInfoWithFullPath(ComponentType.SourcePreview, sourceInfo.SourceType.ToString(), out var resourceInfo);

            // sourceNumber and mbrIndex are the integer values of the enums written as strings, so
            // a SourceType with value 3 becomes "3".
            Dictionary<string, string> payloadForMenu = new Dictionary<string, string>
            {
                { "sourceId", InstanceID },
                { "sourceNumber", Convert.ToInt32(SourceInfo.SourceType).ToString() },
                { "sourceTypeName", resourceInfo.Item1 },
                { "sourceIcon", resourceInfo.Item2 },
                { "mbrIndex", Convert.ToInt32(SourceInfo.MbrActivityIndex).ToString() },
                { "deviceType", "none" }, // App doesn't consider which source use deviceType value, that RVU also doesn't use deviceType value
                { "sourceName", resourceInfo.Item1 }
            };
            
            // Remove empty value
            List<string> emptyPayloadList = payloadForMenu.Keys.Where(k => payloadForMenu[k].Length == 0).ToList();
            // The empty keys are collected into a list first because removing from a Dictionary
            // while enumerating its Keys throws; for example, an empty sourceIcon string drops
            // that key.
            foreach (string key in emptyPayloadList)
            {
                payloadForMenu.Remove(key);
            }

            payload = payloadForMenu;
        }

        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Visibility follows ConnectionState, so a disconnected source hides its tile on every
        /// update.
        /// </summary>
        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;
            Visible = sourceInfo.ConnectionState;
            if (updateElement)
            {
                CompSourceRvuElement sourceRvu = CurrentElement as CompSourceRvuElement;
                // Only a CompSourceRvuElement is refreshed; with any other element, SourceInfo and
                // Visible are still updated.
                if (sourceRvu == null) // nothing to do
                    return;
                sourceRvu.Update();
            }
        }

        /// <summary>
        /// Every current-source event reaches every tile: the matching InstanceID becomes Selected
        /// and all others become Unselected.
        /// </summary>
        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            CurrentSourceState state;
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

            CompSourceRvuElement rvuElement = CurrentElement as CompSourceRvuElement;
            // UpdateItem runs only when the element's Update returns true.
            if (rvuElement != null && rvuElement.Update(state))
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Ignores list changes that do not name this InstanceID; otherwise it takes the new
            // SourceInfo from sourceInfoList under that key, refreshes the element and then the
            // item.
            if (e.modifiedList.Contains(InstanceID))
            {
                FSLogger.Debug("Modified Source : " + InstanceID);
                UpdateSourceInfo(e.sourceInfoList[InstanceID], true);
                UpdateItem();
            }
        }

    }
}
