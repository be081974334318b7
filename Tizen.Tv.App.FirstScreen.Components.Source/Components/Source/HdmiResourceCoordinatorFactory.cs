namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    /// <summary>
    /// IResourceCoordinator Factory for HdmiResourceCoordinator
    /// </summary>
    public class HdmiResourceCoordinatorFactory : IResourceCoordinatorFactory
    {
        /// <summary>
        /// Method for ResourceCoordinator
        /// </summary>
        public IResourceCoordinator CreateResourceCoordinator()
        {
            // Each call builds a new coordinator; it keeps no state between lookups.
            return new HdmiResourceCoordinator();
        }
    }
}
