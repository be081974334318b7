/*
 * Builds the UI JSON, icon paths and display title for one HDMI source, reading its SourceInfo
 * from the parent CompSourceHdmi. Update(ECurrentSourceState) does the work in order: it resolves
 * the icon paths, settles whether the source is current, and picks one of three JSON shapes
 * (movable launcher, preview, or launcher with or without a title). It then parses the title back
 * out of that JSON. The parameterless Update override asks SourceManager for the state. For
 * original components, the constructor and UpdateMenu rebuild the sub menu through
 * SourceMenuCreator, which hands back the existing list when its item set is unchanged.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

using S = Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    /// <summary>
    /// Hdmi Element(screen) definition
    /// </summary>
    internal class CompSourceHdmiElement : Element
    {
        /// <summary>
        /// The constructing entity as a CompSourceHdmi, or null if it is another type; every Update
        /// path reads SourceInfo through it.
        /// </summary>
        private CompSourceHdmi parent;
        /// <summary>
        /// Set by UpdateIconPath on each Update. The source icon prefers SourceInfo.IconPath, while
        /// the two launcher icons come only from the coordinator. All three become null if
        /// coordination throws.
        /// </summary>
        public string sourceIconPath;
        public string launcherFocusedIconPath;
        public string launcherUnfocusedIconPath;
        /// <summary>
        /// title holds the "title" value parsed from UIJson, or the source type name when parsing
        /// fails. rawTitle is built by SourceRawTitle from the most recent data.
        /// </summary>
        public string title;
        public string rawTitle;

        /// <summary>
        /// Last state applied by Update. It is Unknown until the first call, Selected or Unselected
        /// when derived from SourceManager, and otherwise whatever state the caller passed.
        /// </summary>
        private ECurrentSourceState currentSourceState = ECurrentSourceState.Unknown;

        public CompSourceHdmiElement(Entity entity) : base(entity)
        {
            parent = entity as CompSourceHdmi;

            // Only an original component gets a sub menu. Passing the current Menu lets
            // SourceMenuCreator return it unchanged when its items already match.
            if (parent != null && parent.IsOriginalComponent())
            {
                //Create Sub Menu !!!
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Unknown means "ask SourceManager"; any other state is taken as given. Returns false only
        /// when a given state equals the cached one, so the JSON, rawTitle and title are left
        /// untouched.
        /// </summary>
        public bool Update(ECurrentSourceState currentSourceState)
        {
            SourceInfo sourceInfo = parent.SourceInfo;

            UpdateIconPath(sourceInfo);

            bool is_current_source = false;

            // Unknown skips the cache comparison and always rebuilds, so two Update() calls in a
            // row both return true.
            if (currentSourceState == ECurrentSourceState.Unknown)
            {
                is_current_source = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                this.currentSourceState = (is_current_source == true) ? ECurrentSourceState.Selected : ECurrentSourceState.Unselected;
            }
            else
            {
                // The cache starts as Unknown, so the first non-Invalid call always rebuilds.
                if (this.currentSourceState == currentSourceState)
                {
                    Logger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    return false;
                }

                is_current_source = currentSourceState == ECurrentSourceState.Selected;
                this.currentSourceState = currentSourceState;
            }

            // Without Mbr support, S.NON_MBR_FLAG is appended to the source type name; with
            // support, the bare type name is used.
            string nonMbrFlag = SourceManager.GetInstance().IsMbrSupported() ? "" : S.NON_MBR_FLAG;

            // Movability and originality choose the layout: the full data below for original or
            // movable components, otherwise the launcher layout.
            bool isMovable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);

            S.SourceCommonData data = new S.SourceCommonData();
            if (parent.IsOriginalComponent() || isMovable)
            {
                // A static media player source would always show as powered off; the source manager
                // knows no such category (Invalid is never a source's category), so PowerState decides.
                bool isOffState = SourceManager.GetInstance().SourceCategory(sourceInfo) == ESourceCategory.Invalid;

                data.source = sourceInfo.SourceType.ToString() + nonMbrFlag;
                data.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                data.focused_icon = sourceIconPath;
                data.current_source = is_current_source;
                data.power_state = isOffState ? Convert.ToInt32(ESourcePowerState.Off) : Convert.ToInt32(sourceInfo.PowerState);

                // Only a movable component carries the parent's hotplug flag; an original,
                // non-movable one always reports false.
                data.from_hotplug = isMovable ? parent.FromHotplug : false;

                Logger.Error(string.Format("  isMovable:{0}   FromHotplug:{1}   result:{2}",
                    isMovable, parent.FromHotplug, data.from_hotplug));

                UIJson = isMovable ? S.SourceLauncherMovable(data) // For Movable, Original
                                   : S.SourcePreview(data);        // For Original, Locked, Favourite
            }
            else
            {
                // In the launcher layout, CheckNoTitle selects SourceLauncherIcon in place of
                // SourceLauncher. This data carries both icons but no power or current-source
                // state.
                bool isNoTitle = CheckNoTitle();

                data.source = sourceInfo.SourceType.ToString() + nonMbrFlag;
                data.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                data.focused_icon = launcherFocusedIconPath;
                data.unfocused_icon = launcherUnfocusedIconPath;

                UIJson = S.SourceLauncher(data, isNoTitle ? S.EComponentType.SourceLauncherIcon : S.EComponentType.SourceLauncher);
            }

            Logger.Debug(UIJson);

            // Built from the same data in every branch and always with the SourceLauncher type,
            // whichever layout produced UIJson.
            rawTitle = S.SourceRawTitle(data, S.EComponentType.SourceLauncher);
            Logger.Debug(string.Format("ID: [{0}]   rawTitle: [{1}]", parent.ID, rawTitle));

            // Must run after UIJson is assigned, because the title is parsed from it.
            ExtractTitle();

            return true;
        }

        public void UpdateMenu()
        {
            if (parent.IsOriginalComponent())
            {
                //Create Sub Menu !!!
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        private void UpdateIconPath(SourceInfo sourceInfo)
        {
            try
            {
                // The coordinator supplies a fallback source icon plus focused and unfocused
                // launcher icons as a tuple. A null tuple leaves all three null unless
                // SourceInfo.IconPath is set.
                new HdmiResourceCoordinatorFactory().CreateResourceCoordinator().CoordinateIconPath(sourceInfo, out Tuple<string, string, string> iconPathTupe);

                sourceIconPath = sourceInfo.IconPath ?? iconPathTupe?.Item1;
                launcherFocusedIconPath = iconPathTupe?.Item2;
                launcherUnfocusedIconPath = iconPathTupe?.Item3;

                Logger.Debug(string.Format("{0} | {1} | {2}", sourceIconPath, launcherFocusedIconPath, launcherUnfocusedIconPath));
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Exception: {0}", e));

                sourceIconPath = null;
                launcherFocusedIconPath = null;
                launcherUnfocusedIconPath = null;
            }
        }

        private void ExtractTitle()
        {
            try
            {
                JObject jObject = JObject.Parse(UIJson);
                // A missing "title" key makes the indexer return null, and ToString then throws
                // into the catch. So a JSON with no title yields the source type name.
                title = jObject["title"].ToString();

                Logger.Debug(string.Format("Extracted Tile : {0}", title));
            }
            catch (Exception e)
            {
                Logger.Debug(string.Format("No Title : {0}", e));

                title = parent.SourceInfo.SourceType.ToString();
            }
        }

        /// <summary>
        /// Returns true, which hides the launcher title, when the source is unregistered without
        /// configuration or flagged as an unsupported version. Exception: if the device type is
        /// undecided and either an edited device type exists or the source is neither user-edited
        /// nor unsupported, it returns false.
        /// </summary>
        private bool CheckNoTitle()
        {
            bool isUnregisteredNoConfiguration = (parent.SourceInfo.Conditions & ESourceCondition.UnregisteredNoConfiguration) == ESourceCondition.UnregisteredNoConfiguration;
            // This condition counts only when the focused icon lies under the launcher brand-logo base
            // path; a null icon path makes it false.
            bool isNotSupportedVersion = (parent.SourceInfo.Conditions & ESourceCondition.NotSupportedVersion) == ESourceCondition.NotSupportedVersion
                                        && launcherFocusedIconPath?.StartsWith(BrandLogo.GetInstance().BasePath(BrandLogo.EBrandLogoType.Launcher)) == true;

            bool isDeviceTypeNotDecided = (parent.SourceInfo.Conditions & ESourceCondition.DeviceTypeNotDecided) == ESourceCondition.DeviceTypeNotDecided;

            S.EEditMenuItem menu_item = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem(parent.SourceInfo.SourceCategory.ToString());
            bool isUserEdited = CompSourceCommon.IsUserEditedSource(parent.SourceInfo, menu_item);

            // Example: DeviceTypeNotDecided and UnregisteredNoConfiguration are set,
            // EditDeviceType is empty, and the source is neither user-edited nor unsupported. The
            // negated term is then true, so false is returned and the title stays.
            if (isDeviceTypeNotDecided == true && (string.IsNullOrEmpty(parent.SourceInfo.EditDeviceType) == false || !(isUserEdited || isNotSupportedVersion)))
            {
                return false;
            }

            return isUnregisteredNoConfiguration || isNotSupportedVersion;
        }

        public override void Update()
        {
            Logger.Debug("Update");
            // Unknown forces a SourceManager lookup and a full rebuild, so the result is always
            // true and is discarded here.
            Update(ECurrentSourceState.Unknown);
        }
    }
}
