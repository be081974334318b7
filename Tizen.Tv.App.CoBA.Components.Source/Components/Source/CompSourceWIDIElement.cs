/*
 * Builds the UI JSON, title and sub-menu for one WIDI source entry, and caches whether that source
 * is the current one. Update(state) works out the selection state, then fills a SourceCommonData
 * from the parent's SourceInfo and passes it to one of three JSON builders. Which builder runs
 * depends on whether the parent is the original component or in a movable state. ExtractTitle then
 * reads the title back out of the built JSON. Update reads parent without a null check, so the
 * element is expected to be built from a CompSourceWIDI entity.
 */
using System;
using Newtonsoft.Json.Linq;
using static Tizen.Tv.App.CoBA.Components.Source.ResourceSource;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    internal class CompSourceWIDIElement : Element
    {   
        // Parent Component
        CompSourceWIDI parent;

        
        /// <summary>
        /// Holds the "title" value parsed from UIJson by ExtractTitle, or the source type name when
        /// that parse fails.
        /// </summary>
        public string title;

        /// <summary>
        /// Set on each Update that rebuilds, from the same data used for UIJson.
        /// </summary>
        public string rawTitle;

        // Pair for [Current | Not Current]
        CurrentSourceState currentSourceState = CurrentSourceState.Unknown;

        // Constructor
        public CompSourceWIDIElement(Entity entity) : base(entity)
        {
            // parent is null when the entity is not a CompSourceWIDI, and then no menu is built.
            parent = entity as CompSourceWIDI;
            if(parent != null && parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }


        // Update JSON
        public bool Update(CurrentSourceState currentSourceState)
        {
            SourceInfo sInfo = parent.SourceInfo;

            bool isCurrentSource = false;
            // Unknown means the caller does not know the state, so SourceManager is asked and the
            // answer cached; this path never returns false.
            if (currentSourceState == CurrentSourceState.Unknown)
            {
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(sInfo);
                this.currentSourceState = isCurrentSource == true ? 
                        CurrentSourceState.Selected : CurrentSourceState.Unselected; 
            }
            else
            {
                // If the given state equals the cached one, nothing is rebuilt and false tells the
                // caller so. For example, with Selected cached, Update(Selected) returns false,
                // while Update(Unselected) rebuilds and returns true.
                if (this.currentSourceState == currentSourceState)
                {
                    FSLogger.Debug("No change on currentSourceState : " + currentSourceState);
                    return false;
                }

                isCurrentSource = (currentSourceState == CurrentSourceState.Selected) ? true : false;
                this.currentSourceState = currentSourceState;
            }

            bool isMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            
            SourceCommonData resourceSourceCommonData = new SourceCommonData();
            // Original or movable components get full data (icon, current flag, power state), and
            // movable picks SourceLauncherMovable over SourcePreview. Other copies get launcher
            // JSON with only source and title.
            if(parent.IsOriginalComponent() || isMovableState)
            {
                resourceSourceCommonData.source = sInfo.SourceType.ToString();
                // EditName wins over DetectedName; if both are null the title is null.
                resourceSourceCommonData.title = sInfo.EditName ?? (sInfo.DetectedName??null);
                resourceSourceCommonData.focused_icon = sInfo.IconPath??null;
                resourceSourceCommonData.current_source = isCurrentSource;
                resourceSourceCommonData.power_state = Convert.ToInt32(sInfo.PowerState);
                UIJson = isMovableState ? SourceLauncherMovable(resourceSourceCommonData) : SourcePreview(resourceSourceCommonData);
            }
            else
            {
                resourceSourceCommonData.source = sInfo.SourceType.ToString();
                resourceSourceCommonData.title = sInfo.EditName ?? (sInfo.DetectedName??null);
                UIJson = SourceLauncher(resourceSourceCommonData, ComponentType.SourceLauncher);
            }
            FSLogger.Debug(this.UIJson);

            // The raw title is always built as a SourceLauncher, whichever branch built UIJson.
            rawTitle = SourceRawTitle(resourceSourceCommonData, ComponentType.SourceLauncher);
            FSLogger.Debug("ID: [" +
                $"{parent.ID}" + "]   rawTitle: [" + rawTitle + "]");

            // Must run after UIJson is assigned, since it parses it.
            ExtractTitle();

            return true;
        }


        // Update Menu
        public void UpdateMenu()
        {
            if(parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }


        // Extract Title for Add Selec To Preview
        private void ExtractTitle()
        {
            try
            {
                // A missing "title" key yields null, whose ToString throws, so both bad JSON and a
                // missing key fall back to the source type.
                JObject jObject = JObject.Parse(UIJson);
                title = jObject["title"].ToString();
                FSLogger.Debug("Extracted Tile : " + title);
            }
            catch (Exception e)
            {
                FSLogger.Debug($"No Title : {e}");
                title = parent.SourceInfo.SourceType.ToString();
            }
        }

        /// <summary>
        /// Passing Unknown makes every parameterless Update re-query SourceManager and rebuild.
        /// </summary>
        public override void Update()
        {
            Update(CurrentSourceState.Unknown);
        }
    }
}
