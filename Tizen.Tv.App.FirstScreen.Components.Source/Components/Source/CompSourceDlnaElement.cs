/*
 * Turns the owning CompSourceDlna's SourceInfo into UIJson for one DLNA source tile.
 * Update(ECurrentSourceState) works out whether the source is current, either by asking
 * SourceManager or by taking the state it is given, and skips the rebuild when a given state
 * matches the stored one. The JSON layout depends on whether the owner is the original component
 * and whether CompSourceCommon reports it as movable. After each rebuild, rawTitle and title are
 * refreshed. The constructor and UpdateMenu build the submenu only for original components.
 */
using Newtonsoft.Json.Linq;
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    class CompSourceDlnaElement : Element
    {
        /// <summary>
        /// This is null when the entity is not a CompSourceDlna, and Update and UpdateMenu use it
        /// without a check, so the owner must be of that type.
        /// </summary>
        CompSourceDlna parent;
        public string title;
        public string rawTitle;

        /// <summary>
        /// Holds the state the current UIJson was built for; it starts as Unknown, so the first
        /// call with Selected or Unselected always rebuilds.
        /// </summary>
        ECurrentSourceState currentSourceState = ECurrentSourceState.Unknown;

        public CompSourceDlnaElement(Entity entity) : base(entity, null)
        {
            parent = entity as CompSourceDlna;
            if (parent != null && parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Unknown forces a fresh query of SourceManager and always rebuilds the JSON. Any other value
        /// is taken as the new state and returns false without rebuilding when it matches the
        /// stored state. The return value tells whether UIJson changed.
        /// </summary>
        public bool Update(ECurrentSourceState currentSourceState)
        {
            SourceInfo sourceInfo = parent.SourceInfo;

            bool isCurrentSource = false;

            if (currentSourceState == ECurrentSourceState.Unknown)
            {
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                // The resolved state is stored so that a later explicit call with the same value
                // is skipped.
                this.currentSourceState = isCurrentSource ? ECurrentSourceState.Selected : ECurrentSourceState.Unselected;
            }
            else
            {
                if (this.currentSourceState == currentSourceState)
                {
                    Logger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    return false;
                }

                isCurrentSource = (currentSourceState == ECurrentSourceState.Selected);
                this.currentSourceState = currentSourceState;
            }

            bool movable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);

            var data = new ResourceSource.SourceCommonData();

            // Original or movable tiles get the full data set, including the icon, the current
            // flag and the power state; the movable layout is used when both hold.
            if (parent.IsOriginalComponent() || movable)
            {
                data.source = sourceInfo.SourceType.ToString();
                // The user-edited name is preferred over the detected one, and with neither the
                // title is null.
                data.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                data.focused_icon = sourceInfo.IconPath ?? null;
                data.icon_downscale = true;
                data.current_source = isCurrentSource;
                data.power_state = Convert.ToInt32(sourceInfo.PowerState);

                UIJson = movable ? ResourceSource.SourceLauncherMovable(data) : ResourceSource.SourcePreview(data);
            }
            else
            {
                // Other tiles carry only the source type and the title, in the launcher layout.
                data.source = sourceInfo.SourceType.ToString();
                data.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                UIJson = ResourceSource.SourceLauncher(data, ResourceSource.EComponentType.SourceLauncher);
            }

            Logger.Debug(this.UIJson);

            // rawTitle is always built with the SourceLauncher type, whichever layout filled
            // UIJson.
            rawTitle = ResourceSource.SourceRawTitle(data, ResourceSource.EComponentType.SourceLauncher);
            Logger.Debug(string.Format("ID: [{0}]   rawTitle: [{1}]", (parent as Entity).ID, rawTitle));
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
                JObject json = JObject.Parse(UIJson);
                title = json["title"].ToString();
                Logger.Debug(string.Format("Extracted Tile : {0}", title));
            }
            catch (Exception e)
            {
                Logger.Debug(string.Format("No Title : {0}", e));
                // The fallback title is the name of the SourceType value, used when the title key
                // is missing or UIJson fails to parse.
                title = parent.SourceInfo.SourceType.ToString();
            }
        }

        public override void Update()
        {
            // Passing Unknown makes every plain Update query SourceManager and rebuild the JSON.
            Update(ECurrentSourceState.Unknown);
        }
    }
}
