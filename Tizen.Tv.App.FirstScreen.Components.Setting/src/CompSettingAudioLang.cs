/*
 * Builds the audio language setting menu, where each item is one audio track of the current
 * broadcast service, and cycles through those tracks each time the user selects the menu. A config
 * flag decides where the tracks come from. When it is 0, track data comes from the TV service API;
 * otherwise it comes from the core app's service element data. The same flag decides whether a new
 * choice is applied through AV control or written to a config key. The item list is rebuilt
 * whenever the menu is shown and whenever one of two registered config keys changes. Each rebuild
 * resets currentIndex and the element dictionary before filling them again.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.TextToSpeech;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.ServiceElementData;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// Setting Audio Language Menu
    /// </summary>
    public sealed class CompSettingAudioLang : CompSettingAcceleratorBase, IConfigIntListener
    {
        /// <summary>
        /// Class identifier handed to the base constructor; Alloc creates instances under it.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer.audiolang";

        /// <summary>
        /// Position in Elements of the active audio track. It is reset to 0 on every rebuild, set
        /// while the track source is scanned, and advanced by ToggleAudioLang.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// Keys are consecutive from 0 in insertion order, so GenerateElements can copy the entries
        /// into Elements by index.
        /// </summary>
        private Dictionary<int, Element> audioLangData = new Dictionary<int, Element>();

        #region [Public Interface]
        /// <summary>
        /// Elements are built before config listeners are registered, so a change notification
        /// always finds a populated list.
        /// </summary>
        public CompSettingAudioLang(Component parent, string instanceId) :
            base(parent, CLASS_ID, instanceId)
        {
            GenerateElements();
            // OnExit undoes this registration.
            RegisterUpdateHandler();
        }

        ~CompSettingAudioLang()
        {
        }


        public override void UpdateByOnShow()
        {
            Logger.Debug();
            base.UpdateByOnShow();
            // Rebuilds the list on every show, after the base class has done its own show
            // handling.
            UpdateAllElements();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
        }


        public override void OnExit()
        {
            base.OnExit();
            // After this call, config changes no longer trigger a rebuild.
            UnregisterUpdateHandler();
        }

        /// <summary>
        /// Factory that creates a new instance for the given parent and instance id.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingAudioLang(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_AUDIO_LANGUAGE";
        }

        /// <summary>
        /// When a dimmed item is selected and ShowDisableInfomation returns true, nothing changes.
        /// Otherwise selection moves to the next track, the choice is applied, the shown item is
        /// refreshed, and a KPI select event is sent.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            try
            {
                // If the element is not an AudioLanguageElement, the cast throws. The exception is
                // only logged, and the toggle still runs.
                bool flagdim = ((AudioLanguageElement)element).ElementData().flagDim;
                if (AudioLangCommon.ShowDisableInfomation(flagdim) == true)
                {
                    return;
                }
            }
            catch (Exception exception)
            {
                Logger.Debug(string.Format("ElementData have error. {0}", exception.Message));
            }

            ToggleAudioLang();
            // CurrentElement is pointed at the new index so that UpdateItem shows the track that
            // was just applied.
            base.CurrentElement = base.Elements[currentIndex];
            base.UpdateItem();
            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// Reports "AL_Primary" while the first track is active and "AL_Other" for any other track.
        /// </summary>
        public override string AcceleratorInfo()
        {
            if( currentIndex == 0 )
            {
                return "AL_Primary";
            }
            else
            {
                return "AL_Other";
            }
        }
        #endregion

        #region [Register notified update]
        /// <summary>
        /// Both keys feed OnChange. SoundMode is also read by CurrentSoundProfie to choose the
        /// broadcast profile.
        /// </summary>
        private void RegisterUpdateHandler()
        {
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.SisMenuSwitchStatus, (IConfigIntListener)this);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.SoundMode, (IConfigIntListener)this);
        }

        private void UnregisterUpdateHandler()
        {
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.SisMenuSwitchStatus, (IConfigIntListener)this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.SoundMode, (IConfigIntListener)this);
        }

        /// <summary>
        /// Any change on either registered key rebuilds the whole list. The key and the new value
        /// are only logged.
        /// </summary>
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("OnCommonConfigChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());

            UpdateAllElements();
        }
        #endregion

        #region [Elements]
        private void UpdateAllElements()
        {
            Logger.Debug();

            // In standby the rebuild is skipped, and the list stays as it was last built.
            if (IsStandByMode()) 
            {
                Logger.Debug("Skip update stand by powerstate");
            }
            else
            {
               GenerateElements();
               UpdateAll();
            }
        }

        /// <summary>
        /// The enable status is refreshed first because settingEnable is passed into every element
        /// constructor. The data is then reset and refilled from the active source. When no tracks
        /// are found, one dimmed placeholder with the undefined language name is added at key 0.
        /// This keeps Elements non-empty, so Elements[currentIndex] and the modulo in
        /// ToggleAudioLang always have at least one item.
        /// </summary>
        private void GenerateElements()
        {
            UpdateEnableStatus(false);
            InitilaizeAudioLanguageData();
            GenerateAudioLanguageData();

            // Example: a service reporting zero audio tracks produces a one-item list, and
            // currentIndex stays 0.
            if (audioLangData.Count == 0)
            {
                AudioLanguageElement.AudioLanguageElementData data = new AudioLanguageElement.AudioLanguageElementData();
                data.index = 0;
                data.languageName = CompSettingCommon.LanguageCodeText(Types.LanguageCode.Undefined);
                data.flagDim = true;
                Element element = new AudioLanguageElement(this, data, settingEnable);
                audioLangData.Add(0, element);
            }
            // A new array is allocated each time, so element instances from the previous build are
            // dropped.
            Elements = new Element[audioLangData.Count];
            for (int i = 0; i < audioLangData.Count; i++)
            {
                Elements[i] = audioLangData[i];
            }
            Logger.Debug(string.Format("audioLangData count: {0}, /current Index: {1}", audioLangData.Count, currentIndex));
            // currentIndex is only ever set to a loop index below the element count, so this
            // lookup stays in range.
            CurrentElement = Elements[currentIndex];
        }

        /// <summary>
        /// Resetting to 0 means an active index outside the scanned range leaves the first item
        /// selected.
        /// </summary>
        private void InitilaizeAudioLanguageData()
        {
            currentIndex = 0;
            audioLangData.Clear();
        }

        /// <summary>
        /// CxmCmnInitDone equal to 0 selects the TV service source, and any other value selects the
        /// core app source. ToggleAudioLang checks the same flag to decide where to apply a choice,
        /// so the list and the apply target match while the flag is unchanged.
        /// </summary>
        private void GenerateAudioLanguageData()
        {
            int coreAppStatus = 0;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.CxmCmnInitDone, out coreAppStatus);
            Logger.Debug("coreAppStatus: " + coreAppStatus.ToString());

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
        /// Counts the tracks of the current service on the chosen profile, asks AV control for the
        /// active track index, then adds one element per track with its language name and encoding
        /// text.
        /// </summary>
        private void GenerateTvServiceAudioLanguageData()
        {
            Profile soundProfile = CurrentSoundProfie();
            ulong currentServiceId = CurrentServiceId(soundProfile);
            uint audioLanguageSize = 0;

            Tizen.TV.Broadcast.TVService.API.Interface.IServiceDataAux serviceDataAux = TVServiceAPI.Instance().CreateServiceDataAux(soundProfile, 0);
            serviceDataAux.SizeOfAudio(currentServiceId, ref audioLanguageSize);
            Logger.Debug(string.Format("audioLanguageSize: {0}", audioLanguageSize));
            
            // The dictionary is left empty, and GenerateElements then adds the placeholder.
            if (audioLanguageSize == 0)
        {
                return;
            }

            Tizen.TV.Broadcast.TVService.API.Interface.IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(soundProfile, 0);
            Types.LanguageCode currentLanguage = Types.LanguageCode.Undefined;
            int languageIndex = 0;
            avControl.GetCurrentAudioInfo(ref currentLanguage, ref languageIndex);
            Logger.Debug(string.Format("languageCode: {0}, /languageIndex: {1}", currentLanguage, languageIndex));
            
            int elementIndex = 0;
            for (uint i = 0; i < audioLanguageSize; i++)
            {
                // The active index is matched against the loop counter. If it is negative or too
                // large, currentIndex keeps its reset value of 0.
                if (languageIndex == i)
                {
                    currentIndex = languageIndex;
                }

                Types.AudioInformation audioInformation = new Types.AudioInformation();
                serviceDataAux.GetAudio(currentServiceId, i, audioInformation);
                Logger.Debug(string.Format("languageCode: {0} /decodeType: {1}", audioInformation.multiSound, audioInformation.decodeType));

                AudioLanguageElement.AudioLanguageElementData elementData = new AudioLanguageElement.AudioLanguageElementData();
                // elementIndex and i advance together, so each dictionary key equals the track
                // index later passed to SetCurrentAudioByIndex.
                elementData.index = elementIndex;
                elementData.languageCode = (int)audioInformation.multiSound;
                elementData.languageName = CompSettingCommon.LanguageCodeText(audioInformation.multiSound);
                elementData.formatName = TvServiceEncodeText(audioInformation.decodeType);

                Element element = new AudioLanguageElement(this, elementData, settingEnable);
                audioLangData.Add(elementIndex++, element);
            }
        }

        /// <summary>
        /// Returns Profile.Main unless SoundMode is 1 and the master audio reported by the TV
        /// service is on the Radio profile. In that case it returns Profile.Radio.
        /// </summary>
        private Profile CurrentSoundProfie()
        {
            int soundMode = 0;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SoundMode, out soundMode);
            
            Profile soundProfile = Profile.Main;
            if (soundMode == 1)
            {
                Tizen.TV.Broadcast.TVService.API.Interface.IUtil iutil = TVServiceAPI.Instance().CreateUtil();
                Profile masterAudioProfile = Profile.Main;
                int masterAudioPid = -1;
                iutil.GetMasterAudio(ref masterAudioProfile, ref masterAudioPid);
                Logger.Debug("masterAudioProfile: " + masterAudioProfile.ToString());
                
                if (masterAudioProfile == Profile.Radio)
                {
                    soundProfile = Profile.Radio;
                }
            }
            Logger.Debug("soundProfile: " + soundProfile);

            return soundProfile;
        }

        /// <summary>
        /// Returns the id of the current service, or 0 if the lookup throws; the error is logged.
        /// </summary>
        private ulong CurrentServiceId(Profile profile)
        {
            Logger.Debug("profile: " + profile.ToString());
            
            ulong currentServiceId = 0;
            try
            {
                // The using block disposes the ServiceData as soon as the id has been read.
                using (ServiceData serviceData = Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData(Profile.Main))
                {
                    currentServiceId = serviceData.GetServiceId();
                }
            }
            catch (Exception exception) 
            {
                Logger.Error(string.Format("Can't get service ID from TVService {0}", exception.Message));
            }
            Logger.Debug("currentServiceId: " + currentServiceId.ToString());

            return currentServiceId;
        }

        /// <summary>
        /// Reads the track count from ServiceElementData and the active index from the
        /// CurrentAudioLanguage config key. It stores each raw language code on its element, but
        /// converts the code through MultipleSound to get the display name.
        /// </summary>
        private void GenerateCoreAppAudioLanguageData()
        {
            int elementIndex = 0;
            int sizeOfAudioLanguage = ServiceElementData.GetSizeOfAudioLanguageList();
            Logger.Debug("sizeOfAudioLanguage: " + sizeOfAudioLanguage.ToString());

            int currentAudioLanguageIndex;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.CurrentAudioLanguage, out currentAudioLanguageIndex);
            Logger.Debug("currentAudioLanguageIndex: " + currentAudioLanguageIndex.ToString());

            for (int i = 0; i < sizeOfAudioLanguage; i++)
            {
                // As in the TV service path, an active index outside 0..size-1 leaves currentIndex
                // at 0.
                if (currentAudioLanguageIndex == i)
                {
                    currentIndex = i;
                }

                int audioLanguageCode = ServiceElementData.GetAudioLanguageCode(i);
                Types.LanguageCode languageCode = Utils.MultipleString.MultipleSound(
                    (uint)audioLanguageCode);
                Logger.Debug("audioLanguageCode: " + audioLanguageCode.ToString() + " /languageCode: " + languageCode.ToString());

                AudioLanguageElement.AudioLanguageElementData elementData = new AudioLanguageElement.AudioLanguageElementData();
                elementData.index = elementIndex;
                elementData.languageCode = audioLanguageCode;
                elementData.languageName = CompSettingCommon.LanguageCodeText(languageCode);
                elementData.formatName = CoreAppServiceEncodeText(ServiceElementData.GetAudioEncodingType(i));

                Element element = new AudioLanguageElement(this, elementData, settingEnable);
                audioLangData.Add(elementIndex++, element);
            }
        }

        /// <summary>
        /// Advances to the next track with wraparound and applies it to whichever backend the
        /// CxmCmnInitDone flag selects.
        /// </summary>
        private void ToggleAudioLang()
        {
            // Count is at least 1 because of the placeholder, so the modulo never divides by zero.
            // Example: with 3 tracks and currentIndex 2, the result is 3 % 3 = 0. With a single
            // item, currentIndex stays 0.
            currentIndex = ++currentIndex % audioLangData.Count;
            Logger.Debug("currentIndex: " + currentIndex.ToString());

            int coreAppStatus = 0;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.CxmCmnInitDone, out coreAppStatus);
            Logger.Debug("coreAppStatus: " + coreAppStatus.ToString());

            if (coreAppStatus == 0)
            {
                // The profile is queried again at apply time, so a SoundMode change since the last
                // rebuild is taken into account here.
                Tizen.TV.Broadcast.TVService.API.Interface.IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(CurrentSoundProfie(), (ushort)0);
                avControl.SetCurrentAudioByIndex(currentIndex);
            }
            else
            {
                ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.CurrentAudioLanguage, currentIndex);
            }
        }

        /// <summary>
        /// Maps a TV service encode type to its localized display text. Any unlisted type is logged
        /// as an error and shown with the Unknown text.
        /// </summary>
        private string TvServiceEncodeText(Types.AudioEncodeType code)
        {
            switch (code)
            {
                case Types.AudioEncodeType.Pcm:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_PCM);
                case Types.AudioEncodeType.AC3:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AC3);
                case Types.AudioEncodeType.EnhancedAC3:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.EnhancedAC3);
                case Types.AudioEncodeType.AAC:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AAC);
                case Types.AudioEncodeType.DRA:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.DRA);
                case Types.AudioEncodeType.DTS:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.DTS);
                case Types.AudioEncodeType.DTSHD_LBR:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.DTSHD_LBR);
                case Types.AudioEncodeType.DTSHD:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.DTSHD);
                case Types.AudioEncodeType.Dtse:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_DTSE);
                case Types.AudioEncodeType.Dtsx:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_DTSX);
                case Types.AudioEncodeType.Aif:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_AIF);
                case Types.AudioEncodeType.Adpcm:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_ADPCM);
                case Types.AudioEncodeType.Mp3:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_MP3);
                case Types.AudioEncodeType.Wma:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_WMA);
                case Types.AudioEncodeType.Wmapro:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_WMAPRO);
                case Types.AudioEncodeType.LpcmBluray:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_LPCM_BLUERAY);
                case Types.AudioEncodeType.LpcmDvd:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_LPCM_DVD);
                case Types.AudioEncodeType.Mlp:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_MLP);
                case Types.AudioEncodeType.MPEG2:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.MPEG2);
                case Types.AudioEncodeType.Ogg:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_OGG);
                case Types.AudioEncodeType.BSSAC3:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_BS_AC3);
                case Types.AudioEncodeType.BSSAAC:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_BS_AAC);
                case Types.AudioEncodeType.AC4:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_AC4);
                case Types.AudioEncodeType.MPEGH:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_MPEGH);
                default:
                    Logger.Error("Wrong encode type: " + code.ToString());
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.Unknown);
            }
        }

        /// <summary>
        /// Maps the core app's encoding type to a localized display text. Any unlisted type is
        /// logged and falls back to the AC3 text.
        /// </summary>
        private string CoreAppServiceEncodeText(AudioEncodingType type)
        {
            Logger.Error("type: " + type.ToString());
            switch (type)
            {
                case AudioEncodingType.PCM:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AC3);
                case AudioEncodingType.MPEG:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AL_PCM);
                case AudioEncodingType.BSS_MPEG:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.EnhancedAC3);
                case AudioEncodingType.BSS_AAC:
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AAC);
                default:
                    Logger.Error("Wrong index: " + type.ToString());
                    return ResourceAudioLang.Text(ResourceAudioLang.ETextType.AC3);
            }
        }

        /// <summary>
        /// The menu counts as enabled only when both the DVB and ISDB audio language checks report
        /// enabled. The method returns true only when settingEnable actually changes. It returns
        /// false when nothing changed, or when either check fails; in that case settingEnable keeps
        /// its old value. Because of short-circuit evaluation, a failed DVB check means the ISDB
        /// check is never queried.
        /// </summary>
        public override bool UpdateEnableStatus(bool flagByOnShow = false)
        {
            bool flagDvbEnable;
            bool flagIsdbEnable;
            if (!CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID, out flagDvbEnable)
                || !CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID, out flagIsdbEnable))
            {
                Logger.Error("CompSettingEnableChecker.FlagMenuEnable should not return false if FlagServiceReady is true");
                return false;
            }

            // Example: DVB enabled and ISDB disabled gives false. The value is stored only if it
            // differs from the current settingEnable.
            bool flagEnable = flagDvbEnable && flagIsdbEnable;
            Logger.Debug(string.Format("flagEnable: {0}", flagEnable));

            if (settingEnable == flagEnable)
            {
                Logger.Debug("Do nothing same enable status");
                return false;
            }

            settingEnable = flagEnable;
            return true;
        }
        #endregion [Elements]
    }
}
