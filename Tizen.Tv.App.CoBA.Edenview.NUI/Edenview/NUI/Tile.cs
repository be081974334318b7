/*
 * Models one tile and the data of the element it currently shows. Tile carries identity, a version
 * counter, visibility flags and callback slots that other code fills in and fires through the
 * Invoke methods. Image existence errors go to the handler given at construction. TileElement is
 * built from an Element: it keeps the visible menu items and lets JsonParser.Parse fill in the
 * object. It records where the element sits among the entity's elements and defers image size
 * lookups through Lazy values, so SizeManager is only queried when a size is first read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class Tile
    {
        public string ID { get; set; }
        public string ClassID { get; set; }
        public string InstanceID { get; set; }
        /// <summary>
        /// TileViewModel copies this value at construction, and HasSameVersion compares those
        /// copies.
        /// </summary>
        public long Version { get; set; } = 0;
        public bool Visible { get; set; } = false;
        public bool NoImage { get; set; } = false;
        public bool LoadError { get; set; } = false;

        public TileElement CurrentElement { get; set; } = null;

        /// <summary>
        /// The Invoke methods fire these callback slots only when they are set.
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

        public bool IsVisible()
        {
            // A tile counts as visible only when it is flagged Visible, its load did not fail and
            // it has an image; e.g. Visible=true with NoImage=true gives false.
            return Visible && !LoadError && !NoImage;
        }

        /// <summary>
        /// Drops every callback and the identity fields, but Version and the Visible, NoImage and
        /// LoadError flags keep their values.
        /// </summary>
        public void Clear()
        {
            Focused = null;
            Unfocused = null;
            Selected = null;
            Prepare = null;
            // Show and Hide are events, but inside the declaring class they can still be assigned
            // null, which removes all subscribers at once.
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

        public delegate void DelegateTileNoParam();
        public delegate void DelegateTileParamMoveInfo(int from, int to);
        public delegate void DelegateTileRemoveInfo(Entity child);

        /// <summary>
        /// The argument is ignored; the handler passed to the constructor receives this tile.
        /// </summary>
        public void InvokeImageError(System.Object obj)
        {
            OnImageExistError.Invoke(this);
        }
        public override string ToString()
        {
            return ID ?? "ID is null";
        }
    }

    internal class TileElement
    {
        internal Element MetaElement { get; private set; }
        public JObject UiExtension { get; set; }
        public JObject ExtraData { get; set; }
        public JObject PublicExtra { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string UnfocusedIcon { get; set; }
        public string FocusedIcon { get; set; }
        public List<string> UnloadedUrls { get; set; }
        public string UnfocusedBackground { get; set; }
        public string FocusedBackground { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// The pair is (position of this element in the entity's element list, count of that list),
        /// and it falls back to (1, 1) when that cannot be found.
        /// </summary>
        public Tuple<int, int> IndexInAllElements { get; set; }

        public string TooltipMsg {
            get {
                if (tooltipMsg == null)
                {
                    // Read lazily from the tooltip_msg key of UiExtension; a non-null result is
                    // cached, while a null result is looked up again on the next read.
                    tooltipMsg = UiExtension?.Value<string>("tooltip_msg");
                }
                return tooltipMsg;
            }
        }
        private String tooltipMsg = null;

        public bool IsForcedFocus {
            get {
                if (!forcedFocus.HasValue)
                {
                    // The first read fixes the value: current_source from UiExtension, or false
                    // when UiExtension is null, and later changes to UiExtension are not seen.
                    forcedFocus = UiExtension?.Value<bool>("current_source") ?? false;
                }
                return forcedFocus.Value;
            }
        }
        private bool? forcedFocus = null;

        public bool PageFocusable { get; set; } = true;
        public bool TileFocusable { get; set; } = true;
        public bool ItemSeparator { get; set; }
        public bool FixedPosition { get; set; }
        public bool ShowMenuOnFocus { get; set; }
        public List<MenuItemData> MenuData { get; set; } = null;
        public bool DefaultFocus { get; set; }

        public bool JsonLoaded { get; private set; } = false;

        /// <summary>
        /// This flag is shared by all four size lookups; see GetImageSize.
        /// </summary>
        public bool FailtoDownImage { get; set; } = false;

        /// <summary>
        /// Each size is computed on the first access of Value and then kept, so repeated reads do
        /// not query SizeManager again.
        /// </summary>
        public readonly Lazy<Size2D> UnfocusedIconSize;
        public readonly Lazy<Size2D> FocusedIconSize;
        public readonly Lazy<Size2D> UnfocusedBgSize;
        public readonly Lazy<Size2D> FocusedBgSize;

        public TileElement(Element element, IReadOnlyList<Element> entityElements, GetPathHandler pathHandler)
        {
            MetaElement = element;

            // Only visible menu items are copied, and the list starts empty rather than null when
            // the element or its menu is missing.
            MenuData = new List<MenuItemData>();
            if (element?.Menu != null)
            {
                foreach (var item in element.Menu)
                {
                    if (item.Visible)
                    {
                        MenuData.Add(new MenuItemData(item));
                    }
                }
            }
            // A null element keeps the page focusable.
            PageFocusable = element?.Focusable ?? true;

            // JsonParser.Parse receives this object and the path handler, and its boolean result
            // is kept as JsonLoaded.
            JsonLoaded = JsonParser.Parse(element, this, pathHandler);
            // The lambdas read the icon and background fields when Value is first accessed, not
            // now, so they see whatever those fields hold at that moment.
            UnfocusedIconSize = new Lazy<Size2D>(() => GetImageSize(UnfocusedIcon));
            FocusedIconSize = new Lazy<Size2D>(() => GetImageSize(FocusedIcon));
            UnfocusedBgSize = new Lazy<Size2D>(() => GetImageSize(UnfocusedBackground));
            FocusedBgSize = new Lazy<Size2D>(() => GetImageSize(FocusedBackground));

            if (entityElements == null || entityElements.Count == 0)
            {
                FSLogger.Error("Error: The entity has no elements, but has current element! element UIJson is " + element?.UIJson);
            } else {
                var total = entityElements.Count;
                // The position is found by comparing each entry to element with ==; e.g. the third
                // of five elements gives (2, 5).
                var location = entityElements.FindIndex(e => e == element);
                if (location == -1)
                {
                    FSLogger.Error("Error: CurrentElement of Entity is not in Elements!");
                } else {
                    IndexInAllElements = Tuple.Create(location, total);
                }
            }
            // Both error paths above, no elements or element not in the list, end here with the
            // fixed pair (1, 1).
            if (IndexInAllElements == null)
            {
                IndexInAllElements = Tuple.Create(1, 1);
            }
        }

        private Size2D GetImageSize(string path)
        {
            // Returns null for a blank path, or when SizeManager reports a negative width or
            // height, and sets FailtoDownImage only in that second case. Each call first clears
            // the flag, so it reflects the most recent of the four Lazy lookups.
            FailtoDownImage = false;
            if (!string.IsNullOrWhiteSpace(path))
            {
                SizeManager.GetInstance().GetImageSize(path, out var width, out var height);
                // Zero is accepted; only negative dimensions mark a failure.
                if (width >= 0 && height >= 0)
                {
                    return new Size2D(width, height);
                }
                FailtoDownImage = true;
                FSLogger.Error($"SizeHandler returned x={width} y={height} for path={path} set FailtoDownImage={FailtoDownImage}");
            }
            return null;
        }
    }
}
