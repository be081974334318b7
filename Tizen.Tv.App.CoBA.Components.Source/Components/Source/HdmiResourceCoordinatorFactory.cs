/*
 * Hands out a new HdmiResourceCoordinator on every CreateResourceCoordinator call.
 */
namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class HdmiResourceCoordinatorFactory : IResourceCoordinatorFactory
    {
        public IResourceCoordinator CreateResourceCoordinator()
        {
            return new HdmiResourceCoordinator();
        }
    }
}
