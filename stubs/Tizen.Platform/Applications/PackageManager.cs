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

        public IEnumerable<string> Privileges => (node["privileges"] as JsonArray)?.Select(p => p.ToString()).ToList() ?? new List<string>();

        /// <summary>The package's apps of that kind ("component" in device.json, "ui" when absent).</summary>
        public IEnumerable<ApplicationInfo> GetApplications(ApplicationType type) =>
            Device.List("apps").Where(a => Device.GetString(a, "package", Device.GetString(a, "id")) == Id)
                .Where(a => type == ApplicationType.All || string.Equals(Device.GetString(a, "component", "ui"), type.ToString(), StringComparison.OrdinalIgnoreCase))
                .Select(a => ApplicationManager.GetInstalledApplication(Device.GetString(a, "id"))).ToList();
    }

    public static class PackageManager
    {
        /// <summary>The installed package, or null when device.json lists none of that id.</summary>
        public static Package GetPackage(string packageId)
        {
            var node = Device.List("packages").FirstOrDefault(p => Device.GetString(p, "id") == packageId);
            return node == null ? null : new Package(node);
        }

        public static string GetPackageIdByApplicationId(string applicationId) =>
            ApplicationManager.GetInstalledApplication(applicationId)?.PackageId;

        public static IEnumerable<Package> GetPackages() => Device.List("packages").Select(p => new Package(p)).ToList();
    }
}
