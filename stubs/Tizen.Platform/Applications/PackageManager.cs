// Stands in for the TV platform: the package manager, read from device.json "packages".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Tizen.StandIn;

namespace Tizen.Applications
{
    public class Package
    {
        readonly JsonNode node;

        internal Package(JsonNode node)
        {
            this.node = node;
        }

        public string Id => Device.GetString(node, "id");
        public string Label => Device.GetString(node, "label", Id);
        public string Version => Device.GetString(node, "version", "1.0.0");

        /// <summary>The package's folder; a relative root in device.json is taken from the program's folder.</summary>
        public string RootPath => Device.ResolvePath(Device.GetString(node, "root", ""));

        /// <summary>Whether the package lies on the read-only (preloaded) partition: device.json "readOnly", else false.</summary>
        public bool IsReadOnly => node["readOnly"]?.GetValue<bool>() ?? false;

        public IEnumerable<string> Privileges => (node["privileges"] as JsonArray)?.Select(p => p.ToString()).ToList() ?? new List<string>();

        /// <summary>The package's apps of that kind ("component" in device.json, "ui" when absent).</summary>
        public IEnumerable<ApplicationInfo> GetApplications(ApplicationType type) =>
            Device.List("apps").Where(a => Device.GetString(a, "package", Device.GetString(a, "id")) == Id)
                .Where(a => type == ApplicationType.All || string.Equals(Device.GetString(a, "component", "ui"), type.ToString(), StringComparison.OrdinalIgnoreCase))
                .Select(a => ApplicationManager.GetInstalledApplication(Device.GetString(a, "id"))).ToList();
    }

    public enum PackageType
    {
        Unknown,
        Tpk,
        Wgt,
    }

    public enum PackageEventType
    {
        Install,
        Uninstall,
        Update,
    }

    public enum PackageEventState
    {
        Started,
        Processing,
        Completed,
        Failed,
    }

    public class PackageManagerEventArgs : EventArgs
    {
        internal PackageManagerEventArgs(PackageType type, string packageId, int progress, PackageEventState state)
        {
            PackageType = type;
            PackageId = packageId;
            Progress = progress;
            State = state;
        }

        public PackageType PackageType { get; }
        public string PackageId { get; }
        public int Progress { get; }
        public PackageEventState State { get; }
    }

    public static class PackageManager
    {
        public delegate void RequestEventCallback(string type, string packageId, PackageEventType eventType, PackageEventState eventState, int progress);

        /// <summary>Raised while a package installs; the stand-in has no installer, so it is never raised.</summary>
        public static event EventHandler<PackageManagerEventArgs> InstallProgressChanged;

        /// <summary>Raised while a package updates; the stand-in has no installer, so it is never raised.</summary>
        public static event EventHandler<PackageManagerEventArgs> UpdateProgressChanged;

        /// <summary>The stand-in device has no package installer: the request is logged and refused.</summary>
        public static bool Install(string packagePath, PackageType type)
        {
            Log.Info("PackageManager", $"install {packagePath} ({type}) refused: no installer on the stand-in");
            return false;
        }

        /// <summary>
        /// Removes an installed package (and its apps) from the device state in memory, then tells the callback it
        /// completed; false when no such package is installed.
        /// </summary>
        public static bool Uninstall(string packageId, RequestEventCallback eventCallback)
        {
            var packages = Device.List("packages");
            var node = packages.FirstOrDefault(p => Device.GetString(p, "id") == packageId);
            if (node == null)
                return false;
            packages.Remove(node);
            var apps = Device.List("apps");
            foreach (var app in apps.Where(a => Device.GetString(a, "package", Device.GetString(a, "id")) == packageId).ToList())
                apps.Remove(app);
            Log.Info("PackageManager", $"uninstalled {packageId}");
            eventCallback?.Invoke("tpk", packageId, PackageEventType.Uninstall, PackageEventState.Completed, 100);
            return true;
        }

        /// <summary>The installed package; for an id device.json lists no package of, the platform's no-such-package error.</summary>
        public static Package GetPackage(string packageId) =>
            Find(packageId) ?? throw new ArgumentException("Failed to create package handle: no such package " + packageId);

        /// <summary>The installed package, or null when device.json lists none of that id (the stand-in's own lookups).</summary>
        internal static Package Find(string packageId)
        {
            var node = Device.List("packages").FirstOrDefault(p => Device.GetString(p, "id") == packageId);
            return node == null ? null : new Package(node);
        }

        public static string GetPackageIdByApplicationId(string applicationId) =>
            ApplicationManager.GetInstalledApplication(applicationId)?.PackageId;

        public static IEnumerable<Package> GetPackages() => Device.List("packages").Select(p => new Package(p)).ToList();
    }
}
