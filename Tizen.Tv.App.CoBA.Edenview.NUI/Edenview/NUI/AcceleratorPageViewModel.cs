namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Tizen.TV.Service.CoBA.Common;

    /// <summary>
    /// Referenced page for each AcceleratorPage/Tile
    /// it does not handle tile focus/movement/shown/hidden in page
    /// </summary>
    internal class AcceleratorPageViewModel : ListViewModel
    {
        private AcceleratorViewModel parentModel;
        private static int lastSerial = 0;
        private static readonly int PREPARING_MAX_ITEMS = 15;

        /// <summary>
        ///  we want to trace back arc_set_model call which cannot be pass arc_handle in dali_set_model
        /// </summary>
        internal readonly int Serial = lastSerial++;
        /// <summary>
        /// Loading number of items until top of View shows.
        /// -1 mean full, value over than 0 mean number of items should be load next...
        /// </summary>
        private int maxItems = 1;

        /// <summary>
        /// Initializes a new instance of the AcceleratorPageViewModel class.
        /// </summary>
        /// <param name="model">model</param>
        /// <param name="acceleratorViewModel">acceleratorViewModel</param>
        public AcceleratorPageViewModel(FSEdenModel model, AcceleratorViewModel acceleratorViewModel) : base(model)
        {
            LogTag = $"AcceleratorPageViewModel[{Serial}]";
            FSLogger.Debug(LogTag + ".ctor");
            this.parentModel = acceleratorViewModel;
        }

        /// <summary>
        /// OnDataChanged
        /// </summary>
        protected override void OnDataChanged()
        {
            base.OnDataChanged();
            // Runs after the base refresh so focusability is computed from the newly generated
            // items.
            parentModel.SetPageFocusable(this, IsPageFocusable());
        }

        /// <summary>
        /// IsPageFocusable
        /// </summary>
        /// <returns>if any of top tile element has pageFocusable</returns>
        public bool IsPageFocusable()
        {
            // Scans every loaded tile, not only the first one, so a single PageFocusable tile
            // anywhere makes the page focusable; an empty page is not focusable.
            foreach (var group in items)
            {
                foreach (var tileModel in group)
                {
                    if (tileModel.CurrentElement?.PageFocusable == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary> Called when constructed, no loadings. </summary>
        /// <param name="full">true for full, false for just top 1/2</param>
        public void PrepareLoading(bool full)
        {
            // Called before any loading; false starts from one tile, which AcceleratorShown then
            // grows.
            if (full)
            {
                this.maxItems = -1;
            }
            else
            {
                this.maxItems = 1;
            }
        }

        /// <summary> true while preloading </summary>
        public bool HasUnloadItems
        {
            get
            {
                // Any value other than -1, including PREPARING_MAX_ITEMS, still counts as
                // preloading.
                return !(maxItems == -1);
            }
        }

        /// <summary> top half areas are shown </summary>
        public bool AcceleratorShown()
        {
            // Each call lets one more tile load; once PREPARING_MAX_ITEMS (15) is reached,
            // maxItems becomes -1 and the rest load at once. Returns true only when loading is now
            // full.
            maxItems++;
            if (maxItems >= PREPARING_MAX_ITEMS)
            {
                maxItems = -1;
            }

            FSLogger.Debug($"{LogTag}.{maxItems}th...");
            // Regenerates groups with the new limit, which may itself set maxItems to
            // PREPARING_MAX_ITEMS when everything fits.
            UpdateAndNotifyViewChange();
            return maxItems == -1;
        }

        /// <summary> bottom half is hidden </summary>
        public void AcceleratorHidden()
        {
        }

        /// <summary>
        /// GenerateGroupsAndItems inserting maxItems consideration.
        /// </summary>
        /// <returns>pair of list of tiles which are respectively delegates of list of tiles the elements provide, and list of list of items also have maxItems limitation</returns>
        protected override (List<TileViewModel>, List<List<TileViewModel>>) GenerateGroupsAndItems()
        {
            // A locked launcher extension on the root element yields an empty page, checked before
            // maxItems so it applies in both preloading and full mode.
            bool isLoaded = root?.CurrentElement?.UiExtension?.ToObject<WebAppLauncherView.WebAppLauncherExtension>()?.is_lock == true;
            if (isLoaded)
            {
                return (new List<TileViewModel>(), new List<List<TileViewModel>>());
            }

            var all = base.GenerateGroupsAndItems();
            // -1 means full loading, so the base result is returned without trimming or
            // placeholders.
            if (maxItems == -1)
            {
                return all;
            }

            FSLogger.Debug(LogTag + " Before = " + TileUtils.Describe(all.Item2));
            int total = 0, left = maxItems;
            foreach (var group in all.Item2)
            {
                // Trims each group from its end so only the first "left" tiles of the page
                // survive, counted across groups in order. Example: maxItems 3, groups of 2 and 4:
                // the first keeps 2 (left becomes 1), the second keeps 1 and drops 3.
                var selected = System.Math.Max(0, group.Count - left);
                left -= group.Count - selected;
                total += group.Count;
                if (selected > 0)
                {
                    group.RemoveRange(group.Count - selected, selected);
                }
            }

            // When the whole page already fits under maxItems, setting PREPARING_MAX_ITEMS makes
            // the next AcceleratorShown call reach the limit and switch to full loading (-1).
            if (total <= maxItems)
            {
                FSLogger.Debug($"{LogTag} finish preloading. totalItems({total}), maxItems({maxItems})");
                maxItems = PREPARING_MAX_ITEMS;
            }

            // fill with no action elements
            for (int index = all.Item2.Count - 1; index >= 0; index--)
            {
                if (all.Item2[index].Count == 0)
                {
                    all.Item1[index] = new TileViewModel(null);
                    all.Item2[index].Add(new EmptyTileViewModel());
                }
            }

            FSLogger.Debug(LogTag + " After = " + TileUtils.Describe(all.Item2));
            return all;
        }

        /// <summary>
        /// GetForcedFocusPosition
        /// </summary>
        /// <returns>found or System.Null</returns>
        public Position GetForcedFocusPosition()
        {
            // Forced focus only applies to the "s/source" page; other pages always get null.
            if (root?.ClassID?.Equals("s/source") == true)
            {
                FSLogger.Debug($"Finding checked source");
                for (int gindex = 0; gindex < items.Count; gindex++)
                {
                    for (int iindex = 0; iindex < items[gindex].Count; iindex++)
                    {
                        if (items[gindex][iindex]?.CurrentElement?.IsForcedFocus == true)
                        {
                            FSLogger.Debug($"Found checked source at group={gindex} item={iindex}");
                            return new Position(gindex, iindex);
                        }
                    }
                }
                FSLogger.Debug($"Not found checked source");
            }
            return null;
        }

        /// <summary>
        /// GetDefaultFocusPosition
        /// </summary>
        /// <returns>found or System.Null</returns>
        public Position GetDefaultFocusPosition()
        {
            FSLogger.Debug($"Finding checked default focus item");
            // Returns the first DefaultFocus tile in group then item order, or null when none is
            // loaded yet.
            for (int gindex = 0; gindex < items.Count; gindex++)
            {
                for (int iindex = 0; iindex < items[gindex].Count; iindex++)
                {
                    if (items[gindex][iindex]?.CurrentElement?.DefaultFocus == true)
                    {
                        FSLogger.Debug($"Found default focus item at group={gindex} item={iindex}");
                        return new Position(gindex, iindex);
                    }
                }
            }
            FSLogger.Debug($"Not found!");
            return null;
        }
    }
}
