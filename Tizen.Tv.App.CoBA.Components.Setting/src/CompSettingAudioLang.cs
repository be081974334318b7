/*
 * Lists the audio tracks of the current service as setting elements, and each selection moves to
 * the next track, wrapping round. The CoreAppStatus config value picks the source for both reading
 * and switching: 0 uses the TV service API, any other value uses ServiceElementData and the
 * TISCommonConfigPsiaudiolanguageIndex config. Run registers config and enable listeners and
 * OnExit removes them. Config changes and UpdateByOnShow rebuild every element, while enable
 * changes only recompute a combined DVB/ISDB enable flag. currentIndex and the audioLangData
 * dictionary are shared state that each rebuild clears and refills, keyed 0..Count-1.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Utils;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.ServiceElementData;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Implements both listener interfaces, so it has two OnChange overloads: the int-key one
    /// rebuilds elements and the string-key one only refreshes enable status.
    /// </summary>
    public sealed class CompSettingAudioLang : CompSettingAcceleratorBase, IConfigIntListener, IEnableListener
    {
        public CompSettingAudioLang(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Elements are built here, so Elements and CurrentElement already hold at least one
            // entry before Run is called.
            GenerateElements();
        }

        /// <summary>
        /// Empty finalizer; listener removal is done in OnExit, not here.
        /// </summary>
        ~CompSettingAudioLang()
        {
        }

        public override void UpdateByOnShow()
        {
            FSLogger.Debug();
            base.UpdateByOnShow();

            // Rebuilds after the base refresh, so a track list that changed while hidden is
            // re-read on show.
            UpdateAllElements();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            // Listeners stay registered only between Run and OnExit; the two handler methods must
            // stay paired.
            RegisterUpdateHandler();
        }

        public override void OnExit()
        {
            base.OnExit();

            UnregisterUpdateHandler();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingAudioLang(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_AUDIO_LANGUAGE";
        }

        /// <summary>
        /// Flow: the base handling, then an optional early stop for a dimmed element, then a track
        /// switch, then refreshing the current item and sending a KPI select event.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            try
            {
                // A non-AudioLanguageElement throws InvalidCastException, which is logged and
                // swallowed, and the switch still proceeds. When the call returns true for the
                // element's flagDim, selection ends here without switching track.
                if (AudioLangCommon.ShowDisableInfomation(((AudioLanguageElement)element).ElementData().flagDim))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug("ElementData have error. " + e.Message);
            }

            ToggleAudioLang();

            // ToggleAudioLang keeps currentIndex below audioLangData.Count, which equals
            // Elements.Length after GenerateElements, so this index is in range.
            CurrentElement = Elements[currentIndex];
            UpdateItem();

            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// Index 0 reports "AL_Primary" and every other index reports "AL_Other".
        /// </summary>
        public override string AcceleratorInfo()
        {
            if (currentIndex == 0)
            {
                return "AL_Primary";
            }
            else
            {
                return "AL_Other";
            }
        }

        private void RegisterUpdateHandler()
        {
            // Config
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.TISCommonConfigAudioChanged, this);
            // Both audio config keys go to the same OnChange(IntKey, int) handler, which rebuilds
            // the list.
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.TISCommonConfigAudioUpdate, this);

            // Enable
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID, this);
            // Both the DVB and the ISDB menu ids notify OnChange(string, bool); the UpdateEnable
            // call that follows sets the initial status.
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID, this);

            // Update
            UpdateEnable();
        }

        private void UnregisterUpdateHandler()
        {
            // Config
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.TISCommonConfigAudioChanged, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.TISCommonConfigAudioUpdate, this);

            // Enable
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID, this);
        }

        /// <summary>
        /// Key and value are only logged; any change to either registered key triggers a full
        /// rebuild.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("OnCommonConfigChanged key : " + key + " /changedValue: " + changedValue);

            UpdateAllElements();
        }

        private void UpdateAllElements()
        {
            FSLogger.Debug();

            // In stand-by, neither the elements nor the enable status are touched, so the previous
            // list stays as it was.
            if (IsStandByMode())
            {
                FSLogger.Debug("Skip update stand by powerstate");
                return;
            }

            // The rebuild comes first so that the enable status is then recomputed for the new
            // element set.
            GenerateElements();
            UpdateEnable();
        }

        private void GenerateElements()
        {
            InitilaizeAudioLanguageData();
            GenerateAudioLanguageData();

            // No tracks found: a single placeholder with the Unknown language name and flagDim
            // true is added. It keeps Elements non-empty, so Elements[0] is valid and the modulo
            // in ToggleAudioLang never divides by zero.
            if (audioLangData.Count == 0)
            {
                AudioLanguageElement.AudioLanguageElementData audioLanguageElementData = new AudioLanguageElement.AudioLanguageElementData();
                audioLanguageElementData.index = 0;
                audioLanguageElementData.languageName = CompSettingCommon.LanguageCodeText(LanguageCode.Unknown);
                audioLanguageElementData.flagDim = true;

                Element element = new AudioLanguageElement(this, audioLanguageElementData, settingEnable);
                audioLangData.Add(0, element);
            }

            // Both generators add keys 0, 1, 2… through index++, and the placeholder uses key 0,
            // so audioLangData[i] never misses here.
            Elements = new Element[audioLangData.Count];
            for (int i = 0; i < audioLangData.Count; i++)
            {
                Elements[i] = audioLangData[i];
            }

            FSLogger.Debug(string.Format("audioLangData count: {0}, /current Index: {1}", audioLangData.Count, currentIndex));

            // currentIndex was set by the generator. If the source reported an index matching no
            // track, it stays 0 from initialisation.
            CurrentElement = Elements[currentIndex];
        }

        private void InitilaizeAudioLanguageData()
        {
            // Resetting first means a stale index from the previous list can never outlive a
            // rebuild.
            currentIndex = 0;
            audioLangData.Clear();
        }

        private void GenerateAudioLanguageData()
        {
            int coreAppStatus = 0;
            // The return value is ignored. 0 selects the TV service path and any other value
            // selects the ServiceElementData path, the same choice ToggleAudioLang makes.
            _ = FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CoreAppStatus, out coreAppStatus);
            FSLogger.Debug("coreAppStatus: " + coreAppStatus);

            if (coreAppStatus == 0)
            {
                GenerateTvServiceAudioLanguageData();
            }
            else
            {
                GenerateCoreAppAudioLanguageData();
            }
        }

        /// <summary>
        /// Reads the track count and the current track from the sound profile's current service,
        /// then builds one element per track via GetAudio.
        /// </summary>
        private void GenerateTvServiceAudioLanguageData()
        {
            int index = 0;
            Profile profile = CompSettingCommon.CurrentSoundProfie();
            var currentServiceId = CompSettingCommon.CurrentServiceId(profile);
            uint audioLanguageSize = 0;

            IServiceDataAux audioDataAux = TVServiceAPI.Instance().CreateServiceDataAux(profile, 0);
            _ = audioDataAux.SizeOfAudio(currentServiceId, ref audioLanguageSize);
            FSLogger.Debug(string.Format("audioLanguageSize: {0}", audioLanguageSize));

            // Returning leaves audioLangData empty, so GenerateElements falls back to the
            // placeholder element.
            if (audioLanguageSize == 0)
            {
                return;
            }

            IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(profile, 0);
            LanguageCode currentLanguageCode = LanguageCode.Unknown;
            int currentLanguageIndex = 0;
            _ = avControl.GetCurrentAudioInfo(ref currentLanguageCode, ref currentLanguageIndex);
            FSLogger.Debug(string.Format("languageCode: {0}, /languageIndex: {1}", currentLanguageCode, currentLanguageIndex));

            // currentLanguageIndex (int) is compared with i (uint), so both are widened to long
            // and a negative index never matches. For example, a size of 3 and a current index of
            // 1 give currentIndex 1.
            for (uint i = 0; i < audioLanguageSize; i++)
            {
                if (currentLanguageIndex == i)
                {
                    currentIndex = currentLanguageIndex;
                }

                AudioInformation audioInformation = new AudioInformation();
                _ = audioDataAux.GetAudio(currentServiceId, i, audioInformation);
                FSLogger.Debug(string.Format("languageCode: {0}", audioInformation.multiSound));
                FSLogger.Debug("descriptor: " + audioInformation.apdPresentationName);
                FSLogger.Debug(string.Format("decodeType: {0}", audioInformation.decodeType));

                AudioLanguageElement.AudioLanguageElementData audioLanguageElementData = new AudioLanguageElement.AudioLanguageElementData();
                // index and i start at 0 and rise together, so here the element index equals the
                // track position i.
                audioLanguageElementData.index = index;
                // Stores the multiSound enum value cast to int, while languageName holds its
                // display text.
                audioLanguageElementData.languageCode = (int)audioInformation.multiSound;
                audioLanguageElementData.languageName = CompSettingCommon.LanguageCodeText(audioInformation.multiSound);
                audioLanguageElementData.descriptor = audioInformation.apdPresentationName;
                audioLanguageElementData.formatName = TvServiceEncodeText(audioInformation.decodeType);

                Element element = new AudioLanguageElement(this, audioLanguageElementData, settingEnable);
                audioLangData.Add(index++, element);
            }
        }

        /// <summary>
        /// Reads the list size and per-track code and encoding from ServiceElementData, and the
        /// current track from the config key that ToggleAudioLang writes on this path.
        /// </summary>
        private void GenerateCoreAppAudioLanguageData()
        {
            int index = 0;
            int sizeOfAudioLanguage = ServiceElementData.GetSizeOfAudioLanguageList();

            FSLogger.Debug("sizeOfAudioLanguage: " + sizeOfAudioLanguage);

            int currentAudioLanguageIndex;
            _ = FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TISCommonConfigPsiaudiolanguageIndex, out currentAudioLanguageIndex);
            FSLogger.Debug("currentAudioLanguageIndex: " + currentAudioLanguageIndex);

            // A size of 0 or below skips the loop, so the placeholder element is used.
            for (int i = 0; i < sizeOfAudioLanguage; i++)
            {
                if (currentAudioLanguageIndex == i)
                {
                    currentIndex = i;
                }

                int audioLanguageCode = ServiceElementData.GetAudioLanguageCode(i);
                // The raw code goes into the element data as-is, and only the LanguageCode from
                // MultipleSound is used for the display name.
                LanguageCode languageCode = MultipleString.MultipleSound((uint)audioLanguageCode);

                FSLogger.Debug("audioLanguageCode: " + audioLanguageCode + " /languageCode: " + languageCode.ToString());

                AudioLanguageElement.AudioLanguageElementData audioLanguageElementData = new AudioLanguageElement.AudioLanguageElementData();
                audioLanguageElementData.index = index;
                audioLanguageElementData.languageCode = audioLanguageCode;
                audioLanguageElementData.languageName = CompSettingCommon.LanguageCodeText(languageCode);
                // descriptor is not set on this path, so it stays null in the element data.
                audioLanguageElementData.formatName = CoreAppServiceEncodeText(ServiceElementData.GetAudioEncodingType(i));

                Element element = new AudioLanguageElement(this, audioLanguageElementData, settingEnable);
                audioLangData.Add(index++, element);
            }
        }

        private void ToggleAudioLang()
        {
            // Wraps round, e.g. with Count 3, index 2 becomes 0. Count is at least 1 because
            // GenerateElements adds the placeholder.
            currentIndex = (currentIndex + 1) % audioLangData.Count;
            FSLogger.Debug("currentIndex: " + currentIndex);

            int coreAppStatus = 0;
            _ = FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CoreAppStatus, out coreAppStatus);
            FSLogger.Debug("coreAppStatus: " + coreAppStatus);

            // Only this source switch is made here; the element list itself is refreshed when a
            // registered config change arrives or on the next show.
            if (coreAppStatus == 0)
            {
                IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(CompSettingCommon.CurrentSoundProfie(), 0);
                avControl.SetCurrentAudioByIndex(currentIndex);
            }
            else
            {
                FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.TISCommonConfigPsiaudiolanguageIndex, currentIndex);
            }
        }

        /// <summary>
        /// Maps the TV service encode type to its display text. Dtse maps to the DTS_EXPRESS text,
        /// and any unlisted type is logged as an error and shown with the Unknown text.
        /// </summary>
        private string TvServiceEncodeText(AudioEncodeType code)
        {
            switch (code)
            {
                case AudioEncodeType.EnhancedAC3:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.EnhancedAC3);
                case AudioEncodeType.AC3:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.AC3);
                case AudioEncodeType.HE_AAC_V2:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.HE_AAC_V2);
                case AudioEncodeType.HE_AAC:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.HE_AAC);
                case AudioEncodeType.Mp3:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.MP3);
                case AudioEncodeType.Pcm:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.PCM);
                case AudioEncodeType.LpcmDvd:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.LPCM);
                case AudioEncodeType.Wma:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.WMA);
                case AudioEncodeType.HE_AAC5_1:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.HE_AAC5_1);
                case AudioEncodeType.DRA:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.DRA);
                case AudioEncodeType.HE_AAC4:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.HE_AAC4);
                case AudioEncodeType.AAC4:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.AAC4);
                case AudioEncodeType.AC4:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.AC4);
                case AudioEncodeType.DTS:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.DTS);
                case AudioEncodeType.DTSHD:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.DTSHD);
                case AudioEncodeType.DTS_MASTER_AUDIO:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.DTS_MASTER_AUDIO);
                case AudioEncodeType.DTSHD_LBR:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.DTSHD_LBR);
                case AudioEncodeType.Dtse:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.DTS_EXPRESS);
                case AudioEncodeType.MPEG2:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.MPEG2);
                case AudioEncodeType.G711_A2:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.G711_A2);
                case AudioEncodeType.G711_A1:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.G711_A1);
                case AudioEncodeType.DOLBY_MS12:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.DOLBY_MS12);
                case AudioEncodeType.EnhancedAC3_5_1:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.EnhancedAC3_5_1);
                case AudioEncodeType.MPEGH:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.MPEGH);
                case AudioEncodeType.OPUS:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.OPUS);
                case AudioEncodeType.VORBIS:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.VORBIS);
                case AudioEncodeType.AMR:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.AMR);
                case AudioEncodeType.DDPLUS:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.DDPLUS);
                default:
                    FSLogger.Error("Wrong encode type: " + code);
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.Unknown);
            }
        }

        /// <summary>
        /// Only four types are mapped: DDPLUS to the EnhancedAC3 text, AAV to HE_AAC_V2 and HEAAV
        /// to HE_AAC. Every other type is logged and falls back to the AC3 text, not to Unknown.
        /// </summary>
        private string CoreAppServiceEncodeText(AudioEncodingType type)
        {
            FSLogger.Error("type: " + type);

            switch (type)
            {
                case AudioEncodingType.AC3:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.AC3);
                case AudioEncodingType.DDPLUS:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.EnhancedAC3);
                case AudioEncodingType.AAV:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.HE_AAC_V2);
                case AudioEncodingType.HEAAV:
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.HE_AAC);
                default:
                    FSLogger.Error("Wrong index: " + type);
                    return ResourceAudioLang.Text(ResourceAudioLang.TextType.AC3);
            }
        }

        /// <summary>
        /// Asks the checker to refresh both menu ids first, then reads the cached results in
        /// UpdateEnableStatus.
        /// </summary>
        public override void UpdateEnable()
        {
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID);
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID);

            UpdateEnableStatus();
        }

        /// <summary>
        /// Enable changes do not rebuild the list; only the combined enable status is recomputed
        /// from the cache.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug(string.Format("key: {0}, changedValue: {1}", key, changedValue));

            UpdateEnableStatus();
        }

        private void UpdateEnableStatus()
        {
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID, out bool dvbMenuEnable);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID, out bool isdbMenuEnable);

            // Enabled only if both menus are enabled, e.g. DVB true and ISDB false gives false.
            bool flagEnable = dvbMenuEnable && isdbMenuEnable;
            FSLogger.Debug(string.Format("flagEnable: {0}, dvbMenuEnable: {1}, isdbMenuEnable: {2}", flagEnable, dvbMenuEnable, isdbMenuEnable));

            SetEnableStatus(flagEnable);
        }

        /// <summary>
        /// Class id passed to the base constructor for this setting.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer.audiolang";

        /// <summary>
        /// Position of the playing track in Elements. It is reset to 0 on each rebuild, then
        /// advanced by ToggleAudioLang.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// Maps each track index to its element; its keys are always contiguous from 0 so it can be
        /// copied into the Elements array by index.
        /// </summary>
        private Dictionary<int, Element> audioLangData = new Dictionary<int, Element>();
    }
}
