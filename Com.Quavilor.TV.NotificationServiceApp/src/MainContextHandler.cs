/*
 * Keeps one lazily created instance that records the SynchronizationContext of whichever thread
 * calls SetMainContext. Creating the instance installs a Tizen synchronization context on the
 * creating thread if it has none. Instance and then SetMainContext should therefore be called on
 * the main thread; until SetMainContext runs, GetMainContext returns null.
 */
using System.Threading;
using Tizen.Applications;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    internal class MainContextHandler
    {
        private static MainContextHandler instance = null;

        private SynchronizationContext mainContext;
        private MainContextHandler()
        {
            if (SynchronizationContext.Current == null)
            {
                TizenSynchronizationContext.Initialize();
            }
        }

        public static MainContextHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainContextHandler();
                }
                return instance;
            }
        }

        public void SetMainContext()
        {
            mainContext = SynchronizationContext.Current;
        }

        public SynchronizationContext GetMainContext()
        {
            return mainContext;
        }
    }
}
