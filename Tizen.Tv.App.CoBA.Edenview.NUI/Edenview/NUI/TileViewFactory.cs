/*
 * Routes tiles to external view factories by UI type. RegisterViewFactory wraps a factory object
 * through ViewFactoryDllProxy and claims the UI type strings it reports; CanCreate,
 * CreateOrUpdateView and the size getters look up the factory for a tile's current element type
 * and hand it a compact JSON description of that element. Each view built is remembered with its
 * factory, so focus, unfocus and click events reach that factory and a factory cannot be
 * unregistered while its views exist. Sizes are cached per tile until TileInvalidated removes the
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Size = System.Drawing.Size;

namespace Tizen.Tv.App.CoBA.Edenview.NUI {
    class TileViewFactory {
        /// <summary>
        /// Keyed by the raw factory object, so registering the same object again reuses its
        /// wrapper.
        /// </summary>
        private readonly Dictionary<object, IViewFactory<View>> registeredViewFactories = new Dictionary<object, IViewFactory<View>>();
        /// <summary>
        /// Each UI type string maps to exactly one factory; RegisterViewFactory refuses overlaps.
        /// </summary>
        private readonly Dictionary<string, IViewFactory<View>> knownUiTypes = new Dictionary<string, IViewFactory<View>>();
        private readonly Dictionary<Tile, TileCache> tileCaches = new Dictionary<Tile, TileCache>();
        /// <summary>
        /// Maps each view returned by CreateOrUpdateView to its factory until DestroyView removes
        /// it.
        /// </summary>
        private readonly Dictionary<View, IViewFactory<View>> viewCreators = new Dictionary<View, IViewFactory<View>>();

        internal bool RegisterViewFactory(object factoryObj) {
            IViewFactory<View> factory = registeredViewFactories.GetOrDefault(factoryObj);
            if (factory == null) {
                factory = ViewFactoryDllProxy.MakeViewFactory(factoryObj);
                registeredViewFactories.Add(factoryObj, factory);
            }
            string[] typesToAdd = factory.GetSupportedUiTypes();
            // If any reported type is already known, nothing is added; e.g. a factory reporting a
            // and b while b is taken returns false without adding a. Registering the same object
            // twice therefore also fails, since its types are already present, and on failure the
            // wrapper stays in registeredViewFactories.
            var conflictingTypes = knownUiTypes.Keys.Where(key => typesToAdd.Contains(key)).ToList();
            if (conflictingTypes.Any()) {
                FSLogger.Error("TileViewFactory.RegisterViewType Can't register view factory, found non-unique types: " +
                    string.Join(", ", conflictingTypes) + "; return false");
                return false;
            }
            foreach (string uiType in typesToAdd) {
                FSLogger.Debug("TileViewFactory.RegisterViewType " + uiType);
                knownUiTypes.Add(uiType, factory);
            }
            return true;
        }

        internal bool UnregisterViewFactory(object factoryObj) {
            IViewFactory<View> viewFactory = registeredViewFactories.GetOrDefault(factoryObj);
            if (viewFactory == null) {
                FSLogger.Error(String.Format("View factory {0} is not registered", factoryObj));
                return false;
            }
            // Any remaining view built by this factory blocks unregistering; DestroyView must run
            // for those views first.
            View oldView = viewCreators.FirstOrDefault(pair => pair.Value == viewFactory).Key;
            if (oldView != null) {
                FSLogger.Error(String.Format("Cannot unregister view factory {0}, there is a view associated with it: {1}", viewFactory, oldView));
                return false;
            }
            // ToList copies the matches first, since removing from a Dictionary while enumerating
            // it throws.
            foreach (var kvp in knownUiTypes.Where(kvp => kvp.Value == viewFactory).ToList()) {
                knownUiTypes.Remove(kvp.Key);
            }
            registeredViewFactories.Remove(factoryObj);
            return true;
        }

        internal void TileInvalidated(Tile tile) {
            tileCaches.Remove(tile);
        }

        private TileCache GetOrCreateTileCache(Tile tile) {
            if (!tileCaches.ContainsKey(tile)) {
                tileCaches[tile] = new TileCache();
            }
            return tileCaches[tile];
        }

        private static string GetId(Tile tile) {
            return tile?.ID;
        }

        private static string GetUiType(Tile tile) {
            return tile?.CurrentElement?.Type;
        }

        /// <summary>
        /// Returns null when the element has no size, so a missing size passes straight through.
        /// </summary>
        private static JObject SizeToJson(Size2D size) {
            if (size == null) {
                return null;
            }
            JObject sizeJson = new JObject();
            sizeJson["w"] = size.Width;
            sizeJson["h"] = size.Height;
            return sizeJson;
        }

        /// <summary>
        /// Builds the single-line JSON string every factory call receives: the parent entity's id,
        /// class_id and instance_id under entity, then the element's type, texts, extension data,
        /// icons, backgrounds and icon sizes as w/h objects. Each access past tile is
        /// null-conditional, so a tile without a current element yields null fields rather than an
        /// exception.
        /// </summary>
        private static string MakeUIJson(Tile tile) {

            JObject entityJson = new JObject
            {
                ["id"] = tile.CurrentElement?.MetaElement?.Parent?.ID,
                ["class_id"] = tile.CurrentElement?.MetaElement?.Parent?.ClassID,
                ["instance_id"] = tile.CurrentElement?.MetaElement?.Parent?.InstanceID
            };
            JObject json = new JObject
            {
                ["entity"] = entityJson,
                ["type"] = tile.CurrentElement?.Type,
                ["title"] = tile.CurrentElement?.Title,
                ["subtitle"] = tile.CurrentElement?.Subtitle,
                ["extension"] = tile.CurrentElement?.UiExtension,
                ["extra_data"] = tile.CurrentElement?.ExtraData,
                ["public_extra"] = tile.CurrentElement?.PublicExtra,
                ["focused_icon"] = tile.CurrentElement?.FocusedIcon,
                ["unfocused_icon"] = tile.CurrentElement?.UnfocusedIcon,
                ["focused_background"] = tile.CurrentElement?.FocusedBackground,
                ["unfocused_background"] = tile.CurrentElement?.UnfocusedBackground,
                ["focused_icon_size"] = SizeToJson(tile.CurrentElement?.FocusedIconSize?.Value),
                ["unfocused_icon_size"] = SizeToJson(tile.CurrentElement?.UnfocusedIconSize?.Value)
            };
            return json.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// False when no factory claims the tile's type; otherwise the factory decides from the
        /// JSON.
        /// </summary>
        internal bool CanCreate(Tile tile) {
            string uiType = GetUiType(tile);
            IViewFactory<View> factory = knownUiTypes.GetOrDefault(uiType);
            if (factory != null) {
                bool result = factory.CanCreateView(MakeUIJson(tile));
                FSLogger.Debug(String.Format("TileViewFactory.CanCreate id={0} uiType={1} = {2}",
                            GetId(tile), uiType, result));
                return result;
            }
            return false;
        }

        /// <summary>
        /// Expects CanCreate to have returned true for this tile; a missing factory is reported
        /// through FSLogger.Exception.
        /// </summary>
        internal View CreateOrUpdateView(Tile tile, View oldView) {
            string uiType = GetUiType(tile);
            IViewFactory<View> factory = knownUiTypes.GetOrDefault(uiType);
            if (factory == null) {
                FSLogger.Exception(new Exception("ViewFactory can't become null after CanCreate returned true"));
            }
            if (oldView != null) {
                IViewFactory<View> prevFactory = viewCreators.GetOrDefault(oldView);
                if (prevFactory == null) {
                    FSLogger.Exception(new Exception("Can not find corresponding view factory for old view! : " + oldView.GetType().FullName));
                }
                // An old view built by a different factory is not handed over, so the new factory
                // builds a fresh view.
                if (factory != prevFactory) {
                    FSLogger.Error("Recycled a containerTileView with different external view factory! Origin type : "
                                                 + oldView.GetType().FullName);
                    oldView = null;
                }
            }
            View view = factory.CreateOrUpdateView(MakeUIJson(tile), oldView);
            if (view == null) {
                throw new Exception("CreateOrUpdateView should not return null, maybe the type of returned object is incorrect!");
            }
            // The returned view, recycled or new, is recorded so later events and DestroyView can
            // find its factory.
            viewCreators[view] = factory;
            return view;
        }

        internal void DestroyView(View view) {
            // Removing the mapping first keeps it from blocking UnregisterViewFactory once the
            // view is gone.
            viewCreators.Remove(view);
            view.Dispose();
        }

        private class TileCache {
            public Size2D UnfocusedSize;
            public Size2D FocusedSize;
        }

        internal Size2D GetUnfocusedSize(Tile tile) {
            TileCache tileCache = GetOrCreateTileCache(tile);
            if (tileCache.UnfocusedSize == null) {
                string uiType = GetUiType(tile);
                Size? size = knownUiTypes.GetOrDefault(uiType)?.GetUnfocusedSize(MakeUIJson(tile));
                FSLogger.Debug(String.Format("TileViewFactory.GetUnfocusedSize id={0} uiType={1} = {2}",
                        GetId(tile), uiType, size));
                // Computed once per tile: an unknown type or a null result is stored as 0x0 and
                // returned on later calls too, until TileInvalidated drops the cache.
                tileCache.UnfocusedSize = size.HasValue ? new Size2D(size.Value.Width, size.Value.Height) : new Size2D(0, 0);
            }
            return tileCache.UnfocusedSize;
        }

        /// <summary>
        /// Same caching rule as GetUnfocusedSize, using the factory's focused size.
        /// </summary>
        internal Size2D GetFocusedSize(Tile tile) {
            TileCache tileCache = GetOrCreateTileCache(tile);
            if (tileCache.FocusedSize == null) {
                string uiType = GetUiType(tile);
                Size? size = knownUiTypes.GetOrDefault(uiType)?.GetFocusedSize(MakeUIJson(tile));
                FSLogger.Debug(String.Format("TileViewFactory.GetFocusedSize id={0} uiType={1} = {2}",
                        GetId(tile), uiType, size));
                tileCache.FocusedSize = size.HasValue ? new Size2D(size.Value.Width, size.Value.Height) : new Size2D(0, 0);
            }
            return tileCache.FocusedSize;
        }

        internal void OnFocused(View view) {
            // Views not created through this class have no entry and are ignored; the same holds
            // for OnUnfocused and OnClicked.
            IViewFactory<View> factory = viewCreators.GetOrDefault(view);
            if (factory == null) return;
            factory.OnFocused(view);
        }

        internal void OnUnfocused(View view) {
            IViewFactory<View> factory = viewCreators.GetOrDefault(view);
            if (factory == null) return;
            factory.OnUnfocused(view);
        }

        internal void OnClicked(View view) {
            IViewFactory<View> factory = viewCreators.GetOrDefault(view);
            if (factory == null) return;
            factory.OnClicked(view);
        }

        /// <summary>
        /// Selected tiles use the cached unfocused size.
        /// </summary>
        internal Size2D GetSelectedSize(Tile tile) {
            return GetUnfocusedSize(tile);
        }
    }
}
