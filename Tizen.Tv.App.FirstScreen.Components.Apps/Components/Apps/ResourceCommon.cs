/*
 * Shared public fields, serialized by name as JSON properties of panel descriptors.
 */
namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public class ResourceCommon {
        public string title = null;
        public string focused_icon = null;
        public string unfocused_icon = null;
        public string type = null;
    }
}
