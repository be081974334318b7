/*
 * Resource provider variant whose initialization and resource-path lookup both defer to
 * ResourceBase, adding no behavior of its own.
 */
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Resource
{
    public class ResourceTizenLite : ResourceBase
    {
        /// <param name="packageName">This application's package name</param>
        public override void Initialize(string packageName)
        {
            base.Initialize(packageName);
        }

        public override string GetResourcePath()
        {
            // The path comes unchanged from ResourceBase.
            return base.GetResourcePath();
        }
    }
}
