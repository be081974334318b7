/*
 * Turns a channel's major and minor numbers into display text and text-to-speech text, using rules
 * chosen once at construction from the configured region and country. The private constructor
 * reads the region kind and country as integers, casts them to enums and keeps one factory variant
 * for the singleton's lifetime. Both public methods first call Reset on that shared factory, then
 * ask it whether the minor is valid, which separator to use and how many digits the major gets.
 * When the minor is invalid only the major is produced, and in DVB mode a major from 1100 to 1999
 * loses 1000.
 */
using System;

using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Config;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.System;




namespace Tizen.TV.Service.CoBA.Core.Util
{
    public sealed class ChannelInfo : Singleton<ChannelInfo>
    {
        /// <summary>
        /// Assigned in every branch of the constructor's switch, so it is set before either public
        /// method can run.
        /// </summary>
        private ChannelInfoFactoryBase channelInfoFactory = null;

        public string ChannelNumberString(ServiceMode serviceMode, ChannelType channelType, int major, int minor)
        {
            FSLogger.Debug(string.Format("serviceMode: {0}, channelType: {1}, major: {2}, minor: {3}", serviceMode, channelType, major, minor));
            // Reset must come first because the ATSC variant's CheckValidMinor reads the channel
            // type that Reset stores.
            channelInfoFactory.Reset(channelType, major, minor);

            string contentStr;
            // Base and ATSC return 1, which falls to the default case below and leaves the major
            // unpadded. BR returns 2.
            int majorDigitSize = channelInfoFactory.MajorDigit();
            bool showMinor = true;

            // With an invalid minor the factory's digit count is dropped. The major is either
            // forced to four digits or left unpadded.
            if (!channelInfoFactory.CheckValidMinor(minor))
            {
                showMinor = false;

                // Case for Digit : 4, Channel Range: 1100-1999
                if (serviceMode == ServiceMode.DVB && major >= 1100 && major <= 1999)
                {
                    majorDigitSize = 4;
                    // Example: major 1234 in DVB mode becomes 234 and is formatted "0234". Major
                    // 50 takes the else branch and stays "50".
                    major -= 1000;
                }
                else
                {
                    majorDigitSize = 0;
                }
            }

            switch (majorDigitSize)
            {
                case 2:
                    contentStr = major.ToString("D2");
                    break;
                case 4:
                    contentStr = major.ToString("D4");
                    break;
                default:
                    contentStr = major.ToString();
                    break;
            }

            if (showMinor)
            {
                // Example with the BR factory: major 5, minor 1 gives "05" plus "." plus "1",
                // which is "05.1". With the base factory, 7 and 2 give "7-2".
                contentStr += channelInfoFactory.Separator() + minor.ToString();
            }

            FSLogger.Debug("channelString: " + contentStr);
            return contentStr;
        }

        public string ChannelNumberTTSString(ServiceMode serviceMode, ChannelType channelType, int major, int minor)
        {
            FSLogger.Debug(string.Format("serviceMode: {0}, channelType: {1}, major: {2}, minor: {3}", serviceMode, channelType, major, minor));
            channelInfoFactory.Reset(channelType, major, minor);

            string ttsString;
            // Unlike the display string, the major is never zero-padded here. The separator is
            // spoken through a localized resource text rather than the literal character.
            if (channelInfoFactory.CheckValidMinor(minor))
            {
                ttsString = major.ToString();

                if (channelInfoFactory.Separator() == ".")
                {
                    ttsString += ResourceCommon.Text(ResourceCommon.TextType.ChannelSeparatorDot);
                }
                else
                {
                    ttsString += ResourceCommon.Text(ResourceCommon.TextType.ChannelSeparatorDash);
                }
                ttsString += minor.ToString();
            }
            else
            {
                // Applies the same DVB 1100 to 1999 offset as the display string, so 1234 is read
                // as "234".
                if (serviceMode == ServiceMode.DVB && major >= 1100 && major <= 1999)
                {
                    major -= 1000;
                }
                ttsString = major.ToString();
            }

            FSLogger.Debug("ttsString: " + ttsString);
            return ttsString;
        }

        private ChannelInfo()
        {
            int regionKind = 0;
            // Both config values start at 0 so the casts still get a value if the read leaves the
            // out parameter unchanged.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.RegionKind, out regionKind);

            SystemInfoRegionE systemInfoRegion = (SystemInfoRegionE)regionKind;
            FSLogger.Debug(String.Format("reginKind: {0}, systemInfoRegion: {1}", regionKind, systemInfoRegion));

            int country = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.Country, out country);

            SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)country;
            FSLogger.Debug(String.Format("country: {0}, systemInfoCountry: {1}", country, systemInfoCountry));

            switch (systemInfoRegion)
            {
                // =================================
                //    ATSC Country Default Case 
                // =================================
                case SystemInfoRegionE.ATSC_US:
                case SystemInfoRegionE.ATSC_MX:
                case SystemInfoRegionE.ATSC_CA:
                case SystemInfoRegionE.ATSC_OTHER:
                case SystemInfoRegionE.ATSC_OTHER_CA:
                case SystemInfoRegionE.ATSC_TH:
                case SystemInfoRegionE.ATSC_MY:
                case SystemInfoRegionE.ATSC_PH:
                case SystemInfoRegionE.ATSC_HK:
                    // These ATSC regions get the factory named BR: "." separator and two-digit
                    // majors.
                    channelInfoFactory = new ChannelInfoFactoryBR();
                    break;
                // ===================================
                //    ISDB - BR Country Default Case 
                // ===================================
                case SystemInfoRegionE.ISDB_BR:
                case SystemInfoRegionE.ISDB_AR:
                case SystemInfoRegionE.ISDB_PY:
                    // These ISDB regions get the factory named ATSC, whose minor check depends on
                    // the channel type.
                    channelInfoFactory = new ChannelInfoFactoryATSC();
                    break;
                // ================================================
                //    ISDB-TB Country(BR) : (AR, PY)
                // ================================================
                case SystemInfoRegionE.ISDB_BR_TUNER:
                case SystemInfoRegionE.ISDB_AR_TUNER:
                case SystemInfoRegionE.ISDB_PY_TUNER:
                    // Tuner regions choose by country. The four ISDB-TB countries get the BR
                    // variant, and every other country gets DVB, which never shows a minor.
                    switch (systemInfoCountry)
                    {
                        case SystemInfoCountryE.ISDB_TB_AR:
                        case SystemInfoCountryE.ISDB_TB_BR:
                        case SystemInfoCountryE.ISDB_TB_PY:
                        case SystemInfoCountryE.ISDB_TB_PE:
                            channelInfoFactory = new ChannelInfoFactoryBR();
                            break;
                        default:
                            channelInfoFactory = new ChannelInfoFactoryDVB();
                            break;
                    }
                    break;

                // =================================
                //    DTMB Country Default Case 
                // =================================
                case SystemInfoRegionE.DTMB_THAILAND:
                case SystemInfoRegionE.DTMB_VIETNAM:
                case SystemInfoRegionE.DTMB_UZBEKISTAN:
                    // DTMB regions use the base rules: "-" separator, unpadded major, minor shown
                    // only from 1 to 999.
                    channelInfoFactory = new ChannelInfoFactoryBase();
                    break;

                default:
                    if (systemInfoCountry == SystemInfoCountryE.ISDB_TT_TW)
                    {
                        //ATSC : TW
                        channelInfoFactory = new ChannelInfoFactoryATSC();
                    }
                    else
                    {
                        channelInfoFactory = new ChannelInfoFactoryDVB();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Variant whose minor rule depends on the channel type stored by the latest Reset. The
    /// separator and digit count are inherited.
    /// </summary>
    class ChannelInfoFactoryATSC : ChannelInfoFactoryBase
    {
        public override bool CheckValidMinor(int minor)
        {
            FSLogger.Debug(string.Format("currentChannelType: {0}, minor: {1}", currentChannelType, minor));
            // For SDTV any minor below 1000 counts as valid, including 0 and negative values.
            if (currentChannelType == ChannelType.SDTV || currentChannelType == ChannelType.SDTV)
            {
                if (minor < 1000)
                {
                    return true;
                }
            }
            else
            {
                // Every other channel type needs a minor from 1 to 999.
                if (minor > 0 && minor < 1000)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Default rules that the other variants override. It also holds the channel values passed to
    /// the latest Reset, shared by every caller of the singleton.
    /// </summary>
    class ChannelInfoFactoryBase
    {
        /// <summary>
        /// These hold sentinel values until the first Reset call.
        /// </summary>
        protected ChannelType currentChannelType = (ChannelType)(-1);
        protected int currentMajor = -1;
        protected int currentMinor = -1;

        // "-" or "."
        public virtual string Separator()
        {
            return "-";
        }
        public virtual bool CheckValidMinor(int minor)
        {
            FSLogger.Debug(string.Format("minor: {0}", minor));
            // Example: 0 and 1000 are rejected, while 1 and 999 are accepted.
            if (minor > 0 && minor < 1000)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Overwrites the stored values on each call. A check therefore reflects only the most
        /// recent Reset.
        /// </summary>
        public virtual void Reset(ChannelType channelType, int major, int minor)
        {
            FSLogger.Debug(string.Format("channelType: {0}, major: {1}, minor: {2}", channelType, major, minor));
            currentChannelType = channelType;
            currentMajor = major;
            currentMinor = minor;
        }
        public virtual int MajorDigit()
        {
            return 1;
        }
    }

    /// <summary>
    /// Dotted separator with a two-digit major, so major 7 displays as "07".
    /// </summary>
    class ChannelInfoFactoryBR : ChannelInfoFactoryBase
    {
        public override string Separator()
        {
            return ".";
        }
        public override int MajorDigit()
        {
            return 2;
        }
    }

    /// <summary>
    /// Every minor is treated as invalid, so DVB-style channels always show only the major.
    /// </summary>
    class ChannelInfoFactoryDVB : ChannelInfoFactoryBase
    {
        public override bool CheckValidMinor(int minor)
        {
            return false;
        }
    }
}
