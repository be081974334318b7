/*
 * Builds and refreshes the UI JSON, raw title and display title for one source entry, drawing its
 * data from the parent CompSourcePtp's SourceInfo. Update picks a preview or movable layout for
 * original or movable components and a plain launcher layout otherwise, then parses the title back
 * out of that JSON. The last selection state is cached, so a repeated notification carrying the
 * same state is skipped. The parameterless Update always queries SourceManager again.
 */
using System;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    internal class CompSourcePtpElement : Element
    {
        private CompSourcePtp parent;
        public string title, rawTitle;
        /// <summary>
        /// It starts as Unknown, so the first explicit Selected or Unselected state passed in never
        /// matches it and always rebuilds.
        /// </summary>
        CurrentSourceState currentSourceState = CurrentSourceState.Unknown;

        public CompSourcePtpElement(Entity entity) : base(entity)
        {
            // Update reads parent without a null check, so the entity must be a CompSourcePtp.
            // Only original components get a submenu, both here and in UpdateMenu.
            parent = entity as CompSourcePtp;
            if (parent != null && parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        public bool Update(CurrentSourceState currentSourceState)
        {
            var sourceInfo = parent.SourceInfo;

            bool isCurrentSource = false;
            // Unknown means asking SourceManager directly; the answer is cached as Selected or
            // Unselected for later comparisons.
            if (currentSourceState == CurrentSourceState.Unknown)
            {
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                this.currentSourceState = isCurrentSource ? CurrentSourceState.Selected : CurrentSourceState.Unselected;
            }
            else
            {
                // For example, with Selected cached, a call with Selected returns false and
                // rebuilds nothing. A call with Unselected marks the source as not current and
                // rebuilds.
                if (this.currentSourceState == currentSourceState)
                {
                    FSLogger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    return false;
                }
                isCurrentSource = (currentSourceState == CurrentSourceState.Selected);
                this.currentSourceState = currentSourceState;
            }

            bool isMovable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);

            ResourceSource.SourceCommonData sourceCommonData = new ResourceSource.SourceCommonData();
            if (parent.IsOriginalComponent() || isMovable)
            {
                sourceCommonData.source = sourceInfo.SourceType.ToString();
                sourceCommonData.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                sourceCommonData.focused_icon = sourceInfo.IconPath ?? null;
                sourceCommonData.current_source = isCurrentSource;
                sourceCommonData.power_state = Convert.ToInt32(sourceInfo.PowerState);
                UIJson = isMovable ? ResourceSource.SourceLauncherMovable(sourceCommonData) :
                        ResourceSource.SourcePreview(sourceCommonData);
            }
            else
            {
                // Components that are neither original nor movable carry only source type and
                // title, so no icon, current flag or power state reaches the launcher JSON.
                sourceCommonData.source = sourceInfo.SourceType.ToString();
                sourceCommonData.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                UIJson = ResourceSource.SourceLauncher(sourceCommonData, ResourceSource.ComponentType.SourceLauncher);
            }

            FSLogger.Debug(UIJson);
            // The raw title is always built with the SourceLauncher component type, whichever
            // layout produced UIJson.
            rawTitle = ResourceSource.SourceRawTitle(sourceCommonData, ResourceSource.ComponentType.SourceLauncher);
            FSLogger.Debug("ID: [" + parent.ID + "]   rawTitle: [" + rawTitle + "]");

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

        void ExtractTitle()
        {
            try
            {
                var o = JObject.Parse(UIJson);
                // A missing title key gives null, and calling ToString on it throws just as
                // invalid JSON does. Both cases end in the source-type fallback below.
                title = o["title"].ToString();
                FSLogger.Debug("Extracted Tile : " + title);
            }
            catch (Exception ex)
            {
                FSLogger.Debug(string.Format("No Title : {0}", ex));
                title = parent.SourceInfo.SourceType.ToString();
            }
        }

        public override void Update()
        {
            // Passing Unknown skips the cached-state comparison, so this refresh always rebuilds
            // and returns true.
            Update(CurrentSourceState.Unknown);
        }
    }
}
