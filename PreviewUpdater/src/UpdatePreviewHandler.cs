/*
 * Loads a package's UpdatePreview.dll by reflection when its installed-app metadata opts in, and
 * forwards Load, Unload and Update to an instance of a class exported from that assembly. The
 * constructor reads the metadata first (support flag, package root path, interval), then loads the
 * assembly, creates the instance and caches a MethodInfo for each of the three names. Each call
 * into the plugin sits between BlacklistManager AddCandidate and RemoveCandidate, so a call that
 * throws or never returns leaves the package registered as a candidate, and IsInBlacklist is
 * checked before loading. Failures are logged, never rethrown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;
using System.IO;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;

namespace PreviewUpdater
{
    /// <summary>
    /// Lifecycle calls that UpdatePreviewHandler forwards, by the same names, to the plugin class.
    /// </summary>
    public interface IUpdatePreview
    {
        void Load();
        void Unload();
        void Update();
    }


    /// <summary>
    /// Implementing Timer.OnHandler lets a timer drive the plugin's Update through OnTimer.
    /// </summary>
    public sealed class UpdatePreviewHandler : IUpdatePreview, Timer.OnHandler
    {
        /// <summary>
        /// Set true by CheckUpdatePreviewMetadata when the flag is enabled, then overwritten in the
        /// constructor with LoadUpdatePreview's result, so after construction it means the plugin
        /// actually loaded.
        /// </summary>
        public bool HasUpatePreview { get; private set; } = false;
        public string PackageID { get; private set; } = null;
        /// <summary>
        /// Stays 0 when the interval key is absent or unparsable; "30" gives 30, "abc" gives 0.
        /// </summary>
        public int UpdateInterval { get; private set; } = 0;

        private string updatePreviewSupport = null;
        private string updatePreviewPkgRootPath = null;
        private string previewDllPath = null;
        /// <summary>
        /// Order matters: Load, Unload and Update read indices 0, 1 and 2 of this list.
        /// </summary>
        private readonly List<string> methodNames = new List<string> { "Load", "Unload", "Update" };
        /// <summary>
        /// Null until a load succeeds and reset to null on failure or Dispose; the public calls
        /// check it before invoking.
        /// </summary>
        private Dictionary<string, MethodInfo> methods = null;
        private object realObject = null;

        /// <summary>
        /// Metadata must be read first because LoadUpdatePreview depends on HasUpatePreview and the
        /// root path it sets.
        /// </summary>
        public UpdatePreviewHandler(string packageID)
        {
            using (new CheckTime("UpdatePreviewHandler", ".ctor"))
            { 
                PackageID = packageID;
                CheckUpdatePreviewMetadata(packageID);
                HasUpatePreview = LoadUpdatePreview();
            }
        }

        ~UpdatePreviewHandler()
        {
        }

        /// <summary>
        /// Only drops the references; afterwards Load, Unload and Update find methods null and just
        /// log an error.
        /// </summary>
        public void Dispose()
        {
            Logger.Debug("UpdatePreviewHandler Dispose");
            methods = null;
            realObject = null;
        }

        /// <summary>
        /// Any exception, from the application lookup, the metadata indexer or PackageManager, is
        /// logged and leaves the fields as far as they were set.
        /// </summary>
        private void CheckUpdatePreviewMetadata(string packageID)
        {
            using (new CheckTime("CheckUpdatePreviewMetadata " + packageID))
            {
                try
                {
                    ApplicationInfo info = ApplicationManager.GetInstalledApplication(packageID);
                    if (info == null)
                    {
                        Logger.Debug("Failed to GetInstalledApplication " + packageID);
                        return;
                    }

                    if (info.Metadata == null)
                    {
                        Logger.Debug(packageID + " do not have metadata");
                        return;
                    }

                    updatePreviewSupport = info.Metadata[Def.PREVIEW_UPDATER_SUPPORT_METADATA_KEY];

                    // ToLower makes the match case-insensitive, so "True" and "TRUE" also enable
                    // the preview.
                    if (!string.IsNullOrEmpty(updatePreviewSupport) && updatePreviewSupport.ToLower() == "true")
                    {
                        HasUpatePreview = true;
                        Logger.Debug("[" + packageID + "] includes [" + updatePreviewSupport + "]");
                        var package = PackageManager.GetPackage(packageID);
                        updatePreviewPkgRootPath = package.RootPath;
                        Logger.Debug("ROOT path: " + updatePreviewPkgRootPath);

                        if (info.Metadata.ContainsKey(Def.PREVIEW_UPDATER_INTERVAL_METADATA_KEY))
                        {
                            string sInterval = info.Metadata[Def.PREVIEW_UPDATER_INTERVAL_METADATA_KEY];
                            int value;
                            if (!int.TryParse(sInterval, out value))
                            {
                                Logger.Debug("error while parse to in " + sInterval);
                                value = 0;
                            }
                            UpdateInterval = value;
                            Logger.Debug($"Preview Update Interval : {UpdateInterval}");
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Debug("no data this service " + PackageID + ": " + e.Message);
                }
            }
        }

        /// <summary>
        /// Returns true only when the assembly loaded, the class was found, instantiated and all
        /// three method lookups were stored.
        /// </summary>
        private bool LoadUpdatePreview()
        {
            using (new CheckTime("LoadUpdatePreview"))
            {
                // Both the flag and the root path are needed, since the DLL path is built from the
                // root path.
                if (!HasUpatePreview || string.IsNullOrEmpty(updatePreviewPkgRootPath))
                {
                    Logger.Debug(PackageID + " Invalid UpdatePreview data");
                    return false;
                }

                try
                {
                    // Prefers shared/res; shared/lib is used without an existence check, so a
                    // missing file makes LoadFile throw into the catch below.
                    previewDllPath = updatePreviewPkgRootPath + "/shared/res/UpdatePreview.dll";

                    FileInfo fi = new FileInfo(previewDllPath);
                    if (!fi.Exists)
                    {
                        previewDllPath = updatePreviewPkgRootPath + "/shared/lib/UpdatePreview.dll";
                    }

                    if (BlacklistManager.Instance.IsInBlacklist(PackageID, previewDllPath))
                    {
                        return false;
                    }

                    Logger.Debug("Loading dll : " + previewDllPath);
                    // The candidate entry is removed only after every step below succeeds; any
                    // exception skips the removal.
                    BlacklistManager.Instance.AddCandidate(PackageID, previewDllPath);
                    Assembly tryAssembly = Assembly.LoadFile(previewDllPath);

                    if (tryAssembly == null)
                    {
                        Logger.Error("cannot load assembly " + previewDllPath);
                        return false;
                    }

                    // Matches the simple type name only, ignoring namespace, and takes the first
                    // match.
                    var type = tryAssembly.ExportedTypes.FirstOrDefault(t => t.Name == Def.UPDATE_PREVIEW_CLASS_NAME);
                    if (type == null)
                    {
                        throw new Exception("Could not find class name " + Def.UPDATE_PREVIEW_CLASS_NAME);
                    }

                    methods = new Dictionary<string, MethodInfo>();

                    // Needs a public parameterless constructor; otherwise Activator throws and the
                    // catch resets state.
                    realObject = Activator.CreateInstance(type);
                    if (realObject == null)
                    {
                        throw new Exception("Activator.CreateInstance failed " + type.Name);
                    }

                    foreach (var methodName in methodNames)
                    {
                        Logger.Debug("method : [" + methodName + "]  " + PackageID);
                        // GetMethod returns null for a missing name and that null is stored, so
                        // the later call fails with an exception that is only logged.
                        methods.Add(methodName, (realObject.GetType()).GetTypeInfo().GetMethod(methodName));
                    }

                    BlacklistManager.Instance.RemoveCandidate(PackageID);
                    return true;
                }
                catch (Exception e)
                {
                    // Clearing both fields makes every later public call stop at the methods null
                    // check.
                    Logger.Error(string.Format("Exception  {0}: {1}", PackageID, e));
                    methods = null;
                    realObject = null;
                }
                return false;
            }
        }

        public void Load()
        {
            using (new CheckTime("Load"))
            {
                try
                {
                    if (methods == null)
                    { throw new NullReferenceException("no method info"); }
                    Logger.Debug(methodNames[0].ToString());
                    BlacklistManager.Instance.AddCandidate(PackageID, previewDllPath);
                    // Invoked with no arguments, so the plugin method must take none; plugin
                    // exceptions arrive wrapped in TargetInvocationException, and only its message
                    // is logged.
                    methods[methodNames[0]].Invoke(realObject, null);
                    BlacklistManager.Instance.RemoveCandidate(PackageID);
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message);
                }
            }
        }

        /// <summary>
        /// Same guard and candidate bracketing as Load, calling the method at index 1.
        /// </summary>
        public void Unload()
        {
            using (new CheckTime("Unload"))
            {
                try
                {
                    if (methods == null)
                    { throw new NullReferenceException("no method info"); }
                    Logger.Debug(methodNames[1].ToString());
                    BlacklistManager.Instance.AddCandidate(PackageID, previewDllPath);
                    methods[methodNames[1]].Invoke(realObject, null);
                    BlacklistManager.Instance.RemoveCandidate(PackageID);
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message);
                }
            }
        }

        /// <summary>
        /// Same pattern as Load for the method at index 2; each timer tick lands here.
        /// </summary>
        public void Update()
        {
            using (new CheckTime("Update"))
            {
                try
                {
                    if (methods == null)
                    { throw new NullReferenceException("no method info"); }
                    Logger.Debug(methodNames[2].ToString());
                    BlacklistManager.Instance.AddCandidate(PackageID, previewDllPath);
                    methods[methodNames[2]].Invoke(realObject, null);
                    BlacklistManager.Instance.RemoveCandidate(PackageID);
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message);
                }
            }
        }

        /// <summary>
        /// Timer callback, timed separately from the Update it runs.
        /// </summary>
        public void OnTimer()
        {
            using (new CheckTime("OnTimer"))
            {
                Update();
            }
        }
    }
}
