/*
 * Shows one DLNA source as a focusable tile in a source layer, holding that source's SourceInfo
 * and a single CompSourceDlnaElement. Alloc looks up the SourceInfo by instance ID and builds the
 * component. The constructor subscribes to SourceManager's source-list and current-source events,
 * and OnExit unsubscribes them, so callbacks keep arriving until OnExit runs. List changes refresh
 * SourceInfo, visibility and the element, and current-source changes mark the element Selected or
 * Unselected. Much of the behaviour depends on whether the parent is a CompSourceLayer (the
 * original tile) or some other component (a duplicated copy).
 */
namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    using Tizen.Tv.App.FirstScreen.Common;
    using Tizen.Tv.App.FirstScreen.Components;
    using Tizen.Tv.App.FirstScreen.Manager.Source;
    using System.Collections.Generic;

    public class CompSourceDlna : Component, IMenuEnabler, IMenuDelegator
    {
        /// <summary>
        /// Passed to the base constructor as the class ID for every instance of this tile.
        /// </summary>
        public static readonly string CLASS_ID = "s/source.layer.dlna";

        public SourceInfo SourceInfo { get; set; } = null;

        /// <summary>
        /// The registered delegate instances are kept so OnExit can hand the same objects back to
        /// UnregisterEventHandler; both are nulled afterwards.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSourceDlna(Component parent, string instanceId, SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId)
        {
            // Runs before Elements exists, so updateElement stays false and only SourceInfo and
            // Visible are set; sourceInfo must be non-null because ConnectionState is read.
            UpdateSourceInfo(sourceInfo);

            Elements = new Presentation.Element[] {
                new CompSourceDlnaElement(this)
            };
            // The only element; every later cast of CurrentElement to CompSourceDlnaElement relies
            // on this assignment.
            CurrentElement = Elements[0];

            if (IsDuplicated() && !IsOriginalComponent())
            {
                Logger.Debug("Duplicated DLNA component");
            }

            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);
            // Handlers can fire as soon as these calls return, so Elements and CurrentElement are
            // set up first.
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }

        ~CompSourceDlna()
        {
        }

        // Override this method to implement OnExit logics.
        // Delete all dynamically allocated objects in OnExit, or memory leak occurs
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
        /// Returns null, and creates no component, when SourceManager has no SourceInfo for
        /// instanceId, so callers must check for null.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo sourceInfo);
            if (sourceInfo == null)
            {
                Logger.Error(string.Format("Unavailable Instance ID : [{0}]", instanceId));
                return null;
            }
            return new CompSourceDlna(parent, instanceId, sourceInfo);
        }

        /// <summary>
        /// The tile for the source that is currently active claims focus with priority 10; any
        /// other tile lets the base class decide.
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

        public override void OnSelected(Presentation.Element element)
        {
            Logger.Debug("OnSelected!!!");
            base.OnSelected(element);

            // When ShowPopup returns true, selection stops here: no KPI event is sent and the
            // source is not changed.
            if (Common.Util.Valsalin.ShowPopup())
                return;

            KPIManager.SendSelect(this);
            DoSourceChange();
        }

        public override void OnFocused(Presentation.Element element)
        {
            Logger.Debug("OnFocused!!!");

            base.OnFocused(element);

            // Only an original tile, whose parent is a CompSourceLayer, sets auto source change; a
            // duplicated copy skips this but still refreshes its menu and item.
            CompSourceLayer parent = Parent as CompSourceLayer;
            if (parent != null)
            {
                parent.SetAutoSourceChange(ID);
            }
            CompSourceDlnaElement el = CurrentElement as CompSourceDlnaElement;
            if (el != null)
            {
                el.UpdateMenu();
                UpdateItem();
            }
        }

        public override void OnUnfocused(Presentation.Element element)
        {
            base.OnUnfocused(element);

            CompSourceLayer parent = Parent as CompSourceLayer;
            if (parent != null)
            {
                // Undoes the SetAutoSourceChange call made in OnFocused for the same ID.
                parent.ResetAutoSourceChange(ID);
            }
        }

        public override string ContentInfo()
        {
            // An original tile reports the fixed text "SOURCE"; a copy reports the element title,
            // or the source type name if the element is missing.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }
            else
            {
                CompSourceDlnaElement el = CurrentElement as CompSourceDlnaElement;
                return (el != null) ? el.title : SourceInfo.SourceType.ToString();
            }
        }

        public override string ContentType() { return "source"; }

        public override string AcceleratorSectionInfo()
        {
            // Looks two levels up; if the grandparent is not a CompSource, the fixed text
            // "Sources" is used.
            CompSource parent = Parent.Parent as CompSource;
            return (parent != null) ? parent.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            CompSourceDlnaElement el = CurrentElement as CompSourceDlnaElement;
            return (el != null) ? el.title : SourceInfo.SourceType.ToString();
        }
        public override string AcceleratorType() { return "source"; }

        public override string VoiceName()
        {
            CompSourceDlnaElement el = CurrentElement as CompSourceDlnaElement;
            // Uses rawTitle rather than the title shown by AcceleratorInfo and ContentInfo.
            return (el != null) ? el.rawTitle : SourceInfo.SourceType.ToString();
        }

        /// <summary>
        /// Throws when SourceInfo is null; otherwise asks CompSourceCommon to switch to this tile's
        /// InstanceID with a null second argument.
        /// </summary>
        public void DoSourceChange()
        {
            if (SourceInfo == null)
            {
                throw new System.Exception(string.Format("Invalid Source Info : [{0}]", ID));
            }
            CompSourceCommon.ChangeSource(InstanceID, null);
        }

        public bool CheckMenuEnabler(EMenuEnablerType type)
        {
            // Any enabler type not listed below is reported as disabled.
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
        public bool HasMbrAbility() { return false; }
        /// <summary>
        /// A tile whose parent is not a CompSourceLayer always counts as duplicated, so
        /// NotDuplicated is false for every copy.
        /// </summary>
        public bool IsDuplicated()
        {
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer parent = Parent as CompSourceLayer;
                return parent.IsDuplicatedChild(ID);
            }
            else
            {
                // Error case
                return true;
            }
        }
        public bool IsEditable() { return false; }
        /// <summary>
        /// This is the same parent test IsDuplicated uses, so an original tile is duplicated only
        /// if the layer says so through IsDuplicatedChild.
        /// </summary>
        public bool IsOriginalComponent() { return Parent is CompSourceLayer; }
        public bool IsReceiver() { return false; }
        public bool IsUsb() { return false; }
        public bool IsSetUpTVAvailable() { return false; }

        public void DelegateAddToHome()
        {
            Logger.Debug("DelegateAddToHome() called!!!");

            // Only an original tile can add itself to home; the menu and item are refreshed either
            // way.
            CompSourceLayer parent = Parent as CompSourceLayer;
            if (parent != null)
            {
                parent.AddToHome(ID);
            }
            CompSourceDlnaElement el = CurrentElement as CompSourceDlnaElement;
            if (el != null)
            {
                el.UpdateMenu();
                UpdateItem();
            }
        }

        /// <summary>
        /// This and the next two delegates throw NotSupportedException on every call.
        /// </summary>
        public void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            throw new System.NotSupportedException();
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            throw new System.NotSupportedException();
        }

        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            throw new System.NotSupportedException();
        }

        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;
            // The tile is visible only while the source reports a connection.
            Visible = SourceInfo.ConnectionState;

            // Element refresh is skipped on the constructor path, where the element does not exist
            // yet.
            if (!updateElement)
                return;

            CompSourceDlnaElement el = CurrentElement as CompSourceDlnaElement;
            if (el == null)
                return;
            el.Update();
        }

        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            ECurrentSourceState currentSourceState;
            // Every current-source event reaches every DLNA tile. Any ID other than this one marks
            // the tile Unselected, so only the matching tile ends up Selected.
            if (InstanceID != e.sourceID)
            {
                Logger.Debug(e.sourceID + " is not mine!!!");
                currentSourceState = ECurrentSourceState.Unselected;
            }
            else
            {
                Logger.Debug("OnCurrentSourceEvent : " + e.sourceID);
                currentSourceState = ECurrentSourceState.Selected;
            }
            CompSourceDlnaElement el = CurrentElement as CompSourceDlnaElement;
            // UpdateItem runs only when el.Update reports that the element changed, so repeated
            // events with the same state do not redraw the tile.
            if (el != null && el.Update(currentSourceState))
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Events about other sources are ignored; for this one, sourceInfoList is indexed by
            // InstanceID and is expected to contain it, which causes a refresh of SourceInfo,
            // visibility and the element.
            if (e.modifiedList.Contains(InstanceID))
            {
                Logger.Debug("Modified Source : " + InstanceID);
                UpdateSourceInfo(e.sourceInfoList[InstanceID], true);
                UpdateItem();
            }
        }
    }
}
