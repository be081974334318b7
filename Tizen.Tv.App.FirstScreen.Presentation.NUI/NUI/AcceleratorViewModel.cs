/*
 * Keeps a fixed pool of page view models for the accelerator area and hands one out per parent
 * tile, caching the tile-to-page link in an LRU dictionary sized to the pool. PreloadParentTile
 * takes a free page from the pool, attaches it to the shared model as an observer and loads the
 * tile. When the pool is empty it evicts the oldest cached page, whose DestroyValue handler clears
 * it, detaches it and returns it to the pool. SetParentTile makes one page current, and focus
 * changes of that page and model data changes are passed on to observers as view-model events.
 */
using System.Collections.Generic;
using System.Linq;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class AcceleratorViewModel : FSViewModelBase
    {
        private Tile currentTile = null;
        private AcceleratorPageViewModel currentPage = null;
        private readonly LruDictionary<Tile, AcceleratorPageViewModel> pageDic;
        private readonly FSEdenModel edenModel;
        /// <summary>
        /// Pool size and cache capacity: 3 pages, or 20 when the SupportAcceleratorMultiPage config
        /// value is positive; the constructor creates all pages up front.
        /// </summary>
        private int PageCount = 3;
        private readonly LinkedList<AcceleratorPageViewModel> unusedPages = new LinkedList<AcceleratorPageViewModel>();
        /// <summary>
        /// Last known focusability of currentPage, so SetPageFocusable raises an event only when
        /// the value really changes.
        /// </summary>
        private bool curPageFocusable = true;
        public AcceleratorViewModel(FSEdenModel model)
            : base(model)
        {
            edenModel = model;
            int boolValue = 0;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SupportAcceleratorMultiPage, out boolValue);
            if (boolValue > 0)
            {
                PageCount = 20;
            }
            pageDic = new LruDictionary<Tile, AcceleratorPageViewModel>(PageCount);
            for (int cnt = 0; cnt < PageCount; ++cnt)
            {
                var pageVm = new AcceleratorPageViewModel(model, this);
                unusedPages.AddFirst(pageVm);
            }
            // Evicted pages go back to the end of unusedPages, the same end PreloadParentTile
            // takes from, so the most recently freed page is reused first; removing the observer
            // keeps the cleared page from receiving model events.
            pageDic.DestroyValue += (pageTile, pageViewModel) =>
            {
                pageViewModel.Clear();
                unusedPages.AddLast(pageViewModel);
                edenModel.RemoveObserver(pageViewModel);
            };
        }
        public AcceleratorPageViewModel FindPageViewModel(Tile parentTile)
        {
            return pageDic.Get(parentTile);
        }
        /// <summary>
        /// A cached page is returned as it is, so the full flag only matters when the tile gets a
        /// fresh page from the pool.
        /// </summary>
        public AcceleratorPageViewModel PreloadParentTile(Tile parentTile, bool full)
        {
            Logger.Debug("Preloading " + parentTile?.ID);
            var pageVm = pageDic.Get(parentTile);
            if (pageVm == null)
            {
                Logger.Debug("Preloading " + parentTile?.ID + " reinitializing");
                // With PageCount 3 and tiles A, B and C loaded, preloading D finds the pool empty;
                // RemoveOldest has to raise DestroyValue so that a page is back in unusedPages
                // before Last(), which throws on an empty list.
                if (unusedPages.Count == 0)
                {
                    pageDic.RemoveOldest();
                }
                pageVm = unusedPages.Last();
                unusedPages.RemoveLast();
                // The page is cached and registered as an observer before PrepareLoading and
                // SetRoot run.
                pageDic.Set(parentTile, pageVm);
                edenModel.AddObserver(pageVm);
                pageVm.PrepareLoading(full);
                pageVm.SetRoot(parentTile);
            }
            Logger.Debug("Preloading " + parentTile?.ID + " done");
            return pageVm;
        }
        public void SetParentTile(Tile parentTile)
        {
            if (parentTile == null)
            {
                Logger.Error("parent tile is null");
                return;
            }
            Logger.Debug($"SetParentTile {parentTile.ID}");
            if (currentTile != null)
            {
                var pageVm = pageDic.Get(currentTile);
            }
            currentTile = parentTile;
            // A full load is requested for the tiles with IDs "s/source" and "s/setting", and for
            // any tile while ViewController reports a cold boot.
            bool full = currentTile.ID.Equals("s/source") || currentTile.ID.Equals("s/setting") || Singleton.Resolve<ViewController>().IsColdBoot();
            currentPage = PreloadParentTile(parentTile, full);
            Logger.Debug($"SetParentTile {parentTile.ID} done");
            // Resyncs the focus flag with the new page so that the next SetPageFocusable compares
            // against that page's state.
            curPageFocusable = currentPage.IsFocusable();
        }

        public Tile GetCurrentTile()
        {
            return currentTile;
        }

        public void SetPageFocusable(AcceleratorPageViewModel page, bool focusable)
        {
            // Requests from pages other than the current one are ignored, and so are repeats of
            // the current value.
            if (page == currentPage)
            {
                if (focusable != curPageFocusable)
                {
                    curPageFocusable = focusable;
                    Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelFocusableChange,
                                                        focusable,
                                                        null,
                                                        null,
                                                        null,
                                                        null));
                }
            }
        }

        public override void OnNotify(FSModelEventArgs args)
        {
            base.OnNotify(args);
            Logger.Debug("AccleratorViewModel Get Notified: " + args);
            switch (args.Type)
            {
                // Any model data change reaches this view model's observers as
                // ViewModelDiffFinished; other event types only go through the base handler.
                case FSEventArgs.FSEventType.ModelDataChanged:
                    {
                        Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelDiffFinished, null, null, null, null, null));
                        break;
                    }
            }
        }
    }
}
