/*
 * Builds the UI JSON and display title for one DLNA source entry from the SourceInfo of its parent
 * CompSourceDlna. Update works out whether the entry is the current source, either by asking
 * SourceManager or by using the state passed in. It then fills SourceCommonData and renders it as
 * a movable launcher, a preview or a plain launcher. ExtractTitle reads the title back out of that
 * JSON, and UpdateMenu rebuilds the submenu for original components.
 */
using System;
using Newtonsoft.Json.Linq;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    internal class CompSourceDlnaElement : Element
    {
        private CompSourceDlna parent;
        public string title;
        public string rawTitle;
        /// <summary>
        /// Last state applied by Update. It starts as Unknown, so the first explicit Selected or
        /// Unselected always differs from it and triggers a rebuild.
        /// </summary>
        private CurrentSourceState currentSourceState = CurrentSourceState.Unknown;

        public CompSourceDlnaElement(Entity entity) : base(entity)
        {
            parent = entity as CompSourceDlna;

            if (parent != null && parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Returns false without touching UIJson or the titles when an explicit state equals the
        /// stored one. Unknown always re-queries SourceManager and rebuilds, so the parameterless
        /// Update always returns true.
        /// </summary>
        public bool Update(CurrentSourceState currentSourceState)
        {
            SourceInfo sourceInfo = parent.SourceInfo;
            bool isCurrentSource = false;

            if (currentSourceState == CurrentSourceState.Unknown)
            {
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                this.currentSourceState = (isCurrentSource == true) ? CurrentSourceState.Selected : CurrentSourceState.Unselected;
            }
            else
            {
                // For example, Update(Selected) followed by Update(Selected) rebuilds once; the
                // second call only logs and returns false.
                if (this.currentSourceState == currentSourceState)
                {
                    FSLogger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    return false;
                }

                isCurrentSource = (currentSourceState == CurrentSourceState.Selected);
                this.currentSourceState = currentSourceState;
            }

            bool isMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            SourceCommonData commonData = new SourceCommonData();

            // Original or movable components get the full data set, with icon, current-source flag
            // and power state. All other components get only the source type and title.
            if (parent.IsOriginalComponent() || isMovableState)
            {
                commonData.source = sourceInfo.SourceType.ToString();
                // EditName wins over DetectedName; the title stays null if both are null.
                commonData.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                commonData.focused_icon = sourceInfo.IconPath ?? null;
                commonData.icon_downscale = true;
                commonData.current_source = isCurrentSource;
                commonData.power_state = Convert.ToInt32(sourceInfo.PowerState);
                UIJson = (isMovableState == true) ?
                          SourceLauncherMovable(commonData) :
                          SourcePreview(commonData);
            }
            else
            {
                commonData.source = sourceInfo.SourceType.ToString();
                commonData.title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null;
                UIJson = SourceLauncher(commonData, ComponentType.SourceLauncher);
            }

            FSLogger.Debug(UIJson);

            // The raw title is always rendered with the SourceLauncher type, whichever layout
            // UIJson used.
            rawTitle = SourceRawTitle(commonData, ComponentType.SourceLauncher);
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

        private void ExtractTitle()
        {
            try
            {
                // If UIJson fails to parse or has no title key, obj["title"] is null and ToString
                // throws. The catch then falls back to the source type name.
                JObject obj = JObject.Parse(UIJson);
                title = obj["title"].ToString();
                FSLogger.Debug("Extracted Tile : " + title);
            }
            catch (Exception e)
            {
                FSLogger.Debug(string.Format("No Title : {0}", e));
                title = parent.SourceInfo.SourceType.ToString();
            }
        }

        public override void Update()
        {
            Update(CurrentSourceState.Unknown);
        }
    }
}
