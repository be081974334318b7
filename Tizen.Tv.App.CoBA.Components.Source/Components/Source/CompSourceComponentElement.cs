/*
 * Builds the UI JSON for one source entry of a CompSourceComponent, picking a preview, a movable
 * launcher or a plain launcher layout. Update refreshes the icon paths and then decides whether
 * the source is current. With an Unknown state it asks SourceManager; with a known state it trusts
 * the caller and returns early when that state has not changed. It then fills a SourceCommonData
 * and renders it through ResourceSource. After rendering, the title is read back out of the JSON.
 */
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;
using System;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    class CompSourceComponentElement : Element
    {
        private CompSourceComponent parent;
        /// <summary>
        /// Last applied selection state. It starts as Unknown, so the first known state passed in
        /// always differs from it and causes a rebuild.
        /// </summary>
        private CurrentSourceState currentSourceState = CurrentSourceState.Unknown;

        public string sourceIconPath;
        public string launcherFocusedIconPath;
        public string launcherUnfocusedIconPath;
        public string title;
        public string rawTitle;

        public CompSourceComponentElement (Entity entity) : base(entity)
        {
            // Null when the entity is not a CompSourceComponent; the sub-menu is built only for
            // original components.
            parent = entity as CompSourceComponent;

            if (parent != null && parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Returns false only when a known state equals the stored one; otherwise it rebuilds
        /// UIJson, rawTitle and title and returns true. Icon paths are refreshed even on the
        /// early-return path, because UpdateIconPath runs first.
        /// </summary>
        public bool Update(CurrentSourceState currentSourceState)
        {
            SourceInfo info = parent.SourceInfo;
            UpdateIconPath(info);

            bool isCurrent = false;

            if (currentSourceState == CurrentSourceState.Unknown)
            {
                // Records Selected or Unselected, so a later call passing that same known state
                // becomes a no-op.
                isCurrent = SourceManager.GetInstance().IsCurrentSource(info);
                this.currentSourceState = isCurrent ? CurrentSourceState.Selected : CurrentSourceState.Unselected;
            }
            else
            {
                // Compare state. (state is fault, current) and (state is not fault, non-current)  is not change.
                if (this.currentSourceState == currentSourceState)
                {
                    FSLogger.Debug ("No change on currentSourceState : " + currentSourceState);
                    return false;
                }

                isCurrent = currentSourceState == CurrentSourceState.Selected;
                // Changes state on the other Component.
                this.currentSourceState = currentSourceState;
            }

            // If the component is not original, it's udated as moveable control.
            bool isMoveable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);

            SourceCommonData data = new SourceCommonData();
            // Original or movable components get preview-style data with the current flag and
            // power state; any other component gets only the launcher's focused and unfocused
            // icons.
            if (parent.IsOriginalComponent() || isMoveable)
            {
                data.source          = info.SourceType.ToString();
                // The title is EditName, else DetectedName, else null.
                data.title           = info.EditName ?? info.DetectedName ?? null;
                data.focused_icon    = sourceIconPath;
                data.current_source  = isCurrent;
                data.power_state     = System.Convert.ToInt32(info.PowerState);

                UIJson = isMoveable ? ResourceSource.SourceLauncherMovable(data) : ResourceSource.SourcePreview(data);
            }
            else
            {
                data.source              = info.SourceType.ToString();
                data.title               = info.EditName ?? info.DetectedName ?? null;
                data.focused_icon        = launcherFocusedIconPath;
                data.unfocused_icon      = launcherUnfocusedIconPath;

                UIJson = ResourceSource.SourceLauncher(data, ComponentType.SourceLauncher);
            }

            FSLogger.Debug(UIJson);
            // The raw title is always rendered with ComponentType.SourceLauncher, whichever layout
            // produced UIJson.
            rawTitle = ResourceSource.SourceRawTitle(data, ComponentType.SourceLauncher);
            FSLogger.Debug ("ID: [" + parent.ID + "]"  + "   rawTitle: [" + rawTitle + "]");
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
        /// The coordinator returns a three-item tuple of icon paths. The source icon prefers
        /// SourceInfo.IconPath over the first item. Any exception clears all three paths, so icons
        /// from an earlier update are not kept.
        /// </summary>
        void UpdateIconPath(SourceInfo sourceInfo)
        {
            try
            {
                IResourceCoordinatorFactory ResourceFactory = new ComponentResourceCoordinatorFactory();
                var resourceCoordinator = ResourceFactory.CreateResourceCoordinator();
                resourceCoordinator.CoordinateIconPath(sourceInfo, out var iconPath);

                sourceIconPath        = sourceInfo.IconPath ?? iconPath?.Item1;
                launcherFocusedIconPath    = iconPath?.Item2;
                launcherUnfocusedIconPath  = iconPath?.Item3;

                FSLogger.Debug(sourceIconPath + " | " + launcherFocusedIconPath + " | " + launcherUnfocusedIconPath);
            }
            catch (Exception e)
            {
                FSLogger.Error ($"Exception: {e}");
                sourceIconPath       = null;
                launcherFocusedIconPath   = null;
                launcherUnfocusedIconPath = null;
            }
        }

        /// <summary>
        /// The JObject indexer yields null for a missing "title" key, and calling ToString on it
        /// throws; that case and a parse failure both fall back to the source type name.
        /// </summary>
        void ExtractTitle()
        {
            try
            {
                JObject jObject = JObject.Parse(UIJson);
                title = jObject ["title"].ToString();
                FSLogger.Debug("Extracted Tile : " + title);
            }
            catch(Exception e)
            {
                FSLogger.Debug ($"No Title : {e}");
                title = parent.SourceInfo.SourceType.ToString ();
            }
        }

        /// <summary>
        /// Passing Unknown forces a SourceManager lookup, so this overload never takes the early
        /// return and always rebuilds.
        /// </summary>
        public override void Update()
        {
            Update(CurrentSourceState.Unknown);
        }
    }
}
