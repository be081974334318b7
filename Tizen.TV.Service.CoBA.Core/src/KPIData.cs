/*
 * Builds the description text for KPI event logs from one record of tile, accelerator and session
 * values. A caller fills the public fields and calls GetEventInformation, which maps the event
 * kind to an event name and category code and then runs one builder for that kind. Each builder
 * chains Combine calls into "key=value;" pairs, and all but SelectMoreSetting then append
 * DefaultDescription's device and app pairs. It then drops the final ';' and wraps the text in
 * braces. Fields the chosen builder does not read are ignored, and null or empty string fields are
 * left out of the text.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// One mutable record per event, with the same fields shared across event kinds. Only the
    /// fields read by the builder for the chosen kind affect the output.
    /// </summary>
    internal class KPIData
    {
        /// <summary>
        /// Chooses both the event name and category and which builder formats the description in
        /// GetEventInformation.
        /// </summary>
        public enum TcNameType
        {
            SMARTHUB_LAUNCHER,      // Smarthub launcher duration
            SMARTHUB_ACCEL,         // Smarthub accelerator duration
            LIVETV_ACCEL,           // LiveTb Accelerator Duration
            SELECT_LAUNCHER,        // User interaction at launcher
            SELECT_ACCEL,           // User interaction at accelerator
            SELECT_MOVE,            // User Move the tile
            DEL_LAUNCHER,           // Remove the tile to trash
            SELECT_ADDTOHOME,       // Remove the accelerator to home
            DEL_ACCEL,              // Select the delect in popup
            EDIT_ACCEL,             // Select the edit from the accelerators
            SELECT_MAXPOP,          // Select the maximum tiles in the trashcan
            CLEARALL_ACCEL,         // Select tha clear all in the accelerartor
            SELECT_SAVE,            // ** REMOVED - Select the save in both popup
            SELECT_VIEWINFO,        // View popup
            SELECT_MORESETTING,     // QuickSetting
            GAME_POPUP,             // [GAMEPPOULUS] Smarthub Game invoke popup
            GAME_EXE,               // [GAMEPOPULUS] Smarthub Game Ecx
            GAME_CLICK,             // [GAMEPOPULUS] Smarthub Game Clicked
            NONE
        }

        /// <summary>
        /// These defaults mark an unset record. NONE goes to the default case, and null strings are
        /// dropped by Combine, while zero ints are still written, e.g. "tilecnt=0;".
        /// </summary>
        public TcNameType TcName = TcNameType.NONE;
        /// <summary>
        /// KPILogger.Send overwrites this with the logger's current value just before the
        /// description is built, so a caller's value does not survive that path.
        /// </summary>
        public string InReference = null;
        public int TileCount = 0;
        public int AcceleratorTileCount = 0;
        public int OrigianlPositionIndex = 0;
        public int PositionIndex = 0;
        public int AcceleratorPositionIndex = 0;
        public string AcceleratorType = null;
        public string AcceleratorInfo = null;
        public string AcceleratorSectionInfo = null;
        public string ContentType = null;
        public string ContentInfo = null;
        public RemoteType CurrentRemoteType = RemoteType.IR;

        public int Count = 0;
        public int PopupCount = 0;
        public string HideReason = null;
        public int Duration = 0;
        /// <summary>
        /// AutoStart and AppBooting are read as flags: only 1 is written as "y" (opt=y,
        /// appbooting=y), and any other value, such as 0 or 2, becomes "n".
        /// </summary>
        public int AutoStart = 0;
        public int AppBooting = 0;
        public string ContentTypeList = null;
        public string ContentInfoList = null;
        public int SectionCount = 0;
        public string PreviewTypeList = null;
        public string PreviewInfoList = null;
        public string QuickSettingBefore = null;
        public string QuickSettingAfter = null;
        public int AccelOnScreen = 0;
        public int RecommendCount = 0;
        public string RecommendList = null;
        public string RecommendSelected = null;
        public string SelectedQs = null;            // selectedqs multi-value
        public string SelectedFn = null;            // selectedfn

        /// <summary>
        /// Assigns all three out values for every tcName, and desc starts empty so the default case
        /// also leaves it assigned. The switch reads the tcName argument, not the TcName field;
        /// KPILogger.Send passes the field. Codes EV001 to EV012 go to selection events (EV010 is
        /// never produced) and PG001 to PG003 go to session-duration events.
        /// </summary>
        public void GetEventInformation(TcNameType tcName, out string eventName, out string category, out string desc)
        {
            desc = "";
            switch (tcName)
            {
                case TcNameType.SELECT_LAUNCHER:
                    eventName = "SELECT_LAUNCHER";
                    category = "EV001";
                    SelectLauncher(out desc);
                    break;

                case TcNameType.SELECT_ACCEL:
                    eventName = "SELECT_ACCEL";
                    category = "EV002";
                    SelectAccelerator(out desc);
                    break;

                case TcNameType.SELECT_MOVE:
                    eventName = "SELECT_MOVE";
                    category = "EV003";
                    SelectMove(out desc);
                    break;

                case TcNameType.DEL_LAUNCHER:
                    eventName = "DEL_LAUNCHER";
                    category = "EV004";
                    DeleteLauncher(out desc);
                    break;

                case TcNameType.SELECT_ADDTOHOME:
                    eventName = "SELECT_ADDTOHOME";
                    category = "EV005";
                    SelectAddToHome(out desc);
                    break;

                case TcNameType.DEL_ACCEL:
                    eventName = "DEL_ACCEL";
                    category = "EV006";
                    DeleteAccelerator(out desc);
                    break;

                case TcNameType.EDIT_ACCEL:
                    eventName = "EDIT_ACCEL";
                    category = "EV007";
                    EditAccelerator(out desc);
                    break;

                case TcNameType.SELECT_MAXPOP:
                    eventName = "SELECT_MAXPOP";
                    category = "EV008";
                    SelectMaxPop(out desc);
                    break;

                case TcNameType.CLEARALL_ACCEL:
                    eventName = "CLEARALL_ACCEL";
                    category = "EV009";
                    ClearAllAccelerator(out desc);
                    break;

                case TcNameType.SELECT_VIEWINFO:
                    eventName = "SELECT_VIEWINFO";
                    category = "EV011";
                    SelectViewInfo(out desc);
                    break;

                case TcNameType.SELECT_MORESETTING:
                    eventName = "SELECT_MORESETTING";
                    category = "EV012";
                    SelectMoreSetting(out desc);
                    break;

                case TcNameType.SMARTHUB_LAUNCHER:
                    eventName = "SMARTHUB_LAUNCHER";
                    category = "PG001";
                    SmartHubLauncher(out desc);
                    break;

                case TcNameType.SMARTHUB_ACCEL:
                    eventName = "SMARTHUB_ACCEL";
                    category = "PG002";
                    SmartHubAccelerator(out desc);
                    break;

                case TcNameType.LIVETV_ACCEL:
                    eventName = "LIVETV_ACCEL";
                    category = "PG003";
                    LiveTvAccelerator(out desc);
                    break;

                // Reached by SELECT_SAVE, GAME_POPUP, GAME_EXE, GAME_CLICK and NONE, since none of
                // them has a case above.
                default:
                    eventName = "NONE";
                    category = "NONE";
                    desc = "";
                    break;
            }
        }

        /// <summary>
        /// Returns "" when s2 is null or empty, so optional string fields vanish from the output;
        /// s1 is not checked. Example: Combine("ctype", "app") gives "ctype=app;", while
        /// Combine("ctype", null) gives "". Ints passed through ToString are never empty, so they
        /// always appear.
        /// </summary>
        private string Combine(string s1, string s2)
        {
            if (!string.IsNullOrEmpty(s2))
            {
                return s1 + "=" + s2 + ";";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Supplies the pairs shared by every event except SELECT_MORESETTING, and reads them fresh
        /// from FSConfigAdapter on each call. ssoact is always written, so the result always
        /// contains a ';', and the builders' LastIndexOf trimming depends on that.
        /// </summary>
        public void DefaultDescription(out string desc)
        {
            int ssoAct = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SsoActivate, out ssoAct);
            // Normalizes any config value other than 1 to 0, e.g. 2 or -1 both become 0, so ssoact
            // is only ever 0 or 1.
            ssoAct = ssoAct == 1 ? 1 : 0;

            string rcType;
            // rctype and sappver are written only when the config read yields a non-empty string;
            // otherwise Combine drops them.
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.REMOTE_CONTROL, out rcType);

            string sAppVer;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.APPS_VERSION, out sAppVer);
            // A stored version of "0" is reported as "1.000"; any other value passes through
            // unchanged.
            sAppVer = sAppVer == "0" ? "1.000" : sAppVer;

            desc = Combine("ssoact", ssoAct.ToString()) +
                    Combine("rctype", rcType) +
                    Combine("sappid", DB.PACKAGE_NAME) +
                    Combine("sappver", sAppVer);
        }

        /// <summary>
        /// Launcher tile selection. Example: with InReference "shkey", TileCount 8,
        /// AcceleratorTileCount 3, PositionIndex 2 and null content fields, the event part is
        /// "inref=shkey;tilecnt=8;atilecnt=3;posidx=2;". The default pairs are appended, and after
        /// trimming the result is "{inref=shkey;tilecnt=8;atilecnt=3;posidx=2;ssoact=0;...}".
        /// </summary>
        public void SelectLauncher(out string desc)
        {
            desc = Combine("inref", InReference) +
                    Combine("tilecnt", TileCount.ToString()) +
                    Combine("atilecnt", AcceleratorTileCount.ToString()) +
                    Combine("posidx", (PositionIndex).ToString()) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            // The default pairs always follow the event pairs, so the output lists the event keys
            // first and then ssoact, rctype, sappid and sappver.
            string addition;
            DefaultDescription(out addition);
            desc += addition;

            // Cuts at the last ';', removing only the trailing separator. LastIndexOf cannot
            // return -1 here because DefaultDescription always adds ssoact.
            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Like SelectLauncher, but also writes the accelerator position and the type, info and
        /// section info of the chosen accelerator tile.
        /// </summary>
        public void SelectAccelerator(out string desc)
        {
            desc = Combine("inref", InReference) +
                    Combine("tilecnt", TileCount.ToString()) +
                    Combine("atilecnt", AcceleratorTileCount.ToString()) +
                    Combine("posidx", (PositionIndex).ToString()) +
                    Combine("aposidx", (AcceleratorPositionIndex).ToString()) +
                    Combine("actype", AcceleratorType) +
                    Combine("acinfo", AcceleratorInfo) +
                    Combine("asecinfo", AcceleratorSectionInfo) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Tile move: writes the original and the new position side by side. The debug call only
        /// marks entry.
        /// </summary>
        public void SelectMove(out string desc)
        {
            FSLogger.Debug();
            desc = Combine("inref", InReference) +
                    Combine("tilecnt", TileCount.ToString()) +
                    Combine("oposidx", (OrigianlPositionIndex).ToString()) +
                    Combine("posidx", (PositionIndex).ToString()) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Tile deletion from the launcher, so no accelerator fields are written.
        /// </summary>
        public void DeleteLauncher(out string desc)
        {
            desc = Combine("inref", InReference) +
                    Combine("tilecnt", TileCount.ToString()) +
                    Combine("posidx", (PositionIndex).ToString()) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Same keys as SelectAccelerator except aposidx, which is not written here.
        /// </summary>
        public void SelectAddToHome(out string desc)
        {
            desc = Combine("inref", InReference) +
                    Combine("tilecnt", TileCount.ToString()) +
                    Combine("atilecnt", AcceleratorTileCount.ToString()) +
                    Combine("posidx", (PositionIndex).ToString()) +
                    Combine("actype", AcceleratorType) +
                    Combine("acinfo", AcceleratorInfo) +
                    Combine("asecinfo", AcceleratorSectionInfo) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// DeleteAccelerator, EditAccelerator and ClearAllAccelerator write the same keys in the
        /// same order. Only the event name and category chosen in GetEventInformation tell them
        /// apart.
        /// </summary>
        public void DeleteAccelerator(out string desc)
        {
            desc = Combine("inref", InReference) +
                    Combine("tilecnt", TileCount.ToString()) +
                    Combine("atilecnt", AcceleratorTileCount.ToString()) +
                    Combine("aposidx", (AcceleratorPositionIndex).ToString()) +
                    Combine("actype", AcceleratorType) +
                    Combine("acinfo", AcceleratorInfo) +
                    Combine("asecinfo", AcceleratorSectionInfo) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Produces the same text as DeleteAccelerator for the same field values.
        /// </summary>
        public void EditAccelerator(out string desc)
        {
            desc = Combine("inref", InReference) +
                    Combine("tilecnt", TileCount.ToString()) +
                    Combine("atilecnt", AcceleratorTileCount.ToString()) +
                    Combine("aposidx", (AcceleratorPositionIndex).ToString()) +
                    Combine("actype", AcceleratorType) +
                    Combine("acinfo", AcceleratorInfo) +
                    Combine("asecinfo", AcceleratorSectionInfo) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Writes only the popup count plus the default pairs; popcnt is always present because it
        /// is an int.
        /// </summary>
        public void SelectMaxPop(out string desc)
        {
            desc = Combine("popcnt", PopupCount.ToString());

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Produces the same text as DeleteAccelerator for the same field values.
        /// </summary>
        public void ClearAllAccelerator(out string desc)
        {
            desc = Combine("inref", InReference) +
                    Combine("tilecnt", TileCount.ToString()) +
                    Combine("atilecnt", AcceleratorTileCount.ToString()) +
                    Combine("aposidx", (AcceleratorPositionIndex).ToString()) +
                    Combine("actype", AcceleratorType) +
                    Combine("acinfo", AcceleratorInfo) +
                    Combine("asecinfo", AcceleratorSectionInfo) +
                    Combine("ctype", ContentType) +
                    Combine("cinfo", ContentInfo);

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Writes only Count plus the default pairs. Example: Count 4 gives "count=4;" followed by
        /// the defaults, then trimming and braces.
        /// </summary>
        public void SelectViewInfo(out string desc)
        {
            desc = Combine("count", Count.ToString());

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// The only builder that skips DefaultDescription, so both pairs can be absent. With
        /// SelectedQs and SelectedFn null the text is empty and LastIndexOf returns -1. The guard
        /// then skips the trim and the result is "{}"; without the guard, Substring would throw in
        /// that case.
        /// </summary>
        public void SelectMoreSetting(out string desc)
        {
            desc =
                Combine("selectedqs", SelectedQs) +
                Combine("selectedfn", SelectedFn);

            int lastIndex = desc.LastIndexOf(';');
            if (lastIndex >= 0)
            {
                desc = desc.Substring(0, lastIndex);
            }
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Launcher session. du is the duration in whole seconds and the two flags become y or n.
        /// ContentTypeList, ContentInfoList and HideReason are written as given.
        /// </summary>
        public void SmartHubLauncher(out string desc)
        {
            desc =
                Combine("du", Duration.ToString()) +
                Combine("tilecnt", TileCount.ToString()) +
                Combine("opt", (AutoStart == 1) ? ("y") : ("n")) +
                Combine("appbooting", (AppBooting == 1) ? ("y") : ("n")) +
                Combine("inref", InReference) +
                Combine("ctypelist", ContentTypeList) +
                Combine("cinfolist", ContentInfoList) +
                Combine("hidreason", HideReason) +
                Combine("ctype", ContentType) +
                Combine("cinfo", ContentInfo);

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Accelerator session. Adds the quick setting values from before and after the session as
        /// qsetlist_pre and qsetlist_set. The preview lists go under the actypelist and acinfolist
        /// keys.
        /// </summary>
        public void SmartHubAccelerator(out string desc)
        {
            desc =
                Combine("du", Duration.ToString()) +
                Combine("atilecnt", AcceleratorTileCount.ToString()) +
                Combine("seccnt", SectionCount.ToString()) +
                Combine("opt", (AutoStart == 1) ? ("y") : ("n")) +
                Combine("appbooting", (AppBooting == 1) ? ("y") : ("n")) +
                Combine("inref", InReference) +
                Combine("ctype", ContentType) +
                Combine("cinfo", ContentInfo) +
                Combine("qsetlist_pre", QuickSettingBefore) +
                Combine("qsetlist_set", QuickSettingAfter) +
                Combine("actypelist", PreviewTypeList) +
                Combine("acinfolist", PreviewInfoList) +
                Combine("hidreason", HideReason);

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

        /// <summary>
        /// Live TV accelerator session. RecommendCount is written under alidx, and the
        /// recommendation list and the selected entry under adbginfolist and adbginfo, ahead of the
        /// shared accelerator keys.
        /// </summary>
        public void LiveTvAccelerator(out string desc)
        {
            desc =
                 Combine("du", Duration.ToString()) +
                 Combine("aos", AccelOnScreen.ToString()) +
                 Combine("alidx", RecommendCount.ToString()) +
                 Combine("adbginfolist", RecommendList) +
                 Combine("adbginfo", RecommendSelected) +
                 Combine("atilecnt", AcceleratorTileCount.ToString()) +
                 Combine("seccnt", SectionCount.ToString()) +
                 Combine("opt", (AutoStart == 1) ? ("y") : ("n")) +
                 Combine("appbooting", (AppBooting == 1) ? ("y") : ("n")) +
                 Combine("inref", InReference) +
                 Combine("ctype", ContentType) +
                 Combine("cinfo", ContentInfo) +
                 Combine("actypelist", PreviewTypeList) +
                 Combine("acinfolist", PreviewInfoList) +
                 Combine("hidreason", HideReason);

            string addition;
            DefaultDescription(out addition);
            desc += addition;

            desc = desc.Substring(0, desc.LastIndexOf(';'));
            desc = "{" + desc + "}";
        }

    }
}
