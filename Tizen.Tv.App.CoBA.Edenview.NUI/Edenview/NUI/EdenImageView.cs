/*
 * Loads an image file into a view, first making a relative path absolute under the resource prefix
 * and checking that the file exists. FixUrl does that check. The constructor and the internal
 * SetImage both send its result to the compressed-texture loader for names ending in ktx, or else
 * to the base ImageView, and record it in imageUrl. A missing file makes a call without a tile
 * throw; a call with a tile instead queues a low-priority image-error callback on that tile and
 * shows the bad-image placeholder.
 */
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    using System;
    using System.IO;
    using Tizen.TV.NUI;
    using Tizen.TV.Service.CoBA.Common;

    public class EdenImageView : Tizen.NUI.BaseComponents.ImageView
    {
        /// <summary>
        /// Last URL handed to a loader after FixUrl; SetImage compares against it so the same image
        /// is not loaded twice.
        /// </summary>
        private string imageUrl = null;

        public EdenImageView(string url) : base()
        {
            // No tile is passed here, so a missing file makes FixUrl throw out of the constructor.
            string fixedUrl = FixUrl(url, null);
            if(fixedUrl.EndsWith("ktx"))
            {
                TVImageView.SetCompressedResourceUrl(this, fixedUrl);
            }
            else
            {
                base.SetImage(fixedUrl);
            }
            this.imageUrl = fixedUrl;
        }

        public EdenImageView() : base()
        {
        }

        internal void SetImage(string url, Tile tile)
        {
            string fixedUrl = FixUrl(url, tile);
            if(imageUrl != fixedUrl)
            {
                if(fixedUrl.EndsWith("ktx"))
                {
                    TVImageView.SetCompressedResourceUrl(this, fixedUrl);
                }
                else
                {
                    base.SetImage(fixedUrl);
                }
                this.imageUrl = fixedUrl;
            }
        }

        public new void SetImage(string url)
        {
            throw new Exception("This call should be removed");
        }

        public string ResourceUrl
        {
            get
            {
                return this.imageUrl;
            }
            set
            {
                FSLogger.Error("Do not use this property!");
                this.SetImage(value, null);
                this.imageUrl = value;
            }
        }

        internal static string FixUrl(string url, Tile tile)
        {
            if(String.IsNullOrWhiteSpace(url))
            {
                FSLogger.Error("Trying to set invalid URL!");
                return String.Empty;
            }

            // Absolute paths are kept as they are; "a.png" becomes GUIDef.RES_PREFIX + "a.png".
            string fixedUrl = url.StartsWith("/", StringComparison.InvariantCulture) ? url : GUIDef.RES_PREFIX + url;

            if(File.Exists(fixedUrl))
            {
                return fixedUrl;
            }
            else
            {
                FSLogger.Error("Error loading url " + fixedUrl);

                if(tile == null)
                {
                    throw new Exception("Should not delete local image resource in any cases!");
                }

                FSEventManager.Send<Tile>(new FSEventManager.FunctionCallback<Tile>(tile.InvokeImageError), null, FSEventManager.Priority.Low);

                return GUIDef.IMG_BAD;
            }
        }
    }
}
