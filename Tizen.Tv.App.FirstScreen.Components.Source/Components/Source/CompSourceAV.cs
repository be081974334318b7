using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

using Tizen.Tv.App.FirstScreen.Common.Util;


namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    /// <summary>
    /// Home tile for one external input; several copies may share the same InstanceID in different
    /// layers.
    /// </summary>
    public class CompSourceAV : Component, IMenuEnabler, IMenuDelegator, IChangeValue
    {
        #region ClassID
        /// <summary>
        /// Component Information.
        /// </summary>
        public static readonly string CLASS_ID = "s/source.layer.av";
        #endregion // ClassID

        #region List
        private class CompSourceAVList : ComponentCache
        {
            private CompSourceAV avComponent = null;

            public CompSourceAVList(CompSourceAV component) : base()
            {
                avComponent = component;
            }

            /// <summary>
            /// Returns true for every layer type; only the item list differs. A non-original tile
            /// with category CABLE_BOX gets one SetupTV child, and every other tile gets an empty
            /// list.
            /// </summary>
            public override bool GetItems(out string[] items)
            {
                bool result = false;
                List<String> itemList = new List<String>();
                Globals.ESourceLocation sourceLayerType = avComponent.GetLayerType();

                /// 1. 자식 Class 들을 항상 굴리는게 아니라
                /// Parent의 InstanceID를 분석하여 필요한 Child만 굴리는 구조
                /// Parent의 Layer Type이 App Layer for SetupTV 인 경우
                /// topLevelComponent 에서 추가해주던 SetupTV를 추가해주던 위치가 Child 단계로 변경. 
                /// 
                /// 2. SetupTV이외 특화된 source들이 만들어진 경우(ex.AV/TV content Plug-in 관리 자식)
                /// SourceCategory 가 STB_CHANGE 인 STB도 ProviderSetUp Content Plug-in 을 올려줘서 관리해야 함.
                /// Child 단계에서 IDCode 기반을 통한 추가 및/또는 파라매터 기반 옵션 추가
                /// 는 컨텐츠 패턴 종류에 따라 달리 사용할 수 있도록 설계 되어 있음.

                switch (sourceLayerType)
                {
                    case Globals.ESourceLocation.AppLayerForSetupTV:

                        Logger.Info($"[{avComponent.ID}] has SetupTV Layer.");
                        itemList.Add(ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV"));
                        result = true;
                        break;

                    default:
                        result = true;
                        break;
                }

                items = itemList.ToArray();
                foreach (string item in items)
                {
                    Logger.Debug($"[{avComponent.ID}] : {item}");
                }

                return result;
            }
        }
        #endregion // AVList

        #region Member Variable

        public SourceInfo SourceInfo { get; set; } = null;

        private Dictionary<String, String> previousEditPayload = null;
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        #endregion //Member Variable

        #region Constructor / Destructor
        public CompSourceAV(Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, CLASS_ID, instanceId)
        {
            // Passes false because Elements is not built yet, so no element update is attempted
            // here. This call needs a non-null sourceInfo because it reads ConnectionState.
            UpdateSourceInfo(sourceInfo, false);
 
            /// SourceAVTV elements의 CurrentElement는 CompSourceAVElement으로 설정.
            Elements = new Element[] { new CompSourceAVElement(this) };
            CurrentElement = Elements[0];

            if (IsDuplicated() && !IsOriginalComponent())
            {
                Logger.Debug("Duplicated AV component");
            }

            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);
            // The list-changed handler is registered with false and the current-source handler
            // without it. OnExit removes both.
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

            // Registration and removal in OnExit are both gated on IsOriginalComponent, which
            // depends on Parent. Parent must therefore be the same at exit as at construction, or
            // the listener stays registered.
            if (IsOriginalComponent())
            {
                Vdb.GetInstance().RegisterListener(Vdb.StringKey.CallerAppId, this);
            }
        }

        ~CompSourceAV()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            Logger.Info();

            if (IsOriginalComponent())
            {
                Vdb.GetInstance().UnregisterListener(Vdb.StringKey.CallerAppId, this);
            }

            // The delegates are cleared after removal so the same instances are not removed twice.
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }
        #endregion // Constructor / Destructor

        #region Component APIs

        /// <summary>
        /// File scope method for Searching Instance ID from SourceManager.
        /// </summary>
        /// <param name="instanceId">Source Identifier.</param>
        public static Component Alloc(Component parent, string instanceId)
        {
            /// Find soruce information from Source Manager
            SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo sourceInfo);
            // Alloc returns null for an InstanceID that SourceManager does not know, so callers
            // must check the result.
            if (sourceInfo == null)
            {
                Logger.Error($"Unavailable Instance ID : [{instanceId}]");
                return null;
            }

            return new CompSourceAV(parent, instanceId, sourceInfo);
        }

        /// <summary>
        /// WantToMaintainLastFocus
        /// 
        /// Tricky Media -> App for 2018.
        /// 
        /// via () -> AV() -> FESE -> return
        ///        -> AV() -> FESE --> Third Party APP ---> return
        ///        -> AV() -> FESE --> Add channel ---> return
        ///        </summary>
        public override bool WantToMaintainLastFocus()
        {
            Logger.Debug("WantToMaintainLastFocus: " + Vdb.GetInstance().Data(Vdb.StringKey.CallerAppId));
            // Focus is kept only while THIRD_PARTY_APP holds exactly this app id. Any other value,
            // including null, returns false.
            if (Vdb.GetInstance().Data(Vdb.StringKey.CallerAppId) == "org.tizen.Add_Channels")
            {
                return true;
            }

            return false;
        }

        public override bool WantToFocus(ref int priority)
        {
            if (SourceManager.GetInstance().IsCurrentSource(SourceInfo))
            {
                // The current source claims focus with priority 10; any other tile leaves the
                // decision to the base class.
                priority = 10;
                return true;
            }

            return base.WantToFocus(ref priority);
        }

        public override void OnSelected(Element element)
        {
            Logger.Debug("OnSelected!!!");
            base.OnSelected(element);

            // Selection is counted and the source changed only when Valsalin.ShowPopup returns
            // false.
            if (!Valsalin.ShowPopup())
            {
                KPIManager.SendSelect(this);

                /// Perform Source Change
                DoSourceChange();
            }
        }

        public override void OnFocused(Element element)
        {
            Logger.Debug("OnFocused!!!");
            base.OnFocused(element);

            // Focus sets the parent layer's auto source change for this ID, and OnUnfocused resets
            // it. The two calls must stay paired.
            if (Parent is CompSourceLayer)
            {
                (Parent as CompSourceLayer).SetAutoSourceChange(ID);
            }

            if (CurrentElement is CompSourceAVElement)
            {
                (CurrentElement as CompSourceAVElement).UpdateMenu();
                UpdateItem();
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            if (Parent is CompSourceLayer)
            {
                (Parent as CompSourceLayer).ResetAutoSourceChange(ID);
            }
        }

        /// For Voice Guide.
        public override string ContentInfo()
        {
            // The tile inside the source layer always reads "SOURCE". Other copies read the
            // element title, or the SourceType name when no CompSourceAVElement is current.
            if (IsOriginalComponent())
            {
                return "SOURCE";
            }
            else
            {
                CompSourceAVElement avElem = CurrentElement as CompSourceAVElement;
                return avElem != null ? avElem.title : SourceInfo.SourceType.ToString();
            }
        }
        /// For Voice Guide.
        public override string ContentType()
        {
            return "source";
        }
        /// For Voice Guide.
        public override string AcceleratorSectionInfo()
        {
            // Needs a non-null Parent. When the grandparent is not a CompSource, the fixed text
            // "Sources" is used.
            CompSource component = Parent.Parent as CompSource;
            return component != null ? component.Title() : "Sources";
        }
        /// For Voice Guide.
        public override string AcceleratorInfo()
        {
            CompSourceAVElement avElem = CurrentElement as CompSourceAVElement;
            return avElem != null ? avElem.title : SourceInfo.SourceType.ToString();
        }
        /// For Voice Guide.
        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            CompSourceAVElement avElem = CurrentElement as CompSourceAVElement;
            return avElem != null ? avElem.rawTitle : SourceInfo.SourceType.ToString();
        }

        #endregion //Component APIs

        #region Additional APIs
        public void DoSourceChange()
        {
            if (SourceInfo == null)
            {
                // SourceInfo is only assigned through UpdateSourceInfo.
                throw new Exception($"Invalid Source Info : [{ID}]");
            }

            CompSourceAVElement avElem = CurrentElement as CompSourceAVElement;

            /// CSFS에서 기본적으로 사용하는 AV/AV3/COMP/EXT/HDMI/HDMI2/HDMI3/HDMI4 Source의 경우
            /// SourceType, Source Icon Path를 별도로 지정하지 않고
            /// ResourceSource.GetResourceInfoWithFullPath()를 통해 조회한 Resource 정보를 기본으로 사용 
            /// 
            /// 단, EditInfo에 등록되지 않는 HDMI, USBC Source의 경우 Display Name을 파라메터로 전달하여 사용 
            /// ex) HDMI Card, HDMI Mobile, USB-C CARD 및 USB-C Mobile 등
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.EComponentType.SourcePreview, SourceInfo.SourceType.ToString(),
                out var resourceInfo);
            var instanceId = InstanceID;    // Will be changed to correct Instance ID by receiver.
            // When DetectedName is null, the name comes from the resource lookup (Item1);
            // otherwise the raw SourceType string is passed on. The element's icon wins over the
            // resource icon, which is only the fallback.
            var sourceType = SourceInfo.DetectedName == null ? resourceInfo.Item1 : SourceInfo.SourceType.ToString();
            var sourceIconPath = avElem?.sourceIconPath ?? resourceInfo.Item2;

            CompSourceCommon.ChangeSource(instanceId, Tuple.Create(sourceType, sourceIconPath));
        }
        private Globals.ESourceLocation GetLayerType()
        {
            if (!IsOriginalComponent()
                && SourceInfo.SourceCategory == ESourceCategory.CABLE_BOX)
            {
                return Globals.ESourceLocation.AppLayerForSetupTV;
            }

            return Globals.ESourceLocation.Unknown;
        }
        #endregion //Additional APIs

        #region IMenuEnabler
        /// <summary>
        /// Unknown enabler types return false. Several checks below are fixed values for this
        /// source type.
        /// </summary>
        public bool CheckMenuEnabler(EMenuEnablerType type)
        {
            switch (type)
            {
                case EMenuEnablerType.MbrAbility:       /// Warning popup ability
                    return HasMbrAbility();
                case EMenuEnablerType.NotDuplicated:    /// Not Duplicated Key
                    return !IsDuplicated();
                case EMenuEnablerType.Editable:   /// Editable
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
        public bool IsDuplicated()
        {
            // Outside a CompSourceLayer this is always true. Inside one, a copy under either this
            // ID or the Live TV ID built from the same InstanceID counts.
            if (Parent is CompSourceLayer)
            {
                CompSourceLayer source = Parent as CompSourceLayer;
                string avId = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID);
                return source.IsDuplicatedChild(ID) || source.IsDuplicatedChild(avId);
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
            // A tile counts as original only when its direct parent is the source layer.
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

        #endregion

        #region IMenuDelegator

        public void DelegateAddToHome()
        {
            Logger.Debug("DelegateAddToHome() called!!!");
            if (Parent is CompSourceLayer)
            {
                string targetId = ID;

                /// For LiveTV(AV) and LiveTV of CABLE BOX. Send Live TV ID to c-layer.
                if (SourceManager.GetInstance().IsLiveTVCableBox(SourceInfo))
                {
                    targetId = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, InstanceID);
                }

                (Parent as CompSourceLayer).AddToHome(targetId);
            }

            // The menu and item are refreshed after the add so the menu entries match the new
            // state.
            if (CurrentElement is CompSourceAVElement)
            {
                (CurrentElement as CompSourceAVElement).UpdateMenu();
                UpdateItem();
            }
        }

        public void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            viewInfo = null;
        }

        public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            CompSourceCommon.GetPayloadForEditMenu(InstanceID, out payload);
            // Kept so OnChangeValue can hand it back to SetEditInfo when Add Channels is launched.
            previousEditPayload = payload;
        }

        public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            /// 
            /// Tricky Media -> App for 2018
            /// Multi - External 입력의 Setup TV 구동 시 CFG 이관 처리
            /// 
            /// 액세서리의 경우, Multi - External App에서만 구동되기 때문에
            /// CFG 이관 처리는 불필요함.
            /// 
            ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.SetupTvSourceType, Convert.ToInt32(SourceInfo.SourceType));

            ///
            /// Tricky Media -> App for 2018
            /// Multi - External 입력의 1 : N STB 지원 (6개의 브랜드 제공)
            /// 
            /// 액세서리의 경우, Multi - External App에서만 구동되기 때문에
            /// CFG 이관 처리는 불필요함.
            /// 
            SourceManager.GetInstance().GetBrandNameForSTB(SourceInfo.SourceType, out List<string> brandName);
            // The first brand name is preferred, and the second is used only when the first is
            // null. If neither is set, EXT_INPUT_BRAND_NAME keeps its previous value.
            if (brandName?[0] != null)
            {
                Logger.Info("Set 1st BrandName : " + brandName[0]);
                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.SetupTvBrandName, brandName[0]);
            }
            else if (brandName?[1] != null)
            {
                Logger.Info("Set 2nd BrandName : " + brandName[1]);
                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.SetupTvBrandName, brandName[1]);
            }

            // The payload always carries type PROVIDER_SETUP, whatever brand was found.
            payload = new Dictionary<string, string>() { { "type", "PROVIDER_SETUP" } };
        }
        #endregion // IMenuDelegator
        #region METHOD

        public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            SourceInfo = sourceInfo;
            // Visibility always follows ConnectionState, so a disconnected input is hidden.
            Visible = SourceInfo.ConnectionState;

            if (updateElement)
            {
                CompSourceAVElement avElem = CurrentElement as CompSourceAVElement;
                if (avElem != null)
                {
                    avElem.Update();
                }
            }
        }

        private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
        {
            ECurrentSourceState state;
            // Events for other sources are not ignored. The element is told Unselected so a tile
            // that was current can drop that state. UpdateItem runs only when the element reports
            // a change.
            if (InstanceID != e.sourceID)
            {
                Logger.Debug($"{e.sourceID} is not mine!!!");
                state = ECurrentSourceState.Unselected;
            }
            else
            {
                Logger.Debug("OnCurrentSourceEvent : " + e.sourceID);
                state = ECurrentSourceState.Selected;
            }

            CompSourceAVElement avElem = CurrentElement as CompSourceAVElement;
            if (avElem != null && avElem.Update(state))
            {
                UpdateItem();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            if (e.modifiedList.Contains(InstanceID))
            {
                Logger.Debug($"Modified Source : {InstanceID}");
                SourceManager.GetInstance().GetSourceInfo(InstanceID, out var sourceInfo);
                if (sourceInfo != null)
                {
                    /// Source Visible 속성 / 이미지 / Title 갱신
                    UpdateSourceInfo(sourceInfo, true);
                }
                else
                {
                    Logger.Error($"Cannot find [{InstanceID}] from SourceManager!!! ---> make it invisible!!!");
                    // The component is hidden rather than removed, and it still calls UpdateItem
                    // below.
                    Visible = false;
                }
                UpdateItem();

                /// Originial Component 가 아니고
                /// Setup TV를 동작시켜야 하는 케이스이거나 동작시키는 케이스인 경우
                /// Data 및 TVDB 갱신을 위해 RELOAD
                if (m_control != null && !IsOriginalComponent()
                    && ((Child(ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) != null && SourceInfo.SourceCategory != ESourceCategory.CABLE_BOX)
                        || (Child(ComponentID(Globals.SETUP_LAYER_CLASS_ID, "SetupTV")) == null && SourceInfo.SourceCategory == ESourceCategory.CABLE_BOX)))
                {
                    Logger.Info(">>>>> Reload");
                    EventManager.Send(OnReload, new EventManager.Object(null), EventManager.Priority.High);
                }
            }
        }

        private void OnReload(EventManager.Object context)
        {
            Logger.Info();
            // Does nothing when m_control is null by the time the posted event runs.
            m_control?.Load(0);
        }

        public void OnChangeValue(Vdb.StringKey key, string value)
        {
            string callerAppId = Vdb.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug($"OnChangeValue: [{callerAppId}]");
            // The key and value arguments are not used. The stored THIRD_PARTY_APP value is read
            // again and must match this exact string.
            if (callerAppId == "org.tizen.Add_Channels")
            {
                /// Set Previous Edit Info and Focused Source Info
                /// This is for tricky feature.
                /// First, Users changed Antena --> Cable
                /// Second, Users triggered Add Channels.
                /// We need to remember previous setting, then move to Antena Information.
                CompSourceCommon.SetEditInfo(InstanceID, ref previousEditPayload);
            }
        }
        /// <summary>
        /// Integer keys do not affect this tile.
        /// </summary>
        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
        }

        #endregion // METHOD
    }
}
