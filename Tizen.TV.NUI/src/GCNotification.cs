/*
 * Raises GCDone with a generation number after garbage collections, using unreferenced sentinel
 * objects whose finalizers run when a collection reclaims them. The gen-0 sentinel is replaced by
 * a new one each time, while the max-generation sentinel re-registers itself.
 */
using System;
using System.Threading;

namespace Tizen.TV.NUI
{
    internal class GCNotification
    {
        static private Action<int> gcDone = null;
        class GenObject
        {
            private int m_generation;
            public GenObject(int generation)
            {
                m_generation = generation;
            }
            ~GenObject()
            {
                // The gen-0 sentinel always passes this check; the max-generation one passes only
                // once promoted, e.g. GetGeneration 2 with MaxGeneration 2.
                if (GC.GetGeneration(this) >= m_generation)
                    (Volatile.Read(ref gcDone))?.Invoke(m_generation);
                if (gcDone != null && !Environment.HasShutdownStarted)
                {
                    if (m_generation == 0)
                        new GenObject(0);  // recreate for gen 0.
                    else
                        GC.ReRegisterForFinalize(this);
                }
            }
        }

        public static event Action<int> GCDone
        {
            add
            {
                if (gcDone == null)
                {
                    // Sentinels are created only for the first subscriber and left unreferenced,
                    // so a later collection finalizes them.
                    GenObject gen0Object = new GenObject(0);
                    GenObject maxGenerationObject = new GenObject(GC.MaxGeneration);
                }
                gcDone += value;
            }
            remove
            {
                gcDone -= value;
            }
        }
    }
}
