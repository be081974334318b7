/*
 * Builds one accelerator page as groups of tiles and tells the parent AcceleratorViewModel whether
 * the page can take focus each time its data changes. While the page is only being prepared,
 * GenerateGroupsAndItems caps the tiles at three across all groups. It fills any group left empty
 * with a placeholder tile. AcceleratorShown lifts the cap and regenerates the page. A set is_lock
 * flag in the root element's launcher extension yields no groups.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    class AcceleratorPageViewModel : ListViewModel
    {
        private static int lastSerial = 0;

        private AcceleratorViewModel parentModel;
        /// <summary>
        /// Taken from a static counter at construction and used in LogTag to tell instances apart
        /// in logs.
        /// </summary>
        internal readonly int Serial = lastSerial++;

        private int maxItems = PREPARING_MAX_ITEMS;

        private static readonly int PREPARING_MAX_ITEMS = 3;

        public AcceleratorPageViewModel(FSEdenModel model, AcceleratorViewModel acceleratorViewModel) : base(model)
        {
            LogTag = $"AcceleratorPageViewModel[{Serial}]";
            Logger.Debug($"{LogTag}.ctor");
            parentModel = acceleratorViewModel;
        }

        protected override void OnDataChanged()
        {
            base.OnDataChanged();
            // Runs after the base refresh so the parent sees focusability of the newly generated
            // items.
            parentModel.SetPageFocusable(this, IsFocusable());
        }

        /// <summary>
        /// focusable if any item has focusable element
        /// </summary>
        public bool IsFocusable()
        {
            foreach (var group in items)
            {
                foreach (var item in group)
                {
                    if (item.CurrentElement?.Focusable ?? false)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void PrepareLoading(bool full)
        {
            if (full)
            {
                // -1 means no cap, and HasUnloadItems and GenerateGroupsAndItems test for exactly
                // this value.
                maxItems = -1;
            }
            else
            {
                // partially load TileViewModels
                maxItems = PREPARING_MAX_ITEMS;
            }
        }

        public bool HasUnloadItems => maxItems != -1;

        public void AcceleratorShown()
        {
            PrepareLoading(true);
            UpdateAndNotifyViewChange();
        }
        public void AcceleratorHidden()
        {
        }

        protected override (List<TileViewModel>, List<List<TileViewModel>>) GenerateGroupsAndItems()
        {
            if (root?.CurrentElement?.UiExtension
                ?.ToObject<WebAppLauncherView.WebAppLauncherExtension>()
                ?.is_lock ?? false)
            {
                return (new List<TileViewModel>(), new List<List<TileViewModel>>());
            }
            var result = base.GenerateGroupsAndItems();

            // fully loaded. no need to prepare loading
            if (maxItems == -1)
            {
                return result;
            }

            Logger.Debug($"{LogTag} Before = " + TileUtils.Describe(result.Item2));

            // The budget is shared and consumed group by group. With maxItems 3 and groups of 2
            // and 4 tiles, the first group keeps 2 (extra 0, remaining 1). The second keeps 1
            // (extra 3), and any later group is emptied.
            int remainCount = maxItems;
            foreach (var group in result.Item2)
            {
                int extra = System.Math.Max(0, group.Count - remainCount);
                remainCount -= group.Count - extra;
                if (extra > 0)
                {
                    group.RemoveRange(group.Count - extra, extra);
                }
            }

            // An emptied group gets a header built from null and one EmptyTileViewModel, so no
            // group is returned with zero tiles.
            for (int i = result.Item2.Count - 1; i >= 0; --i)
            {
                var group = result.Item2[i];
                if (group.Count == 0)
                {
                    result.Item1[i] = new TileViewModel(null);
                    group.Add(new EmptyTileViewModel());
                }
            }

            Logger.Debug($"{LogTag} After = " + TileUtils.Describe(result.Item2));

            return result;
        }

        public ListViewModel.Position GetForcedFocusPosition()
        {
            // Only the "s/source" page looks for a forced focus. It returns the first tile in
            // group-then-item order whose element has IsForcedFocus, and otherwise returns null.
            if (root?.ClassID?.Equals("s/source") == true)
            {
                Logger.Debug("Finding checked source");

                for (int pos1 = 0; pos1 < items.Count; ++pos1)
                {
                    for (int pos2 = 0; pos2 < items[pos1].Count; ++pos2)
                    {
                        if (items[pos1][pos2]?.CurrentElement?.IsForcedFocus == true)
                        {
                            Logger.Debug($"Found checked source at group={pos1} item={pos2}");
                            return new ListViewModel.Position(pos1, pos2);
                        }
                    }
                }

                Logger.Debug("Not found checked source");
            }

            return null;
        }
    }
}
