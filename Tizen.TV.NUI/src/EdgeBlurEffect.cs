using System;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Security;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A EdgeBlurEffect class is a class to create effect by edge blur.
    /// </summary>
    /// <since_tizen> 5 </since_tizen>
    public class EdgeBlurEffect : Effect
    {
        private Renderer renderer;
        private string imageUrl;

        /// <summary>
        /// Create a EdgeBlurEffect instance with default mask.
        /// </summary>
        /// <param name="border">The Edge blur effect may be used with Renderer-based controls to achieve a border with a fade-out effect.</param>
        /// <since_tizen> 5 </since_tizen>
        public EdgeBlurEffect(Rectangle border = null)
        {
            SecurityUtil.CheckPlatFormPrivileges();

            if (border != null)
            {
                Border = border;
            }
            else
            {
                // Without a border argument, a 1,1,1,1 rectangle is used.
                Border = new Rectangle(1, 1, 1, 1);
            }
        }

        /// <summary>
        /// Get or Set a Border of this EdgeBlurEffect.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public Rectangle Border { get; private set; }

        internal override Renderer GetRenderer()
        {
            return renderer;
        }

        /// <summary>
        /// Border can only be set in the constructor, so the renderer built here never needs
        /// rebuilding for a border change.
        /// </summary>
        private void BuildRenderer()
        {
            PropertyMap map = new PropertyMap();
            map.Insert("Url", new PropertyValue(imageUrl));
            map.Insert("Border", new PropertyValue(Border));

            global::System.IntPtr cPtr = Interop.EdgeBlurEffect.CreateEdgeBlurEffect(PropertyMap.getCPtr(map));
            if (cPtr == global::System.IntPtr.Zero)
            {
                throw new Exception("Error in creating native EdgeBlurEffect");
            }

            renderer = new Renderer(cPtr, true);
        }

        /// <summary>
        /// The URL is taken from the first ImageView and the renderer is built once, then reused. A
        /// later view with a different ResourceUrl throws, so each image needs its own effect.
        /// </summary>
        internal override Renderer Build(View view)
        {
            // A null view also throws here, since null is not an ImageView.
            if (!(view is ImageView))
            {
                throw new Exception(" EdgeBlurEffect can be applied to ImageView only");
            }

            ImageView imageView = view as ImageView;

            if (imageUrl == null)
            {
                if (imageView.ResourceUrl == null)
                {
                    throw new Exception("Image url is null");
                }

                imageUrl = imageView.ResourceUrl;
                BuildRenderer();
            }
            else if (imageUrl != imageView.ResourceUrl)
            {
                throw new Exception("Image url can not be changed. Create new EdgeBlurEffect for View with new ImageUrl");
            }

            return renderer;
        }
    }
}
