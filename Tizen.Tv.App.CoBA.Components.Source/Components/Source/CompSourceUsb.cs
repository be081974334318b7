/*
 * Represents one USB input source as a selectable menu component, built from the SourceInfo that
 * SourceManager holds for its instance ID. Alloc looks that info up and constructs the component.
 * The component wraps a single CompSourceUsbElement and subscribes to SourceManager's source-list
 * and current-source events until OnExit unsubscribes. Those events flow back into
 * UpdateSourceInfo and the element's Update, so visibility, selection state and the drawn item
 * track the device. Focus and selection go to a CompSourceLayer parent for auto source change and
 * to CompSourceCommon for the actual switch. The IMenuEnabler and IMenuDelegator members answer
 * menu queries, including a storage summary for the detail view.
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
    /// Whether an instance is the original depends only on its parent: under a CompSourceLayer it
    /// is original, and under any other parent it counts as duplicated.
    /// </summary>
    public class CompSourceUsb : Component, IMenuEnabler, IMenuDelegator
    {
        public readonly static string CLASS_ID = "s/source.layer.usb";

        /// <summary>
        /// Set first thing in the constructor by UpdateSourceInfo, so later members see either the
        /// info passed to Alloc or the latest one from a source-list event.
        /// </summary>
        public SourceInfo SourceInfo { get; set; } = null;

        /// <summary>
        /// Handler delegates are kept in fields so OnExit can hand the same instances to
        /// UnregisterEventHandler and then drop them.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSourceUsb(Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, CLASS_ID, instanceId)
        {
            // Runs before Elements exists, which is why updateElement stays false here; the
            // element is not touched until it is created below.
            UpdateSourceInfo(sourceInfo);

            Elements = new Element[] { new CompSourceUsbElement(this) };
            // Only one element is created, so CurrentElement starts as that element.
            CurrentElement = Elements[0];

            // Both conditions together reduce to the parent not being a CompSourceLayer, because
            // IsDuplicated returns true in exactly that case.
            if (IsDuplicated() && !IsOriginalComponent())
            {
                FSLogger.Debug("Duplicated USB component");
            }

            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            delegateCurrentSourceEvent = OnCurrentSourceEvent;

            // From here on every source-list and current-source event reaches this component,
            // whichever source it concerns; the handlers filter by InstanceID.
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }

        ~CompSourceUsb()
        {
        }

        public override void OnExit()
        {
            base.OnExit();

            FSLogger.Info("");

            // Undoes the two registrations made in the constructor.
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        /// <summary>
        /// Returns null without creating anything when SourceManager has no SourceInfo for
        /// instanceId, so the constructor never receives null info that UpdateSourceInfo would
        /// dereference.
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

            Component alloc = new CompSourceUsb(parent, instanceId, sourceInfo);

            if (alloc == null)
            {
                FSLogger.Error("Cannot create USB Component");
            }
            else
            {
                FSLogger.Debug("Succeed to create USB Component");
            }

            return alloc;
        }

        /// <summary>
        /// The component that is the current source asks for focus with priority 10; otherwise the
        /// base class decides both the answer and the priority.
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

            // When ShowPopup returns true, the selection stops here: no KPI is sent and the source
            // is not changed.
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

            // Auto source change and the menu refresh apply only to the original component under a
            // CompSourceLayer; a duplicate gets just the base focus behaviour.
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer sourceLayer = Parent as CompSourceLayer;
                // Pairs with ResetAutoSourceChange in OnUnfocused, keyed by the same ID.
                sourceLayer.SetAutoSourceChange(ID);

                if (CurrentElement is CompSourceUsbElement)
                {
                    CompSourceUsbElement element1 = CurrentElement as CompSourceUsbElement;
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
            // The original component reports the fixed text "SOURCE"; copies report the element
            // title, falling back to the source type name if the element is not a
            // CompSourceUsbElement.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }

            CompSourceUsbElement element = CurrentElement as CompSourceUsbElement;

            return element != null ? element.title : SourceInfo.SourceType.ToString();
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // Uses the grandparent's title when it is a CompSource, else the literal "Sources".
            CompSource source = Parent.Parent as CompSource;
            return source != null ? source.Title() : "Sources";
        }

        public override string AcceleratorInfo() 
        {
            CompSourceUsbElement element = CurrentElement as CompSourceUsbElement;
            return element != null ? element.title : SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            CompSourceUsbElement element = CurrentElement as CompSourceUsbElement;
            // Uses rawTitle, where ContentInfo and AcceleratorInfo use title.
            return element != null ? element.rawTitle : SourceInfo.SourceType.ToString();
        }

        public void DoSourceChange()
        {
            // Throws when no SourceInfo is set; the switch itself is requested by InstanceID, not
            // by the component ID.
            if (SourceInfo == null)
            {
                throw new System.Exception("Invalid Source Info : [" + ID + "]");
            }

            CompSourceCommon.ChangeSource(InstanceID);
        }

        public bool CheckMenuEnabler(MenuEnablerType type)
        {
            // Unlisted types return false. For this component Usb is always true, NotDuplicated
            // and OriginalComponent depend on the parent, and the rest are always false.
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
            // Without a CompSourceLayer parent the component always counts as duplicated;
            // otherwise the layer decides by ID.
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
            return true;
        }

        public bool IsSetUpTVAvailable()
        {
            return false;
        }

        public void DelegateAddToHome()
        {
            FSLogger.Debug("DelegateAddToHome() called!!!");

            // Only the original component adds itself to home; under any other parent this only
            // logs.
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer sourceLayer = Parent as CompSourceLayer;
                sourceLayer.AddToHome(this.ID);
            }
        }

        public void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            FSLogger.Debug("DelegateGetDetailInformation() called!!!");

            ResourceSource.UsbDetailInfo info = new ResourceSource.UsbDetailInfo();

            long totalSize = 0;
            long totalFreeSize = 0;

            // If reading the device fails, the exception is logged and both sizes stay 0, so the
            // view shows zero total and zero used size instead of the call failing.
            try
            {
                USBInfo usbInfo = new USBInfo(SourceInfo.UsbDevicePath);
                totalSize = usbInfo.TotalSize;
                totalFreeSize = usbInfo.TotalFreeSize;
            }
            catch(System.Exception e)
            {
                FSLogger.Debug(string.Format("Exception: {0}", e));
            }

            Util.Picture.GetCurrentPictureMode(out string pictureMode);
            info.Name = SourceInfo.UsbDeviceName;
            info.TotalSize = Globals.SizeToString(totalSize);
            // Used size is total minus free; for example, 16000 total and 4000 free give 12000
            // passed to SizeToString.
            info.UsedSize = Globals.SizeToString(totalSize - totalFreeSize);
            info.PictureMode = pictureMode;
            viewInfo = info;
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
            // sourceInfo must not be null, since ConnectionState is read right away and becomes
            // the component's visibility.
            SourceInfo = sourceInfo;
            Visible = SourceInfo.ConnectionState;

            // The element refresh happens only when asked for and only when CurrentElement is a
            // CompSourceUsbElement.
            if (updateElement == true)
            {
                CompSourceUsbElement element = CurrentElement as CompSourceUsbElement;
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
            // Every current-source event arrives here. A matching sourceID marks the element
            // Selected and any other marks it Unselected, so switching away clears the old
            // selection.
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

            CompSourceUsbElement element = CurrentElement as CompSourceUsbElement;
            // The item is redrawn only when Update reports that something changed.
            if (element != null && element.Update(state) == true)
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Handles only events whose modified list includes this InstanceID: the new info
            // replaces SourceInfo, refreshes the element, and then the item is redrawn.
            if (e.modifiedList.Contains(InstanceID))
            {
                FSLogger.Debug("Modified Source : " + InstanceID);
                UpdateSourceInfo(e.sourceInfoList[InstanceID], true);
                UpdateItem();
            }
        }
    }
}
