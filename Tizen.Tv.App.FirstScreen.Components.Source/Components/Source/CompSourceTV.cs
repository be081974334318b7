/*
 * Represents the live TV entry of a source layer as a component with a single CompSourceTVElement.
 * The constructor subscribes to SourceManager list and current-source events, to changes of the
 * NumOfVirtualService config value and to TV key status, and OnExit removes each of those
 * registrations again. Type() reads NumOfVirtualService to choose between plain TV and TV Plus,
 * and that choice drives the duplicate checks, add-to-home targets and preview resource lookup.
 * Selecting the component changes the active source, and focusing it marks it for auto source
 * change on the parent layer. Config changes are re-sent through EventManager.Send to
 * OnVirtualServiceEvent, which refreshes the element and the item.
 */
using System.Collections.Generic;
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class CompSourceTV : Component, IMenuEnabler, IMenuDelegator, IConfigIntListener, ITVKeyStatusListener
    {
        /// <summary>
        /// IDs built from this class ID plus "RF" or "TVPLUS" through Component.ComponentID; the
        /// parent layer uses them to find or add existing copies of the TV entry.
        /// </summary>
        public static readonly string LIVETV_CLASSID = "s/livetv";
        public static readonly string LIVETV_TV_ID = Component.ComponentID(LIVETV_CLASSID, "RF");
        public static readonly string LIVETV_TVPLUS_ID = Component.ComponentID(LIVETV_CLASSID, "TVPLUS");

        /// <summary>
        /// Kept in fields so that OnExit unregisters the same delegate objects that the constructor
        /// registered, then clears them.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;
        public static readonly string CLASS_ID = "s/source.layer.tv";

        public CompSourceTV(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Exactly one element is created, so the casts of CurrentElement to
            // CompSourceTVElement elsewhere succeed as long as it is not replaced.
            Elements = new Element[] { new CompSourceTVElement(this) };
            CurrentElement = Elements[0];

            // IsDuplicated also returns true when the parent is not a CompSourceLayer, so this
            // check limits the log to layer children; it only logs.
            if (IsDuplicated() && !IsOriginalComponent())
            {
                Logger.Debug("Duplicated TV component");
            }

            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            delegateCurrentSourceEvent = OnCurrentSourceEvent;

            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.NumOfVirtualService, this);
            Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);
        }

        ~CompSourceTV()
        {
        }

        /// <summary>
        /// Undoes every registration made in the constructor; skipping one would leave a manager
        /// singleton able to call into a component that has already exited.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            Logger.Info("");

            Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.NumOfVirtualService, this);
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
        /// Claims focus with priority 10 when SourceManager reports this instance ID as the current
        /// source; otherwise the base class decides.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            if (SourceManager.GetInstance().IsCurrentSource(this.InstanceID))
            {
                Logger.Debug(this.InstanceID + " WantToFocus!!!");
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

            // When Valsalin.ShowPopup() returns true, selection stops here, and neither the KPI
            // select event nor a source change happens.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            KPIManager.SendSelect(this);

            // Has no effect unless the parent is a CompSourceLayer (see DoSourceChange).
            DoSourceChange();
        }

        public override void OnFocused(Element element)
        {
            Logger.Debug("OnFocused!!!");
            base.OnFocused(element);

            // Pairs with ResetAutoSourceChange in OnUnfocused, so the parent layer holds this ID
            // only while the component has focus.
            if (this.Parent is CompSourceLayer parentComp)
            {
                parentComp.SetAutoSourceChange(this.ID);
            }

            if (CurrentElement is CompSourceTVElement element1)
            {
                // The menu is refreshed before the item is redrawn, so the redraw uses the updated
                // menu.
                element1.UpdateMenu();
                UpdateItem();
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            if (this.Parent is CompSourceLayer parentComp)
            {
                parentComp.ResetAutoSourceChange(this.ID);
            }
        }

        /// <summary>
        /// Returns "SOURCE" inside a source layer and "TV" when the parent is any other component.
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
            // Uses the grandparent's title when the grandparent is a CompSource, otherwise the
            // fixed label "Sources".
            if (Parent.Parent is CompSource comp)
            {
                return comp.Title();
            }
            return "Sources";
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
            if (CurrentElement is CompSourceTVElement element)
            {
                // The element's raw title takes priority; "TV" is used only when CurrentElement is
                // not a CompSourceTVElement.
                return element.rawTitle;
            }
            return "TV";
        }

        public void DoSourceChange()
        {
            // Only the copy inside a source layer switches the source; copies under other parents
            // ignore the call.
            if (IsOriginalComponent())
            {
                SourceInfo sinfo;
                SourceManager.GetInstance().GetSourceInfo(InstanceID, out sinfo);

                // The preview resource is looked up by the enum name of Type(), "TV" or "TVPlus",
                // and its two parts go to ChangeSource as a tuple.
                ResourceSource.GetResourceInfoWithFullPath(ResourceSource.EComponentType.SourcePreview, Type().ToString(), out var resInfo);
                SourceManager.GetInstance().ChangeSource(InstanceID, Tuple.Create(resInfo.Item1, resInfo.Item2));
            }
        }

        /// <summary>
        /// Maps each menu-enabler kind to one predicate; any kind not listed disables the menu
        /// item.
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
        /// Outside a source layer this returns true, so NotDuplicated turns false. For TV Plus with
        /// RF channels, both IDs must already be present: for example, with 5 RF channels, TV
        /// present and TVPLUS absent, the result is false.
        /// </summary>
        public bool IsDuplicated()
        {
            if (this.Parent is CompSourceLayer parentComp)
            {
                switch (Type())
                {
                    case ETVType.TV:
                        return parentComp.IsDuplicatedChild(LIVETV_TV_ID);
                    case ETVType.TVPlus:
                        return Singleton<TVServiceManager>.GetInstance().GetRFChannelCount() == 0 ? parentComp.IsDuplicatedChild(LIVETV_TVPLUS_ID) :
                        parentComp.IsDuplicatedChild(LIVETV_TV_ID) && parentComp.IsDuplicatedChild(LIVETV_TVPLUS_ID);
                }
                return false;
            }
            return true;
        }

        public bool IsEditable()
        {
            return false;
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

        /// <summary>
        /// Offered only when MBR is supported, a provider setting exists and the provider source
        /// type is anything other than TV.
        /// </summary>
        public bool IsSetUpTVAvailable()
        {
            if (!SourceManager.GetInstance().IsMbrSupported()) return false;
            if (!SourceManager.GetInstance().HasProviderSetting()) return false;

            SourceManager.GetInstance().GetProviderSourceType(out var type);
            Logger.Info("SourceType : " + type);
            switch (type)
            {
                case ESourceType.TV:
                    return false;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// With RF channels, a TV Plus entry adds the RF ID first whenever it is missing, and adds
        /// the TVPLUS ID only once the RF ID exists; with no RF channels, only the TVPLUS ID is
        /// added. When both are present, nothing is added.
        /// </summary>
        public void DelegateAddToHome()
        {
            Logger.Debug("DelegateAddToHome() called!!!");
            if (this.Parent is CompSourceLayer comp)
            {
                switch (Type())
                {
                    case ETVType.TV:
                        if (!comp.IsDuplicatedChild(LIVETV_TV_ID))
                            comp.AddToHome(LIVETV_TV_ID);
                        break;
                    case ETVType.TVPlus:
                        bool tvPlus = comp.IsDuplicatedChild(LIVETV_TVPLUS_ID);
                        bool tv = comp.IsDuplicatedChild(LIVETV_TV_ID);
                        bool bRF = Singleton<TVServiceManager>.GetInstance().GetRFChannelCount() > 0;
                        if (bRF)
                        {
                            // This condition reduces to !tv; tvPlus only matters in the else
                            // branch.
                            if (!tvPlus && !tv || (tvPlus && !tv))
                            {
                                comp.AddToHome(LIVETV_TV_ID);
                            }
                            else if (!tvPlus && tv)
                            {
                                comp.AddToHome(LIVETV_TVPLUS_ID);
                            }
                        }
                        else
                        {
                            if (!tvPlus)
                                comp.AddToHome(LIVETV_TVPLUS_ID);
                        }
                        break;
                }
            }
        }

        // The TV source is neither editable nor a USB device, so its menu offers neither item.
        public void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            viewInfo = null;
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            payload = null;
        }

        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            // Records TV as the source type to set up before the payload is returned.
            ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.SetupTvSourceType, Convert.ToInt32(ESourceType.TV));

            SourceManager.GetInstance().GetBrandNameForSTB(ESourceType.TV, out var brandList);
            // Uses the first of the first two brand entries that is not null; a null list sets no
            // brand name.
            if (brandList?[0] != null)
            {
                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.SetupTvBrandName, brandList[0]);
            }
            else if(brandList?[1] != null)
            {
                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.SetupTvBrandName, brandList[1]);
            }
            // The payload carries only the type key, "PROVIDER_SETUP".
            payload = new Dictionary<string, string> { { "type", "PROVIDER_SETUP" } };
        }

        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            // Events for any other source ID reset the element to Unselected, so only the matching ID
            // leaves it Selected.
            ECurrentSourceState newState = ECurrentSourceState.Unselected;
            if (InstanceID != e.sourceID)
            {
                Logger.Debug(e.sourceID + " is not mine!!!");
            }
            else
            {
                Logger.Debug("OnCurrentSourceEvent : " + e.sourceID);
                newState = ECurrentSourceState.Selected;
            }

            CompSourceTVElement element = this.CurrentElement as CompSourceTVElement;
            // Update reports whether the state changed, so the item is redrawn only on a real
            // change.
            if (element != null && element.Update(newState))
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // A modification of this instance ID is only logged; nothing is refreshed.
            if (e.modifiedList.Contains(InstanceID))
            {
                Logger.Debug("Modified Source : " + InstanceID);

            }
        }

        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("DelegateChangeConfigIntHandler : " + key);

            switch (key)
            {
                case ConfigAdapter.EIntKey.NumOfVirtualService:
                    // Hands the new value to OnVirtualServiceEvent as param[0] instead of handling
                    // it in this callback; other keys are ignored.
                    EventManager.Send(OnVirtualServiceEvent, new EventManager.Object(this, changedValue));
                    break;

                default:
                    break;
            }
        }

        public enum ETVType
        {
            TV,
            TVPlus,
        }

        /// <summary>
        /// For example, a failed config read or a value of 0 gives TV, and a value of 3 gives
        /// TVPlus.
        /// </summary>
        public ETVType Type()
        {
            bool res = ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NumOfVirtualService, out var changedValue);
            return (res && changedValue > 0) ? ETVType.TVPlus : ETVType.TV;
        }

        private void OnVirtualServiceEvent(EventManager.Object context)
        {
            // param[0] holds the changedValue that OnChange packed into the EventManager.Object.
            int changedValue = (int)context.param[0];
            Logger.Debug(string.Format("OnVirtualServiceEvent for MAIN Thread [NumOfVirtualService:{0}]", changedValue));

            if (CurrentElement is CompSourceTVElement element)
            {
                element.Update();
                UpdateItem();
            }
        }

        public void OnTVKeyStatusChanged(bool isEnabled)
        {
            Logger.Debug(string.Format("OnTVKeyStatusChanged {0}", isEnabled));

            if (CurrentElement is CompSourceTVElement element)
            {
                // The key status is applied to the element before Update, so the refreshed element
                // and the redrawn item reflect the new status.
                element.UpdateTVKeyStatus();
                element.Update();
                UpdateItem();
            }
        }
    }
}
