/*
 * Represents one USB storage source as a selectable tile. It is built from a SourceInfo that
 * SourceManager looks up by instance ID, and it holds a single CompSourceUsbElement as its current
 * element. The constructor subscribes two handlers to SourceManager and OnExit removes them.
 * Source-list events replace SourceInfo and refresh visibility and the element. Current-source
 * events mark the element Selected or Unselected. Focus and selection are passed on to the parent
 * CompSourceLayer and the source switch, and the menu interfaces decide which menu items apply and
 * supply USB capacity details.
 */
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;
using System;
using System.Collections.Generic;
using Tizen.TV.System.Mbr;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components.Source;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class CompSourceUsb : Component, IMenuEnabler, IMenuDelegator
    {
        /// <summary>
        /// Class identifier handed to the base constructor; it is the same for every USB tile,
        /// unlike the per-source instance ID.
        /// </summary>
        public static readonly string CLASS_ID = "s/source.layer.usb";

        /// <summary>
        /// Most members dereference this without a null check, so it must be non-null once
        /// constructed; Alloc refuses to build a tile when the lookup yields null.
        /// </summary>
        public SourceInfo SourceInfo { get; set; } = null;

        /// <summary>
        /// The registered delegate objects are kept so OnExit can pass the same objects back to
        /// UnregisterEventHandler and then release them.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSourceUsb(Component parent, string instanceId, SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId)
        {
            // Runs before Elements exists, so updateElement stays false here and only SourceInfo
            // and Visible are set; a null sourceInfo would throw at the ConnectionState read.
            UpdateSourceInfo(sourceInfo);

            // Exactly one element is created and made current, so the casts to
            // CompSourceUsbElement elsewhere normally succeed; their null checks only guard
            // against CurrentElement being replaced.
            Elements = new Element[]{
                new CompSourceUsbElement(this)
            };
            CurrentElement = Elements[0];


            // Only logs; a duplicated tile is still fully built and subscribed. Any parent other
            // than CompSourceLayer makes both conditions hold, so every such tile logs this.
            if (IsDuplicated() && IsOriginalComponent() == false)
            {
                Logger.Debug("Duplicated USB component");
            }

            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);

            // Subscriptions come last because the handlers use SourceInfo and CurrentElement,
            // which are both set by now.
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }
        ~CompSourceUsb()
        {

        }

        /// <summary>
        /// Without the unregister calls SourceManager would keep delivering list and current-source
        /// events to a tile that has exited.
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
        /// Factory used instead of the constructor: an instance ID unknown to SourceManager yields
        /// null and an error log rather than a tile with null SourceInfo.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            SourceInfo sourceInfo;
            SourceManager.GetInstance().GetSourceInfo(instanceId, out sourceInfo);
            if (sourceInfo == null)
            {
                Logger.Error(string.Format("Unavailable Instance ID : [{0}]", instanceId));
                return null;
            }

            Component comp = new CompSourceUsb(parent, instanceId, sourceInfo);
            if (comp == null)
            {
                Logger.Error("Cannot create USB Component");
                return null;
            }
            Logger.Debug("Succeed to create USB Component");

            return comp;
        }

        /// <summary>
        /// The tile for the source now playing asks for focus with priority 10; any other tile
        /// leaves the decision to the base class.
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
            Logger.Debug("OnSelected!!!");
            base.OnSelected(element);

            // When ShowPopup returns true the selection stops here, so neither the KPI report nor
            // the source change happens.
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
            base.OnFocused(element);

            CompSourceLayer parentSourceLayer = Parent as CompSourceLayer;
            if (parentSourceLayer != null)
            {
                // Focus registers this tile's ID with the parent layer for automatic source
                // change; OnUnfocused resets it, so the two must stay paired.
                parentSourceLayer.SetAutoSourceChange(ID);
            }

            CompSourceUsbElement currentElement = CurrentElement as CompSourceUsbElement;
            if (currentElement != null)
            {
                // The menu is rebuilt on each focus and the item redrawn afterwards so the new
                // menu is shown.
                currentElement.UpdateMenu();
                UpdateItem();
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            CompSourceLayer parentSourceLayer = Parent as CompSourceLayer;
            if (parentSourceLayer != null)
            {
                parentSourceLayer.ResetAutoSourceChange(ID);
            }
        }

        public override string ContentInfo()
        {
            // A tile sitting directly in a source layer reports the generic "SOURCE"; copies
            // elsewhere report the element title, or the source type name if the element is
            // missing.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }

            CompSourceUsbElement compSourceInUsbElement = CurrentElement as CompSourceUsbElement;
            return (compSourceInUsbElement != null) ? compSourceInUsbElement.title : SourceInfo.SourceType.ToString();
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // The section label is the grandparent CompSource's title, with "Sources" when the
            // grandparent is some other type.
            CompSource comp = Parent.Parent as CompSource;
            return (comp != null) ? comp.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            CompSourceUsbElement compSourceInUsbElement = CurrentElement as CompSourceUsbElement;
            return (compSourceInUsbElement != null) ? compSourceInUsbElement.title : SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            CompSourceUsbElement compSourceInUsbElement = CurrentElement as CompSourceUsbElement;
            // Voice output uses rawTitle, while ContentInfo and AcceleratorInfo use title.
            return (compSourceInUsbElement != null) ? compSourceInUsbElement.rawTitle : SourceInfo.SourceType.ToString();
        }

        public void DoSourceChange()
        {
            // Throws rather than attempting a switch without source data; the switch itself is
            // keyed by InstanceID.
            if (this.SourceInfo == null)
            {
                throw new Exception(string.Format("Invalid Source Info : [{0}]", this.ID));
            }

            CompSourceCommon.ChangeSource(this.InstanceID, null);
        }

        /////////////////////////////////////////////////////////////////////////////////////
        // IMenuEnabler
        /////////////////////////////////////////////////////////////////////////////////////
        public bool CheckMenuEnabler(EMenuEnablerType type)
        {
            // Enabler types without a case yield false. For this tile Usb is always true;
            // NotDuplicated and OriginalComponent depend on the parent; MbrAbility, Editable,
            // Receiver and SetUpTVAvailable are always false.
            switch (type)
            {
                case EMenuEnablerType.MbrAbility:
                    return HasMbrAbility();
                case EMenuEnablerType.NotDuplicated:
                    return IsDuplicated() == false;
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
            }

            return false;
        }

        public bool HasMbrAbility()
        {
            return false;
        }

        public bool IsDuplicated()
        {
            // The parent layer decides duplication by this tile's ID; any other parent counts as
            // duplicated, so those tiles never pass the NotDuplicated check.
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer sourceLayer = Parent as CompSourceLayer;

                return sourceLayer.IsDuplicatedChild(ID);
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
            // A tile is original only when it is a direct child of a CompSourceLayer.
            return (Parent is CompSourceLayer);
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
            Logger.Debug("DelegateAddToHome() called!!!");
            CompSourceLayer sourceLayer = Parent as CompSourceLayer;

            // Only original tiles can add themselves to home; the menu is refreshed afterwards so
            // its items reflect the new state.
            if (sourceLayer != null)
            {
                sourceLayer.AddToHome(ID);
            }

            CompSourceUsbElement currentElement = CurrentElement as CompSourceUsbElement;
            if (currentElement != null)
            {
                currentElement.UpdateMenu();
                UpdateItem();
            }
        }

        public void DelegateGetDetailInformation(out UsbDetailInfo viewInfo)
        {
            Logger.Debug("DelegateGetDetailInformation() called!!!");

            UsbDetailInfo Info = new UsbDetailInfo();

            long total = 0;
            long avail = 0;
            // If USBInfo fails for the device path, total and avail both stay 0 and the sizes are
            // formatted from 0 rather than the call failing.
            try
            {
                USBInfo info = new USBInfo(SourceInfo.UsbDevicePath);

                total = info.TotalSize;
                avail = info.TotalFreeSize;
            }
            catch (Exception e)
            {
                Logger.Debug(string.Format("Exception: {0}", e));
            }

            string PICTURE_MODE = "";
            // The current picture mode is read regardless of whether the size lookup succeeded.
            Picture.GetCurrentPictureMode(out PICTURE_MODE);

            Info.Name = SourceInfo.UsbDeviceName;
            Info.TotalSize = Globals.SizeToString(total);
            // Used size is derived as total minus free space; for example, total 32000 and avail
            // 12000 give 20000 before SizeToString formats it.
            Info.UsedSize = Globals.SizeToString(total - avail);
            Info.PictureMode = PICTURE_MODE;

            viewInfo = Info;
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            throw new NotSupportedException();
        }

        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            throw new NotSupportedException();
        }

        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;
            // Visibility follows ConnectionState, so a disconnected source's tile is hidden.
            this.Visible = SourceInfo.ConnectionState;

            // The element is refreshed only on request; the list-change handler asks for it, while
            // the constructor cannot because no element exists yet.
            if (updateElement)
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
            ECurrentSourceState state;

            // Every tile receives every current-source event. A tile that is not the target goes
            // Unselected, so an old highlight is cleared.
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

            CompSourceUsbElement element = CurrentElement as CompSourceUsbElement;

            // UpdateItem redraws only when Update reports true for the new state.
            if (element != null && element.Update(state))
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Acts only when this tile's instance ID is in modifiedList; the replacement info is
            // read from sourceInfoList under the same key.
            if (e.modifiedList.Contains(InstanceID))
            {
                Logger.Debug("Modified Source : " + InstanceID);
                UpdateSourceInfo(e.sourceInfoList[InstanceID], true);
                UpdateItem();
            }
        }
    }
}
