/*
 * Builds a settings accelerator that cycles the TV subtitle choice through an off entry and one
 * entry per available subtitle language, and writes each pick back to config. Slot 0 of
 * subtitleData is always the off element. Slots from 1 hold language elements read either from the
 * TV service hybrid subtitle list or from the core app list, as chosen by
 * INT_SYSTEM_CORE_APP_IS_RUNNING. Config, source and enable changes lead to UpdateAllElements,
 * which rebuilds the list and reapplies enablement. A select moves currentIndex on by one and
 * wraps back to off, and visibility is recomputed once per show cycle through BPI events.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Utils;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.ServiceElementData;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    #region Component
    /// <summary>
    /// Config int changes arrive through OnChange(key, int), enable changes through
    /// OnChange(string, bool), and show and hide notifications through OnBPIEvent; all of them lead
    /// to a rebuild, a new enable state or a visibility check.
    /// </summary>
    public sealed class CompSettingSubtitle : CompSettingAcceleratorBase, IConfigIntListener, OnBPIListener, IEnableListener
    {
        #region Static Variable
        public static readonly string CLASS_ID = "s/setting.layer.subtitle";
        #endregion

        #region Member Variable
        /// <summary>
        /// Guards UpdateVisbie so that it does its work once per show cycle; a BPI Hide event
        /// clears it and the first ShowFinished or focus after that sets it again.
        /// </summary>
        private bool updateVisibleByShowDone;

        /// <summary>
        /// Position in Elements of the active choice: 0 means subtitles off, and n ≥ 1 means the
        /// language entry stored at key n of subtitleData.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// Keys are consecutive from 0 in insertion order, which lets GenerateElements copy entries
        /// into Elements by key and lets ToggleSubtitle wrap with Count.
        /// </summary>
        private Dictionary<int, Element> subtitleData = new Dictionary<int, Element>();
        /// <summary>
        /// Holds the exact delegate instance given to SourceManager so that UnregisterUpdateHandler
        /// can remove that same handler.
        /// </summary>
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;
        #endregion

        #region Component Override Method
        public CompSettingSubtitle(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Visibility and the element list are computed here, so Elements and CurrentElement
            // are set before Run or any focus callback uses them.
            SetVisible();
            GenerateElements();
        }

        ~CompSettingSubtitle()
        {
        }

        public override void OnExit()
        {
            // Both listener sets are removed: the one added in Run and the one added on unfocus.
            base.OnExit();
            BPIFactory.GetInstance().UnregisterEvent(this);
            UnregisterUpdateHandler();
            UnregisterUpdateHandler(true);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSubtitle(parent, instanceId);
        }
        #endregion

        #region BPI Listener
        public void OnBPIEvent(BPIEvent e)
        {
            // Hide starts a new show cycle by clearing the guard, so the next ShowFinished runs
            // the visibility check again.
            FSLogger.Debug(string.Format("Event: {0}", e));
            if (e == BPIEvent.Hide)
            {
                updateVisibleByShowDone = false;
            }
            else if (e == BPIEvent.ShowFinished)
            {
                UpdateVisbie();
            }
        }
        #endregion

        #region Implement Functions
        /// <summary>
        /// Recomputes Visible and then either rebuilds all elements when visible, or calls
        /// UpdateItem only when the component has just switched from visible to hidden; while the
        /// guard is set, the call returns at once.
        /// </summary>
        private void UpdateVisbie()
        {
            FSLogger.Debug(string.Format("updateVisibleByShowDone: {0}", updateVisibleByShowDone));
            if (updateVisibleByShowDone == true)
            {
                return;
            }

            updateVisibleByShowDone = true;

            bool previousVisible = Visible;
            SetVisible();
            FSLogger.Debug(string.Format("previousVisible: {0}, Visible: {1}", previousVisible, Visible));

            if (Visible == true)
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
        #endregion

        #region Override Functions
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // The source, core app subtitle and enable listeners stay registered from here until
            // OnExit; the unfocus-only set is handled by the focus callbacks.
            RegisterUpdateHandler();
            BPIFactory.GetInstance().RegisterEvent(this);
        }

        /// <summary>
        /// Returns true only when the caller app id is "org.tizen.menu" and the app control data is
        /// a JSON object whose "type" is "accessibility-shortcuts"; a null or empty payload returns
        /// false before any parsing.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            string vdb_unique_key_string = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: " + vdb_unique_key_string);
            if (vdb_unique_key_string != "org.tizen.menu")
            {
                return false;
            }

            string vdb_unique_key_string2 = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            FSLogger.Debug("AppControlData: " + vdb_unique_key_string2);
            if (vdb_unique_key_string2 == null || vdb_unique_key_string2 == "")
            {
                return false;
            }

            // The payload is read as a flat string-to-string map, so only the "type" entry is
            // checked.
            Dictionary<string, string> loadedMap = JsonConvert.DeserializeObject<Dictionary<string, string>>(vdb_unique_key_string2);
            if (loadedMap.ContainsKey("type") == true && loadedMap["type"] == "accessibility-shortcuts")
            {
                return true;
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
            // While unfocused, outside changes to subtitle language, mode or item trigger OnChange
            // and a rebuild, so the shown choice stays current.
            RegisterUpdateHandler(true);
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            // While focused these listeners are off, so the config writes made by ToggleSubtitle
            // do not call back into OnChange and rebuild the list mid-interaction.
            UnregisterUpdateHandler(true);
            UpdateVisbie();
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When the enable checker reports the menu as disabled, a message is shown and the
            // selection leaves the subtitle state unchanged.
            if (SubtitleCommon.ShowDisableInfomation() == true)
            {
                return;
            }

            // Moves to the next entry and writes it to config; UpdateItem then refreshes the shown
            // item.
            ToggleSubtitle();
            UpdateItem();

            KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            int settingItemValue;
            // Only the accessibility item flag matters here: 0 gives "SB_Off", and any other value
            // gives "SB_On".
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.INT_ACCESSIBILITY_SUBTITLES_ITEM, out settingItemValue);
            if (settingItemValue == 0)
            {
                return "SB_Off";
            }
            return "SB_On";
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Visible is true only when the checker returns Subtitle or All; every other result hides
        /// the component.
        /// </summary>
        private void SetVisible()
        {
            CompSettingVisibleChecker.SubtitleCaption eSubtitleCaption = CompSettingVisibleChecker.GetInstance().VisibilitySubtitleCaption();
            FSLogger.Debug(string.Format("ESubtitleCaption: {0}", eSubtitleCaption));

            if (eSubtitleCaption == CompSettingVisibleChecker.SubtitleCaption.Subtitle || eSubtitleCaption == CompSettingVisibleChecker.SubtitleCaption.All)
            {
                Visible = true;
            }
            else
            {
                Visible = false;
            }
        }

        /// <summary>
        /// Two listener sets exist: true adds the language, mode and item keys used while
        /// unfocused, and false adds the core app subtitle key, source changes and enable changes
        /// that last for the whole run.
        /// </summary>
        private void RegisterUpdateHandler(bool unfoucsUpdate = false)
        {
            if (unfoucsUpdate == true)
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SubtitleLanguage, this);
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SubtitleMode, this);
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.INT_ACCESSIBILITY_SUBTITLES_ITEM, this);
            }
            else
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.INT_SYSTEM_CORE_APP_SUBTITLE_CHANGED, this);
                delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
                Tizen.TV.Service.CoBA.Core.Manager.SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
                Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.SUBTITLE_MENU_ID, this);
                // Applies the current enable state at once instead of waiting for the first enable
                // change event.
                UpdateEnable();
            }
        }

        private void UnregisterUpdateHandler(bool unfoucsUpdate = false)
        {
            if (unfoucsUpdate == true)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.SubtitleLanguage, this);
                FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.SubtitleMode, this);
                FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.INT_ACCESSIBILITY_SUBTITLES_ITEM, this);
            }
            else
            {
                FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.INT_SYSTEM_CORE_APP_SUBTITLE_CHANGED, this);
                // The stored delegate is passed so SourceManager can find the handler added in
                // RegisterUpdateHandler, and the field is cleared after removal.
                Tizen.TV.Service.CoBA.Core.Manager.SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
                delegateCurrentSourceEvent = null;
                Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.SUBTITLE_MENU_ID, this);
            }
        }

        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            // The null-conditional guard keeps a null event argument from throwing while logging;
            // the rebuild runs whatever the source id is.
            FSLogger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
            UpdateAllElements();
        }

        /// <summary>
        /// Every registered int key leads to the same full rebuild; the key and value are only
        /// logged.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("key: " + key.ToString() + " /changedValue: " + changedValue.ToString());
            UpdateAllElements();
        }

        private void UpdateAllElements()
        {
            FSLogger.Debug("UpdateAllElements");

            // In standby the list is not rebuilt, so Elements and CurrentElement keep their last
            // values until a later event.
            if (IsStandByMode() == true)
            {
                FSLogger.Debug("Skip update stand by powerstate");
                return;
            }

            GenerateElements();
            UpdateEnable();
        }

        /// <summary>
        /// Clears the map, adds the off element at key 0, appends the language entries from key 1,
        /// and copies them into a new Elements array. For example, two languages with selected
        /// language 1 and item flag 1 give Elements [off, lang0, lang1] and currentIndex 2.
        /// </summary>
        private void GenerateElements()
        {
            InitilaizeSubtitleData();

            int subtitleDataIndex = 0;

            // The off element always exists, so Count is at least 1 and the modulo in
            // ToggleSubtitle never divides by zero.
            Element subtitleOffElement = new SubtitleOffElement(this, settingEnable);
            subtitleData.Add(subtitleDataIndex++, subtitleOffElement);
            GenerateSubtitleData(subtitleDataIndex);

            Elements = new Element[subtitleData.Count];
            for (int index = 0; index < subtitleData.Count; index++)
            {
                Elements[index] = subtitleData[index];
            }

            int settingItemValue;
            // An item flag of 0 forces the off element even when the language loops matched a
            // selected index.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.INT_ACCESSIBILITY_SUBTITLES_ITEM, out settingItemValue);
            if (settingItemValue == 0)
            {
                currentIndex = 0;
            }
            FSLogger.Debug(string.Format("Set Current Index as: {0}, Elements Size is: {1}", currentIndex, subtitleData.Count));
            // If no language entry matched the stored index, currentIndex is still 0 from
            // InitilaizeSubtitleData, and the off element becomes current.
            CurrentElement = Elements[currentIndex];
        }

        private void InitilaizeSubtitleData()
        {
            // The language loops only set currentIndex when they find a match, so it is reset here
            // first so that it cannot point past a shorter new list.
            currentIndex = 0;
            subtitleData.Clear();
        }

        private void GenerateSubtitleData(int startIndex)
        {
            int coreAppStatus;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.INT_SYSTEM_CORE_APP_IS_RUNNING, out coreAppStatus);
            FSLogger.Debug("coreAppStatus: " + coreAppStatus.ToString());
            // A core app status of 0 reads subtitles from the TV service; any other value reads
            // the core app list.
            if (coreAppStatus == 0)
            {
                GenerateTvServiceSubtitleData(startIndex);
            }
            else
            {
                GenerateCoreAppSubtitleData(startIndex);
            }
        }

        /// <summary>
        /// Adds one language element for each hybrid subtitle of the current service, with keys
        /// from startIndex. The entry whose position equals the stored SubtitleLanguage becomes
        /// current.
        /// </summary>
        private void GenerateTvServiceSubtitleData(int startIndex)
        {
            int subtitleDataIndex = startIndex;
            int currentSubtitleIndex;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SubtitleLanguage, out currentSubtitleIndex);
            FSLogger.Debug(string.Format("currentSubtitleIndex: {0}, startIndex: {1}", currentSubtitleIndex, startIndex));

            int currentSubtitleMode;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SubtitleMode, out currentSubtitleMode);
            FSLogger.Debug("currentMode: " + currentSubtitleMode.ToString());

            try
            {
                // Calls are made on the main profile, and any exception from here to the end of
                // the loop is caught below.
                IServiceDataAux serviceDataAux = TVServiceAPI.Instance().CreateServiceDataAux(Profile.Main, 0);
                // Falls back to 0 when the current service cannot be read.
                ulong currentServiceId = CurrentServiceId();

                uint subtilteSize = 0;
                // If this call leaves the size at 0, the loop adds nothing and only the off
                // element remains.
                serviceDataAux.SizeOfHybridSBT(currentServiceId, ref subtilteSize);
                FSLogger.Debug("subtilteSize: " + subtilteSize.ToString());

                for (uint subtitleIndex = 0; subtitleIndex < subtilteSize; subtitleIndex++)
                {
                    LanguageCode languageCode = LanguageCode.Undefined;
                    HybridSBT hybridSBT = new HybridSBT();

                    serviceDataAux.GetHybridSBT(currentServiceId, subtitleIndex, ref languageCode, hybridSBT);
                    FSLogger.Debug("hybridSBT.index: " + subtitleIndex.ToString());
                    FSLogger.Debug("hybridSBT.language: " + hybridSBT.language.ToString());
                    FSLogger.Debug("hybridSBT.sbtMode: " + hybridSBT.sbtMode.ToString());
                    FSLogger.Debug("languageCode: " + languageCode.ToString());

                    // Comparing uint with int promotes both to long, so a negative stored index
                    // never matches and currentIndex stays at 0.
                    if (subtitleIndex == currentSubtitleIndex)
                    {
                        currentIndex = startIndex + (int)subtitleIndex;
                        FSLogger.Debug(string.Format("currentIndex: {0}, startIndex: {1}, i: {2}", currentIndex, startIndex, subtitleIndex));
                    }

                    // index stores the position in the TV service list; ToggleSubtitle writes it
                    // back as SubtitleLanguage when this entry is chosen.
                    SubtitleMultiLanguageElement.SubtitleElementData subtitleElementData = new SubtitleMultiLanguageElement.SubtitleElementData
                    {
                        index = (int)subtitleIndex,
                        languageCode = (int)languageCode,
                        subtitleName = CompSettingCommon.LanguageCodeText(languageCode),
                        subtitleMode = (int)hybridSBT.sbtMode
                    };

                    Element element = new SubtitleMultiLanguageElement(this, subtitleElementData, settingEnable);
                    subtitleData.Add(subtitleDataIndex++, element);
                }
            }
            catch (Exception e)
            {
                // Elements added before the failure stay in subtitleData, so the list can be
                // shorter than the reported size.
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Returns 0 when the service manager throws; the using block disposes the service data
        /// after its id is read.
        /// </summary>
        private ulong CurrentServiceId()
        {
            ulong currentServiceId = 0;
            try
            {
                using (ServiceData serviceData = Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData(Profile.Main))
                {
                    currentServiceId = serviceData.GetServiceId();
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't get service ID from TVService " + e.Message);
            }
            FSLogger.Debug(string.Format("currentServiceId: {0}", currentServiceId));
            return currentServiceId;
        }

        /// <summary>
        /// Adds one language element for each entry of the ServiceElementData subtitle list, with
        /// keys from startIndex, and marks as current the entry whose position equals the stored
        /// selected index.
        /// </summary>
        private void GenerateCoreAppSubtitleData(int startIndex)
        {
            int subtitleDataIndex = startIndex;
            int sizeOfSubtilte = ServiceElementData.GetSizeOfSubtitleLanguageList();
            FSLogger.Debug("sizeOfSubtilte: " + sizeOfSubtilte.ToString());

            int currentSubtitleIndex;
            // The core app path takes its selection from
            // INT_ACCESSIBILITY_SUBTITLES_SELECTED_INDEX, not from SubtitleLanguage.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.INT_ACCESSIBILITY_SUBTITLES_SELECTED_INDEX, out currentSubtitleIndex);
            FSLogger.Debug("currentSubtitleIndex: " + currentSubtitleIndex.ToString());

            for (int subtitleIndex = 0; subtitleIndex < sizeOfSubtilte; subtitleIndex++)
            {
                if (currentSubtitleIndex == subtitleIndex)
                {
                    currentIndex = startIndex + subtitleIndex;
                }

                int subtitleLanguageCode = ServiceElementData.GetSubtitleLanguageCode(subtitleIndex);
                // The raw code from the list is converted with MultipleString.MultipleSound before
                // its display text is looked up.
                LanguageCode languageCode = MultipleString.MultipleSound((uint)subtitleLanguageCode);

                FSLogger.Debug(string.Format("subtitleLanguageCode: {0} /languageCode: {1}", subtitleLanguageCode, languageCode));

                SubtitleMultiLanguageElement.SubtitleElementData subtitleElementData = new SubtitleMultiLanguageElement.SubtitleElementData
                {
                    index = subtitleIndex,
                    languageCode = (int)languageCode,
                    subtitleName = CompSettingCommon.LanguageCodeText(languageCode),
                    subtitleMode = (int)ServiceElementData.GetSubtitleModeType(subtitleIndex)
                };

                Element element = new SubtitleMultiLanguageElement(this, subtitleElementData, settingEnable);
                subtitleData.Add(subtitleDataIndex++, element);
            }
        }

        /// <summary>
        /// Moves currentIndex one step forward and wraps to 0. With three entries (off, lang0,
        /// lang1): 0 goes to 1 and sets the item flag to 1; 2 goes to 0 and sets the flag to 0.
        /// </summary>
        private void ToggleSubtitle()
        {
            int previousIndex = currentIndex;
            // Count and Elements.Length match because both come from the last GenerateElements
            // call.
            currentIndex = (currentIndex + 1) % subtitleData.Count;
            CurrentElement = Elements[currentIndex];
            // Reaching off writes only the item flag; language and mode are left as they were, so
            // the same language can be restored later.
            if (currentIndex == 0)
            {
                FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.INT_ACCESSIBILITY_SUBTITLES_ITEM, 0);
            }
            else
            {
                // The item flag is written only on the step from off to the first language, not on
                // steps between languages.
                if (previousIndex == 0 && currentIndex != 0)
                {
                    FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.INT_ACCESSIBILITY_SUBTITLES_ITEM, 1);
                }

                int coreAppStatus;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.INT_SYSTEM_CORE_APP_IS_RUNNING, out coreAppStatus);
                FSLogger.Debug("coreAppStatus: " + coreAppStatus.ToString());
                // As in GenerateSubtitleData, any nonzero value goes to the core app.
                if (coreAppStatus != 0)
                {
                    FSLogger.Debug(string.Format("CurrentSbtLanguage: {0}", (currentIndex - 1)));
                    // Slot 0 is the off element, so core app position = currentIndex − 1; for
                    // example, currentIndex 2 stores 1.
                    FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.INT_ACCESSIBILITY_SUBTITLES_SELECTED_INDEX, currentIndex - 1);
                }
                else
                {
                    // Every nonzero slot holds a SubtitleMultiLanguageElement, so the cast holds;
                    // the stored index is that element's TV service position.
                    FSLogger.Debug(string.Format("SubtitleLanguage: {0}", ((SubtitleMultiLanguageElement)CurrentElement).elementData.index));
                    FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SubtitleLanguage, ((SubtitleMultiLanguageElement)CurrentElement).elementData.index);
                }

                FSLogger.Debug(string.Format("SubtitleMode: {0}", ((SubtitleMultiLanguageElement)CurrentElement).elementData.subtitleMode));
                // The mode of the chosen language is written on both paths.
                FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SubtitleMode, ((SubtitleMultiLanguageElement)CurrentElement).elementData.subtitleMode);
            }
        }
        #endregion
        #region Common

        /// <summary>
        /// Asks the checker to recompute the subtitle menu state, then reads its cached flag and
        /// applies it to the component.
        /// </summary>
        public override void UpdateEnable()
        {
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.SUBTITLE_MENU_ID);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.SUBTITLE_MENU_ID, out bool enable);
            SetEnableStatus(enable);
        }

        /// <summary>
        /// The enable checker passes the new flag, which is applied directly without a recheck.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug(string.Format("key: {0}, changedValue: {1}", key, changedValue));
            SetEnableStatus(changedValue);
        }
        #endregion
    }
    #endregion
    #region Element
    /// <summary>
    /// Each subtitle element, off or language, gets exactly one SubtitleMenuItem, created with the
    /// enable flag passed in.
    /// </summary>
    internal abstract class SubtitleBaseElement : SettingAcceleratorElementBase
    {
        public SubtitleBaseElement(Entity parent, bool enable) : base(parent)
        {
            Menu = new List<MenuItem>();
            Menu.Add(new SubtitleMenuItem(this, enable));
            ChangeMenuVisibility();
        }
    }

    internal sealed class SubtitleMultiLanguageElement : SubtitleBaseElement
    {
        #region Member Variables
        public SubtitleElementData elementData;
        /// <summary>
        /// Dim is the inverse of enable and is set in the constructor and in UpdateEnable; Update
        /// reads it when building UIJson.
        /// </summary>
        private bool flagDim = false;

        public struct SubtitleElementData
        {
            public int index;
            public int languageCode;
            public string subtitleName;
            public int subtitleMode;
        }
        #endregion

        public SubtitleMultiLanguageElement(Component parent, SubtitleElementData subtitleElementData, bool enable) : base(parent, enable)
        {
            elementData = subtitleElementData;
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = UIData(elementData);
        }

        private string UIData(SubtitleElementData subtitleElementData)
        {
            ResourceSubtitle.InputData inputData = new ResourceSubtitle.InputData();
            inputData.subtitleName = elementData.subtitleName;
            // Subtitle mode 1 sets subtitleHohMode; any other mode clears it.
            inputData.subtitleHohMode = (elementData.subtitleMode == 1);
            return ResourceSubtitle.Data(ResourceSubtitle.UIType.MultiLanguage, inputData, flagDim);
        }

        /// <summary>
        /// Only the dim flag changes here; the shown JSON changes on the next Update call.
        /// </summary>
        public override void UpdateEnable(bool enable)
        {
            flagDim = !enable;
        }
    }

    internal sealed class SubtitleOffElement : SubtitleBaseElement
    {
        #region Member Variables
        private bool flagDim = false;
        #endregion

        public SubtitleOffElement(Component parent, bool enable) : base(parent, enable)
        {
            flagDim = !enable;
        }

        public override void Update()
        {
            // The off element has no language data, so only the Off UI type and the dim flag go
            // into its JSON.
            UIJson = ResourceSubtitle.Data(ResourceSubtitle.UIType.Off, flagDim);
        }

        public override void UpdateEnable(bool enable)
        {
            flagDim = !enable;
        }
    }
    #endregion

    #region MenuItem
    /// <summary>
    /// Shared by every subtitle element; selecting it opens the accessibility shortcuts settings
    /// page.
    /// </summary>
    public sealed class SubtitleMenuItem : CompSettingMenuBase
    {
        #region Variables
        private Element parent;
        #endregion

        #region Informations
        public SubtitleMenuItem(Element parent, bool enable)
        {
            this.parent = parent;
            ID = "SubtitleSetting";

            Enable = true;
        }
        #endregion

        #region Interface Functions
        public override void Update()
        {
            Title = ResourceSubtitle.Text(ResourceSubtitle.TextType.SubtitleSetup);
        }

        public override string VoiceMenuCommandSid()
        {
            return "UID_ACCESSIBILITY_SHORTCUTS";
        }

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            // Passes the same "accessibility-shortcuts" type that WantToMaintainLastFocus checks
            // for when deciding whether to keep focus.
            CompSettingCommon.LaunchSettingApp("accessibility-shortcuts", CompSettingCommon.RelocateType.Below);
        }
        #endregion
    }
    #endregion

    #region common
    public sealed class SubtitleCommon
    {
        /// <summary>
        /// Returns true only when the checker succeeds and reports the menu as disabled, after
        /// showing the disable message; the caller then skips the toggle.
        /// </summary>
        public static bool ShowDisableInfomation()
        {
            bool enable;
            if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.SUBTITLE_MENU_ID, out enable) == false)
            {
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                // When the flag cannot be read, false is returned, so OnSelected goes ahead with
                // the toggle.
                return false;
            }

            if (enable == true)
            {
                return false;
            }

            CompSettingCommon.ShowDisableMessage();
            return true;
        }
    }
    #endregion
}
