/*
 * Builds the UI JSON, display title and icon paths for one AV source entry from the owning
 * CompSourceAV's SourceInfo. Update first resolves the icon paths. It then settles whether this
 * source is the current one, either by asking SourceManager or by trusting the state passed in.
 * Next it picks one of three JSON layouts, depending on whether the component is original and
 * whether it is waiting for a user response. The JSON is stored in UIJson and the title is read
 * back out of it, so UIJson must be built before ExtractTitle runs.
 */
using System;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json.Linq;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;
using BPI = Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    internal class CompSourceAVElement : BPI.Element
    {
        /// <summary>
        /// Set once from the constructor's entity; it is null if that entity is not a CompSourceAV.
        /// </summary>
        private CompSourceAV parent;

        /// <summary>
        /// Last selection state seen by Update; a repeat of the same Selected or Unselected value
        /// is detected against it and skips the rebuild.
        /// </summary>
        private CurrentSourceState currentSourceState = CurrentSourceState.Unknown;

        /// <summary>
        /// All three paths are rewritten by UpdateIconPath on every Update, and all are null after
        /// a failed coordination.
        /// </summary>
        public string sourceIconPath;
        public string launcherFocusedIconPath;
        public string launcherUnfocusedIconPath;

        /// <summary>
        /// Taken from the "title" key of UIJson, or the source type name when that key or the JSON
        /// is unusable.
        /// </summary>
        public string title;
        public string rawTitle;

        /// <summary>
        /// Constructor
        /// </summary>
        public CompSourceAVElement(BPI.Entity entity) : base(entity)
        {
            // Only an original CompSourceAV gets the sub-menu; any other entity keeps the base
            // Menu.
            parent = entity as CompSourceAV;
            if (parent != null && parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Update UI data
        /// </summary>
        public bool Update(CurrentSourceState currentSourceState)
        {
            SourceInfo sourceInfo = parent.SourceInfo;

            UpdateIconPath(sourceInfo);

            bool bCurrentSource = false;

            // Unknown forces a fresh query, so this path never takes the no-change exit and always
            // rebuilds.
            if (currentSourceState == CurrentSourceState.Unknown)
            {
                bCurrentSource = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                this.currentSourceState = (bCurrentSource) ?
                    CurrentSourceState.Selected : CurrentSourceState.Unselected;
            }
            else
            {
                // A known state equal to the cached one means nothing changed; false tells the
                // caller no UI data was rebuilt.
                if (this.currentSourceState == currentSourceState) {
                    FSLogger.Debug("No change on currentSourceState : " + currentSourceState);
                    return false;
                }
                bCurrentSource = (currentSourceState == CurrentSourceState.Selected);
                this.currentSourceState = currentSourceState;
            }

            // Movable means a non-original component whose status is WaitingForUserResponse.
            var isMovable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            var commonData = new SourceCommonData();

            // Original or movable components get the current-source flag and power state. For
            // example, original and not waiting gives SourcePreview, non-original but waiting
            // gives SourceLauncherMovable, and non-original not waiting falls to the plain
            // launcher below.
            if (parent.IsOriginalComponent() | isMovable)
            {
                commonData.source = sourceInfo.SourceType.ToString();
                // The user-edited name wins over the detected name; if both are null, the title is
                // null.
                commonData.title = (sourceInfo.EditName ?? sourceInfo.DetectedName) ?? null;
                commonData.focused_icon = sourceIconPath;
                commonData.current_source = bCurrentSource;
                commonData.power_state = Convert.ToInt32(sourceInfo.PowerState);

                UIJson = (isMovable) ? SourceLauncherMovable(commonData) : SourcePreview(commonData);
            }
            else
            {
                commonData.source = sourceInfo.SourceType.ToString();
                commonData.title = (sourceInfo.EditName ?? sourceInfo.DetectedName) ?? null;
                commonData.focused_icon = launcherFocusedIconPath;
                commonData.unfocused_icon = launcherUnfocusedIconPath;

                UIJson = SourceLauncher(commonData, ComponentType.SourceLauncher);
            }

            FSLogger.Debug(UIJson);

            // rawTitle is always built with ComponentType.SourceLauncher, whatever layout was
            // chosen for UIJson.
            this.rawTitle = SourceRawTitle(commonData, ComponentType.SourceLauncher);

            FSLogger.Debug($"ID: [{parent.ID}]   rawTitle: [{rawTitle}]");

            // Must follow the UIJson assignment, because the title is parsed out of it.
            ExtractTitle();

            return true;
        }

        /// <summary>
        /// Update Menu
        /// </summary>
        public void UpdateMenu()
        {
            if (parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Update IconPath
        /// </summary>
        private void UpdateIconPath(SourceInfo sourceInfo)
        {
            try
            {
                // A new factory and coordinator are created on each call; nothing is kept between
                // updates.
                IResourceCoordinatorFactory resourceCoordinatorFactory =
                    new AVResourceCoordinatorFactory();
                IResourceCoordinator coordinator =
                    resourceCoordinatorFactory.CreateResourceCoordinator();

                Tuple<string, string, string> result;
                coordinator.CoordinateIconPath(sourceInfo, out result);

                // The source's own IconPath, when set, wins over the coordinator's first item; the
                // two launcher icons come only from the coordinator, and a null result leaves them
                // null.
                sourceIconPath = sourceInfo.IconPath ?? result?.Item1;
                launcherFocusedIconPath = result?.Item2;
                launcherUnfocusedIconPath = result?.Item3;
                FSLogger.Debug(sourceIconPath + " | " +
                    launcherFocusedIconPath + " | " + launcherUnfocusedIconPath);
            }
            catch(Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                // Clearing all three keeps paths from an earlier update out of the next JSON.
                sourceIconPath = null;
                launcherFocusedIconPath = null;
                launcherUnfocusedIconPath = null;
            }
        }

        /// <summary>
        /// Extract Title from Json
        /// </summary>
        private void ExtractTitle()
        {
            try
            {
                JObject res = JObject.Parse(UIJson);

                // A missing "title" key makes the indexer return null and ToString throw, which
                // leads to the fallback below.
                title = res["title"].ToString();

                FSLogger.Debug("Extracted Tile : " + title);
            }
            catch(Exception e)
            {
                FSLogger.Debug($"No Title : {e}");
                // Fallback title is the source type's enum name, e.g. "AV1".
                title = parent.SourceInfo.SourceType.ToString();
            }
        }

        /// <summary>
        /// Passes Unknown, so the selection state is always re-queried and the JSON always rebuilt.
        /// </summary>
        public override void Update() {
            Update(CurrentSourceState.Unknown);
        }

    }
}
