/*
 * Builds the display JSON, title and icon paths for one AV source entry whose entity is a
 * CompSourceAV. Update first refreshes the icon paths through an AV resource coordinator, then
 * settles whether the source is current, either by asking SourceManager or by taking the caller's
 * state. It fills a SourceCommonData and picks one of three JSON builders: movable launcher,
 * preview or plain launcher. Then it derives rawTitle and parses title back out of UIJson. The
 * menu is rebuilt from the parent only when the parent is an original component, both at
 * construction and in UpdateMenu.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    class CompSourceAVElement : Element
    {
        /// <summary>
        /// The entity cast to CompSourceAV; source info and the original and movable checks in
        /// Update all read from it.
        /// </summary>
        private CompSourceAV parent;

        /// <summary>
        /// Set by UpdateIconPath and sent as focused_icon only in the preview and movable JSON.
        /// </summary>
        public string sourceIconPath = null;
        /// <summary>
        /// This and launcherUnfocusedIconPath are used only in the plain launcher branch of Update.
        /// </summary>
        public string launcherFocusedIconPath = null;
        public string launcherUnfocusedIconPath = null;

        public string title = null;
        public string rawTitle = null;
        /// <summary>
        /// Cached state that Update compares against; it starts as Unknown, so the first explicit
        /// Selected or Unselected always differs and triggers a rebuild.
        /// </summary>
        private ECurrentSourceState currentSourceState = ECurrentSourceState.Unknown;

        public CompSourceAVElement(Entity entity) : base(entity, null)
        {
            parent = entity as CompSourceAV;
            if (parent != null && parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Returns false only when an explicit state equals the cached one; Unknown always asks
        /// SourceManager and always rebuilds the JSON.
        /// </summary>
        public bool Update(ECurrentSourceState currentSourceState)
        {
            var sourceInfo = parent.SourceInfo;
            // Icon paths are refreshed before the state check, so they change even when Update
            // then returns false.
            UpdateIconPath(sourceInfo);

            var isCurrentSource = false;
            if (currentSourceState == ECurrentSourceState.Unknown)
            {
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                this.currentSourceState = isCurrentSource ? ECurrentSourceState.Selected : ECurrentSourceState.Unselected;
            }
            else
            {
                // Example: cached Selected and caller passes Selected gives false, and UIJson,
                // rawTitle and title keep their earlier values.
                if (this.currentSourceState == currentSourceState)
                {
                    Logger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    return false;
                }

                isCurrentSource = currentSourceState == ECurrentSourceState.Selected;
                this.currentSourceState = currentSourceState;
            }

            var isMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            SourceCommonData commonData = new SourceCommonData();
            // Original or movable entries get current_source and power_state and a single icon;
            // any other entry gets the launcher layout with both focused and unfocused icons.
            if (parent.IsOriginalComponent() || isMovableState)
            {
                commonData.source = sourceInfo.SourceType.ToString();
                // The title is EditName, else DetectedName, and null when both are null.
                commonData.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                commonData.focused_icon = sourceIconPath;
                commonData.current_source = isCurrentSource;
                commonData.power_state = Convert.ToInt32(sourceInfo.PowerState);
                // Movable wins over original: an original component in a movable state gets the
                // movable launcher JSON, not the preview.
                UIJson = isMovableState ? SourceLauncherMovable(commonData) : SourcePreview(commonData);
            }
            else
            {
                commonData.source = sourceInfo.SourceType.ToString();
                commonData.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                commonData.focused_icon = launcherFocusedIconPath;
                commonData.unfocused_icon = launcherUnfocusedIconPath;
                UIJson = SourceLauncher(commonData, EComponentType.SourceLauncher);
            }
            Logger.Debug(UIJson);

            // rawTitle always uses the SourceLauncher type, whichever branch built UIJson.
            rawTitle = SourceRawTitle(commonData, EComponentType.SourceLauncher);
            Logger.Debug($@"ID: [{parent.ID}]   rawTitle: [{rawTitle}]");

            // Has to run after UIJson is assigned, because the title is parsed out of the new
            // JSON.
            ExtractTitle();
            return true;
        }

        public void UpdateMenu()
        {
            if (parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Any exception clears all three paths to null, so a failed call never leaves paths from
        /// an earlier call in place.
        /// </summary>
        private void UpdateIconPath(SourceInfo sourceInfo)
        {
            try
            {
                Tuple<string, string, string> paths;
                AVResourceCoordinatorFactory avCoordinatorFactory = new AVResourceCoordinatorFactory();
                var avResourceCoordinator = avCoordinatorFactory.CreateResourceCoordinator();
                avResourceCoordinator.CoordinateIconPath(sourceInfo, out paths);

                // The coordinator's first path is used only when SourceInfo.IconPath is null;
                // paths?. covers a null tuple.
                sourceIconPath = sourceInfo.IconPath ?? paths?.Item1;
                launcherFocusedIconPath = paths?.Item2;
                launcherUnfocusedIconPath = paths?.Item3;
                Logger.Debug($@"{sourceIconPath} | {launcherFocusedIconPath} | {launcherUnfocusedIconPath}");
            }
            catch (Exception e)
            {
                Logger.Error($@"Exception: {e}");
                sourceIconPath = null;
                launcherFocusedIconPath = null;
                launcherUnfocusedIconPath = null;
            }
        }

        /// <summary>
        /// A missing "title" key makes the JObject indexer return null, so ToString throws and the
        /// catch falls back to the source type name; invalid JSON ends the same way.
        /// </summary>
        private void ExtractTitle()
        {
            try
            {
                JObject jsonObject = JObject.Parse(UIJson);
                title = jsonObject["title"].ToString();
                Logger.Debug($@"Extracted Tile : {title}");
            }
            catch (Exception e)
            {
                Logger.Debug($@"No Title : {e}");
                title = parent.SourceInfo.SourceType.ToString();
            }
        }

        public override void Update()
        {
            // Unknown forces a lookup of the current source, so this overload never takes the
            // "no change" exit.
            Update(ECurrentSourceState.Unknown);
        }
    }
}
