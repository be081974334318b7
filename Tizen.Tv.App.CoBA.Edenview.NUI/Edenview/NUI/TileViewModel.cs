/*
 * Wraps tiles into the units a view works with and defines how two such units are compared between
 * updates. TileViewModel snapshots a Tile's version, type and current element at construction. It
 * exposes image sizes through Lazy values that defer to the element's own sizes until a caller
 * assigns a size. MultiTileViewModel, CompositeTileViewModel and EmptyTileViewModel give the base
 * a fresh placeholder Tile, set their own Type, and the first two override SameTile,
 * HasSameVersion and GetTiles to work over their contained tiles. TileUtils builds short debug
 * strings of tile IDs from single and nested lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class TileViewModel
    {
        public Tile Tile { get; private set; }
        public string Type { get; protected set; }
        public TileElement CurrentElement { get; }

        public object TileViewType { get; set; } = null;

        /// <summary>
        /// This copy of Tile.Version is taken once, so an older and a newer model of the same Tile
        /// differ when the version changed in between.
        /// </summary>
        private long tileVersion;

        private Lazy<Size2D> unfocusedIconSize;
        private Lazy<Size2D> focusedIconSize;
        private Lazy<Size2D> unfocusedBgSize;
        private Lazy<Size2D> focusedBgSize;

        public TileViewModel(Tile tile)
        {
            Tile = tile;
            // A null tile gives version 0 and a null Type and CurrentElement.
            tileVersion = tile?.Version ?? 0;

            Type = tile?.CurrentElement?.Type;
            CurrentElement = tile?.CurrentElement;

            // Defers to the element's own Lazy size, so SizeManager is hit at most once per
            // element; with no element the error is logged and null is returned.
            unfocusedIconSize = new Lazy<Size2D>(() => {
                if (CurrentElement == null) { FSLogger.Error("Trying to get UnfocusedIconSize for null element"); };
                return CurrentElement?.UnfocusedIconSize.Value;
            });
            focusedIconSize = new Lazy<Size2D>(() => {
                if (CurrentElement == null) { FSLogger.Error("Trying to get FocusedIconSize for null element"); };
                return CurrentElement?.FocusedIconSize.Value;
            });
            unfocusedBgSize = new Lazy<Size2D>(() => {
                if (CurrentElement == null) { FSLogger.Error("Trying to get UnfocusedBgSize for null element"); };
                return CurrentElement?.UnfocusedBgSize.Value;
            });
            focusedBgSize = new Lazy<Size2D>(() => {
                if (CurrentElement == null) { FSLogger.Error("Trying to get FocusedBgSize for null element"); };
                return CurrentElement?.FocusedBgSize.Value;
            });
        }

        public override string ToString()
        {
            return this.Tile?.ID ?? "null";
        }

        public virtual bool SameTile(TileViewModel that)
        {
            // Compares the wrapped Tile objects by reference.
            return this.Tile == that.Tile;
        }

        public virtual bool HasSameVersion(TileViewModel that)
        {
            // True only for the same Tile object captured at the same version; e.g. a model built
            // at version 3 against one built after the tile moved to version 4 gives false.
            return this.Tile == that.Tile && tileVersion == that.tileVersion;
        }

        public bool HasMenuItem()
        {
            return (CurrentElement?.MenuData?.Count ?? 0) > 0;
        }

        public virtual List<Tile> GetTiles()
        {
            return new List<Tile>() { this.Tile };
        }

        public bool IsUnfocusedSizeSet() {
            // Reports whether the current Lazy has produced its value, that is, whether the size
            // has been read; assigning UnfocusedIconSize installs a new Lazy, so this returns
            // false again until the next read.
            return unfocusedIconSize.IsValueCreated;
        }

        public bool IsFocusedSizeSet() {
            return focusedIconSize.IsValueCreated;
        }

        public Size2D UnfocusedIconSize {
            get => unfocusedIconSize.Value;
            // The setter replaces the deferred lookup with a fixed value, which then takes
            // precedence over the element's size.
            set => unfocusedIconSize = new Lazy<Size2D>(() => value);
        }

        public Size2D FocusedIconSize {
            get => focusedIconSize.Value;
            set => focusedIconSize = new Lazy<Size2D>(() => value);
        }

        public Size2D UnfocusedBgSize {
            get => unfocusedBgSize.Value;
            set => unfocusedBgSize = new Lazy<Size2D>(() => value);
        }

        public Size2D FocusedBgSize {
            get => focusedBgSize.Value;
            set => focusedBgSize = new Lazy<Size2D>(() => value);
        }
    }

    internal static class TileUtils
    {
        public static string Describe(this IReadOnlyList<IReadOnlyList<TileViewModel>> list)
        {
            // Joins each row's Describe output with a slash; e.g. rows [a, b] and [c] give
            // [a|b]/[c].
            return string.Join("/", list.Select(sublist => sublist.Describe()));
        }
        public static string Describe(this List<TileViewModel> list, int from, int count)
        {
            // Shows only count items starting at from, framed by ellipses; e.g. from=1, count=2
            // over a, b, c, d gives ... |b|c| .... GetRange throws when the range runs past the
            // list.
            return "... |" + string.Join("|", list.GetRange(from, count).Select(t => t?.ToString())) + "| ...";
        }

        public static string Describe(this IReadOnlyList<TileViewModel> list)
        {
            // Null entries become empty segments.
            return "[" + string.Join("|", list.Select(t => t?.ToString())) + "]";
        }

        public static string Describe(this IReadOnlyList<Tile> list)
        {
            return "[" + string.Join("|", list.Select(t => t?.ID)) + "]";
        }
    }

    internal class MultiTileViewModel : TileViewModel
    {
        public const string MultiTileType = "MultiTileView";
        public List<Tile> Tiles { get; private set; }

        /// <summary>
        /// The base gets a placeholder Tile with no error handler, so it sees version 0 and no
        /// CurrentElement. The real tiles are copied into Tiles, so later changes to the caller's
        /// list do not affect them.
        /// </summary>
        public MultiTileViewModel(List<Tile> tiles) : base(new Tile(null))
        {
            this.Tiles = new List<Tile>(tiles);
            Type = MultiTileType;
        }

        public override string ToString()
        {
            return "<" + string.Join("|", Tiles.Select(t => t?.ID ?? "null")) + ">";
        }

        public override bool SameTile(TileViewModel that)
        {
            // Any two multi-tile models count as the same; otherwise the first contained tile is
            // compared with the other model's Tile.
            if (that as MultiTileViewModel != null)
            {
                return true;
            }
            return this.Tiles[0] == that.Tile;
        }

        public override bool HasSameVersion(TileViewModel that)
        {
            // Always false, even for the same instance.
            return false;
        }

        public override List<Tile> GetTiles()
        {
            // Returns a copy, so callers can change it without changing Tiles.
            return this.Tiles.ToList();
        }
    }
    internal class EmptyTileViewModel : TileViewModel 
    {
        public const string EmptyTileType = "Replace";
        /// <summary>
        /// This placeholder model wraps no real tile and is marked only by its Replace Type.
        /// </summary>
        public EmptyTileViewModel() : base(new Tile(null))
        {
            Type = EmptyTileType;
        }
    }

    internal class CompositeTileViewModel : TileViewModel
    {
        internal const string CompositeTileType = "CompositeTileView";
        internal List<TileViewModel> Tiles { get; private set; }
        internal TileViewModel FocusedTile { get; set; }

        internal CompositeTileViewModel(List<TileViewModel> tiles) : base(new Tile(null))
        {
            Type = CompositeTileType;
            this.Tiles = new List<TileViewModel>(tiles);
        }

        public override bool SameTile(TileViewModel that)
        {
            // Type is checked before the cast, so a model of another class that reports the
            // composite Type still fails at the cast.
            if (that.Type != CompositeTileType)
            {
                return false;
            }
            var thatc = that as CompositeTileViewModel;
            if (thatc == null)
            {
                return false;
            }
            // Children are compared pairwise in order, so the same tiles in another order do not
            // match.
            if (Tiles.Count != thatc.Tiles.Count)
            {
                return false;
            }
            for (var i = 0; i < Tiles.Count; i++)
            {
                if (!Tiles[i].SameTile(thatc.Tiles[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override string ToString()
        {
            return "<" + string.Join("|", Tiles.Select(t => t?.Tile?.ID ?? "null")) + ">";
        }

        public override bool HasSameVersion(TileViewModel that)
        {
            // Has the same shape as SameTile, but every child pair must also share its tile
            // version; e.g. children [a v1, b v2] against [a v1, b v3] give false.
            if (that.Type != CompositeTileType)
            {
                return false;
            }
            var thatc = that as CompositeTileViewModel;
            if (thatc == null)
            {
                return false;
            }
            if (Tiles.Count != thatc.Tiles.Count)
            {
                return false;
            }
            for (var i = 0; i < Tiles.Count; i++)
            {
                if (!Tiles[i].HasSameVersion(thatc.Tiles[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override List<Tile> GetTiles()
        {
            // Gives one Tile per child, taken from the child's Tile property, so a
            // MultiTileViewModel child contributes its placeholder rather than its contained
            // tiles.
            return Tiles.Select(tvm => tvm.Tile).ToList();
        }
    }
}
