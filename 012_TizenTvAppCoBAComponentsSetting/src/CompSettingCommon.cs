using System;
using System.Collections.Generic;

using Tizen.TV.Broadcast.TVService;
using FS = Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Static helpers shared by the settings component for TVService queries, the settings menu and
    /// language names.
    /// </summary>
    public sealed class CompSettingCommon
    {
        /// <summary>
        /// Get current sound profile
        /// </summary>
        /// <returns>Profile ID</returns>
        public static Profile CurrentSoundProfie()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.MasterAudioValue, out int masterType);
            Profile soundProfile = Profile.None;

            // Only a master audio setting of 1 consults TVService; every other value, and a failed
            // config read that leaves it 0, yields Profile.None.
            if (masterType == 1)
            {
                // The util adapter reports which profile and service currently own the master
                // audio; the service ID it fills in is not used here.
                IUtil adapter = TVServiceAPI.Instance().CreateUtil();
                Profile masterAudioProfile = Profile.None;
                int masterAudioServiceId = -1;
                adapter.GetMasterAudio(ref masterAudioProfile, ref masterAudioServiceId);
                FSLogger.Debug($"masterAudioProfile: {masterAudioProfile}");

                // Any master audio profile other than Tv collapses to None, so callers only ever
                // see Tv or None from this method.
                if (masterAudioProfile == Profile.Tv)
                {
                    soundProfile = Profile.Tv;
                }
            }

            FSLogger.Debug($"soundProfile: {soundProfile}");

            return soundProfile;
        }

        /// <summary>
        /// Get current service ID
        /// </summary>
        /// <param name="profile">Profile ID</param>
        /// <returns>Service ID of input profile</returns>
        public static ulong CurrentServiceId(Profile profile)
        {
            FSLogger.Debug($"profile: {profile}");
            // Zero is returned when no service data could be read, so callers must treat 0 as "no
            // current service".
            ulong currentServiceId = 0;

            // Any failure while querying TVService is logged and swallowed, so the caller gets 0
            // rather than an exception.
            try
            {
                // The service data object is disposable and is released as soon as the ID has been
                // read, even when GetServiceId throws.
                using (ServiceData serviceData = Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData(profile))
                {
                    currentServiceId = serviceData.GetServiceId();
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't get service ID from TVService " + e.Message);
            }

            FSLogger.Debug($"currentServiceId: {currentServiceId}");
            return currentServiceId;
        }

        /// <summary>
        /// Shows a toast with the localized "not available" text.
        /// </summary>
        public static void ShowDisableMessage()
        {
            FS.BPIFactory.GetInstance().ShowToastPopup(
                new FS.ToastPopup(ResourceMessage.Text(ResourceMessage.TextType.AlertNotAvailable)));
        }

        /// <summary>
        /// Opens the settings menu with no arguments, at its default position.
        /// </summary>
        public static void LaunchSettingApp()
        {
            AppLauncher.LaunchApp("org.tizen.menu", null, false);
        }

        /// <summary>
        /// Selects how LaunchSettingApp passes its value to the settings menu.
        /// </summary>
        public enum RelocateType
        {
            Below,
            None
        }

        /// <summary>
        /// With Below, the value is passed as the menu "type" and the menu is asked to relocate
        /// below this package; otherwise it names the menu item to open.
        /// </summary>
        public static void LaunchSettingApp(string value, RelocateType relocateType)
        {
            Dictionary<string, string> arg = new Dictionary<string, string>();
            if (RelocateType.Below == relocateType)
            {
                arg.Add("type", value);
                // The relocation target is this component's own package name taken from DB.
                arg.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            }
            else
            {
                arg.Add("menuitem", value);
            }
            AppLauncher.LaunchApp("org.tizen.menu", arg, false);
        }

        /// <summary>
        /// Maps a broadcast language code to its localized display name, choosing some Chinese
        /// variants by the configured country.
        /// </summary>
        public static string LanguageCodeText(LanguageCode code)
        {
            FSLogger.Debug($"LanguageCode : {code.ToString()}");

            // The country setting is read on every call because Chinese names depend on it; a
            // failed read leaves 0 before the cast.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CountrySetting, out int settingCountry);
            Tizen.TV.System.Config.SystemInfoCountryE systemInfoCountry = (Tizen.TV.System.Config.SystemInfoCountryE)settingCountry;
            FSLogger.Debug($"KEY_COUNTRY_SETTING: {settingCountry.ToString()} /systemInfoCountry: {systemInfoCountry.ToString()}");

            switch (code)
            {
                case LanguageCode.Kor:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_00);
                // Alternate codes for one language share a single resource entry, as with Deu and
                // Ger here.
                case LanguageCode.Deu:
                case LanguageCode.Ger:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_01);
                case LanguageCode.Eng:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_02);
                case LanguageCode.Spa:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_03);
                case LanguageCode.Fra:
                case LanguageCode.Fre:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_04);
                case LanguageCode.Jpn:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_05);
                // Chi shows a Korea-specific name when the country is kr and the same text as Zho
                // everywhere else.
                case LanguageCode.Chi:
                    return systemInfoCountry == Tizen.TV.System.Config.SystemInfoCountryE.kr ? ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_06) : ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_07);
                // Chs has separate texts for kr and hu and falls back to the Zho text for every
                // other country.
                case LanguageCode.Chs:
                    if (systemInfoCountry == Tizen.TV.System.Config.SystemInfoCountryE.kr)
                    {
                        return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_08);
                    }
                    else if (systemInfoCountry == Tizen.TV.System.Config.SystemInfoCountryE.hu)
                    {
                        return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_09);
                    }
                    else
                    {
                        return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_07);
                    }
                case LanguageCode.Ita:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_10);
                case LanguageCode.Rus:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_11);
                case LanguageCode.Dut:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_12);
                case LanguageCode.Por:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_13);
                case LanguageCode.Swe:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_14);
                case LanguageCode.Bul:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_15);
                case LanguageCode.Hrv:
                case LanguageCode.Scr:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_16);
                case LanguageCode.Cze:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_17);
                case LanguageCode.Gre:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_18);
                case LanguageCode.Hun:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_19);
                case LanguageCode.Pol:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_20);
                case LanguageCode.Rum:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_21);
                case LanguageCode.Tur:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_22);
                case LanguageCode.Dan:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_23);
                case LanguageCode.Fin:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_24);
                case LanguageCode.Nor:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_25);
                case LanguageCode.Srp:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_26);
                case LanguageCode.Cym:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_27);
                case LanguageCode.Gdh:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_28);
                case LanguageCode.Iri:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_29);
                case LanguageCode.Slk:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_30);
                case LanguageCode.Mao:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_31);
                case LanguageCode.Cmn:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_32);
                case LanguageCode.Yue:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_33);
                case LanguageCode.Hin:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_34);
                case LanguageCode.Qaa:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_35);
                case LanguageCode.Qab:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_36);
                case LanguageCode.Qac:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_37);
                case LanguageCode.Ad:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_38);
                case LanguageCode.Cat:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_39);
                case LanguageCode.Val:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_40);
                case LanguageCode.Glg:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_41);
                case LanguageCode.Eus:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_42);
                case LanguageCode.Tam:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_43);
                case LanguageCode.Yyy:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_44);
                case LanguageCode.Est:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_45);
                case LanguageCode.Ara:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_46);
                case LanguageCode.Tha:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_47);
                case LanguageCode.Heb:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_48);
                case LanguageCode.Ind:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_49);
                case LanguageCode.Vie:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_50);
                case LanguageCode.Afr:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_51);
                case LanguageCode.Zul:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_52);
                case LanguageCode.Xho:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_53);
                case LanguageCode.Yor:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_54);
                case LanguageCode.Igb:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_55);
                case LanguageCode.Hau:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_56);
                case LanguageCode.Sca:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_57);
                case LanguageCode.Amh:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_58);
                case LanguageCode.Lit:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_59);
                case LanguageCode.Lav:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_60);
                // Resource indexes are not contiguous with case order; 61 is used by May and Msa
                // further down, and 86 is not used in this switch.
                case LanguageCode.Nbl:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_62);
                case LanguageCode.Nso:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_63);
                case LanguageCode.Sot:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_64);
                case LanguageCode.Ssw:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_65);
                case LanguageCode.Tso:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_66);
                case LanguageCode.Tsn:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_67);
                case LanguageCode.Ven:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_68);
                case LanguageCode.Mul:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_69);
                case LanguageCode.Ukr:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_70);
                case LanguageCode.Per:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_71);
                case LanguageCode.Gaa:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_72);
                case LanguageCode.Nzi:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_73);
                case LanguageCode.Dag:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_74);
                case LanguageCode.Ben:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_75);
                case LanguageCode.Tel:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_76);
                case LanguageCode.Mar:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_77);
                case LanguageCode.Kok:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_78);
                case LanguageCode.Guj:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_79);
                case LanguageCode.Kan:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_80);
                case LanguageCode.Mal:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_81);
                case LanguageCode.Ori:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_82);
                case LanguageCode.Pan:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_83);
                case LanguageCode.Asm:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_84);
                case LanguageCode.Slv:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_85);
                case LanguageCode.Aka:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_87);
                case LanguageCode.Twi:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_88);
                case LanguageCode.Ewe:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_89);
                case LanguageCode.Xsm:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_90);
                // Zho always uses the same text as the non-Korean Chi case, whatever the country.
                case LanguageCode.Zho:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_07);
                case LanguageCode.May:
                case LanguageCode.Msa:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_61);
                case LanguageCode.Code888:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_91);
                case LanguageCode.Gos:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_92);
                case LanguageCode.Alb:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_93);
                case LanguageCode.Mkd:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_94);
                case LanguageCode.Bos:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_95);

                // Unmapped codes fall back to LANGUAGE_09, the same text Chs shows for hu, so
                // every input yields a string.
                default:
                    FSLogger.Debug($"Undefiend Code or Wrong type !!!: {code.ToString()}");
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LANGUAGE_09);
            }
        }
    }
}
