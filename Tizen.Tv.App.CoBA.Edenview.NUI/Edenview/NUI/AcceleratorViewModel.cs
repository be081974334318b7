/*
 * Keeps a fixed pool of accelerator page view models, one for each page that ViewController
 * reports, and binds them to parent tiles through an LRU map with the same capacity.
 * PreloadParentTile takes a page from the pool, registers it with the model as an observer and
 * loads the tile into it. When the map drops an entry, the DestroyValue handler clears that page,
 * returns it to the pool and unregisters it. SetParentTile makes a loaded page current, and model
 * data changes are passed on to this view model's own observers as a finished diff.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class AcceleratorViewModel : FSViewModelBase
    {
        private Tile currentTile = null;
        private AcceleratorPageViewModel currentPage = null;
        /// <summary>
        /// Pages that are not bound to a tile. Pages are taken from the tail and freed pages are
        /// added to the tail, so the most recently freed page is reused first.
        /// </summary>
        private readonly LinkedList<AcceleratorPageViewModel> unusedPages = new LinkedList<AcceleratorPageViewModel>();
        /// <summary>
        /// Cached focusability of currentPage, kept so that SetPageFocusable notifies observers
        /// only on a real change.
        /// </summary>
        private bool curPageFocusable = true;
        private readonly LruDictionary<Tile, AcceleratorPageViewModel> pageDic;

        private readonly FSEdenModel edenModel;

        public AcceleratorViewModel(FSEdenModel model) : base(model)
        {
            edenModel = model;
            int pageCount = Singleton.Resolve<ViewController>().GetPageCount();
            // The map capacity equals the pool size, so the pool and the map together account for
            // all pageCount pages.
            pageDic = new LruDictionary<Tile, AcceleratorPageViewModel>(pageCount);
            for (int i = 0; i < pageCount; i++)
            {
                var viewModel = new AcceleratorPageViewModel(model, this);
                unusedPages.AddFirst(viewModel);
            }
            // Returning the page to the pool and unregistering it here keep a recycled page from
            // reacting to model events meant for its old tile.
            pageDic.DestroyValue += (Tile pageTile, AcceleratorPageViewModel pageViewModel) =>
            {
                pageViewModel.Clear();
                unusedPages.AddLast(pageViewModel);
                // must remove observeration immediately
                edenModel.RemoveObserver(pageViewModel);
            };
        }

        public AcceleratorPageViewModel FindPageViewModel(Tile parentTile)
        {
            return pageDic.Get(parentTile);
        }

        public AcceleratorPageViewModel PreloadParentTile(Tile parentTile, bool full)
        {
            FSLogger.Debug("Preloading " + parentTile?.ID);
            // On a cache hit the existing page is returned as it is, so the full flag has no
            // effect for a tile that is already loaded.
            AcceleratorPageViewModel viewModel = pageDic.Get(parentTile);
            if (viewModel == null)
            {
                FSLogger.Debug("Preloading " + parentTile?.ID + " reinitializing");
                // Last() throws on an empty list, so this step needs the eviction to give a page
                // back through the DestroyValue handler.
                if (unusedPages.Count == 0)
                {
                    pageDic.RemoveOldest();
                }
                viewModel = unusedPages.Last();
                unusedPages.RemoveLast();
                pageDic.Set(parentTile, viewModel);
                edenModel.AddObserver(viewModel);
                viewModel.PrepareLoading(full);
                viewModel.SetRoot(parentTile);
            }
            FSLogger.Debug("Preloading " + parentTile?.ID + " done");
            return viewModel;
        }

        public void SetParentTile(Tile parentTile)
        {
            if (parentTile == null)
            {
                FSLogger.Error("parent tile is null");
                return;
            }
            FSLogger.Debug("SetParentTile " + parentTile.ID);

            if (currentTile != null)
            {
                var cachedPage = pageDic.Get(currentTile);
            }
            currentTile = parentTile;
            // Uses a full load on a cold boot or for the tile whose ID is "s/source". Any other
            // tile on a warm start gets a partial load, unless its page is already cached.
            bool full = Singleton.Resolve<ViewController>().IsColdBoot() || currentTile.ID.Equals("s/source");
            currentPage = PreloadParentTile(parentTile, full);

            FSLogger.Debug("SetParentTile " + parentTile.ID + " done");
            curPageFocusable = currentPage.IsPageFocusable();
        }

        public Tile GetCurrentTile()
        {
            return currentTile;
        }

        public void SetPageFocusable(AcceleratorPageViewModel page, bool focusable)
        {
            // Only the current page can change focusability, and an unchanged value is dropped, so
            // observers get one event for each real change.
            if (page == currentPage && focusable != curPageFocusable)
            {
                curPageFocusable = focusable;
                Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelFocusableChange, focusable));
            }
        }

        public override void OnNotify(FSModelEventArgs args)
        {
            base.OnNotify(args);
            FSLogger.Debug("AccleratorViewModel Get Notified: " + args.ToString());

            // Only ModelDataChanged is forwarded here; every other event type gets only the base
            // handling.
            switch (args.Type)
            {
                case FSEventArgs.FSEventType.ModelDataChanged:
                    Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelDiffFinished));
                    return;
            }
        }
    }
}
