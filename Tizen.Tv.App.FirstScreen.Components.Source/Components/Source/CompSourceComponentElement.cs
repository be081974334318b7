/*
 * Builds the UI JSON, icon paths and titles for one source entry owned by a CompSourceComponent.
 * Update(state) resolves icon paths through a resource coordinator, settles whether the entry is
 * the current source, and renders UIJson in one of three layouts: movable or preview for an
 * original or movable component, plain launcher otherwise. It then derives rawTitle and reads
 * title back out of UIJson. The parameterless Update passes Unknown, which always queries
 * SourceManager and rebuilds. A sub-menu is built only for original components.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    class CompSourceComponentElement : Element
    {
        private CompSourceComponent parent;
        public string sourceIconPath;
        public string launcherFocusedIconPath;
        public string launcherUnfocusedIconPath;
        public string title;
        public string rawTitle;
        /// <summary>
        /// Cached selection state. It starts as Unknown, so the first explicit Selected or
        /// Unselected call always differs from it and rebuilds.
        /// </summary>
        private ECurrentSourceState currentSourceState = ECurrentSourceState.Unknown;

        public CompSourceComponentElement(Entity entity) : base(entity)
        {
            // parent is null when the entity is not a CompSourceComponent. Update and UpdateMenu
            // use parent without a check, so they need such an entity.
            parent = entity as CompSourceComponent;
            if (parent != null && parent.IsOriginalComponent() == true)
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Returns true when UIJson was rebuilt. For example, with Selected cached, passing
        /// Selected returns false, while passing Unselected rebuilds with current_source set to
        /// false.
        /// </summary>
        public new bool Update(ECurrentSourceState currentSourceState)
        {
            SourceInfo sourceInfo = parent.SourceInfo;
            UpdateIconPath(sourceInfo);

            bool isCurrentSource = false;
            if (currentSourceState == ECurrentSourceState.Unknown)
            {
                // Unknown means the caller does not know, so the state is queried from
                // SourceManager and cached for the next comparison.
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                this.currentSourceState = isCurrentSource ? ECurrentSourceState.Selected : ECurrentSourceState.Unselected;
            }
            else
            {
                // An explicit state equal to the cached one returns false and leaves UIJson, icons
                // and titles untouched; only Unknown always forces a rebuild.
                if (this.currentSourceState == currentSourceState)
                {
                    Logger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    return false;
                }

                isCurrentSource = currentSourceState == ECurrentSourceState.Selected;
                this.currentSourceState = currentSourceState;
            }

            bool isMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            ResourceSource.SourceCommonData commonData = new ResourceSource.SourceCommonData();
            // Both branches fill the source and title. Only the preview or movable layout carries
            // current_source and power_state, and only the launcher layout carries the unfocused
            // icon.
            if (parent.IsOriginalComponent() | isMovableState)
            {
                commonData.source = sourceInfo.SourceType.ToString();
                commonData.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                commonData.focused_icon = sourceIconPath;
                commonData.current_source = isCurrentSource;
                commonData.power_state = Convert.ToInt32(sourceInfo.PowerState); ;
                UIJson = isMovableState == true ? ResourceSource.SourceLauncherMovable(commonData) : ResourceSource.SourcePreview(commonData);
            }
            else
            {
                commonData.source = sourceInfo.SourceType.ToString();
                commonData.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                commonData.focused_icon = launcherFocusedIconPath;
                commonData.unfocused_icon = launcherUnfocusedIconPath;
                UIJson = ResourceSource.SourceLauncher(commonData, ResourceSource.EComponentType.SourceLauncher);
            }
            Logger.Debug(UIJson);

            // rawTitle is always built with the SourceLauncher type, even when UIJson used the
            // preview or movable layout.
            rawTitle = ResourceSource.SourceRawTitle(commonData, ResourceSource.EComponentType.SourceLauncher);
            Logger.Debug($"ID: [{parent.ID}]   rawTitle: [{rawTitle}]");

            ExtractTitle();

            return true;
        }

        public void UpdateMenu()
        {
            if (parent.IsOriginalComponent() == true)
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        private void UpdateIconPath(SourceInfo sourceInfo)
        {
            try
            {
                Tuple<string, string, string> iconPath;
                new ComponentResourceCoordinatorFactory().CreateResourceCoordinator().CoordinateIconPath(sourceInfo, out iconPath);

                // The source's own IconPath takes priority over the coordinator's first item. The
                // launcher icons come only from the coordinator and stay null if it gave no tuple.
                sourceIconPath = sourceInfo.IconPath ?? iconPath?.Item1;
                launcherFocusedIconPath = iconPath?.Item2;
                launcherUnfocusedIconPath = iconPath?.Item3;
                Logger.Debug($"{sourceIconPath} | {launcherFocusedIconPath} | {launcherUnfocusedIconPath}");
            }
            catch (Exception e)
            {
                // All three paths are cleared so values from an earlier update are not kept after
                // a failure.
                Logger.Error($"Exception: {e}");
                sourceIconPath = null;
                launcherFocusedIconPath = null;
                launcherUnfocusedIconPath = null;
            }
        }

        private void ExtractTitle()
        {
            try
            {
                // A parse failure, or a missing "title" key (the indexer yields null, so ToString
                // throws), falls to the catch. The catch uses the source type name as the title.
                var Json = Newtonsoft.Json.Linq.JObject.Parse(UIJson);
                title = Json["title"].ToString();
                Logger.Debug($"Extracted Tile : {title}");
            }
            catch (Exception e)
            {
                Logger.Debug($"No Title : {e}");
                title = parent.SourceInfo.SourceType.ToString();
            }
        }


        public override void Update()
        {
            // Unknown forces a fresh SourceManager query and a full rebuild, and the returned flag
            // is discarded.
            Update(ECurrentSourceState.Unknown);
        }
    }
}
