/*
 * Holds the parameters of one KPI event and turns them into an event name, a category code and a
 * description string. A caller fills the public fields, then calls GetEventInformation with a
 * scenario. That method picks the name and category and calls the matching builder. Each builder
 * joins key=value; pairs through Combine, appends the shared pairs from DefaultDescription, cuts
 * off the last semicolon and wraps the result in braces. Null or empty string fields drop out of
 * the text, while numeric fields always appear because their decimal text is never empty.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Uix.Bixby;

using static Tizen.Tv.App.FirstScreen.Components.KPIData.ETcName;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /**
      @class KPIData
      @brief KPIManager.cs get data from here.

      Builds the event name, category and description of each KPI scenario.

      If you want to check log from this CSFS, you can check log
      by doing this procedure.
                "mlogpasteint 1"
      and then check dlog.
                "sdb dlog -v time -b sLog > slog.txt"
    */

    public class KPIData
    {
        /* It's CSFS Scenario name.
         * It is always used in enum.
         * Do not use String. > use enum.
         */
        public enum ETcName
        {
            /* Smarthub*/
            SMARTHUB_LAUNCHER = 0,
            SMARTHUB_ACCEL = 1,
            LIVETV_ACCEL = 2,

            /* Make your Smarthub */
            SELECT_LAUNCHER = 3,
            SELECT_ACCEL = 4,
            SELECT_MOVE = 5,
            DEL_LAUNCHER = 6,
            SELECT_ADDTOHOME = 7,
            DEL_ACCEL = 8,
            EDIT_ACCEL = 9,
            SELECT_MAXPOP = 10,
            CLEARALL_ACCEL = 11,
            SELECT_SAVE = 12,
            SELECT_VIEWINFO = 13,
            GAME_POPUP = 14,
            GAME_EXE = 15,
            GAME_CLICK = 16,
            /// <summary>
            /// NONE falls to the default branch of GetEventInformation, and so do GAME_POPUP,
            /// GAME_EXE and GAME_CLICK, since no case handles them; all of these give "NONE",
            /// "NONE" and "".
            /// </summary>
            NONE = 17
        }
        /// <summary>
        /// GetEventInformation does not read this field; the scenario it uses is the one passed to
        /// it as an argument.
        /// </summary>
        public ETcName TcName = NONE;
        /* ------------------*/

        /* Parameter Type
         * When getting all these params, and then make details for KPI.
         * Using that, refer to the Document file until getting event name and category.
         * This document file has key, value, inputType and description.
         * It make you be able to know which data should be saved.
        */

        /* [Common Parameter] */
        public string InReference = null;
        /// <summary>
        /// Counts and indexes are written as decimal text, so a value of 0 still produces a pair
        /// such as "tilecnt=0;".
        /// </summary>
        public int TileCount = 0;
        public int AcceleratorTileCount = 0;
        /// <summary>
        /// Written only by SelectMove, under the key "oposidx".
        /// </summary>
        public int OrigianlPositionIndex = 0;
        public int PositionIndex = 0;
        public int AcceleratorPositionIndex = 0;
        public string AcceleratorType = null;
        public string AcceleratorInfo = null;
        public string AcceleratorSectionInfo = null;
        public string ContentType = null;
        public string ContentInfo = null;
        public ERemoteType RemoteType;

        /* It's only "SELECT_VIEWINFO" Scenario. */
        public int Count = 0;

        /* It's only "SELECT_MAXPOP" Scenario. But, only required "EV008" */
        public int PopupCount = 0;
        /*---------*/

        /* It's only for EV013. */
        public string HideReason = null;
        /// <summary>
        /// With no initializer this starts at 0 like the others; it is written as "du" by the three
        /// exposure builders.
        /// </summary>
        public int Duration;
        /// <summary>
        /// The builders write AutoStart and AppBooting as "y" only when they equal exactly 1; 0, 2
        /// or any other value gives "n".
        /// </summary>
        public int AutoStart = 0;
        public int AppBooting = 0;
        public string ContentTypeList = null;
        public string ContentInfoList = null;

        /* It's only for EV014. */
        public int SectionCount = 0;
        /// <summary>
        /// Written as "actypelist" and "acinfolist" by SmartHubAccelerator and LiveTvAccelerator.
        /// </summary>
        public string PreviewTypeList = null;
        public string PreviewInfoList = null;
        /// <summary>
        /// Read only by SmartHubAccelerator, under "qsetlist_pre" and "qsetlist_set".
        /// </summary>
        public string QuickSettingBefore = null;
        public string QuickSettingAfter = null;

        /* It's only for EV020. */
        public int AccelOnScreen = 0;
        /// <summary>
        /// Written by LiveTvAccelerator under the key "alidx"; RecommendList and RecommendSelected
        /// go under "adbginfolist" and "adbginfo".
        /// </summary>
        public int RecommendCount = 0;
        public string RecommendList = null;
        public string RecommendSelected = null;

        /// <summary>
        /// Maps a scenario to its event name, category and description. Edit actions get EV codes
        /// and the three exposure scenarios get PG codes. The description is built from the fields
        /// as they stand at call time, so they must be set first.
        /// </summary>
        public void GetEventInformation(ETcName tcName,
                                        out string eventName,
                                        out string category,
                                        out string desc)
        {
            // Preset to empty; each handled case then overwrites it through its builder's out
            // parameter.
            desc = "";
            switch (tcName)
            {
                /* Selct Launcher */
                case SELECT_LAUNCHER:
                    eventName = "SELECT_LAUNCHER";
                    category = "EV001";
                    SelectLauncher(out desc);
                    break;

                /* Select Accelerator */
                case SELECT_ACCEL:
                    eventName = "SELECT_ACCEL";
                    category = "EV002";
                    SelectAccelerator(out desc);
                    break;

                /* Move Launcher */
                case SELECT_MOVE:
                    eventName = "SELECT_MOVE";
                    category = "EV003";
                    SelectMove(out desc);
                    break;

                /* Delete Launcher */
                case DEL_LAUNCHER:
                    eventName = "DEL_LAUNCHER";
                    category = "EV004";
                    DeleteLauncher(out desc);
                    break;

                /* Click Addtohome */
                case SELECT_ADDTOHOME:
                    eventName = "SELECT_ADDTOHOME";
                    category = "EV005";
                    SelectAddToHome(out desc);
                    break;

                /* Delete Accelerator after popup */
                case DEL_ACCEL:
                    eventName = "DEL_ACCEL";
                    category = "EV006";
                    DeleteAccelerator(out desc);
                    break;

                /* Edit Accelerator */
                case EDIT_ACCEL:
                    eventName = "EDIT_ACCEL";
                    category = "EV007";
                    EditAccelerator(out desc);
                    break;

                /* Display Popups on TV */
                case SELECT_MAXPOP:
                    eventName = "SELECT_MAXPOP";
                    category = "EV008";
                    SelectMaxPop(out desc);
                    break;

                /* Clear all accelerators */
                case CLEARALL_ACCEL:
                    eventName = "CLEARALL_ACCEL";
                    category = "EV009";
                    ClearAllAccelerator(out desc);
                    break;

                /*Click Info button*/
                case SELECT_VIEWINFO:
                    eventName = "SELECT_VIEWINFO";
                    category = "EV011";
                    SelectViewInfo(out desc);
                    break;

                /* Exposure time SmartHub Launcher */
                case SMARTHUB_LAUNCHER:
                    eventName = "SMARTHUB_LAUNCHER";
                    category = "PG001";
                    SmartHubLauncher(out desc);
                    break;

                /* Exposure time SmartHub Accelerator */
                case SMARTHUB_ACCEL:
                    eventName = "SMARTHUB_ACCEL";
                    category = "PG002";
                    SmartHubAccelerator(out desc);
                    break;

                /* Exposure time Live Accelerator */
                case LIVETV_ACCEL:
                    eventName = "LIVETV_ACCEL";
                    category = "PG003";
                    LiveTvAccelerator(out desc);
                    break;

                // Unhandled scenarios yield "NONE" for both name and category and an empty
                // description, without calling any builder.
                default:
                    eventName = "NONE";
                    category = "NONE";
                    desc = "";
                    break;
            }
        }

        /// <summary>
        /// Returns "key=value;" or "" when the value is null or empty. For example,
        /// Combine("posidx", "3") gives "posidx=3;" and Combine("ctype", null) gives "". Every
        /// emitted pair ends in ';', which the builders rely on when trimming.
        /// </summary>
        private string Combine(string s1, string s2)
        {
            if (string.IsNullOrEmpty(s2))
            {
                /* if it does not have the value  */
                return "";
            }
            return s1 + "=" + s2 + ";";
        }

        /// <summary>
        /// Builds the trailer shared by every description. It reads the SmartHub auto-start setting
        /// and normalises it to 1 or 0. rctype and sappver are fixed, and sappid is the package
        /// name from DB. Because ssoact, rctype and sappver are never empty, the trailer always
        /// contains at least one ';'.
        /// </summary>
        public void DefaultDescription(out string desc)
        {
            int autoStart;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SmartHubAutoStart, out autoStart);
            // Any stored value other than 1 counts as off; for example, 2 becomes 0.
            autoStart = (autoStart == 1) ? 1 : 0;
            desc = Combine("ssoact", (autoStart).ToString()) +
                    Combine("rctype", "RF") +
                    Combine("sappid", DB.PACKAGE_NAME) +
                    Combine("sappver", "1.000");
        }

        /// <summary>
        /// Launcher selection adds inref, tilecnt, atilecnt, posidx, ctype and cinfo. For example,
        /// InReference "home", TileCount 5, AcceleratorTileCount 2, PositionIndex 1 and null
        /// content fields give "inref=home;tilecnt=5;atilecnt=2;posidx=1;". The trailer is then
        /// added, and the result ends as "{inref=home;...;sappver=1.000}".
        /// </summary>
        public void SelectLauncher(out string desc)
        {
            desc =
                Combine("inref", InReference) +
                    Combine("tilecnt", TileCount + "") +
                    Combine("atilecnt", AcceleratorTileCount + "") +
                    Combine("posidx", PositionIndex + "") +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string dt;
            DefaultDescription(out dt);
            desc += dt;
            // Cuts at the last ';' to drop the final separator. The trailer always contains ';',
            // so LastIndexOf never returns -1 here.
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            // Braces go on only after trimming, so the closing brace follows the last value
            // directly.
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Same keys as SelectLauncher, with aposidx and the three accelerator fields (actype,
        /// acinfo, asecinfo) inserted before ctype and cinfo.
        /// </summary>
        public void SelectAccelerator(out string desc)
        {
            desc =
                Combine("inref", InReference) +
                    Combine("tilecnt", TileCount + "") +
                    Combine("atilecnt", AcceleratorTileCount + "") +
                    Combine("posidx", PositionIndex + "") +
                    Combine("aposidx", AcceleratorPositionIndex + "") +
                    Combine("actype", AcceleratorType) +
                    Combine("acinfo", AcceleratorInfo) +
                    Combine("asecinfo", AcceleratorSectionInfo) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);
            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Records both the original position (oposidx) and the new one (posidx) of the moved tile;
        /// atilecnt is not included here.
        /// </summary>
        public void SelectMove(out string desc)
        {
            Logger.Debug("");

            desc =
                Combine("inref", InReference) +
                    Combine("tilecnt", TileCount + "") +
                    Combine("oposidx", OrigianlPositionIndex + "") +
                    Combine("posidx", PositionIndex + "") +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }
        /// <summary>
        /// The smallest launcher set: inref, tilecnt, posidx, ctype and cinfo, with no accelerator
        /// count or accelerator fields.
        /// </summary>
        public void DeleteLauncher(out string desc)
        {
            desc =
                Combine("inref", InReference) +
                    Combine("tilecnt", TileCount + "") +
                    Combine("posidx", PositionIndex + "") +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);
            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Like SelectAccelerator but without aposidx: the tile's position is written, but the
        /// accelerator's is not.
        /// </summary>
        public void SelectAddToHome(out string desc)
        {
            desc =
                Combine("inref", InReference) +
                    Combine("tilecnt", TileCount + "") +
                    Combine("atilecnt", AcceleratorTileCount + "") +
                    Combine("posidx", PositionIndex + "") +
                    Combine("actype", AcceleratorType) +
                    Combine("acinfo", AcceleratorInfo) +
                    Combine("asecinfo", AcceleratorSectionInfo) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);
            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Writes the same key set, in the same order, as SelectAccelerator.
        /// </summary>
        public void DeleteAccelerator(out string desc)
        {
            desc =
                Combine("inref", InReference) +
                    Combine("tilecnt", TileCount + "") +
                    Combine("atilecnt", AcceleratorTileCount + "") +
                    Combine("posidx", PositionIndex + "") +
                    Combine("aposidx", AcceleratorPositionIndex + "") +
                    Combine("actype", AcceleratorType) +
                    Combine("acinfo", AcceleratorInfo) +
                    Combine("asecinfo", AcceleratorSectionInfo) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Like DeleteAccelerator without posidx; only the accelerator position (aposidx) is
        /// recorded.
        /// </summary>
        public void EditAccelerator(out string desc)
        {
            desc =
                Combine("inref", InReference) +
                    Combine("tilecnt", TileCount + "") +
                    Combine("atilecnt", AcceleratorTileCount + "") +
                    Combine("aposidx", AcceleratorPositionIndex + "") +
                    Combine("actype", AcceleratorType) +
                    Combine("acinfo", AcceleratorInfo) +
                    Combine("asecinfo", AcceleratorSectionInfo) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Only popcnt plus the trailer; for example, PopupCount 3 gives
        /// "{popcnt=3;ssoact=0;rctype=RF;sappid=...;sappver=1.000}".
        /// </summary>
        public void SelectMaxPop(out string desc)
        {
            desc =
                Combine("popcnt", PopupCount + "");

            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Writes the same key set, in the same order, as EditAccelerator.
        /// </summary>
        public void ClearAllAccelerator(out string desc)
        {
            desc =
                Combine("inref", InReference) +
                    Combine("tilecnt", TileCount + "") +
                    Combine("atilecnt", AcceleratorTileCount + "") +
                    Combine("aposidx", AcceleratorPositionIndex + "") +
                    Combine("actype", AcceleratorType) +
                    Combine("acinfo", AcceleratorInfo) +
                    Combine("asecinfo", AcceleratorSectionInfo) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);
            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Only count plus the trailer; no tile or content fields are read.
        /// </summary>
        public void SelectViewInfo(out string desc)
        {
            desc =
                Combine("count", Count + "");

            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }


        /// <summary>
        /// Launcher exposure record. du comes first, and opt and appbooting are always present as y
        /// or n. Here hidreason sits before ctype and cinfo, whereas the two accelerator exposure
        /// builders put it last.
        /// </summary>
        public void SmartHubLauncher(out string desc)
        {
            desc =
                Combine("du", Duration + "") +
                    Combine("tilecnt", TileCount + "") +
                    Combine("opt", ((AutoStart == 1) ? "y" : "n")) +
                    Combine("appbooting", ((AppBooting == 1) ? "y" : "n")) +
                    Combine("ctypelist", ContentTypeList) +
                    Combine("cinfolist", ContentInfoList) +
                    Combine("hidreason", HideReason) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Accelerator exposure record. It adds the section count and the quick-setting values
        /// before and after, and writes the preview lists under the actype/acinfo list keys.
        /// </summary>
        public void SmartHubAccelerator(out string desc)
        {
            desc =
                Combine("du", Duration + "") +
                    Combine("atilecnt", AcceleratorTileCount + "") +
                    Combine("seccnt", SectionCount + "") +
                    Combine("opt", ((AutoStart == 1) ? "y" : "n")) +
                    Combine("appbooting", ((AppBooting == 1) ? "y" : "n")) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo) +
                    Combine("qsetlist_pre", QuickSettingBefore) +
                    Combine("qsetlist_set", QuickSettingAfter) +
                    Combine("actypelist", PreviewTypeList) +
                    Combine("acinfolist", PreviewInfoList) +
                    Combine("hidreason", HideReason);
            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Live TV accelerator exposure record. Even with every string field null, the output still
        /// holds du, aos, alidx, atilecnt, seccnt, opt, appbooting and the trailer.
        /// </summary>
        public void LiveTvAccelerator(out string desc)
        {
            desc =
                Combine("du", Duration + "") +
                    Combine("aos", AccelOnScreen + "") +
                    Combine("alidx", RecommendCount + "") +
                    Combine("adbginfolist", RecommendList) +
                    Combine("adbginfo", RecommendSelected) +
                    Combine("atilecnt", AcceleratorTileCount + "") +
                    Combine("seccnt", SectionCount + "") +
                    Combine("opt", ((AutoStart == 1) ? "y" : "n")) +
                    Combine("appbooting", ((AppBooting == 1) ? "y" : "n")) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo) +
                    Combine("actypelist", PreviewTypeList) +
                    Combine("acinfolist", PreviewInfoList) +
                    Combine("hidreason", HideReason);

            string dt;
            DefaultDescription(out dt);
            desc += dt;
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }
    }
}
