/*
 * Plain data shapes that Json.NET serializes into UI descriptions; the public field names become
 * the JSON keys.
 */
using System;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public class ResourceCommon
    {
        public string title = null;
        public string focused_icon = null;
        public string unfocused_icon = null;
        public string type = null;
    }

    public sealed class ResourceLauncher : ResourceCommon
    {
        public LauncherExtention extension;

        /// <summary>
        /// Sets the default type and always creates extension, so serialized output includes it
        /// with dim false.
        /// </summary>
        public ResourceLauncher()
        {
            extension = new LauncherExtention();
            type = "System";
        }

        public sealed class LauncherExtention
        {
            public Boolean dim = false;
        }

    }

    public sealed class ResourcePreview : ResourceCommon
    {
        public PreviewExtention extension;

        /// <summary>
        /// Defaults to ImagePreview, which PreviewData keeps unless type is set to empty. Extension
        /// starts with dim and is_lock false.
        /// </summary>
        public ResourcePreview()
        {
            extension = new PreviewExtention();
            type = "ImagePreview";
        }

        public sealed class PreviewExtention
        {
            public Boolean dim = false;
            public Boolean is_lock = false;
        }

    }
}
