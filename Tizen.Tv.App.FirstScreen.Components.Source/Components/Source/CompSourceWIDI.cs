/*
 * Represents the screen-mirroring source as a selectable tile that is kept in step with
 * SourceManager. Alloc looks up its SourceInfo by instance ID, and the constructor creates one
 * CompSourceWIDIElement and subscribes list-change and current-source handlers, which OnExit
 * removes. List changes refresh SourceInfo, visibility and the element. Current-source events
 * switch the element between Selected and Unselected. Focus and selection go to the parent
 * CompSourceLayer and to CompSourceCommon for the actual switch. Of the menu members, the
 * detail-information and payload requests throw NotSupportedException.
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
    public class CompSourceWIDI : Component, IMenuEnabler, IMenuDelegator
    {
        /// <summary>
        /// Type identifier shared by every mirroring tile and passed to the base constructor.
        /// </summary>
        public static readonly string CLASS_ID = "s/source.layer.widi";

        /// <summary>
        /// Set before the element exists and replaced on every list change for this instance;
        /// callers below read it without a null check.
        /// </summary>
        public SourceInfo SourceInfo { get; set; } = null;

        /// <summary>
        /// Held so OnExit can unregister the exact delegate objects that were registered in the
        /// constructor.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSourceWIDI(Component parent, string instanceId, SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId)
        {
            // Only sets SourceInfo and Visible at this point, since the element is created on the
            // next statement.
            UpdateSourceInfo(sourceInfo);

            Elements = new Element[]{
                new CompSourceWIDIElement(this)
            };
            // The single element is made current; the later casts to CompSourceWIDIElement depend
            // on this.
            CurrentElement = Elements[0];

            // Logging only; a tile outside a source layer counts as duplicated and non-original,
            // so it always logs here and is still subscribed.
            if (IsDuplicated() && IsOriginalComponent() == false)
            {
                Logger.Debug("Duplicated WIDI(ScreenMirroring) component");
            }

            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);

            // Handlers are registered after SourceInfo and CurrentElement are in place because
            // both are used when events arrive.
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }
        ~CompSourceWIDI()
        {

        }

        public override void OnExit()
        {
            base.OnExit();
            Logger.Info("");

            // Both subscriptions are dropped on exit so an exited tile stops reacting to source
            // events.
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            SourceInfo sourceInfo;
            // An unknown instance ID gives a null tile and an error log instead of a tile without
            // source data.
            SourceManager.GetInstance().GetSourceInfo(instanceId, out sourceInfo);
            if (sourceInfo == null)
            {
                Logger.Error(string.Format("Unavailable Instance ID : [{0}]", instanceId));
                return null;
            }

            return new CompSourceWIDI(parent, instanceId, sourceInfo);
        }

        public override bool WantToFocus(ref int priority)
        {
            // The tile showing the current source claims focus with priority 10.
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

            // A true result from ShowPopup cancels the rest of the selection, including the KPI
            // report and the source change.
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
                // Marks this ID for automatic source change in the parent layer; OnUnfocused
                // resets the same ID.
                parentSourceLayer.SetAutoSourceChange(ID);
            }

            CompSourceWIDIElement currentElement = CurrentElement as CompSourceWIDIElement;
            if (currentElement != null)
            {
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
            // Original tiles report "SOURCE"; others report the element title, falling back to the
            // source type name.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }

            CompSourceWIDIElement compSourceInWIDIElement = CurrentElement as CompSourceWIDIElement;
            return (compSourceInWIDIElement != null) ? compSourceInWIDIElement.title : SourceInfo.SourceType.ToString();
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // Label taken from the grandparent CompSource, "Sources" otherwise.
            CompSource comp = Parent.Parent as CompSource;
            return (comp != null) ? comp.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            CompSourceWIDIElement compSourceInWIDIElement = CurrentElement as CompSourceWIDIElement;
            return (compSourceInWIDIElement != null) ? compSourceInWIDIElement.title : SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            CompSourceWIDIElement compSourceInWIDIElement = CurrentElement as CompSourceWIDIElement;
            // Voice uses the element's rawTitle rather than its display title.
            return (compSourceInWIDIElement != null) ? compSourceInWIDIElement.rawTitle : SourceInfo.SourceType.ToString();
        }

        public void DoSourceChange()
        {
            // Without SourceInfo this throws instead of calling ChangeSource with the instance ID.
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
            // Unlisted types return false; for a mirroring tile only NotDuplicated and
            // OriginalComponent can be true, both depending on the parent.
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
            // Any parent other than a CompSourceLayer is treated as duplicated.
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
            Logger.Debug("DelegateAddToHome() called!!!");
            CompSourceLayer sourceLayer = Parent as CompSourceLayer;

            // Adding to home goes through the parent layer, so it has an effect only for original
            // tiles; the menu is rebuilt afterwards either way.
            if (sourceLayer != null)
            {
                sourceLayer.AddToHome(ID);
            }

            CompSourceWIDIElement currentElement = CurrentElement as CompSourceWIDIElement;
            if (currentElement != null)
            {
                currentElement.UpdateMenu();
                UpdateItem();
            }
        }

        public void DelegateGetDetailInformation(out UsbDetailInfo viewInfo)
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

        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;
            // A source whose ConnectionState is false is hidden.
            this.Visible = SourceInfo.ConnectionState;

            if (updateElement)
            {
                // The element refresh is skipped when it is not requested or when CurrentElement
                // is not a CompSourceWIDIElement.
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
            ECurrentSourceState state;

            // Every tile gets each current-source event; a non-matching ID sets this tile to
            // Unselected so an earlier highlight is cleared.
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

            CompSourceWIDIElement element = CurrentElement as CompSourceWIDIElement;

            // Redraw happens only when the element reports a change from Update.
            if (element != null && element.Update(state))
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Ignores list changes that do not include this instance ID; otherwise it swaps in the
            // new info, refreshes the element and redraws.
            if (e.modifiedList.Contains(InstanceID))
            {
                Logger.Debug("Modified Source : " + InstanceID);
                UpdateSourceInfo(e.sourceInfoList[InstanceID], true);
                UpdateItem();
            }
        }
    }
}
