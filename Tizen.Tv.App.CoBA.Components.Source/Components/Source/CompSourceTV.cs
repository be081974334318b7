/*
 * Presents live TV as one entry of the source list and keeps that entry's UI in step with system
 * state. The constructor creates a single CompSourceTVElement, then subscribes to SourceManager's
 * source-list and current-source events, the NumOfVirtualService config key and TV key status
 * changes; OnExit undoes those subscriptions. Type() chooses between TV and TVPlus from the
 * virtual service count, and that choice drives the duplicate check, add-to-home, the
 * source-change resources and the element's UI JSON. Each change notification ends in an element
 * Update that rebuilds UIJson, followed by UpdateItem. Config changes are not handled in the
 * config callback itself but re-dispatched through FSEventManager to OnVirtualServiceEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Core.Manager;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class CompSourceTV : Component, IMenuEnabler, IMenuDelegator, IConfigIntListener, ITVKeyStatusListener
    {
        public static readonly string CLASS_ID = "s/source.layer.tv";

        /// <summary>
        /// Kept in fields so OnExit can pass the exact same delegate instances to
        /// UnregisterEventHandler that the constructor registered.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public static readonly string LIVETV_CLASSID = "s/livetv";
        /// <summary>
        /// Home-entry IDs for the live TV components, built from the live TV class ID plus "RF" or
        /// "TVPLUS"; IsDuplicated and DelegateAddToHome test and add these IDs on the parent layer.
        /// </summary>
        public static readonly string LIVETV_TV_ID = Component.ComponentID(LIVETV_CLASSID, "RF");
        public static readonly string LIVETV_TVPLUS_ID = Component.ComponentID(LIVETV_CLASSID, "TVPLUS");

        public CompSourceTV(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // The element is created and made current before any handler is registered, so the
            // handlers' CurrentElement casts find it from the first event on.
            Elements = new Element[] { new CompSourceTVElement(this) };
            CurrentElement = Elements[0];

            // Only logged; a duplicated copy still registers every handler below like the original
            // does.
            if (IsDuplicated() && !IsOriginalComponent())
            {
                FSLogger.Debug("Duplicated TV component");
            }

            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            delegateCurrentSourceEvent = OnCurrentSourceEvent;

            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.NumOfVirtualService, this);
            Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);
        }

        ~CompSourceTV()
        {
        }

        /// <summary>
        /// Unregisters in the reverse order of the constructor's registrations (TV key, config,
        /// then the two SourceManager handlers) and clears the delegate fields afterwards.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();

            FSLogger.Info("");

            Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.NumOfVirtualService, this);

            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceTV(parent, instanceId);
        }

        /// <summary>
        /// Asks for focus with priority 10 only while this instance is the current source;
        /// otherwise the base class decides.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            if (SourceManager.GetInstance().IsCurrentSource(InstanceID))
            {
                FSLogger.Debug(InstanceID + " WantToFocus!!!");
                priority = 10;
                return true;
            }
            else
                return base.WantToFocus(ref priority);
        }

        public override void OnSelected(Element element)
        {
            FSLogger.Debug("OnSelected!!!");

            base.OnSelected(element);
            // When the popup is shown, selection stops here, so neither the KPI report nor the
            // source change happens.
            if(Valsalin.ShowPopup())
            {
                return;
            }
            KPIManager.SendSelect(this);
            DoSourceChange();
        }

        /// <summary>
        /// Focus only has an effect under a CompSourceLayer parent: that layer is told to
        /// auto-change source to this ID, and the menu and item are refreshed. OnUnfocused resets
        /// the same ID.
        /// </summary>
        public override void OnFocused(Element element)
        {
            FSLogger.Debug("OnFocused!!!");

            base.OnFocused(element);

            var parent = Parent as CompSourceLayer;
            if (parent != null)
            {
                parent.SetAutoSourceChange(ID);

                var currentElement = CurrentElement as CompSourceTVElement;
                if (currentElement != null)
                {
                    currentElement.UpdateMenu();
                    UpdateItem();
                }
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            var parent = Parent as CompSourceLayer;
            if (parent != null)
            {
                parent.ResetAutoSourceChange(ID);
            }
        }

        /// <summary>
        /// An instance directly under CompSourceLayer reports "SOURCE"; copies placed elsewhere
        /// report "TV".
        /// </summary>
        public override string ContentInfo()
        {
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }
            else
            {
                return "TV";
            }
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // Uses the grandparent's title when it is a CompSource, otherwise the literal
            // "Sources".
            var comp = Parent.Parent as CompSource;
            return comp != null ? comp.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            return "TV";
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            var element = CurrentElement as CompSourceTVElement;
            return element != null ? element.rawTitle : "TV";
        }

        /// <summary>
        /// Only the original component changes source. It looks up the SourcePreview resource for
        /// the current Type name ("TV" or "TVPlus") and passes the first two tuple items to
        /// ChangeSource.
        /// </summary>
        public void DoSourceChange()
        {
            if (IsOriginalComponent())
            {
                SourceInfo sourceInfo;
                SourceManager.GetInstance().GetSourceInfo(InstanceID, out sourceInfo);
                Tuple<string, string, string, string, string> data;
                ResourceSource.GetResourceInfoWithFullPath(ComponentType.SourcePreview, Type().ToString(), out data);
                SourceManager.GetInstance().ChangeSource(InstanceID, new Tuple<string, string>(data.Item1, data.Item2));
            }
        }

        /// <summary>
        /// Maps each menu enabler query to one of the predicates below; any type not listed returns
        /// false.
        /// </summary>
        public bool CheckMenuEnabler(MenuEnablerType type)
        {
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
                default :
                    return false;
            }
        }

        #region IMenuEnabler

        public bool HasMbrAbility()
        {
            return false;
        }

        /// <summary>
        /// Reports whether the live TV entries this source would add already exist on the layer.
        /// Outside a CompSourceLayer it always returns true. For TVPlus with no RF channels only
        /// the TVPLUS entry matters; with RF channels both entries must exist. For example, with 5
        /// RF channels and only the RF entry present, the result is false, so add-to-home stays
        /// available and will add TVPLUS.
        /// </summary>
        public bool IsDuplicated()
        {
            var layer = Parent as CompSourceLayer;
            if (layer != null)
            {
                switch (Type())
                {
                    case TVType.TV:
                        return layer.IsDuplicatedChild(LIVETV_TV_ID);
                    case TVType.TVPlus:
                        if (Singleton<TVServiceManager>.GetInstance().GetRFChannelCount() == 0)
                            return layer.IsDuplicatedChild(LIVETV_TVPLUS_ID);
                        else
                            return (layer.IsDuplicatedChild(LIVETV_TV_ID) && layer.IsDuplicatedChild(LIVETV_TVPLUS_ID));
                    default:
                        return false;
                }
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

        /// <summary>
        /// True only when MBR is supported, a provider setting exists, and the provider's source
        /// type is anything other than TV.
        /// </summary>
        public bool IsSetUpTVAvailable()
        {
            if (!SourceManager.GetInstance().IsMbrSupported()) return false;

            if (!SourceManager.GetInstance().HasProviderSetting()) return false;

            SourceType type;
            SourceManager.GetInstance().GetProviderSourceType(out type);

            FSLogger.Info("SourceType : " + type);

            switch (type)
            {
                case SourceType.TV:
                    return false;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Adds at most one live TV entry per call, following the same rules IsDuplicated checks.
        /// For TV it adds RF if that entry is missing. For TVPlus with RF channels it adds RF first
        /// and TVPLUS on a later call. For TVPlus without RF channels it adds only TVPLUS.
        /// </summary>
        public void DelegateAddToHome()
        {
            FSLogger.Debug("DelegateAddToHome() called!!!");

            var layer = Parent as CompSourceLayer;
            if (layer != null)
            {
                switch (Type())
                {
                    case TVType.TV:
                        // Add LiveTV-RF
                        if (layer.IsDuplicatedChild(LIVETV_TV_ID) == false)
                        {
                            layer.AddToHome(LIVETV_TV_ID);
                        }
                        break;
                    case TVType.TVPlus:
                        bool existTVPlus = layer.IsDuplicatedChild(LIVETV_TVPLUS_ID);
                        bool existTVRF = layer.IsDuplicatedChild(LIVETV_TV_ID);
                        bool serviceExist = Singleton<TVServiceManager>.GetInstance().GetRFChannelCount() > 0;

                        if (serviceExist)
                        {
                            // The condition reduces to "RF entry missing"; when both entries
                            // already exist, neither branch runs and nothing is added.
                            if ((!existTVPlus && !existTVRF) || (existTVPlus && !existTVRF))
                            {
                                // None -> Add LiveTV-RF
                                // TVPlus -> Add LiveTV-RF
                                layer.AddToHome(LIVETV_TV_ID);
                            }
                            else if (!existTVPlus && existTVRF)
                            {
                                // LiveTV-RF -> Add LiveTV-TVPLUS
                                layer.AddToHome(LIVETV_TVPLUS_ID);
                            }
                        }
                        else
                        {
                            if (!existTVPlus)
                            {
                                // Add LiveTV-TVPLUS
                                layer.AddToHome(LIVETV_TVPLUS_ID);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public void DelegateGetDetailInformation(out UsbDetailInfo viewInfo)
        {
            viewInfo = default(UsbDetailInfo);
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            payload = null;
        }

        /// <summary>
        /// Writes the broadcast source type and the brand name into config before returning the
        /// PROVIDER_SETUP payload.
        /// </summary>
        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            // set broadcast type earlier
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SetupTvSourceType, Convert.ToInt32(SourceType.TV));

            // set brand name
            List<string> operatorKeywords;
            SourceManager.GetInstance().GetBrandNameForSTB(SourceType.TV, out operatorKeywords);
            // Prefers the first keyword and falls back to the second; when the list is null, no
            // brand name is written.
            if (operatorKeywords?[0] != null)
            {
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SetupTvBrandName, operatorKeywords[0]);
            }
            else if (operatorKeywords?[1] != null)
            {
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SetupTvBrandName, operatorKeywords[1]);
            }
            payload = new Dictionary<string, string>() { { "type", "PROVIDER_SETUP" } };
        }

        #endregion

        /// <summary>
        /// Turns every current-source event into Selected or Unselected for this instance.
        /// Element.Update returns false when the cached state is unchanged, which skips UpdateItem.
        /// </summary>
        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            CurrentSourceState currentSourceState;
            if (InstanceID != e.sourceID)
            {
                FSLogger.Debug(e.sourceID + " is not mine!!!");
                currentSourceState = CurrentSourceState.Unselected;
            }
            else
            {
                FSLogger.Debug("OnCurrentSourceEvent : " + e.sourceID);
                currentSourceState = CurrentSourceState.Selected;
            }

            if (CurrentElement is CompSourceTVElement element && element.Update(currentSourceState))
            {
                UpdateItem();
            }
        }

        /// <summary>
        /// Only logs when this instance is in the modified list; the UI is not rebuilt here.
        /// </summary>
        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            if (e.modifiedList.Contains(InstanceID))
            {
                FSLogger.Debug("Modified Source : " + InstanceID);
            }
        }

        /// <summary>
        /// Forwards NumOfVirtualService changes through FSEventManager.Send with the new value
        /// boxed in the parameter array; OnVirtualServiceEvent unboxes it from param[0].
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("DelegateChangeConfigIntHandler : " + key);

            switch (key)
            {
                case FSConfigAdapter.IntKey.NumOfVirtualService:
                    FSEventManager.Send(OnVirtualServiceEvent, new FSEventManager.Object(this, new object[] { changedValue }));
                    break;
                default:
                    break;
            }
        }

        public enum TVType
        {
            TV,
            TVPlus,
        }

        /// <summary>
        /// TVPlus only when the count query succeeds and reports at least one virtual service; a
        /// failed query or a count of 0 yields TV.
        /// </summary>
        public TVType Type()
        {
            var numOfVirtualService = 0;
            return Singleton<TVServiceManager>.GetInstance().GetVirtualServiceCount(ref numOfVirtualService)
                                    && (numOfVirtualService > 0) ? TVType.TVPlus : TVType.TV;
        }

        /// <summary>
        /// Calls element.Update() with Unknown state, so the current source is queried again and
        /// the UI is always rebuilt for the new Type.
        /// </summary>
        private void OnVirtualServiceEvent(FSEventManager.Object context)
        {
            int numOfVirtualService = (int)context.param[0];
            FSLogger.Debug(string.Format("OnVirtualServiceEvent for MAIN Thread [NumOfVirtualService:{0}]", numOfVirtualService));

            var element = CurrentElement as CompSourceTVElement;
            if (element != null)
            {
                element.Update();
                UpdateItem();
            }
        }

        /// <summary>
        /// Reloads the operator info first so the Update that follows applies the new title and
        /// icon overrides.
        /// </summary>
        public void OnTVKeyStatusChanged(bool isEnabled)
        {
            FSLogger.Debug(string.Format("OnTVKeyStatusChanged {0}", isEnabled));

            if (CurrentElement is CompSourceTVElement element)
            {
                element.UpdateTVKeyStatus();
                element.Update();
                UpdateItem();
            }
        }
    }

    /// <summary>
    /// Holds the last known selection state to suppress redundant rebuilds, the raw title used by
    /// VoiceName, and the TV key operator name and logo applied over the generated UI JSON.
    /// </summary>
    class CompSourceTVElement : Element
    {
        CompSourceTV parent;

        CurrentSourceState currentSourceState = CurrentSourceState.Unknown;
        public string rawTitle;
        public bool tvKeyEnabled = false;
        public string tvKeyOperatorName = null;
        public string tvKeyIconPath = null;
        /// <summary>
        /// parent stays null if the entity is not a CompSourceTV. Only an original component gets
        /// the source sub-menu. TV key info is loaded here so the first Update can already apply
        /// it.
        /// </summary>
        public CompSourceTVElement(Entity entity) : base(entity)
        {
            parent = entity as CompSourceTV;

            if (parent != null && parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
            UpdateTVKeyStatus();
        }

        /// <summary>
        /// With Unknown, the state is read from SourceManager and a rebuild always happens. With a
        /// known state equal to the cached one, it returns false without touching UIJson; for
        /// example, a second Selected event in a row is ignored. Otherwise the new state is cached
        /// and the UI is rebuilt.
        /// </summary>
        public bool Update(CurrentSourceState currentSourceState)
        {
            bool isCurrentSource = false;
            if (currentSourceState == CurrentSourceState.Unknown)
            {
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(parent.InstanceID);
                this.currentSourceState = isCurrentSource ? CurrentSourceState.Selected : CurrentSourceState.Unselected;
            }
            else
            {
                if (this.currentSourceState == currentSourceState)
                {
                    FSLogger.Debug("No change on currentSourceState : " + currentSourceState);
                    return false;
                }

                isCurrentSource = (currentSourceState == CurrentSourceState.Selected);
                this.currentSourceState = currentSourceState;
            }

            // Original or movable entries get the preview or movable layout, carrying the
            // current-source flag and icon downscaling. Any other copy gets the plain launcher
            // layout from the source name only.
            bool isMovable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            SourceCommonData commonData = new SourceCommonData();
            if (parent.IsOriginalComponent() || isMovable)
            {
                commonData.source = parent.Type().ToString();
                commonData.current_source = isCurrentSource;
                commonData.icon_downscale = tvKeyEnabled;
                UIJson = isMovable ? SourceLauncherMovable(commonData) : SourcePreview(commonData);

                // With TV key enabled, the generated title and focused icon are replaced by the
                // operator's. If parsing fails, the error is logged and the unmodified JSON is
                // kept.
                if (tvKeyEnabled)
                {
                    try
                    {
                        var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(UIJson);

                        jsonObj["title"] = tvKeyOperatorName;
                        jsonObj["focused_icon"] = tvKeyIconPath;

                        UIJson = jsonObj.ToString();
                    }
                    catch (Exception ex)
                    {
                        FSLogger.Error("parse error - " + ex.Message);
                    }
                }
            }
            else
            {
                commonData.source = parent.Type().ToString();
                UIJson = SourceLauncher(commonData, ComponentType.SourceLauncher);
            }

            FSLogger.Debug(UIJson);
            // rawTitle is recomputed on every rebuild from the same commonData, whichever layout
            // was chosen.
            rawTitle = SourceRawTitle(commonData, ComponentType.SourceLauncher);
            FSLogger.Debug("ID: [" + parent.ID + "]" + "   rawTitle: [" + rawTitle + "]");
            return true;
        }

        public void UpdateMenu()
        {
            if (parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// The parameterless update forces a fresh state query by passing Unknown.
        /// </summary>
        public override void Update()
        {
            Update(CurrentSourceState.Unknown);
        }

        public void UpdateTVKeyStatus()
        {
            string operatorName;
            string description;
            string logoPath;

            // When the manager reports TV key disabled, both fields are cleared so a stale
            // operator name or logo is not applied by the next Update.
            tvKeyEnabled = Singleton<TVKeyManager>.GetInstance().GetTVKeyOperatorInfo(out operatorName, out description, out logoPath);

            if (tvKeyEnabled)
            {
                tvKeyOperatorName = operatorName;
                tvKeyIconPath = logoPath;
            }
            else
            {
                tvKeyOperatorName = null;
                tvKeyIconPath = null;
            }

            FSLogger.Debug(string.Format("OnTVKeyStatusChanged - Enable[{0}] Operator:[{1}] Logo:[{2}]", tvKeyEnabled, tvKeyOperatorName, tvKeyIconPath));
        }
    }
}
