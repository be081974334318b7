/*
 * Tracks which tiles are waiting on which image URLs and tells the owner when a tile should be
 * redrawn. Tiles register their URLs. NotifyUrlUpdate passes each tile waiting on a URL to the
 * delegate given at construction, then forgets that URL. RemoveTile drops a tile from every URL.
 * Entries left with no tiles are removed, so the map holds only URLs with at least one waiting
 * tile.
 */
using System;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class ImageUpdateManager
    {
        public delegate void TileUpdateNecessaryDelegate(Tile tile);

        private TileUpdateNecessaryDelegate tileUpdateNecessary;
        /// <summary>
        /// A HashSet per URL keeps a tile from being listed twice when the same URL is registered
        /// again.
        /// </summary>
        private Dictionary<string, HashSet<Tile>> urlTiles = new Dictionary<string, HashSet<Tile>>();

        public ImageUpdateManager(TileUpdateNecessaryDelegate tileUpdateNecessary)
        {
            this.tileUpdateNecessary = tileUpdateNecessary;
        }

        private void RegisterUrl(Tile tile, string url)
        {
            if (urlTiles.ContainsKey(url) == false)
            {
                urlTiles[url] = new HashSet<Tile>();
            }

            urlTiles[url].Add(tile);
        }

        public void RegisterTileUrls(Tile tile, List<string> urls)
        {
            // A null list registers nothing; an empty list also leaves the map unchanged.
            if (urls == null)
            {
                return;
            }

            foreach (string url in urls)
            {
                RegisterUrl(tile, url);
            }
        }

        public void RemoveTile(Tile tile)
        {
            // Empty keys are gathered and removed after the loop because removing from a
            // dictionary while enumerating it throws.
            var emptyUrls = new List<string>();

            foreach (var pair in urlTiles)
            {
                if (pair.Value == null)
                {
                    string info = GetErrorInfo();
                    throw new Exception(
                        "Current tile list is unexpectedly null!\n" +
                        $"Currnt URL = {pair.Key ?? "Key is null"}\n" +
                        $"All URL:\n{info}");
                }

                pair.Value.Remove(tile);

                if (pair.Value.Count == 0)
                {
                    emptyUrls.Add(pair.Key);
                }
            }

            foreach (string url in emptyUrls)
            {
                urlTiles.Remove(url);
            }
        }

        public void NotifyUrlUpdate(string url)
        {
            if (urlTiles.ContainsKey(url) == false)
            {
                return;
            }

            var urlList = urlTiles[url];
            // The entry is dropped before the callbacks, so each tile is notified once per URL; a
            // tile that still needs the image must register the URL again.
            urlTiles.Remove(url);

            foreach (var tile in urlList)
            {
                // With no delegate, the URL is still forgotten but no tile is notified.
                tileUpdateNecessary?.Invoke(tile);
            }
        }

        private string GetErrorInfo()
        {
            return "\t< " + string.Join(" >\n\t< ", urlTiles.Keys) + " >";
        }
    }
}
