/*
 * Tracks which tiles of a LinearView are on screen and raises ItemVisibilityChanged for each tile
 * that enters or leaves that set. Focus changes, the list's data-changed and bubble-focus events,
 * data notifications and list visibility changes only start a 300-millisecond timer. When it
 * ticks, the visible set is computed once and compared with the previous one. While the list is
 * marked invisible the set is empty, so hiding it reports every previously visible tile as hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.NUI;
using Tizen.TV.NUI;
namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class ListVisibilityTracker : IDisposable
    {
        public event Action<Tile, bool> ItemVisibilityChanged;

        /// <summary>
        /// Result of the last check; replaced by a new set each time, never changed in place.
        /// </summary>
        private HashSet<Tile> visibleTiles = new HashSet<Tile>();
        private readonly Timer updateTimer;
        private readonly LinearView linearView;
        /// <summary>
        /// Starts false, so nothing is reported as visible until SetListVisibility(true).
        /// </summary>
        private bool listVisible;

        public ListVisibilityTracker(LinearView linearView)
        {
            this.linearView = linearView;
            linearView.FocusGained += LinearViewOnFocusChanged;
            linearView.FocusLost += LinearViewOnFocusChanged;
            linearView.LinearViewEvent += LinearViewOnLinearViewEvent;

            updateTimer = new Timer(300);
            updateTimer.Tick += UpdateTimerOnTick;
        }

        /// <summary>
        /// The tile set is cleared without raising any events for those tiles.
        /// </summary>
        public void Dispose()
        {
            updateTimer.Stop();
            updateTimer.Tick -= UpdateTimerOnTick;
            updateTimer.Dispose();
            visibleTiles.Clear();
            linearView.FocusGained -= LinearViewOnFocusChanged;
            linearView.FocusLost -= LinearViewOnFocusChanged;
            linearView.LinearViewEvent -= LinearViewOnLinearViewEvent;
        }

        public void NotifyDataChanged()
        {
            CheckVisibilityChangeDelayed();
        }

        private bool UpdateTimerOnTick(object source, Timer.TickEventArgs tickEventArgs)
        {
            CheckVisibilityChange();
            // Returning false stops the timer after one tick; the next event starts it again.
            return false;
        }

        private void LinearViewOnLinearViewEvent(object sender, LinearView.ListEventArgs listEventArgs)
        {
            switch (listEventArgs.EventType)
            {
                case LinearView.ListEventType.DataChanged:
                case LinearView.ListEventType.BubbleItemFocused:
                    CheckVisibilityChangeDelayed();
                    break;
            }
        }

        private void LinearViewOnFocusChanged(object sender, EventArgs eventArgs)
        {
            CheckVisibilityChangeDelayed();
        }

        public void SetListVisibility(bool newVisible)
        {
            var wasVisible = listVisible;
            listVisible = newVisible;
            // Only a real change schedules a check; repeating the same value does nothing.
            if (wasVisible != newVisible)
            {
                CheckVisibilityChangeDelayed();
            }
        }

        private void CheckVisibilityChangeDelayed()
        {
            // segment may point not popping item ChangeVisibility UI, so only use delayed mechanism.
            if (!updateTimer.IsRunning())
            {
                updateTimer.Start();
            }
        }

        /// <summary>
        /// Check whether the currently visible set of tiles has changed and if so, notify listeners.
        /// </summary>
        private void CheckVisibilityChange()
        {
            // The old set is kept by reference, since a new instance replaces the field.
            var oldVisible = visibleTiles;
            using (new CheckTime($"CheckVisibilityChange {linearView.Name}"))
            {
                visibleTiles = listVisible ? GetVisibleTiles() : new HashSet<Tile>();
            }

            using (new CheckTime("CheckVisibilityChange notify"))
            {
                // Old {A, B} and new {B, C} raise (C, true) then (A, false), and nothing for B;
                // newly shown tiles are always reported first.
                foreach (var tile in visibleTiles.Except(oldVisible))
                {
                    ItemVisibilityChanged?.Invoke(tile, true);
                }

                foreach (var tile in oldVisible.Except(visibleTiles))
                {
                    ItemVisibilityChanged?.Invoke(tile, false);
                }
            }
        }

        /// <summary>
        /// Scans forward from index 0; returns -1 for an empty group or when no item is on screen.
        /// </summary>
        private int FirstVisibleItemIndex(LinearView list, int groupIndex)
        {
            var itemCount = list.GetItemCount(groupIndex);
            for (var i = 0; i < itemCount; i++)
            {
                if (list.IsOnScreen(groupIndex, i))
                {
                    return i;
                }
            }

            return -1;
        }

        private int LastVisibleItemIndex(LinearView list, int groupIndex)
        {
            for (var i = list.GetItemCount(groupIndex) - 1; i >= 0; i--)
            {
                if (list.IsOnScreen(groupIndex, i))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Get the visible tiles from the tracked list.
        /// </summary>
        /// <returns>Set of tiles that are currently visible</returns>
        private HashSet<Tile> GetVisibleTiles()
        {
            var bridge = linearView.GetBridge();
            var numAreas = linearView.GetGroupCount();
            var result = new HashSet<Tile>();
            for (var area = 0; area < numAreas; area++)
            {
                var firstOnScreen = FirstVisibleItemIndex(linearView, area);
                var lastOnScreen = LastVisibleItemIndex(linearView, area);
                // Groups with no on-screen item add nothing.
                if (firstOnScreen == -1 || lastOnScreen == -1)
                {
                    continue;
                }

                // Every index from first to last counts, including any in between that IsOnScreen
                // would not report.
                for (var pos = firstOnScreen; pos <= lastOnScreen; pos++)
                {
                    // Composite data is checked first. Its tiles count only when the loaded view
                    // is a CompositeTileView with a focused sub-item; otherwise the item adds
                    // nothing.
                    if (bridge.GetData(pos, area) is CompositeTileViewModel itemData)
                    {
                        // currently only compositetile use expanded item visibility handling
                        if (linearView.GetLoadedItemView(pos, area) is CompositeTileView itemView && itemView.IsSubItemFocused)
                        {
                            result.UnionWith(itemData.GetTiles());
                        }
                    }
                    else if (bridge.GetData(pos, area) is TileViewModel data)
                    {
                        result.UnionWith(data.GetTiles());
                    }
                }
            }

            return result;
        }
    }
}
