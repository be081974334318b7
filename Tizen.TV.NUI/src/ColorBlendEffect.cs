using System;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Security;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A ColorBlendEffect class is a class to create effect by color blending.
    /// </summary>
    /// <since_tizen> 5 </since_tizen>
    public class ColorBlendEffect : Effect
    {
        /// <summary>
        /// Slots hold corner colors in the order top-left, top-right, bottom-left, bottom-right,
        /// matching the keys written in BuildRenderer. Unset slots stay null and are left out of
        /// the map.
        /// </summary>
        private Vector4 [] colorArrays = new Vector4 [4];

        private Renderer renderer;

        /// <summary>
        /// Set when the image, blend mode or border changes. Build recreates the renderer only
        /// while this is set.
        /// </summary>
        private bool isDirty = false;

        /// <summary>
        /// Constructor for ColorBlendEffect.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public ColorBlendEffect()
        {
            SecurityUtil.CheckPlatFormPrivileges();
        }

        /// <summary>
        /// Direction in which two colors are aligned.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public enum AlignmentDirections
        {
            /// <summary>
            /// Colors are aligned horizontally.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Horizontal,
            /// <summary>
            /// Colors are aligned vertically.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Vertical
        }

        /// <summary>
        /// Blend modes of the effect.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public enum BlendModes
        {
            /// <summary>
            /// No blend mode set.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Unknown,
            /// <summary>
            /// A single color.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            SingleColor,
            /// <summary>
            /// Two colors aligned horizontally.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            TwoColorHorizontally,
            /// <summary>
            /// Two colors aligned vertically.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            TwoColorVertically,
            /// <summary>
            /// One color for each corner.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            FourColor
        }

        /// <summary>
        /// Types of the image used by the effect.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public enum ImageTypes
        {
            /// <summary>
            /// No image type set.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Unknown,
            /// <summary>
            /// A plain image.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Image,
            /// <summary>
            /// A nine-patch image.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            NPatch
        }

        /// <summary>
        /// Gets the image url of this ColorBlendEffect.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public string ImageUrl { get; private set; }

        /// <summary>
        /// Gets the image type of this ColorBlendEffect.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public ImageTypes ImageType { get; private set; }

        /// <summary>
        /// Gets the blend mode of this ColorBlendEffect.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public BlendModes BlendMode { get; private set; }

        /// <summary>
        /// Gets the border of this ColorBlendEffect.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public Rectangle Border { get; private set; }

        /// <summary>
        /// Sets the image to blend with.
        /// </summary>
        /// <param name="imageUrl">The image url.</param>
        /// <param name="imageType">The image type.</param>
        /// <exception cref="System.ArgumentException">The user parameters are invalid.</exception>
        /// <since_tizen> 5 </since_tizen>
        public void SetImage(string imageUrl, ImageTypes imageType = ImageTypes.Image)
        {
            if (imageUrl == null || imageType == ImageTypes.Unknown)
            {
                throw new ArgumentException();
            }

            // Passing the current URL and type again leaves the renderer untouched and forces no
            // rebuild.
            if (imageUrl != ImageUrl || imageType != ImageType)
            {
                ImageUrl = imageUrl;
                ImageType = imageType;
                isDirty = true;
            }
        }

        /// <summary>
        /// Sets a single blend color.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <exception cref="System.ArgumentNullException">The color is null.</exception>
        /// <since_tizen> 5 </since_tizen>
        public void SetColor(Color color)
        {
            if (color == null)
            {
                throw new ArgumentNullException();
            }

            BlendModes mode = BlendModes.SingleColor;
            // Only a mode change forces a rebuild. A color-only change is pushed straight into the
            // live renderer's uniforms below.
            if (mode != BlendMode)
            {
                BlendMode = mode;
                isDirty = true;
            }

            // Before the first Build there is no renderer, so the color reaches the native side
            // only through the property map built later.
            if (renderer != null)
            {
                renderer.SetProperty(renderer.GetPropertyIndex("uColors[0]"), new PropertyValue(color));
            }

            // Slots are never cleared, so colors stored by an earlier call in another mode stay
            // and are still written by BuildRenderer.
            colorArrays[0] = (Vector4)color;
        }

        /// <summary>
        /// Sets two blend colors, one for each half.
        /// </summary>
        /// <param name="firstHalf">The color of the first half.</param>
        /// <param name="secondHalf">The color of the second half.</param>
        /// <param name="direction">The direction in which the halves are aligned.</param>
        /// <exception cref="System.ArgumentNullException">A color is null.</exception>
        /// <since_tizen> 5 </since_tizen>
        public void SetColor(Color firstHalf, Color secondHalf, AlignmentDirections direction = AlignmentDirections.Horizontal)
        {
            if (firstHalf == null || secondHalf == null)
            {
                throw new ArgumentNullException();
            }

            // Any direction other than Horizontal selects the vertical mode.
            BlendModes mode = (direction == AlignmentDirections.Horizontal) ? BlendModes.TwoColorHorizontally : BlendModes.TwoColorVertically;
            if (mode != BlendMode)
            {
                BlendMode = mode;
                isDirty = true;
            }

            if (renderer != null)
            {
                renderer.SetProperty(renderer.GetPropertyIndex("uColors[0]"), new PropertyValue(firstHalf));
                renderer.SetProperty(renderer.GetPropertyIndex("uColors[1]"), new PropertyValue(secondHalf));
            }

            colorArrays[0] = (Vector4)firstHalf;
            colorArrays[1] = (Vector4)secondHalf;
        }

        /// <summary>
        /// Sets four blend colors, one for each corner.
        /// </summary>
        /// <param name="leftTop">The color of the top left corner.</param>
        /// <param name="rightTop">The color of the top right corner.</param>
        /// <param name="leftBottom">The color of the bottom left corner.</param>
        /// <param name="rightBottom">The color of the bottom right corner.</param>
        /// <exception cref="System.ArgumentException">A color is null.</exception>
        /// <since_tizen> 5 </since_tizen>
        public void SetColor(Color leftTop, Color rightTop, Color leftBottom, Color rightBottom)
        {
            if (leftTop == null || rightTop == null || leftBottom == null || rightBottom == null)
            {
                throw new ArgumentException();
            }

            BlendModes mode = BlendModes.FourColor;
            if (mode != BlendMode)
            {
                BlendMode = mode;
                isDirty = true;
            }

            if (renderer != null)
            {
                renderer.SetProperty(renderer.GetPropertyIndex("uColors[0]"), new PropertyValue(leftTop));
                renderer.SetProperty(renderer.GetPropertyIndex("uColors[1]"), new PropertyValue(rightTop));
                renderer.SetProperty(renderer.GetPropertyIndex("uColors[2]"), new PropertyValue(leftBottom));
                renderer.SetProperty(renderer.GetPropertyIndex("uColors[3]"), new PropertyValue(rightBottom));
            }

            colorArrays[0] = (Vector4)leftTop;
            colorArrays[1] = (Vector4)rightTop;
            colorArrays[2] = (Vector4)leftBottom;
            colorArrays[3] = (Vector4)rightBottom;
        }

        /// <summary>
        /// Sets the border of this ColorBlendEffect.
        /// </summary>
        /// <param name="border">The border.</param>
        /// <exception cref="System.ArgumentNullException">The border is null.</exception>
        /// <since_tizen> 5 </since_tizen>
        public void SetBorder(Rectangle border)
        {
            if (border == null)
            {
                throw new ArgumentNullException();
            }

            // A border that compares equal to the current one leaves the dirty flag as it is.
            if (border != Border)
            {
                Border = border;
                isDirty = true;
            }
        }

        /// <summary>
        /// Null until the first successful Build.
        /// </summary>
        internal override Renderer GetRenderer()
        {
            return renderer;
        }

        /// <summary>
        /// Requires SetImage and at least one SetColor call first; otherwise this throws. Blend
        /// mode and image type are sent as their enum member names, so renaming a member changes
        /// the string the native side receives.
        /// </summary>
        private void BuildRenderer()
        {
            if (ImageUrl == null || ImageType == ImageTypes.Unknown || BlendMode == BlendModes.Unknown)
            {
                throw new ArgumentNullException();
            }

            PropertyMap map = new PropertyMap();
            map.Insert("Url", new PropertyValue(ImageUrl));
            map.Insert("BlendMode", new PropertyValue(BlendMode.ToString()));
            map.Insert("ImageType", new PropertyValue(ImageType.ToString()));

            if (colorArrays[0] != null)
            {
                map.Insert("TopLeftColor", new PropertyValue(colorArrays[0]));
            }

            if (colorArrays[1] != null)
            {
                map.Insert("TopRightColor", new PropertyValue(colorArrays[1]));
            }

            if (colorArrays[2] != null)
            {
                map.Insert("BottomLeftColor", new PropertyValue(colorArrays[2]));
            }

            if (colorArrays[3] != null)
            {
                map.Insert("BottomRightColor", new PropertyValue(colorArrays[3]));
            }

            if (Border != null)
            {
                map.Insert("Border", new PropertyValue(Border));
            }

            // The previous renderer is disposed before a new one is made. Anything still holding
            // it from GetRenderer then holds a disposed object.
            if (renderer != null)
            {
                renderer.Dispose();
                renderer = null;
            }

            global::System.IntPtr cPtr = Interop.ColorBlendEffect.CreateColorBlendEffect(PropertyMap.getCPtr(map));
            // A zero pointer means native creation failed. The renderer is already null at this
            // point, so GetRenderer returns null.
            if (cPtr == global::System.IntPtr.Zero)
            {
                throw new ArgumentException();
            }

            renderer = new Renderer(cPtr, true);
        }

        /// <summary>
        /// The view argument is not used. The first call always builds, and later calls rebuild
        /// only when something changed.
        /// </summary>
        internal override Renderer Build(View view = null)
        {
            if (renderer != null)
            {
                if (isDirty)
                {
                    BuildRenderer();
                    // The flag is cleared only after a successful build. If BuildRenderer throws,
                    // the flag stays set and the next Build retries.
                    isDirty = false;
                }
            }
            else
            {
                BuildRenderer();
                isDirty = false;
            }

            return renderer;
        }
    }
}
