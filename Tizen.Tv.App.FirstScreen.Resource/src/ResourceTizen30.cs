/*
 * Provides a ResourceBase subclass whose Initialize and GetResourcePath overrides only delegate to
 * the base class, so its behavior is unchanged.
 */
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Resource
{
    public class ResourceTizen30 : ResourceBase
    {
        public override void Initialize(string packageName)
        {
            base.Initialize(packageName);
        }

        public override string GetResourcePath()
        {
            return base.GetResourcePath();
        }
    }
}
