using System.Diagnostics;
using System.IO;
using Tizen;

namespace Sample.PreviewUpdate
{
    /// <summary>
    /// The preview updater plug-in of a sample app: it logs each call. With a file named "kill" beside it, its Update
    /// kills the process, as a faulty plug-in would.
    /// </summary>
    public class UpdatePreview
    {
        int updates;

        public void Load() => Log.Info("UpdatePreview", "Load");

        public void Unload() => Log.Info("UpdatePreview", "Unload");

        public void Update()
        {
            Log.Info("UpdatePreview", "Update " + ++updates);
            if (File.Exists(Path.Combine(Path.GetDirectoryName(typeof(UpdatePreview).Assembly.Location), "kill")))
                Process.GetCurrentProcess().Kill();
        }
    }
}
