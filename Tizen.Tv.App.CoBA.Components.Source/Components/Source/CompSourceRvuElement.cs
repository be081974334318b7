/*
 * Builds the UI JSON, raw title and spoken title for one source tile owned by a CompSourceRvu.
 * Update compares the requested selection state with the cached one. It then picks a JSON layout
 * from ResourceSource by whether the owner is the original component or in a movable state, and
 * extracts the title from that JSON. The parameterless Update always re-reads the current source
 * from SourceManager, while callers passing Selected or Unselected get false when nothing changed.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Newtonsoft.Json.Linq;
using System;

namespace Tizen.Tv.App.CoBA.Components.Source
{
	class CompSourceRvuElement : Element
	{
	    private CompSourceRvu parent;
	    /// <summary>
	    /// Cached selection state; it starts Unknown, so the first explicit state always differs
	    /// and triggers a rebuild.
	    /// </summary>
	    private CurrentSourceState currentSourceState = CurrentSourceState.Unknown;

	    public string title;
	    public string rawTitle;  // default + dynamic

		public CompSourceRvuElement(Entity entity) : base(entity)
		{
			// Update and UpdateMenu read parent, so they expect the entity to be a CompSourceRvu.
			parent = entity as CompSourceRvu;
			if (null != parent && parent.IsOriginalComponent())
			{
			    Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
			}
		}

		public bool Update(CurrentSourceState currentSourceState)
        {
            SourceInfo sourceInfo = parent.SourceInfo;

            bool isCurrentSource = false;
            // Unknown means the caller has no state to offer, so it is looked up and cached, and
            // this path never returns false.
            if (CurrentSourceState.Unknown == currentSourceState)
            {
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                this.currentSourceState = isCurrentSource ? CurrentSourceState.Selected : CurrentSourceState.Unselected;
            }
            else
            {
                if (this.currentSourceState == currentSourceState)
                {
                    FSLogger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    return false;
                }

                isCurrentSource = (currentSourceState == CurrentSourceState.Selected) ? true : false;
                this.currentSourceState = currentSourceState;
            }

            bool isMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);

            ResourceSource.SourceCommonData sourceCommonData = new ResourceSource.SourceCommonData();
            // Original or movable tiles get the full data, including icon, current-source flag and
            // power state as an integer; other tiles get only source type and title in the
            // launcher layout.
            if (parent.IsOriginalComponent() || isMovableState)
            {
                sourceCommonData.source = sourceInfo.SourceType.ToString();
                // EditName wins over DetectedName.
                sourceCommonData.title = sourceInfo.EditName ?? (sourceInfo.DetectedName ?? null);
                sourceCommonData.focused_icon = sourceInfo.IconPath ?? null;
                sourceCommonData.current_source = isCurrentSource;
                sourceCommonData.power_state = Convert.ToInt32(sourceInfo.PowerState);

                UIJson = isMovableState ? ResourceSource.SourceLauncherMovable(sourceCommonData) : ResourceSource.SourcePreview(sourceCommonData);
            }
            else
            {
                sourceCommonData.source = sourceInfo.SourceType.ToString();
                sourceCommonData.title = sourceInfo.EditName ?? (sourceInfo.DetectedName ?? null);
                
                UIJson = ResourceSource.SourceLauncher(sourceCommonData, ResourceSource.ComponentType.SourceLauncher);
            }

            FSLogger.Debug(UIJson);

            rawTitle = ResourceSource.SourceRawTitle(sourceCommonData, ResourceSource.ComponentType.SourceLauncher);
            FSLogger.Debug("ID: [" + parent.ID + "]" + "   rawTitle: [" + rawTitle + "]");

            //set title used for TTS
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
				JObject obj = JObject.Parse(UIJson);
				// A missing "title" key makes the indexer return null and ToString throw, which
				// lands in the fallback that uses the source type name.
				title = obj["title"].ToString();

				FSLogger.Debug("Extracted Tile : "+title);
			}
			catch (Exception e)
			{
				FSLogger.Debug("No Title : " + e);
				title = parent.SourceInfo.SourceType.ToString();
			}
		}

        public override void Update()
        {
            Update(CurrentSourceState.Unknown);
            return;
        }
    }
}
