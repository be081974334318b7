/*
 * Launcher descriptor whose constructor presets type System and an extension object, so its JSON
 * always includes extension.dim, false unless changed.
 */
namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public sealed class ResourceLauncher : ResourceCommon {
        public LauncherExtention extension;
        public ResourceLauncher() {
            this.extension = new LauncherExtention();
            this.type = "System";
        }
        public sealed class LauncherExtention {
            public bool dim = false;
        }
    }
 }
