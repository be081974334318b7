/*
 * Builds a subtitle setting item that cycles through an "off" entry followed by one entry per
 * subtitle language. The language list comes from one of two places, picked by whether the
 * SettingSessionJsonObjectSize config value is 0. When it is 0, the list is the TV service's
 * hybrid subtitle data for the current service; otherwise it is the core app's service element
 * data. The entry matching the stored selection becomes current. Each select advances to the next
 * entry and writes the enable flag, the language index and the language mode back to config.
 * Source changes, BPI show events and config changes rebuild the list. The three subtitle keys are
 * watched only while the item is unfocused.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using TVServiceTypes = Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// Config changes arrive through OnChange and BPI events through OnBPIEvent. Both can lead to
    /// UpdateAllElements, which rebuilds the list.
    /// </summary>
    public sealed class CompSettingSubtitle : CompSettingAcceleratorBase, IConfigIntListener, OnBPIListener
    {
        /// <summary>
        /// Passed to the base constructor as the class id.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer.subtitle";
        /// <summary>
        /// Position in Elements of the selected entry. 0 is the off entry, and n is the language
        /// generated at loop position n-1.
        /// </summary>
        private int currentIndex = 0;
        // Subtitle Off + MultiLanguage Count
        private Dictionary<int, Element> subtitleData = new Dictionary<int, Element>();
        /// <summary>
        /// Kept so UnregisterUpdateHandler passes the same delegate instance it registered. It is
        /// null while not registered.
        /// </summary>
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSettingSubtitle(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // Visibility is computed before the first build of the element list.
            SetVisible();
            GenerateElements();
        }

        ~CompSettingSubtitle()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            // Removes the BPI registration and both handler groups, covering what Run and
            // OnUnfocused added.
            BPI.GetInstance().UnregisterEvent(this);
            UnregisterUpdateHandler();
            UnregisterUpdateHandler(true);
        }

        public new static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSubtitle(parent, instanceId);
        }

        public void OnBPIEvent(BPIEvent e)
        {
            // Only Show is handled. A visible item is rebuilt. An item that has just turned hidden
            // only gets UpdateItem, and one that stays hidden does nothing.
            if( e == BPIEvent.Show )
            {
                bool previousVisible = Visible;
                SetVisible();
                Logger.Debug(string.Format("previousVisible: {0}, Visible: {1}", previousVisible, Visible));
                if ( Visible )
                {
                    UpdateAllElements();
                }
                else
                {
                    if (previousVisible != Visible)
                    {
                        UpdateItem();
                    }
                }
            }
        }

        override public void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // Registers only the reset key and source-change handler. The subtitle-key handlers
            // are added separately by OnUnfocused.
            RegisterUpdateHandler();
            BPI.GetInstance().RegisterEvent(this);
        }

        public override bool WantToMaintainLastFocus()
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug("CallerAppId: " + callerAppId);
            // Returns true only when the caller is org.tizen.menu and its app-control JSON has a
            // "type" of "accessibility-shortcuts". Null or empty data returns false before any
            // parsing.
            if( callerAppId == "org.tizen.menu" )
            {
                string appcontrolData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
                Logger.Debug("AppControlData: " + appcontrolData);
                if( appcontrolData == null || appcontrolData == "" )
                {
                    return false;
                }

                Dictionary<string, string> dicData = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(appcontrolData);
                if( dicData.ContainsKey("type") && dicData["type"] == "accessibility-shortcuts" )
                {
                    return true;
                }
            }

            return false;
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_SUBTITLE";
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);
            // The subtitle keys are watched only while unfocused. Config writes made by
            // ToggleSubtitle during focus therefore do not trigger a rebuild, and OnFocused
            // removes the handlers again.
            RegisterUpdateHandler(true);
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            UnregisterUpdateHandler(true);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When ShowDisableInfomation returns true, nothing else happens: no toggle, no item
            // update and no KPI send.
            if( SubtitleCommon.ShowDisableInfomation() )
            {
                return;
            }
            ToggleSubtitle();
            UpdateItem();
            KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SamPvdrSbt, out int currentModeState);

            // Any nonzero SamPvdrSbt value reports "SB_On".
            if( currentModeState == 0 )
            {
                return "SB_Off";
            }

            return "SB_On";
        }

        private void SetVisible()
        {
            CompSettingVisibleChecker.ESubtitleCaption subtitleCaptionStatus = CompSettingVisibleChecker.GetInstance().VisibilitySubtitleCaption();
            Logger.Debug(string.Format("ESubtitleCaption: {0}", subtitleCaptionStatus));

            // Visible only for Subtitle or All. Every other checker result hides the item.
            if( subtitleCaptionStatus == CompSettingVisibleChecker.ESubtitleCaption.Subtitle
                || subtitleCaptionStatus == CompSettingVisibleChecker.ESubtitleCaption.All )
            {
                Visible = true;
            }
            else
            {
                Visible = false;
            }
        }

        private void RegisterUpdateHandler(bool unfoucsUpdate = false)
        {
            // There are two registration groups. With unfoucsUpdate true it covers the three
            // subtitle keys; otherwise it covers the reset key and the source-change handler.
            if( unfoucsUpdate )
            {
                ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.SamPrsbtCaptionIndex, this);
                ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.SamPvdrDesignatedLanguageMode, this);
                ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.SamPvdrSbt, this);
            }
            else
            {
                ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.UserSettingProductInitResetVideoContents, this);
                delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
                SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
            }
        }

        private void UnregisterUpdateHandler(bool unfoucsUpdate = false)
        {
            if( unfoucsUpdate )
            {
                ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.SamPrsbtCaptionIndex, this);
                ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.SamPvdrDesignatedLanguageMode, this);
                ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.SamPvdrSbt, this);
            }
            else
            {
                ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.UserSettingProductInitResetVideoContents, this);

                SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
                // Cleared after unregistering, so the next RegisterUpdateHandler call creates a
                // fresh delegate.
                delegateCurrentSourceEvent = null;
            }
        }

        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            Logger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
            // Any source change rebuilds the list, because the TV-service path reads languages for
            // the current service.
            UpdateAllElements();
        }

        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("key: " + key.ToString() + " /changedValue: " + changedValue.ToString());
            UpdateAllElements();
        }

        private void UpdateAllElements()
        {
            Logger.Debug("UpdateAllElements");
            // Change events that arrive in standby are dropped, not queued.
            if (IsStandByMode())
            {
                Logger.Debug("Skip update stand by powerstate");
                return;
            }
            GenerateElements();
            UpdateAll();
        }

        private void GenerateElements()
        {
            // Refreshes settingEnable before it is handed to every element built below.
            UpdateEnableStatus();
            // Resets currentIndex to 0, so if no language matches the stored index, the off entry
            // stays selected.
            InitilaizeSubtitleData();

            int index = 0;
            Element subtitleOffElement = new SubtitleOffElement(this, settingEnable);
            subtitleData.Add(index++, subtitleOffElement);
            // Language entries start at position 1. For example, a stored index of 2 with three
            // languages gives positions 0 (off) and 1 to 3, with currentIndex = 1 + 2 = 3.
            GenerateSubtitleData(index);

            Elements = new Element[subtitleData.Count];
            for( int i = 0; i < subtitleData.Count; i++ )
            {
                Elements[i] = subtitleData[i];
            }

            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.UserSettingSubtitleEnable, out int currentSubtitleEnable);
            // A zero enable flag overrides any language match and selects the off entry.
            if( currentSubtitleEnable == 0 )
            {
                currentIndex = 0;
            }

            Logger.Debug(string.Format("Set Current Index as: {0}, Elements Size is: {1}", currentIndex, subtitleData.Count));
            // currentIndex is only ever set to positions that were added, and position 0 always
            // exists.
            CurrentElement = Elements[currentIndex];
        }

        private void InitilaizeSubtitleData()
        {
            currentIndex = 0;
            subtitleData.Clear();
        }

        private void GenerateSubtitleData(int startIndex)
        {
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SettingSessionJsonObjectSize, out int coreAppStatus);
            Logger.Debug("coreAppStatus: " + coreAppStatus);
            // 0 routes to the TV service and every other value to the core app. ToggleSubtitle
            // uses the same split when writing back.
            if( coreAppStatus == 0 )
            {
                GenerateTvServiceSubtitleData(startIndex);
            }
            else
            {
                GenerateCoreAppSubtitleData(startIndex);
            }
        }

        private void GenerateTvServiceSubtitleData(int startIndex)
        {
            int index = startIndex;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SamPrsbtCaptionIndex, out int currentSubtitleIndex);
            Logger.Debug(string.Format("currentSubtitleIndex: {0}, startIndex: {1}", currentSubtitleIndex, startIndex));

            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SamPvdrDesignatedLanguageMode, out int currentMode);
            Logger.Debug("currentMode: " + currentMode);
            // An exception anywhere in the block is logged and ends the loop. Entries already
            // added stay in the list.
            try
            {
                IServiceDataAux serviceDataAux = TVServiceAPI.Instance().CreateServiceDataAux(TVServiceTypes.Profile.TV, 0);
                ulong currentServiceId = CurrentServiceId();
                uint subtilteSize = 0;
                serviceDataAux.SizeOfHybridSBT(currentServiceId, ref subtilteSize);
                Logger.Debug("subtilteSize: " + subtilteSize);
                for (uint i = 0; i < subtilteSize; i++)
                {
                    TVServiceTypes.LanguageCode languageCode = TVServiceTypes.LanguageCode.Undefined;
                    TVServiceTypes.HybridSBT hybridSBT = new TVServiceTypes.HybridSBT();

                    serviceDataAux.GetHybridSBT(currentServiceId, i, ref languageCode, hybridSBT);

                    Logger.Debug("hybridSBT.index: " + i);
                    Logger.Debug("hybridSBT.language: " + hybridSBT.language);
                    Logger.Debug("hybridSBT.sbtMode: " + hybridSBT.sbtMode);
                    Logger.Debug("languageCode: " + languageCode);

                    // The uint loop index and the int stored index are compared as long, so a
                    // negative stored value never matches.
                    if ( i == currentSubtitleIndex )
                    {
                        currentIndex = startIndex + (int)i;
                        Logger.Debug(string.Format("currentIndex: {0}, startIndex: {1}, i: {2}", currentIndex, startIndex, i));
                    }

                    SubtitleMultiLanguageElement.SubtitleElementData elementData = new SubtitleMultiLanguageElement.SubtitleElementData();
                    // Keeps the TV-service position, which ToggleSubtitle writes back to
                    // SamPrsbtCaptionIndex.
                    elementData.index = (int)i;
                    elementData.languageCode = (int)languageCode;
                    elementData.subtitleName = CompSettingCommon.LanguageCodeText(languageCode);
                    elementData.subtitleMode = (int)hybridSBT.sbtMode;
                    Element subtitleMultiLanguageElement = new SubtitleMultiLanguageElement(this, elementData, settingEnable);

                    subtitleData.Add(index++, subtitleMultiLanguageElement);
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
        private ulong CurrentServiceId()
        {
            // Stays 0 when the current service data cannot be obtained. The using declaration
            // disposes the service data at the end of the try block.
            ulong currentServiceId = 0;
            try
            {
                using TVServiceTypes.ServiceData serviceData = Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData(TVServiceTypes.Profile.TV);
                currentServiceId = serviceData.GetServiceId();
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Can't get service ID from TVService {0}", e.Message));
            }
            Logger.Debug(string.Format("currentServiceId: {0}", currentServiceId));
            return currentServiceId;
        }

        private void GenerateCoreAppSubtitleData(int startIndex)
        {
            int index = startIndex;
            int sizeOfSubtilte = Tizen.TV.Service.ServiceElementData.ServiceElementData.GetSizeOfSubtitleLanguageList();
            Logger.Debug("sizeOfSubtilte: " + sizeOfSubtilte);

            // This path reads its selection from UserSettingProductSelectedSubtitleLanguageIndex,
            // which ToggleSubtitle writes as currentIndex - 1.
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.UserSettingProductSelectedSubtitleLanguageIndex, out int currentSubtitleIndex);
            Logger.Debug("currentSubtitleIndex: " + currentSubtitleIndex);

            for (int i = 0; i < sizeOfSubtilte; i++)
            {
                if( currentSubtitleIndex == i )
                {
                    currentIndex = startIndex + i;
                }

                int subtitleLanguageCode = Tizen.TV.Service.ServiceElementData.ServiceElementData.GetSubtitleLanguageCode(i);
                TVServiceTypes.LanguageCode languageCode = Tizen.TV.Broadcast.TVService.Utils.MultipleString.MultipleSound((uint)subtitleLanguageCode);
                Logger.Debug(string.Format("subtitleLanguageCode: {0} /languageCode: {1}", subtitleLanguageCode, languageCode));

                SubtitleMultiLanguageElement.SubtitleElementData elementData = new SubtitleMultiLanguageElement.SubtitleElementData();
                elementData.index = i;
                elementData.languageCode = (int)languageCode;
                elementData.subtitleName = CompSettingCommon.LanguageCodeText(languageCode);
                elementData.subtitleMode = (int)Tizen.TV.Service.ServiceElementData.ServiceElementData.GetSubtitleModeType(i);
                Element subtitleMultiLanguageElement = new SubtitleMultiLanguageElement(this, elementData, settingEnable);

                subtitleData.Add(index++, subtitleMultiLanguageElement);
            }
        }

        private void ToggleSubtitle()
        {
            int previousElementIndex = currentIndex;
            // Advances cyclically. With off plus two languages (Count 3), position 2 becomes
            // (2+1)%3 = 0, the off entry. With no languages Count is 1, so the result is always 0
            // and only the enable flag is written.
            currentIndex = (currentIndex + 1) % subtitleData.Count;

            CurrentElement = Elements[currentIndex];
            if( currentIndex == 0 )
            {
                // when toggling to subtitle off state, only update subtitle enable as 0
                ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.UserSettingSubtitleEnable, 0);
            }
            else
            {
                // 1. reset subtitle enable as 1
                if( previousElementIndex == 0 )
                {
                    // when toggling from subtitle off state, need update subtitle enable as 1
                    ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.UserSettingSubtitleEnable, 1);
                }

                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SettingSessionJsonObjectSize, out int coreAppStatus);
                Logger.Debug("coreAppStatus: coreAppStatus");
                // As in GenerateSubtitleData, 0 goes to the TV service and every other value goes
                // to the core app.
                if( coreAppStatus != 0 )
                {
                    // to core app
                    Logger.Debug(string.Format("CurrentSbtLanguage: {0}", currentIndex-1));
                    // Core-app indexes are loop positions, so subtracting 1 removes the off entry.
                    // For example, position 2 is written as 1.
                    ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.UserSettingProductSelectedSubtitleLanguageIndex, currentIndex - 1);
                }
                else
                {
                    // to tvservice
                    Logger.Debug(string.Format("SubtitleLanguage: {0}", ((SubtitleMultiLanguageElement)CurrentElement).elementData.index));
                    // The cast holds because every position above 0 was built as a
                    // SubtitleMultiLanguageElement.
                    ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.SamPrsbtCaptionIndex, ((SubtitleMultiLanguageElement)CurrentElement).elementData.index);
                }

                // 2. update subtitle mode
                Logger.Debug(string.Format("SubtitleMode: {0}", ((SubtitleMultiLanguageElement)CurrentElement).elementData.subtitleMode));
                // Written for both sources, after the language index, whenever a language entry is
                // selected.
                ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.SamPvdrDesignatedLanguageMode, ((SubtitleMultiLanguageElement)CurrentElement).elementData.subtitleMode);
            }
        }

        public override bool UpdateEnableStatus(bool flagByOnShow = false)
        {
            // flagByOnShow is ignored. The base check always runs with the subtitle menu id.
            return base.UpdateEnableStatus(CompSettingEnableChecker.SUBTITLE_MENU_ID);
        }
    }
}
