/*
 * Image view that resolves a resource path before loading it. FixUrl prefixes relative paths with
 * GUIDef.RES_PREFIX and checks that the file exists. For a missing file it throws when no tile is
 * given; when a tile is given, it raises the tile's image-error event and falls back to
 * GUIDef.IMG_BAD. Paths ending in "ktx" go to TVImageView's compressed loader and all others to
 * the NUI ImageView loader. The resolved path is cached, so SetImage with a path that resolves the
 * same does nothing.
 */
using Tizen.TV.NUI;
using System.IO;
using Tizen.Applications;
using System;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class EdenImageView : Tizen.NUI.BaseComponents.ImageView
    {
        /// <summary>
        /// Last resolved path handed to a loader; null until an image is first set.
        /// </summary>
        private string imageUrl;

        public EdenImageView(string url)
        {
            // No tile is passed, so a missing file makes the constructor throw.
            String fixedUrl = FixUrl(url, null);
            if (fixedUrl.EndsWith("ktx"))
            {
                TVImageView.SetCompressedResourceUrl(this, fixedUrl);
            }else
            {
                base.SetImage(fixedUrl);
            }
            imageUrl = fixedUrl;
        }
        public EdenImageView()
        {

        }

        internal void SetImage(string url, Tile tile)
        {
            string fixedUrl = FixUrl(url, tile);
            // Compares resolved paths, so "a.png" and RES_PREFIX + "a.png" count as the same image
            // and are not reloaded.
            if (imageUrl != fixedUrl) {
                if (fixedUrl.EndsWith("ktx"))
                {
                    TVImageView.SetCompressedResourceUrl(this, fixedUrl);
                }else
                {
                    base.SetImage(fixedUrl);
                }
                imageUrl = fixedUrl;
            }
        }

        public void SetImage(string url)
        {
            throw new Exception("This call should be removed");
        }

        public string ResourceUrl
        {
            get {
                return imageUrl;
            }
            set
            {
                Logger.Error("Do not use this property!");
                // Binds to the internal overload with no tile, so a missing file throws.
                SetImage(value, null);
                // Replaces the cached resolved path with the raw value, so the getter returns the
                // value as it was passed in.
                imageUrl = value;
                return;
            }
        }

        internal static string FixUrl(string url, Tile tile)
        {
            // Blank input is logged and yields an empty string instead of an exception.
            if (string.IsNullOrWhiteSpace(url))
            {
                Logger.Error("Trying to set invalid URL!");
                return string.Empty;
            }
            // Paths starting with "/" are kept as they are; anything else is prefixed, so "a.png"
            // becomes RES_PREFIX + "a.png".
            string fullUrl = url.StartsWith("/", StringComparison.InvariantCulture) ? url : GUIDef.RES_PREFIX + url;
            if (File.Exists(fullUrl))
            {
                return fullUrl;
            }else
            {
                Logger.Error(string.Format("Error loading url {0}", fullUrl));
                // Without a tile there is no error event to send, so a missing file is an
                // exception. With a tile, its InvokeImageError is queued at high priority and the
                // bad-image path is returned.
                if (tile == null) {
                    throw new Exception("Should not delete local image resource in any cases!");
                }
                EventManager.Send<Tile>(tile.InvokeImageError, null, EventManager.Priority.High);
                return GUIDef.IMG_BAD;
            }
        }
    }
}
