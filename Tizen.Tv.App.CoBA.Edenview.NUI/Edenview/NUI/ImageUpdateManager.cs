/*
 * Tracks which tiles wait on which image URLs and tells the owner when a URL becomes ready. Tiles
 * are registered per URL into urlTiles. NotifyUrlUpdate drops the URL's entry and passes each
 * waiting tile to the callback given at construction. RemoveTile takes a tile out of every entry
 * and prunes URLs left with no tiles.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ImageUpdateManager
    {
        public delegate void TileUpdateNecessaryDelegate(Tile tile);
        /// <summary>
        /// May be null, in which case NotifyUrlUpdate only drops the entry.
        /// </summary>
        private TileUpdateNecessaryDelegate tileUpdateNecessary = null;

        // Mappings used to record which tile need to be updated when a URL is updated (ready)
        private Dictionary<string, HashSet<Tile>> urlTiles = new Dictionary<string, HashSet<Tile>>();

        public ImageUpdateManager(TileUpdateNecessaryDelegate tileUpdateNecessary)
        {
            this.tileUpdateNecessary = tileUpdateNecessary;
        }

        // Register one tile (and its extension) to a url
        private void RegisterUrl(Tile tile, string url)
        {
            // Dictionary keys cannot be null, so url must be non-null here.
            if (!urlTiles.ContainsKey(url))
            {
                urlTiles[url] = new HashSet<Tile>();
            }
            // The set makes registering the same tile twice for one URL harmless.
            urlTiles[url].Add(tile);
        }

        // Register one tile's all urls
        public void RegisterTileUrls(Tile tile, List<string> urls)
        {
            if (urls == null)
            {
                return;
            }
            foreach (var url in urls)
            {
                RegisterUrl(tile, url);
            }
        }

        // Remove the tile and all the URLs without tile list
        public void RemoveTile(Tile tile)
        {
            var needRemove = new List<string>();
            // Removal is deferred to needRemove because changing a Dictionary while enumerating it
            // throws.
            foreach (var pair in urlTiles)
            {
                var tiles = pair.Value;
                if (tiles == null)
                {
                    throw new Exception("Current tile list is unexpectedly null!\nCurrnt URL = " + (pair.Key ?? "Key is null") + "\nAll URL:\n" + GetErrorInfo());
                }
                tiles.Remove(tile);
                if (tiles.Count == 0)
                {
                    needRemove.Add(pair.Key);
                }
            }
            foreach (var key in needRemove)
            {
                urlTiles.Remove(key);
            }
        }

        // Trigger a UI re-layout
        public void NotifyUrlUpdate(string url)
        {
            if (!urlTiles.ContainsKey(url))
            {
                return;
            }

            var tiles = urlTiles[url];
            // The entry is removed before the callbacks run, so each registration fires once; a
            // tile that still waits on this URL must register again.
            urlTiles.Remove(url);
            foreach (var tile in tiles)
            {
                tileUpdateNecessary?.Invoke(tile);
            }
        }
        private string GetErrorInfo()
        {
            return "\t< " + string.Join(" >\n\t< ", urlTiles.Keys) + " >";
        }
    }
}
