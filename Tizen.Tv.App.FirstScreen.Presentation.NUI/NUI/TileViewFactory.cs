using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// Manages creation of external tile view factories and decides how to create
    /// View for given tile basing on available view factories
    /// Designed to work with core Dali, so all external factories should be
    /// based on core Dali objects (View, Actor etc.) and should not contain
    /// any knowledge about cp.csfs.nui.NUI. NUI-aware factories will be
    /// proxied inside launcher core and provided as Dali-targeted factories (see manager facade)
    internal class TileViewFactory
    {
        // views and their factories, used ie. for removing factories
        private readonly Dictionary<object, IViewFactory<View>> registeredViewFactories = new Dictionary<object, IViewFactory<View>>();

        // all view factories mapped to ui types
        private readonly Dictionary<string, IViewFactory<View>> knownUiTypes = new Dictionary<string, IViewFactory<View>>();

        // Tile caches used to get sizes without recreating views
        private readonly Dictionary<Tile, TileCache> tileCaches = new Dictionary<Tile, TileCache>();

        // total list of known factories that created existing views
        private readonly Dictionary<View, IViewFactory<View>> viewCreators = new Dictionary<View, IViewFactory<View>>();

        /// Registers external view factory
        /// Throws exception in case of ui type collision
        /// Should be kept proxied
        internal bool RegisterViewFactory(object factoryObj)
        {
            // The same plug-in object maps to one proxy, so registering it again reuses that proxy
            // instead of adding a duplicate key.
            IViewFactory<View> factory = registeredViewFactories.GetOrDefault(factoryObj, null);
            if (factory == null)
            {
                factory = ViewFactoryDllProxy.MakeViewFactory(factoryObj);
                registeredViewFactories.Add(factoryObj, factory);
            }

            string[] typesToAdd = factory.GetSupportedUiTypes();
            // If even one type collides, nothing is registered, so a factory's types are never
            // split across two owners.
            var foundKnownTypes = knownUiTypes.Keys.Where(key => typesToAdd.Contains(key)).ToList();
            if (foundKnownTypes.Any())
            {
                // log only, it's not dangerous, no need for crushing application
                Logger.Error($"TileViewFactory.RegisterViewType Can't register view factory, found non-unique types: {string.Join(", ", foundKnownTypes)}; return false");
                return false;
            }

            // Types are only added after the whole collision check passes.
            foreach (var uiType in typesToAdd)
            {
                Logger.Debug($"TileViewFactory.RegisterViewType {uiType}");
                knownUiTypes.Add(uiType, factory);
            }

            return true;
        }


        /// Unregisters external view factory
        /// Should be kept proxied
        internal bool UnregisterViewFactory(object factoryObj)
        {
            IViewFactory<View> viewFactory = registeredViewFactories.GetOrDefault(factoryObj, null);
            if (viewFactory == null)
            {
                Logger.Error($"View factory {factoryObj} is not registered");
                return false;
            }

            // if there is any view using this factory, exit
            View viewUsingFactory = viewCreators.FirstOrDefault(pair => pair.Value == viewFactory).Key;
            if (viewUsingFactory != null)
            {
                Logger.Error($"Cannot unregister view factory {viewFactory}, there is a view associated with it: {viewUsingFactory}");
                return false;
            }

            // remove supported ui types
            foreach (var kvp in knownUiTypes.Where(kvp => kvp.Value == viewFactory).ToList())
            {
                knownUiTypes.Remove(kvp.Key);
            }

            registeredViewFactories.Remove(factoryObj);

            return true;
        }

        /// Removes cached user arguments on given tile e.g. if some data could have been changed
        /// Should be kept proxied
        internal void TileInvalidated(Tile tile)
        {
            // Both cached sizes go at once, so the next Get*Size call asks the factory again.
            tileCaches.Remove(tile);
        }

        private TileCache GetOrCreateTileCache(Tile tile)
        {
            // Entries are keyed by Tile reference and live until TileInvalidated removes them.
            if (!tileCaches.ContainsKey(tile))
            {
                tileCaches[tile] = new TileCache();
            }

            return tileCaches[tile];
        }

        private class TileCache
        {
            // cached results from external factories
            public Size2D UnfocusedSize;
            public Size2D FocusedSize;
        }

        /// <summary>
        /// Both helpers return null for a null tile, and GetUiType also returns null when there is
        /// no current element.
        /// </summary>
        private static string GetId(Tile tile) => tile?.ID;
        private static string GetUiType(Tile tile) => tile?.CurrentElement?.Type;
        private static JObject SizeToJson(Size2D size)
        {
            if (size == null)
            {
                return null;
            }

            var sizeObj = new JObject();
            sizeObj["w"] = size.Width;
            sizeObj["h"] = size.Height;
            return sizeObj;
        }

        /// <summary>
        /// Every field is read through null-conditionals, so a tile without CurrentElement still
        /// yields JSON, with null values.
        /// </summary>
        private static string MakeUIJson(Tile tile)
        {
            var entity = new JObject()
            {
                ["id"] = tile.CurrentElement?.MetaElement?.Parent?.ID,
                ["class_id"] = tile.CurrentElement?.MetaElement?.Parent?.ClassID,
                ["instance_id"] = tile.CurrentElement?.MetaElement?.Parent?.InstanceID
            };

            // Yes, this ugly code is here for speed.
            // Any attempts to use serializator (ie for derived class of UiElement)
            // takes even 100x times longer, because of type casting, reflection, double serialization etc.
            // Splitting this mess to multiple methods (for smaller objects) also increase execution time (~10% overhead).
            // Tests: executed on Tizen 5.0 emulator, CPU: Intel(R) Core(TM) i7-10510U CPU @ 1.80GHz
            //        10 x 100.000 MakeUIJson for full tile. Full method .Json takes about 5000 ms, single modularized json (with [JsonProperty]) creations takes ~ 50 ms
            var json = new JObject()
            {
                ["entity"] = entity,
                ["type"] = tile.CurrentElement?.Type,
                ["title"] = tile.CurrentElement?.Title,
                ["subtitle"] = tile.CurrentElement?.Subtitle,
                ["extension"] = tile.CurrentElement?.UiExtension,
                ["extra_data"] = tile.CurrentElement?.ExtraData,
                ["focused_icon"] = tile.CurrentElement?.FocusedIcon,
                ["unfocused_icon"] = tile.CurrentElement?.UnfocusedIcon,
                ["focused_background"] = tile.CurrentElement?.FocusedBackground,
                ["unfocused_background"] = tile.CurrentElement?.UnfocusedBackground,
                ["focused_icon_size"] = SizeToJson(tile.CurrentElement?.FocusedIconSize?.Value),
                ["unfocused_icon_size"] = SizeToJson(tile.CurrentElement?.UnfocusedIconSize?.Value)
            };

            // Formatting.None gives 20% speedup on small scale objects.
            // No need to test it for Formatting.Indented - this is never used
            return json.ToString(Formatting.None);
        }

        /// Checks if factory available for given tile can recreate provided view
        /// Asserts that view != null
        internal bool CanCreate(Tile tile)
        {
            // An unknown or null ui type gives false without building any JSON.
            string uiType = GetUiType(tile);
            IViewFactory<View> viewFactory = knownUiTypes.GetOrDefault(uiType, null);
            if (viewFactory != null)
            {
                string uiJson = MakeUIJson(tile);
                bool canCreate = viewFactory.CanCreateView(uiJson);
                Logger.Debug($"TileViewFactory.CanCreate id={GetId(tile)} uiType={uiType} = {canCreate}");
                return canCreate;
            }

            return false;
        }

        /// Create view or update old view if provided
        internal View CreateOrUpdateView(Tile tile, View oldView)
        {
            string uiType = GetUiType(tile);
            var viewFactory = knownUiTypes.GetOrDefault(uiType, null);

            // Callers are expected to call CanCreate first, so the type must still be registered
            // here.
            Logger.Assert(viewFactory != null, "ViewFactory can't become null after CanCreate returned true");

            if (oldView != null)
            {
                // there is a possibility that containerTileView was recycled but viewFactory has changed, its hijacking prevention
                IViewFactory<View> oldviewCreatorFactory = viewCreators.GetOrDefault(oldView, null);
                Logger.Assert(oldviewCreatorFactory != null, $"Can not find corresponding view factory for old view! : {oldView.GetType().FullName}");

                // Passing a view made by another factory would let that factory reuse a foreign
                // view, so a fresh view is requested instead.
                if (viewFactory != oldviewCreatorFactory)
                {
                    Logger.Error($"Recycled a containerTileView with different external view factory! Origin type : {oldView.GetType().FullName}");
                    oldView = null;
                }
            }

            string uiJson = MakeUIJson(tile);
            View view = viewFactory.CreateOrUpdateView(uiJson, oldView);

            if (view == null)
            {
                throw new Exception("CreateOrUpdateView should not return null, maybe the type of returned object is incorrect!");
            }


            // Recorded after every call, because the factory may return a new view rather than the
            // old one; the old entry is not removed here.
            viewCreators[view] = viewFactory;
            return view;
        }

        /// Destroy any view created by any of any factories
        internal void DestroyView(View view)
        {
            // Removing the creator first lets the factory be unregistered once its last view is
            // gone.
            viewCreators.Remove(view);
            view.Dispose();
        }

        /// Gets unfocused size for view created by external factory
        internal Size2D GetUnfocusedSize(Tile tile)
        {
            TileCache cache = GetOrCreateTileCache(tile);

            // Null is the only "not yet computed" marker. A missing factory or a null result is
            // cached as 0x0, so later calls return 0x0 without asking again until TileInvalidated.
            if (cache.UnfocusedSize == null)
            {
                string uiType = GetUiType(tile);
                var viewFactory = knownUiTypes.GetOrDefault(uiType, null);

                string uiJson = MakeUIJson(tile);
                System.Drawing.Size? size = viewFactory?.GetUnfocusedSize(uiJson);
                Logger.Debug($"TileViewFactory.GetUnfocusedSize id={GetId(tile)} uiType={uiType} = {size}");
                cache.UnfocusedSize = size.HasValue ? new Size2D(size.Value.Width, size.Value.Height) : new Size2D(0, 0);
            }

            return cache.UnfocusedSize;
        }

        /// Gets focused size for view created by external factory
        internal Size2D GetFocusedSize(Tile tile)
        {
            TileCache cache = GetOrCreateTileCache(tile);

            // Same caching rule as the unfocused size: a missing factory is cached as 0x0.
            if (cache.FocusedSize == null)
            {
                string uiType = GetUiType(tile);
                var viewFactory = knownUiTypes.GetOrDefault(uiType, null);

                string uiJson = MakeUIJson(tile);
                System.Drawing.Size? size = viewFactory?.GetFocusedSize(uiJson);
                Logger.Debug($"TileViewFactory.GetFocusedSize id={GetId(tile)} uiType={uiType} = {size}");
                cache.FocusedSize = size.HasValue ? new Size2D(size.Value.Width, size.Value.Height) : new Size2D(0, 0);
            }

            return cache.FocusedSize;
        }

        /// View focus event handler - may trigger tile animation or effect
        internal void OnFocused(View view)
        {
            // Views not made by a registered factory are ignored.
            var viewFactory = viewCreators.GetOrDefault(view, null);
            viewFactory?.OnFocused(view);
        }

        /// View unfocus event handler - may trigger tile animation or effect
        internal void OnUnfocused(View view)
        {
            var viewFactory = viewCreators.GetOrDefault(view, null);
            viewFactory?.OnUnfocused(view);
        }

        /// View click event handler - may trigger tile animation or effect
        internal void OnClicked(View view)
        {
            var viewFactory = viewCreators.GetOrDefault(view, null);
            viewFactory?.OnClicked(view);
        }

        /// Gets selected size for view created by external factory - this is same as getUnfocusedSize, but explains itself better
        internal Size2D GetSelectedSize(Tile tile)
        {
            return GetUnfocusedSize(tile);
        }
    }
}
