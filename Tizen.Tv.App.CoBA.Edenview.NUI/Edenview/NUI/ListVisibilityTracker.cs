/*
 * Tracks which tiles of a LinearView are on screen and reports changes through two events. Focus
 * changes, scroll and visibility events from the view, data-change notices and list visibility
 * changes all go through CheckVisibilityChangeDelayed, which starts a 300 ms one-shot timer. Its
 * tick rebuilds the snapshot with GetVisibleTiles and compares it with the previous one: tiles new
 * to it are reported as shown, tiles gone from it as hidden. While the list is marked invisible
 * the snapshot is empty, so hiding the list reports every tracked tile as hidden.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
	class ListVisibilityTracker : IDisposable
	{
		public event Action<Tile, bool> ItemVisibilityChanged;
		/// <summary>
		/// Arguments are group index, item index and whether the item is entirely on screen. It is
		/// raised on every check for each tile still in the snapshot, not only when the flag
		/// changes, and with false for tiles that left.
		/// </summary>
		public event Action<int, int, bool> ItemEntirelyVisibilityChanged;

		/// <summary>
		/// Interval is 300 ms; the tick handler returns false, so each Start yields one check.
		/// </summary>
		private readonly Tizen.NUI.Timer updateTimer;
		private readonly LinearView linearView;

		/// <summary>
		/// Memorizer for saved visible TileItems
		/// </summary>
		private List<EntirelyVisibleTiles> visibleTiles = new List<EntirelyVisibleTiles>();

		///<summary>
		/// Overall visibility of the list
		///</summary>
		private bool listVisible = false;

		/// <summary>
		/// One snapshot entry: a tile, the group and item it was found at, and whether that item
		/// was entirely on screen. Several entries can share one item when its view model holds
		/// several tiles.
		/// </summary>
		private class EntirelyVisibleTiles
		{
			/// <summary>
			/// Tile which can be visible
			/// </summary>
			public Tile VisibleTiles { set; get; } = null;

			/// <summary>
			/// GroupIndex of VisibleTiles
			/// </summary>
			public int Groupindex { set; get; } = -1;

			/// <summary>
			/// ItemIndex of VisibleTiles
			/// </summary>
			public int Itemindex  { set; get; } = -1;

			/// <summary>
			/// true if VisibleTiles entirely visible, false if VisibleTiles partially visible
			/// </summary>
			public bool IsEntirely { set; get; } = true;
		}

		// Constructor
		/// <summary>
		/// Initiate visibility tracker with the linarView to track
		/// </summary>
		public ListVisibilityTracker(LinearView linearView)
		{
			this.linearView = linearView;

			this.linearView.FocusGained += LinearViewOnFocusChanged;
			this.linearView.FocusLost += LinearViewOnFocusChanged;
			this.linearView.LinearViewEvent += LinearViewOnLinearViewEvent;

			this.updateTimer = new Tizen.NUI.Timer(300);
			this.updateTimer.Tick += UpdateTimerOnTick;
		}

		// Dispose
		public void Dispose()
		{

			updateTimer.Stop();
			updateTimer.Tick -= UpdateTimerOnTick;
			updateTimer.Dispose();
			// Clearing the snapshot here raises no hidden events for the tiles it held.
			visibleTiles.Clear();

			linearView.FocusGained -= LinearViewOnFocusChanged;
			linearView.FocusLost -= LinearViewOnFocusChanged;
			linearView.LinearViewEvent -= LinearViewOnLinearViewEvent;
		}

		// Callback
		/// <summary>
		/// Notify that data changed
		/// </summary>
		public void NotifyDataChanged()
		{
			CheckVisibilityChangeDelayed();
		}

		private bool UpdateTimerOnTick(object source, Tizen.NUI.Timer.TickEventArgs tickEventArgs)
		{
			CheckVisibilityChange();
			// Returning false stops the timer, so the next trigger can start it again.
			return false;
		}

		private void LinearViewOnLinearViewEvent(object sender, LinearView.ListEventArgs listEventArgs)
		{
			switch (listEventArgs.EventType)
			{
				case LinearView.ListEventType.Scroll:
				case LinearView.ListEventType.VisibilityChanged:
					CheckVisibilityChangeDelayed();
					break;
			}
		}

		private void LinearViewOnFocusChanged(object sender, EventArgs eventArgs)
		{
			CheckVisibilityChangeDelayed();
		}

		/// <summary>
		/// Set listVisible and call CheckVisibilityChangeDelayed()
		/// </summary>
		public void SetListVisibility(bool newVisible)
		{
			// listVisible is stored before the comparison; a repeated value schedules no check.
			var oldVisible = listVisible;
			listVisible = newVisible;

			if (oldVisible == newVisible)
				return;

			CheckVisibilityChangeDelayed();
		}

		private void CheckVisibilityChangeDelayed()
		{
			// Triggers arriving while the timer runs merge into the pending check, so a burst of
			// scroll events within 300 ms costs one scan.
			if (!updateTimer.IsRunning())
			{
				updateTimer.Start();
			}
		}

		/// <summary>
		/// Check if visible Tiles are changed, if changed call ItemVisibilityChanged and ItemEntirelyVisibilityChanged
		/// </summary>
		private void CheckVisibilityChange()
		{
			//swap
			List<EntirelyVisibleTiles> StoredtVisibleTiles = visibleTiles;

			// get current visible item list
			using (new CheckTime("CheckVisibilityChange " + linearView.Name))
			{
				// The old snapshot is kept in StoredtVisibleTiles before this replacement, so both
				// can be compared below.
				visibleTiles = listVisible ? GetVisibleTiles() : new List<EntirelyVisibleTiles>();
			}

			bool Found = false;
			foreach (var NewTile in visibleTiles)
			{
				Found = false;
				foreach (var StoredTile in StoredtVisibleTiles)
				{
					// Matching is by Tile reference only; indexes and IsEntirely take no part.
					if (NewTile.VisibleTiles == StoredTile.VisibleTiles)
					{
						Found = true;
						ItemEntirelyVisibilityChanged?.Invoke(NewTile.Groupindex, NewTile.Itemindex, NewTile.IsEntirely);
						break;
					}
				}
				if (Found == false)
				{
					ItemVisibilityChanged?.Invoke(NewTile.VisibleTiles, true);
					ItemEntirelyVisibilityChanged?.Invoke(NewTile.Groupindex, NewTile.Itemindex, NewTile.IsEntirely);
				}
			}

			// This pass finds tiles that dropped out; the entirety event with false comes before
			// the hidden event, the reverse of the order for shown tiles.
			foreach (var StoredTile in StoredtVisibleTiles)
			{
				Found = false;
				foreach (var NewTile in visibleTiles)
				{
					if (StoredTile.VisibleTiles == NewTile.VisibleTiles)
					{
						Found = true;
						break;
					}
				}
				if (Found == false)
				{
					ItemEntirelyVisibilityChanged?.Invoke(StoredTile.Groupindex, StoredTile.Itemindex, false);
					ItemVisibilityChanged?.Invoke(StoredTile.VisibleTiles, false);
				}
			}
		}

		private int FirstVisibleItemIndex(LinearView list, int groupIndex)
		{
			int itemCount = list.GetItemCount(groupIndex);
			// Scans forward from item 0 with the partial on-screen check; returns -1 for an empty
			// group or when no item qualifies.
			for (var i = 0; i < itemCount; i++)
			{

				if (LinearViewExtension.IsOnScreen(list, groupIndex, i, false, 0f))
				{
					return i;
				}
			}

			return -1;
		}

		private int LastVisibleItemIndex(LinearView list, int groupIndex)
		{
			int itemCount = list.GetItemCount(groupIndex) - 1;

			for (int i = itemCount; i >= 0; i--)
			{
				if (LinearViewExtension.IsOnScreen(list, groupIndex, i, false, 0f))
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Get current visible items and put it into a list
		/// </summary>
		private List<EntirelyVisibleTiles> GetVisibleTiles()
		{
			LinearBridge bridge = linearView.GetBridge();
			int groupCount = linearView.GetGroupCount();

			List<EntirelyVisibleTiles> tiles = new List<EntirelyVisibleTiles>();
			for (int groupIndex = 0; groupIndex < groupCount; groupIndex++)
			{
				var startIndex = FirstVisibleItemIndex(linearView, groupIndex);
				var endIndex = LastVisibleItemIndex(linearView, groupIndex);

				if (startIndex == -1 || endIndex == -1)
				{
					continue;
				}

				for (int itemIndex = startIndex; itemIndex <= endIndex; itemIndex++)
				{
					bool isEntirely = true;
					// Only the first and last on-screen items are tested again with the flag set
					// to true; items between them are taken as entirely visible. Example: items 2
					// to 5 on screen, so only 2 and 5 are rechecked and 3 and 4 keep true.
					if (itemIndex == startIndex || itemIndex == endIndex)
					{
						isEntirely = LinearViewExtension.IsOnScreen(linearView, groupIndex, itemIndex, true, 0f);
					}
					// Composite view models add tiles only when their item view is loaded and
					// reports IsSubItemFocused; otherwise the item adds nothing. Other data is
					// tried as TileViewModel.
					CompositeTileViewModel item = bridge.GetData(itemIndex, groupIndex) as CompositeTileViewModel;

					if (item != null)
					{
						CompositeTileView itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
						if (itemView != null && itemView.IsSubItemFocused == true)
						{
							List<Tile> visibleTileS = item.GetTiles();
							foreach (Tile visibleTile in visibleTileS)
							{
								EntirelyVisibleTiles tmpTile = new EntirelyVisibleTiles
								{ VisibleTiles = visibleTile, Groupindex = groupIndex, Itemindex = itemIndex, IsEntirely = isEntirely };
								tiles.Add(tmpTile);
							}
						}
					}
					else
					{
						TileViewModel tvItem = bridge.GetData(itemIndex, groupIndex) as TileViewModel;
						if (tvItem != null)
						{
							List<Tile> visibleTileS = tvItem.GetTiles();
							foreach (Tile visibleTile in visibleTileS)
							{
								EntirelyVisibleTiles tmpTile = new EntirelyVisibleTiles
								{ VisibleTiles = visibleTile, Groupindex = groupIndex, Itemindex = itemIndex, IsEntirely = isEntirely };
								tiles.Add(tmpTile);
							}
						}
					}
				}
			}

			return tiles;
		}
	}
}
