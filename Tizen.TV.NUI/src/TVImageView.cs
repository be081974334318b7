/*
 * Each extension method replaces an ImageView's Image property map: with a compressed-texture map
 * built natively from a URL, with a color filter's built map after registering the filter's
 * uniform colors on the view, with a map holding only an empty shader to clear a filter, or with
 * an image buffer's texture URL. Every method first runs the platform privilege check, so if that
 * check throws, the view is left untouched.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Provide extensions to ImageView class.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public static class TVImageView
    {
        /// <summary>
        /// Set CompressedTexture resource URL.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <param name="imageView">The ImageView.</param>
        /// <param name="url">CompressedTexture resource URL.</param>
        public static void SetCompressedResourceUrl(this ImageView imageView, string url)
        {
            SecurityUtil.CheckPlatFormPrivileges();

            // A null URL is rejected before it reaches the native compressed-texture builder.
            if (null == url)
            {
                throw new ArgumentNullException(url + " must not be null");
            }

            IntPtr propertyMap = Interop.CompressedTextureEffect.CreateCompressedTextureEffect(url);
            // The second argument makes the managed PropertyMap the owner of the native map that
            // the builder returned.
            var map = new Tizen.NUI.PropertyMap(propertyMap, true);
            imageView.Image = map;
        }

        /// <summary>
        /// Set Color Filter.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <param name="imageView">The ImageView.</param>
        /// <param name="filter">ColorFilter instance.</param>
        public static void SetColorFilter(this ImageView imageView, ColorFilter filter)
        {
            SecurityUtil.CheckPlatFormPrivileges();

            if (null == filter)
            {
                throw new ArgumentNullException("Color Filter instance must be not null");
            }
            // Each uniform name and color from the filter is registered as a property on the view
            // before the image map is assigned, so those values already exist on the view when the
            // filtered map takes effect.
            foreach (KeyValuePair<string, Tizen.NUI.Color> u in filter.GetUniformsList())
            {
                imageView.RegisterProperty(u.Key, new Tizen.NUI.PropertyValue(u.Value));
            }

            imageView.Image = filter.Build() ?? null;
        }

        /// <summary>
        /// Clear Color Filter.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <param name="imageView">The ImageView.</param>
        public static void ClearColorFilter(this ImageView imageView)
        {
            SecurityUtil.CheckPlatFormPrivileges();

            Tizen.NUI.PropertyMap shader = new Tizen.NUI.PropertyMap();
            Tizen.NUI.PropertyMap itemImage = new Tizen.NUI.PropertyMap();

            itemImage.Clear();

            shader.Clear();
            // The map holds nothing but an empty "shader" entry, so assigning it replaces the
            // whole previous image map, including any filter shader and image URL.
            itemImage.Add("shader", new Tizen.NUI.PropertyValue(shader));
            imageView.Image = itemImage;
        }

        /// <summary>
        /// Set ImageBuffer.
        /// <param name="imageView">The ImageView.</param>
        /// <param name="imageBuffer">Image Buffer.</param>
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public static void SetImageBuffer(this ImageView imageView, ImageBuffer imageBuffer)
        {
            SecurityUtil.CheckPlatFormPrivileges();

            // This is the only method here that checks the ImageView itself for null; the other
            // methods have no such explicit check.
            if (null == imageView)
            {
                throw new ArgumentNullException("ImageView is null, You should make ImageView");
            }

            if (null == imageBuffer)
            {
                throw new ArgumentNullException("ImageBuffer is null, You should make ImageBuffer");
            }

            imageView.SetImage(imageBuffer.GetTextureUrl());
        }
    }
}
