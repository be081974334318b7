// Stands in for the TV platform: the synchronization context of the application's main loop.
using System.Threading;
using Tizen.StandIn;

namespace Tizen.Applications
{
    /// <summary>Posts work to the main loop of the stand-in host.</summary>
    public class TizenSynchronizationContext : LoopSynchronizationContext
    {
        /// <summary>Makes the main loop's context the current one of the calling thread.</summary>
        public static void Initialize()
        {
            SynchronizationContext.SetSynchronizationContext(new TizenSynchronizationContext());
        }
    }
}
