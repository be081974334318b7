// Stands in for the TV platform: the app manager and installed-app info, read from device.json "apps".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Tizen.StandIn;

namespace Tizen.Applications
{
    public class ApplicationInfo : IDisposable
    {
        readonly JsonNode node;

        internal ApplicationInfo(string applicationId, string packageId, JsonNode node)
        {
            ApplicationId = applicationId;
            PackageId = packageId;
            this.node = node;
        }

        public ApplicationInfo(string applicationId) : this(applicationId, applicationId, FindNode(applicationId))
        {
            PackageId = Device.GetString(node, "package", applicationId);
        }

        internal static JsonNode FindNode(string appId) =>
            Device.List("apps").FirstOrDefault(a => Device.GetString(a, "id") == appId);

        public string ApplicationId { get; }
        public string PackageId { get; }
        public string Label => Device.GetString(node, "label", ApplicationId);
        /// <summary>The program's file in its package's bin/ folder, absolute, when device.json gives the package a root; else the file name.</summary>
        public string ExecutablePath
        {
            get
            {
                string exec = Device.GetString(node, "exec", "");
                string root = PackageManager.GetPackage(PackageId)?.RootPath;
                return root == null ? exec : Path.Combine(root, "bin", exec);
            }
        }
        public string IconPath => Device.GetString(node, "icon", "");
        public string ApplicationType => Device.GetString(node, "type", "dotnet");
        public string SharedResourcePath => Device.ResolvePath(PackageManager.GetPackage(PackageId)?.RootPath) + "/shared/res/";
        public string SharedTrustedPath => Device.ResolvePath(PackageManager.GetPackage(PackageId)?.RootPath) + "/shared/trusted/";

        public IDictionary<string, string> Metadata
        {
            get
            {
                var result = new Dictionary<string, string>();
                if (node?["metadata"] is JsonObject meta)
                    foreach (var m in meta)
                        result[m.Key] = m.Value?.ToString() ?? "";
                return result;
            }
        }

        public void Dispose()
        {
        }
    }

    public class ApplicationEventArgs : EventArgs
    {
        internal ApplicationEventArgs(string appId)
        {
            ApplicationId = appId;
        }

        public string ApplicationId { get; }
    }

    /// <summary>An app that ended, with its running context (state Terminated).</summary>
    public class ApplicationTerminatedEventArgs : ApplicationEventArgs
    {
        internal ApplicationTerminatedEventArgs(string appId) : base(appId)
        {
            ApplicationRunningContext = new ApplicationRunningContext(appId, ApplicationRunningContext.AppState.Terminated);
        }

        public ApplicationRunningContext ApplicationRunningContext { get; }
    }

    /// <summary>Metadata keys and values an app must carry to be listed.</summary>
    public class ApplicationInfoMetadataFilter
    {
        public IDictionary<string, string> Filter { get; } = new Dictionary<string, string>();
    }

    public static class ApplicationManager
    {
        static readonly List<string> running = new List<string>();

        public static event EventHandler<ApplicationTerminatedEventArgs> ApplicationTerminated;

        /// <summary>The installed app, or null when device.json lists no app of that id.</summary>
        public static ApplicationInfo GetInstalledApplication(string applicationId)
        {
            if (applicationId == null)
                throw new ArgumentNullException(nameof(applicationId));
            var node = ApplicationInfo.FindNode(applicationId);
            return node == null ? null : new ApplicationInfo(applicationId, Device.GetString(node, "package", applicationId), node);
        }

        public static Task<IEnumerable<ApplicationInfo>> GetInstalledApplicationsAsync() =>
            Task.FromResult<IEnumerable<ApplicationInfo>>(Device.List("apps").Select(a => GetInstalledApplication(Device.GetString(a, "id"))).ToList());

        /// <summary>The installed apps whose metadata holds every key and value of the filter.</summary>
        public static Task<IEnumerable<ApplicationInfo>> GetInstalledApplicationsAsync(ApplicationInfoMetadataFilter filter) =>
            Task.FromResult<IEnumerable<ApplicationInfo>>(Device.List("apps").Select(a => GetInstalledApplication(Device.GetString(a, "id")))
                .Where(app => filter.Filter.All(f => app.Metadata.TryGetValue(f.Key, out var v) && v == f.Value)).ToList());

        /// <summary>The recently used applications: device.json "recentApps", ids, most recent first.</summary>
        public static IEnumerable<RecentApplicationInfo> GetRecentApplications() =>
            Device.List("recentApps").Select(id => new RecentApplicationInfo(id.ToString())).ToList();

        public static bool IsRunning(string applicationId)
        {
            lock (running)
                return running.Contains(applicationId);
        }

        /// <summary>The stand-in's launch: logs the request to standard error and marks the app running; the TV viewer's switches the source (TvViewer).</summary>
        internal static void Launch(AppControl request)
        {
            string appId = request.ApplicationId;
            if (appId != null && ApplicationInfo.FindNode(appId) == null)
                throw new Exceptions.AppNotFoundException("App(" + appId + ") not found");
            var data = string.Join(" ", request.ExtraData.Items.Select(i => i.Key + "=" + (i.Value is string[] a ? string.Join(",", a) : i.Value)));
            Log.Info("AppManager", $"launch app={appId ?? "(by operation)"} operation={request.Operation} uri={request.Uri} {data}");
            if (appId != null)
            {
                lock (running)
                    if (!running.Contains(appId))
                        running.Add(appId);
            }
            if (appId == "org.tizen.tv-viewer")
                TvViewer.Launched(request.ExtraData.Items);
        }

        internal static void Terminated(string appId)
        {
            lock (running)
                running.Remove(appId);
            ApplicationTerminated?.Invoke(null, new ApplicationTerminatedEventArgs(appId));
        }
    }
}

namespace Tizen.Applications.Exceptions
{
    public class AppNotFoundException : InvalidOperationException
    {
        public AppNotFoundException(string message) : base(message)
        {
        }
    }

    public class PermissionDeniedException : InvalidOperationException
    {
        public PermissionDeniedException(string message) : base(message)
        {
        }
    }
}
