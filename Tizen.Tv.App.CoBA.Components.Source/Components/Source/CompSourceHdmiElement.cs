/*
 * Builds the UI JSON, raw title and display title for an HDMI source element from its owning
 * component's SourceInfo. Update(state) first refreshes the icon paths, then works out whether the
 * source is current, then fills a SourceCommonData. It renders that data as a preview, a movable
 * launcher, a launcher or an icon-only launcher, and parses the title back out of the result. The
 * menu is built through SourceMenuCreator only when the parent is the original component, both at
 * construction and in UpdateMenu.
 */
using System;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json.Linq;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    class CompSourceHdmiElement : Element
    {
        /// <summary>
        /// Null when the entity is not a CompSourceHdmi; Update and UpdateMenu dereference it
        /// unchecked, so they require that type.
        /// </summary>
        private CompSourceHdmi parent;

        //HDMI Element value
        public string sourceIconPath;

        /// <summary>
        /// Launcher icon paths from the HDMI resource coordinator, used only in the launcher branch
        /// of Update.
        /// </summary>
        public string launcherFocusedIconPath;
        public string launcherUnfocusedIconPath;
        public string title;
        public string rawTitle;
        /// <summary>
        /// Last applied state; an explicit state passed to Update is compared against it to skip
        /// rebuilding unchanged JSON.
        /// </summary>
        public CurrentSourceState currentSourceState = CurrentSourceState.Unknown;

        public CompSourceHdmiElement(Entity entity) : base(entity)
        {
            parent = (entity as CompSourceHdmi);
            // Non-original components keep whatever menu the base class set up.
            if (parent != null && parent.IsOriginalComponent())
            {
                this.Menu = SourceMenuCreator.CreateSubMenuList(parent, this.Menu);
            }
        }

        /// <summary>
        /// Returns false only when an explicit state equals the stored one; Unknown always rebuilds
        /// and returns true.
        /// </summary>
        public bool Update(CurrentSourceState currentSourceState)
        {
            SourceInfo sourceInfo = parent.SourceInfo;
            // Icon Path
            UpdateIconPath(sourceInfo);

            // currentSourceState
            bool isCurrentSource = false;
            // Unknown means ask SourceManager, so the parameterless Update always re-queries the
            // current source.
            if (currentSourceState == CurrentSourceState.Unknown)
            {
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                this.currentSourceState = isCurrentSource ? CurrentSourceState.Selected : CurrentSourceState.Unselected;
            }
            else
            {
                // Example: stored Selected, call Update(Selected): icon paths were already
                // refreshed above, but UIJson and titles stay untouched and false is returned.
                if (this.currentSourceState == currentSourceState)
                {
                    FSLogger.Debug($"No change on currentSourceState : {currentSourceState.ToString()}");
                    return false;
                }
                isCurrentSource = (currentSourceState == CurrentSourceState.Selected);
                this.currentSourceState = currentSourceState;
            }

            // Build ResourceData
            string nonMbrFlag = SourceManager.GetInstance().IsMbrSupported() ? "" : ResourceSource.NON_MBR_FLAG;
            bool isMovable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            ResourceSource.SourceCommonData resourceData = new ResourceSource.SourceCommonData();
            // Original or movable components get the preview or movable layout, with power and
            // current-source data; all others get the launcher layout with launcher icons.
            if ((parent.IsOriginalComponent()) || (isMovable))
            {
                // An Invalid category counts as no signal and forces power_state to Off whatever
                // the reported power state is.
                bool noSignal = SourceManager.GetInstance().SourceCategory(sourceInfo) == SourceCategory.Invalid;
                resourceData.source = sourceInfo.SourceType.ToString() + nonMbrFlag;
                resourceData.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                resourceData.focused_icon = sourceIconPath;
                resourceData.current_source = isCurrentSource;
                resourceData.power_state = noSignal ? Convert.ToInt32(SourcePowerState.Off) : Convert.ToInt32(sourceInfo.PowerState);   // Set OFF if noSignal
                // True only for a movable component that came from hotplug, so a non-movable
                // original one always sends false.
                resourceData.from_hotplug = isMovable && parent.FromHotplug;
                FSLogger.Error($"  isMovable:{isMovable}   FromHotplug:{parent.FromHotplug}   result:{resourceData.from_hotplug}");
                this.UIJson = isMovable ? ResourceSource.SourceLauncherMovable(resourceData) : ResourceSource.SourcePreview(resourceData);
            }
            else
            {
                // A true result selects the icon-only launcher type instead of the titled
                // launcher.
                bool noTitle = CheckNoTitle();
                resourceData.source = sourceInfo.SourceType.ToString() + nonMbrFlag;
                resourceData.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                resourceData.focused_icon = launcherFocusedIconPath;
                resourceData.unfocused_icon = launcherUnfocusedIconPath;
                this.UIJson = ResourceSource.SourceLauncher(resourceData, noTitle ? ResourceSource.ComponentType.SourceLauncherIcon : ResourceSource.ComponentType.SourceLauncher);
            }
            FSLogger.Debug(this.UIJson);
            // Always built with the SourceLauncher type, whichever branch produced UIJson.
            rawTitle = ResourceSource.SourceRawTitle(resourceData, ResourceSource.ComponentType.SourceLauncher);
            FSLogger.Debug($"ID: [{parent.ID}]   rawTitle: [{rawTitle}]");
            // Must run after UIJson is assigned, because it parses that JSON.
            ExtractTitle();
            return true;
        }

        public void UpdateMenu()
        {
            if (parent.IsOriginalComponent())
            {
                this.Menu = SourceMenuCreator.CreateSubMenuList(parent, this.Menu);
            }
        }


        // HDMI dependent handlign //////////////////////////////////////////////////////
        private void UpdateIconPath(SourceInfo sourceInfo)
        {
            // The coordinator yields a (preview, focused, unfocused) tuple; sourceInfo.IconPath
            // overrides the preview item. On any exception all three paths are nulled so no stale
            // path remains.
            try
            {
                IResourceCoordinatorFactory factory = new HdmiResourceCoordinatorFactory();
                IResourceCoordinator hdmiResourceCoordinator = factory.CreateResourceCoordinator();
                Tuple<string, string, string> iconPathTuple;
                hdmiResourceCoordinator.CoordinateIconPath(sourceInfo, out iconPathTuple);
                this.sourceIconPath = sourceInfo.IconPath ?? iconPathTuple?.Item1;
                this.launcherFocusedIconPath = iconPathTuple?.Item2;
                this.launcherUnfocusedIconPath = iconPathTuple?.Item3;
                FSLogger.Debug(sourceIconPath + " | " + launcherFocusedIconPath + " | " + launcherUnfocusedIconPath);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                this.sourceIconPath = null;
                this.launcherFocusedIconPath = null;
                this.launcherUnfocusedIconPath = null;
            }
        }

        private void ExtractTitle()
        {
            try
            {
                // Invalid JSON, or a missing "title" key (the indexer returns null and ToString
                // then throws), falls back to the SourceType name.
                JObject json = JObject.Parse(this.UIJson);
                title = json["title"].ToString();
                FSLogger.Debug("Extracted Tile : " + title);
            }
            catch (Exception e)
            {
                FSLogger.Debug($"No Title : {e}");
                title = parent.SourceInfo.SourceType.ToString();
            }
        }

        /// <summary>
        /// Decides whether the icon-only launcher is used. An undecided device type returns false
        /// when EditDeviceType is set or when the source is neither user-edited nor has icons.
        /// Otherwise the result is true when UnregisteredNoConfiguration is set or icons are
        /// available.
        /// </summary>
        private bool CheckNoTitle()
        {
            bool noSignal = parent.SourceInfo.Conditions.HasFlag(SourceCondition.UnregisteredNoConfiguration);

            bool deviceConnected = parent.SourceInfo.Conditions.HasFlag(SourceCondition.NotSupportedVersion);
            // Requires the NotSupportedVersion flag and both launcher icon paths non-empty.
            bool isIconAvailable = deviceConnected && !(string.IsNullOrEmpty(parent.SourceInfo.LauncherFocusedIconPath) || string.IsNullOrEmpty(parent.SourceInfo.LauncherUnfocusedIconPath));


            bool isAnyDevice = parent.SourceInfo.Conditions.HasFlag(SourceCondition.DeviceTypeNotDecided);
            var deviceType = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem(parent.SourceInfo.SourceCategory.ToString());
            bool isUserEditedSource = CompSourceCommon.IsUserEditedSource(parent.SourceInfo, deviceType);
            if (isAnyDevice && (!string.IsNullOrEmpty(parent.SourceInfo.EditDeviceType) || !(isUserEditedSource || isIconAvailable)))
            {
                return false;
            }

            return noSignal || isIconAvailable;
        }

        public override void Update()
        {
            FSLogger.Debug("Update");
            Update(CurrentSourceState.Unknown);
        }
        // HDMI dependent handlign //////////////////////////////////////////////////////
    }
}
