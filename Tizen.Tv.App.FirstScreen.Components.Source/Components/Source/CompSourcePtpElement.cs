/*
 * Builds the UI JSON, the raw title and the display title for one source tile. It picks a
 * movable-launcher, preview or plain launcher layout from the owning CompSourcePtp's state. Update
 * caches the selection state, so an explicit Selected or Unselected that matches the cache is
 * skipped, while the parameterless Update always queries SourceManager. The display title is read
 * back from the JSON just produced.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    internal class CompSourcePtpElement : Element
    {
        /// <summary>
        /// The owning entity cast with as, so it is null when the entity is not a CompSourcePtp.
        /// </summary>
        private CompSourcePtp parent;
        public string title;
        public string rawTitle;
        /// <summary>
        /// Last applied selection state. It starts Unknown, so the first explicit Selected or
        /// Unselected always rebuilds.
        /// </summary>
        private ECurrentSourceState currentSourceState = ECurrentSourceState.Unknown;

        public CompSourcePtpElement(Entity entity)
            : base(entity)
        {
            parent = entity as CompSourcePtp;
            if (parent != null && parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Unknown asks SourceManager for the current state; Selected or Unselected is taken as given. Returns
        /// false only when a given state equals the cached one, so nothing is rebuilt.
        /// </summary>
        public bool Update(ECurrentSourceState currentSourceState)
        {
            SourceInfo info = parent.SourceInfo;
            bool isCurrent = false;

            if (currentSourceState == ECurrentSourceState.Unknown)
            {
                isCurrent = SourceManager.GetInstance().IsCurrentSource(info);
                this.currentSourceState = isCurrent ? ECurrentSourceState.Selected : ECurrentSourceState.Unselected;
            }
            else
            {
                // Dedup applies only to explicit Selected/Unselected; Unknown always rebuilds, even when the
                // queried result is unchanged.
                if (this.currentSourceState == currentSourceState)
                {
                    Logger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    // Example: after Update(Selected) the cache holds Selected, so a second
                    // Update(Selected) returns false here, while Update(Unselected) or Update()
                    // rebuilds.
                    return false;
                }

                isCurrent = currentSourceState == ECurrentSourceState.Selected ? true : false;
                this.currentSourceState = currentSourceState;
            }

            var isMovable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            SourceCommonData sourceData = new SourceCommonData();

            // Preview, LauncherMovable
            if (parent.IsOriginalComponent() || isMovable == true)
            {
                sourceData.source = info.SourceType.ToString();
                sourceData.title = info.EditName ?? info.DetectedName ?? null;
                sourceData.focused_icon = info.IconPath ?? null;
                sourceData.current_source = isCurrent;
                sourceData.power_state = Convert.ToInt32(info.PowerState);

                // Movable wins over original: an original component that is movable gets the
                // movable launcher layout, and only original non-movable tiles get the preview.
                UIJson = isMovable ? SourceLauncherMovable(sourceData) : SourcePreview(sourceData);
            }
            else
            {
                // These tiles set only source and title; the icon, current-source and power fields
                // are left unset.
                sourceData.source = info.SourceType.ToString();
                sourceData.title = info.EditName ?? info.DetectedName ?? null;

                UIJson = SourceLauncher(sourceData, EComponentType.SourceLauncher);
            }
            Logger.Debug(UIJson);
            // The raw title always uses the SourceLauncher type, whichever layout UIJson used.
            rawTitle = SourceRawTitle(sourceData, EComponentType.SourceLauncher);
            Logger.Debug(String.Format("ID: [{0}]   rawTitle: [{1}]", parent.ID, rawTitle));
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

        private void ExtractTitle()
        {
            try
            {
                // A missing "title" key makes the indexer return null and ToString throw. The
                // catch treats that like a parse error and uses the source type name as the title.
                JObject uiData = JObject.Parse(UIJson);
                title = uiData["title"].ToString();
                Logger.Debug(String.Format("Extracted Tile : {0}", title));
            }
            catch (Exception e)
            {
                Logger.Debug(String.Format("No Title : {0}", e));
                title = parent.SourceInfo.SourceType.ToString();
            }
        }

        public override void Update()
        {
            // Always passes Unknown, so the state is re-queried and the tile rebuilt; the bool
            // result is discarded.
            Update(ECurrentSourceState.Unknown);
        }
    }
}
