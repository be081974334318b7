/*
 * Builds the UI JSON, raw title and display title for one element of a CompSourceWIDI entity, plus
 * its submenu when that entity is the original component. Update decides whether the source is
 * current, fills SourceCommonData, picks a template, then parses the title back out of the
 * resulting JSON.
 */
using System;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
	internal class CompSourceWIDIElement : Element
	{
		private CompSourceWIDI parent;
		public string title;
		public string rawTitle;

		/// <summary>
		/// Last known selection state; it starts as Unknown, so the first Update call never returns
		/// false.
		/// </summary>
		private ECurrentSourceState currentSourceState = ECurrentSourceState.Unknown;

		public CompSourceWIDIElement(Entity entity) : base(entity)
		{
			parent = entity as CompSourceWIDI;
			if (parent != null)
			{
				if (parent.IsOriginalComponent())
				{
					Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
				}
			}
		}

		public bool Update(ECurrentSourceState currentSourceState)
		{
			SourceInfo sourceInfo = parent.SourceInfo;
			bool isCurrentSource = false;
			// Unknown forces a SourceManager query and always rebuilds; an explicit state equal to
			// the cached one returns false and leaves UIJson untouched, e.g. Selected passed twice
			// in a row.
			if (currentSourceState == ECurrentSourceState.Unknown)
			{
				isCurrentSource = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
				this.currentSourceState = isCurrentSource ? ECurrentSourceState.Selected : ECurrentSourceState.Unselected;
			}
			else
			{
				if (this.currentSourceState == currentSourceState)
				{
					Logger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
					return false;
				}
				isCurrentSource = currentSourceState == ECurrentSourceState.Selected;
				this.currentSourceState = currentSourceState;
			}

			bool isMovable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);

			var sourceCommonData =
				new SourceCommonData()
				{
					source = sourceInfo.SourceType.ToString(),
					title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null,
					focused_icon = sourceInfo.IconPath ?? null,
					current_source = isCurrentSource,
					power_state = Convert.ToInt32(sourceInfo.PowerState),
				};

			// Original or movable components keep the full data. Others get a reduced
			// SourceCommonData with only source and title, and rawTitle below is built from that
			// reduced data.
			if (parent.IsOriginalComponent() || isMovable)
			{
				UIJson = isMovable
					? ResourceSource.SourceLauncherMovable(sourceCommonData)
					: ResourceSource.SourcePreview(sourceCommonData);
			}
			else
			{
				sourceCommonData =
					new SourceCommonData()
					{
						source = sourceInfo.SourceType.ToString(),
						title = sourceInfo.EditName ?? sourceInfo.DetectedName ?? null,
					};
				UIJson = ResourceSource.SourceLauncher(sourceCommonData, ResourceSource.EComponentType.SourceLauncher);
			}

			Logger.Debug(UIJson);

			rawTitle = ResourceSource.SourceRawTitle(sourceCommonData, ResourceSource.EComponentType.SourceLauncher);
			Logger.Debug(string.Format("ID: [{0}]   rawTitle: [{1}]", parent.ID, rawTitle));

			// Must run after UIJson is set, since the title is parsed from it.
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
		/// A missing title key yields null, so ToString throws; that case and unparsable JSON both
		/// fall back to the source type name.
		/// </summary>
		private void ExtractTitle()
		{
			try
			{
				var location = Newtonsoft.Json.Linq.JObject.Parse(UIJson);
				title = location["title"].ToString();
				Logger.Debug(string.Format("Extracted Tile : {0}", title));
			}
			catch (Exception ex)
			{
				Logger.Debug(string.Format("No Title : {0}", ex));
				title = parent.SourceInfo.SourceType.ToString();
			}
		}

		/// <summary>
		/// Always re-queries SourceManager, because Unknown skips the no-change check.
		/// </summary>
		public override void Update()
		{
			Update(ECurrentSourceState.Unknown);
		}
	}
}
