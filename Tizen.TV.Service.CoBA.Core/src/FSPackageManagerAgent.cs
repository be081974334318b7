using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Where a package is installed and whether it is read-only, asked of the package manager once per package
    /// and kept until the package is removed from the agent (after it was installed again).
    /// </summary>
    public sealed class FSPackageManagerAgent : Singleton<FSPackageManagerAgent>
    {
        private readonly Dictionary<string, KeyValuePair<string, bool>> packages = new Dictionary<string, KeyValuePair<string, bool>>();

        private FSPackageManagerAgent()
        {
        }

        /// <summary>
        /// The package's root path, or null when no such package is installed.
        /// </summary>
        public string Path(string packageId)
        {
            bool readOnly = false;
            return Path(packageId, ref readOnly);
        }

        public string Path(string packageId, ref bool readOnly)
        {
            lock (packages)
            {
                if (!packages.TryGetValue(packageId, out var entry))
                {
                    Package package = null;
                    try
                    {
                        package = PackageManager.GetPackage(packageId);
                    }
                    catch (global::System.ArgumentException)
                    {
                        // the package manager's answer for a package that is not installed
                    }
                    if (package == null)
                    {
                        FSLogger.Error($"package {packageId} is not installed");
                        return null;
                    }
                    entry = new KeyValuePair<string, bool>(package.RootPath, package.IsReadOnly);
                    packages[packageId] = entry;
                }
                readOnly = entry.Value;
                return entry.Key;
            }
        }

        public void Remove(string packageId)
        {
            lock (packages)
            {
                packages.Remove(packageId);
            }
        }
    }
}
