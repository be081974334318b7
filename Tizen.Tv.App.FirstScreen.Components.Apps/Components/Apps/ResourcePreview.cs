/*
 * Preview descriptor whose constructor presets type ImagePreview and an extension. Its dim and
 * is_lock flags both start false and serialize under those names.
 */
namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public sealed class ResourcePreview : ResourceCommon
    {
        public PreviewExtention extension;
        public ResourcePreview() {
            this.extension = new PreviewExtention();
            this.type = "ImagePreview";
        }
        public sealed class PreviewExtention {
            public bool dim = false;
            public bool is_lock = false;
        }
    }
}
