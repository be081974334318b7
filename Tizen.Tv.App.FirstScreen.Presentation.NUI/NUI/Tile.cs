/*
 * Models the tiles shown on screen and the view models that lay them out. Tile carries a tile's
 * identity, version, visibility and callbacks. TileElement turns one metadata element into display
 * data through JsonParser and measures icon sizes lazily. TileViewModel wraps a Tile with a
 * snapshot of its version and element, and the multi, empty and composite subclasses represent
 * groups or empty slots when layouts are compared. TileUtils formats lists of these for logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Element = Tizen.Tv.App.FirstScreen.Presentation.Element;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    class Tile
    {
        public delegate void DelegateTileNoParam();
        public delegate void DelegateTileParamMoveInfo(int from,int to);
        public delegate void DelegateTileRemoveInfo(Entity child);

        public string ID {get;set;}
        public string ClassID {get;set;}
        public string InstanceID {get;set;}
        public long Version {get;set;} = 0;

        public bool Visible {get;set;} = false;
        public bool LoadError {get;set;} = false;
        public TileElement CurrentElement {get;set;} = null;

        /// <summary>
        /// The callbacks are public fields that owners assign directly. Show and Hide are events,
        /// so code outside Tile can only add or remove handlers and must fire them through
        /// InvokeShow and InvokeHide.
        /// </summary>
        public DelegateTileNoParam Focused = null;
        public DelegateTileNoParam Unfocused = null;
        public DelegateTileNoParam Selected = null;
        public DelegateTileNoParam Prepare = null;
        public event DelegateTileNoParam Show = null;
        public event DelegateTileNoParam Hide = null;
        public DelegateTileParamMoveInfo Move = null;
        public DelegateTileRemoveInfo Remove = null;

        private Action<Tile> OnImageExistError = null;

        public Tile(Action<Tile> imageExistErrorHandler)
        {
            OnImageExistError = imageExistErrorHandler;
        }

        /// <summary>
        /// A tile counts as visible only when it is flagged visible and its content loaded without
        /// error.
        /// </summary>
        public bool IsVisible()
        {
            return Visible && !LoadError;
        }

        /// <summary>
        /// Detaches every callback, the identity and the element, so a reused tile cannot fire
        /// stale handlers; Version, Visible, LoadError and the image error handler are kept.
        /// </summary>
        public void Clear()
        {
            Focused = null;
            Unfocused = null;
            Selected = null;
            Prepare = null;
            Show = null;
            Hide = null;
            Move = null;
            Remove = null;
            ID = null;
            ClassID = null;
            InstanceID = null;
            CurrentElement = null;
        }

        public void InvokeFocused()
        {
            Focused?.Invoke();
        }

        public void InvokeUnfocused()
        {
            Unfocused?.Invoke();
        }

        public void InvokeShow()
        {
            Show?.Invoke();
        }

         public void InvokeHide()
        {
            Hide?.Invoke();
        }

        /// <summary>
        /// The argument is ignored; the handler given to the constructor is called with this tile.
        /// </summary>
        public void InvokeImageError(object obj)
        {
            OnImageExistError.Invoke(this);
        }

        public override string ToString()
        {
            return ID ?? "ID is null";
        }
    }

    class TileElement
    {
        internal Element MetaElement {get; private set;}
        public JObject UiExtension {get;set;} = null;
        public JObject ExtraData {get;set;} = null;
        public string Title {get;set;}
        public string Subtitle {get;set;}
        public string UnfocusedIcon {get;set;}
        public string FocusedIcon {get;set;}
        public List<String> UnloadedUrls {get;set;} = null;
        public string UnfocusedBackground {get;set;}
        public string FocusedBackground {get;set;}
        public string Type {get;set;}
        public Tuple<int,int> IndexInAllElements {get;set;} = null;
        public bool Focusable {get;set;} = true;
        public bool ItemSeparator {get;set;} = false;
        public bool FixedPosition {get;set;} = false;
        public List<MenuItemData> MenuData {get;set;} = null;

        /// <summary>
        /// Null means not yet read. The first read of IsForcedFocus takes the "current_source" flag
        /// from UiExtension, or false when there is no UiExtension, and later changes to
        /// UiExtension are not seen.
        /// </summary>
        private bool? forcedFocus = null;
        public bool IsForcedFocus
        {
            get
            {
                if(forcedFocus == null)
                {
                    forcedFocus = UiExtension?.Value<bool>("current_source") ?? false;
                }
                return forcedFocus.Value;
            }
        }

        public bool JsonLoaded {get; private set;} = false;

        private readonly GetImageSizeHandler imageSizeHandler;
        public readonly Lazy<Size2D> UnfocusedIconSize;
        public readonly Lazy<Size2D> FocusedIconSize;

        public TileElement(Element element,
                            IReadOnlyList<Element> entityElements,
                            GetPathHandler pathHandler,
                            GetImageSizeHandler sizeHandler)
        {
            this.imageSizeHandler = sizeHandler;
            MetaElement = element;
            // MenuData starts as a list, which stays empty when the element has no menu.
            MenuData = new List<MenuItemData>();
            if (element?.Menu != null)
            {
                var menuList = element.Menu;
                foreach (var item in menuList)
                {
                    MenuData.Add(new MenuItemData(item));
                }
            }

            // A null element leaves the tile focusable.
            Focusable = element?.Focusable ?? true;
            // The parser receives this instance along with the path and size handlers, and its
            // boolean result is stored as JsonLoaded.
            JsonLoaded = JsonParser.Parse(element, this, pathHandler, sizeHandler);

            // Icon sizes are measured on first use from whatever UnfocusedIcon and FocusedIcon
            // hold at that moment, and then kept.
            UnfocusedIconSize = new Lazy<Size2D>(() =>
            {
                return GetImageSize(imageSizeHandler, UnfocusedIcon);
            });

            FocusedIconSize = new Lazy<Size2D>(() =>
            {
                return GetImageSize(imageSizeHandler, FocusedIcon);
            });

            if(entityElements == null || entityElements.Count == 0)
            {
                Logger.Error($"Error: The entity has no elements, but has current element! element UIJson is {element?.UIJson}");
            }
            else
            {
                var listCount = entityElements.Count;
                // Matches by reference, since the object casts bypass any == overload, so an equal
                // but distinct element is not taken for this one.
                var currIndex = entityElements.FindIndex(e => (object)e == (object)element);
                if(currIndex != -1)
                {
                    // Stores (position, count); for example, the third of five elements gives (2,
                    // 5).
                    IndexInAllElements = new Tuple<int,int>(currIndex,listCount);
                }
                else
                {
                    Logger.Error($"Error: CurrentElement of Entity is not in Elements!");
                }
            }

            if(IndexInAllElements == null)
            {
                // When the element cannot be located, the index falls back to (1, 1), so it is
                // never null after construction.
                IndexInAllElements = new Tuple<int,int>(1,1);
            }
        }

        /// <summary>
        /// Returns null when the path is blank, there is no handler, or the handler reports a
        /// negative dimension; zero is accepted, so a 0x0 size is possible.
        /// </summary>
        private static Size2D GetImageSize(GetImageSizeHandler sizeHandler, string path)
        {
            if (!string.IsNullOrWhiteSpace(path) && sizeHandler != null)
            {
                sizeHandler(path, out int xDimension, out int yDimension);
                if (xDimension >= 0 && yDimension >= 0)
                {
                    return new Size2D(xDimension, yDimension);
                }
                else
                {
                    Logger.Error($"SizeHandler returned x={xDimension} y={yDimension} for path={path}");
                }
            }
            return null;
        }
    }

    class TileViewModel
    {
        public Tile Tile {get; private set;}
        public string Type {get; protected set;}
        private long tileVersion;
        public object TileViewType { get; set; } = null;
        private Lazy<Size2D> unfocusedIconSize;
        private Lazy<Size2D> focusedIconSize;

        public TileViewModel(Tile tile)
        {
            this.Tile = tile;
            // The version is copied now, so HasSameVersion can tell whether the tile changed after
            // this model was built.
            this.tileVersion = tile?.Version ?? 0;
            this.Type = tile?.CurrentElement?.Type;
            CurrentElement = tile?.CurrentElement;
            // Both sizes defer to the element's own lazy sizes; when the tile has no element they
            // log an error and yield null.
            unfocusedIconSize = new Lazy<Size2D>(() =>
            {
                if (CurrentElement == null)
                {
                    Logger.Error("Trying to get UnfocusedIconSize for null element");
                }
                return CurrentElement?.UnfocusedIconSize.Value;
            });
            focusedIconSize = new Lazy<Size2D>(() =>
            {
                if (CurrentElement == null)
                {
                    Logger.Error("Trying to get FocusedIconSize for null element");
                }
                return CurrentElement?.FocusedIconSize.Value;
            });
        }

        public TileElement CurrentElement { get; }

        public override string ToString()
        {
            return this.Tile?.ID ?? "null";
        }

        /// <summary>
        /// Tiles are compared by reference, not by ID.
        /// </summary>
        public virtual bool SameTile(TileViewModel that)
        {
            return this.Tile == that.Tile;
        }

        public virtual bool HasSameVersion(TileViewModel that)
        {
            return ((this.Tile == that.Tile) && (this.tileVersion == that.tileVersion));
        }

        /// <summary>
        /// False when the element or its menu list is missing, because a null count compared with 0
        /// is false.
        /// </summary>
        public bool HasMenuItem() => CurrentElement?.MenuData?.Count > 0;

        public virtual List<Tile> GetTiles()
        {
            return new List<Tile> { this.Tile };
        }

        /// <summary>
        /// True only after the size has been read; assigning a size installs a fresh lazy, so this
        /// reads false again until the next get.
        /// </summary>
        public bool IsUnfocusedSizeSet()
        {
            return this.unfocusedIconSize.IsValueCreated;
        }

        public bool IsFocusedSizeSet()
        {
            return this.focusedIconSize.IsValueCreated;
        }

        // Sizes are not determined until they are needed, but for composite tiles, the sizes must be inherited from the
        // regular tiles or fixed otherwise the overlapping due to size set after linearize is completed
        public Size2D UnfocusedIconSize
        {
            // Setting a size replaces the lazy with a fixed value, which detaches it from the
            // element's measured size.
            get => this.unfocusedIconSize.Value;
            set => this.unfocusedIconSize = new Lazy<Size2D>(() => value);
        }

        public Size2D FocusedIconSize
        {
            get => this.focusedIconSize.Value;
            set => this.focusedIconSize = new Lazy<Size2D>(() => value);
        }
    }

    static class TileUtils
    {
        /// <summary>
        /// Joins each row's description with "/"; for example, rows [A|B] and [C] give [A|B]/[C].
        /// </summary>
        public static string Describe(this IReadOnlyList<IReadOnlyList<TileViewModel>> list)
        {
            return string.Join("/", list.Select(sublist => Describe(sublist)));
        }
        public static string Describe(this List<TileViewModel> list, int from, int count)
        {
            // Shows only count entries starting at index from; GetRange throws when that range
            // falls outside the list.
            return $"... |{string.Join("|", list.GetRange(from, count).Select(t => t?.ToString()))}| ...";
        }
        public static string Describe(this IReadOnlyList<TileViewModel> list)
        {
            return $"[{string.Join("|", list.Select(t => t?.ToString()))}]";
        }
        public static string Describe(this IReadOnlyList<Tile> list)
        {
            return $"[{string.Join("|", list.Select(t => t?.ID))}]";
        }
    }

    class MultiTileViewModel : TileViewModel
    {
        public const string MultiTileType = "MultiTileView";
        public List<Tile> Tiles { get; private set; }

        /// <summary>
        /// The base gets a blank Tile with no handler or element, so the inherited Tile,
        /// CurrentElement and sizes belong to no real tile. The list is copied, so later changes by
        /// the caller do not affect it.
        /// </summary>
        public MultiTileViewModel(List<Tile> tiles) : base(new Tile(null))
        {
            this.Tiles = new List<Tile>(tiles);
            Type = MultiTileType;
        }

        public override string ToString()
        {
            return $"<{string.Join("|", Tiles.Select(t => t?.ID ?? "null"))}>";
        }

        public override bool SameTile(TileViewModel that)
        {
            // Any two multi-tile models count as the same tile; otherwise the first grouped tile
            // is compared with the other model's tile.
            if (that as MultiTileViewModel != null)
            {
                return true;
            }
            return this.Tiles[0] == that.Tile;
        }
        public override bool HasSameVersion(TileViewModel that)
        {
            // Never reports an unchanged version, so a multi-tile is always treated as updated.
            return false;
        }
        public override List<Tile> GetTiles()
        {
            return Tiles.ToList();
        }
    }

    class EmptyTileViewModel : TileViewModel
    {
        /// <summary>
        /// This type value marks an empty slot; the base tile is a blank Tile with no element.
        /// </summary>
        public const string EmptyTileType = "Replace";

        public EmptyTileViewModel() : base(new Tile(null))
        {
            Type = EmptyTileType;
        }
    }

    class CompositeTileViewModel : TileViewModel
    {
        internal const string CompositeTileType = "CompositeTileView";
        internal List<TileViewModel> Tiles { get; private set; } //composite
        internal TileViewModel FocusedTile { get; set; }

        internal CompositeTileViewModel(List<TileViewModel> tiles) : base(new Tile(null))
        {
            Type = CompositeTileType;
            this.Tiles = new List<TileViewModel>(tiles);
        }

        public override bool SameTile(TileViewModel that)
        {
            // The type string is checked before the cast, and both must match before the children
            // are compared one by one.
            if (that.Type != CompositeTileType)
            {
                return false;
            }
            var otherCompositeTile = that as CompositeTileViewModel;
            if (otherCompositeTile == null)
            {
                return false;
            }

            if (Tiles.Count != otherCompositeTile.Tiles.Count)
            {
                return false;
            }

            // Children are compared in order, so the same tiles in a different order count as
            // different.
            for (int i = 0; i < Tiles.Count; i++)
            {
                if (!Tiles[i].SameTile(otherCompositeTile.Tiles[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override string ToString()
        {
            return $"<{string.Join("|", Tiles.Select(t => t?.Tile?.ID ?? "null"))}>";
        }

        /// <summary>
        /// Follows the same steps as SameTile, but each pair of children must also keep its
        /// captured version.
        /// </summary>
        public override bool HasSameVersion(TileViewModel that)
        {
            if (that.Type != CompositeTileType)
            {
                return false;
            }
            var otherCompositeTile = that as CompositeTileViewModel;
            if (otherCompositeTile == null)
            {
                return false;
            }

            if (Tiles.Count != otherCompositeTile.Tiles.Count)
            {
                return false;
            }

            for (int i = 0; i < Tiles.Count; i++)
            {
                if (!Tiles[i].HasSameVersion(otherCompositeTile.Tiles[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override List<Tile> GetTiles()
        {
            // Returns each child model's own Tile, so a nested multi-tile child contributes its
            // blank base tile rather than its grouped tiles.
            return Tiles.Select(tvm => tvm.Tile).ToList();
        }
    }
}
