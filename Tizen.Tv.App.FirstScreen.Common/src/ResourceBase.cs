namespace Tizen.Tv.App.FirstScreen.Common
{
    /// <summary>
    /// Base of the resource packages' providers. BASE_PATH is the folder of the resource package in
    /// use, ending with "/", so callers append "Resource/..." to it.
    /// </summary>
    public class ResourceBase
    {
        private static string basePath = null;

        /// <summary>
        /// Taken from CSFSResourceManager until Initialize names a package.
        /// </summary>
        public static string BASE_PATH
        {
            get
            {
                if (basePath == null)
                {
                    basePath = CSFSResourceManager.GetInstance().GetResourcePkgPath();
                }
                return basePath;
            }
        }

        /// <param name="packageName">The resource package to draw from.</param>
        public virtual void Initialize(string packageName)
        {
            string rootPath;
            basePath = CSFSResourceManager.GetInstance().Installed.TryGetValue(packageName, out rootPath) ? rootPath + "/" : null;
            Logger.Debug($"Resource BASE_PATH: {basePath}");
        }

        public virtual string GetResourcePath()
        {
            return BASE_PATH;
        }
    }
}
