/*
 * Feeds components to ComponentThreadPool one at a time on a background thread, in list order.
 * Create starts the worker; Set hands it a new list and wakes it through the semaphore, and the
 * worker drains the list front to back, pausing between items. PriorityUp moves the components of
 * one id to the front, and RemoveAll empties the queue; all list access is under a static lock
 * shared by every instance.
 */
using System.Collections.Generic;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class BGLoading
    {
        /// <summary>
        /// Pause in milliseconds after a null list entry.
        /// </summary>
        private static readonly int TIMER_DELAY = 2000;
        /// <summary>
        /// Static, so all BGLoading instances serialize on the same lock.
        /// </summary>
        private static readonly object autolock = new object();

        private bool escape = false;
        /// <summary>
        /// At most 50 pending wakeups; releasing past that makes Semaphore.Release throw
        /// SemaphoreFullException.
        /// </summary>
        private Semaphore semWakeupBGLoading = new Semaphore(0, 50);
        private List<Component> listBgLoading = new List<Component>();
        private AppListManager alm = new AppListManager(null);

        public BGLoading()
        {

        }

        public void Create()
        {
            Thread t = new Thread(new ParameterizedThreadStart(unused => this.m_Main()));
            t.Start();
        }

        public void Destroy()
        {
            // The worker only sees this flag after its next wakeup or after finishing the current
            // drain.
            escape = true;
        }

        public void PriorityUp(string id)
        {
            Logger.Debug($"Preloading ID:{id}");
            lock (autolock)
            {
                List<Component> tmpComp = new List<Component>();
                // When GetComponents returns false for the id, nothing is reordered.
                if (alm.GetComponents(id, ref tmpComp) == false)
                {
                    Logger.Debug($"ID<{id}> is not existed.");
                    return;
                }

                foreach (Component comp in tmpComp)
                {
                    int index = listBgLoading.FindIndex(it => it == comp);
                    // Index 0 (already first) and -1 (not queued) are skipped. Example: queue
                    // [A,B,C] with id mapping to C gives index 2 and the queue [C,A,B]; with
                    // several components each is moved in turn, so the last one moved ends up
                    // first.
                    if (index > 0)
                    {
                        Logger.Debug($"Change from {index}({comp.ID}) to 0");
                        listBgLoading.RemoveAt(index);
                        listBgLoading.Insert(0, comp);
                    }
                }
            }
        }

        public void Set(List<Component> list)
        {
            lock (autolock)
            {
                // The caller's list object itself is kept, so the worker's RemoveAt calls change
                // that same list.
                listBgLoading = list;
                Logger.Debug($" ThreadPool : {listBgLoading.Count}");

                semWakeupBGLoading.Release();
            }
        }

        public void RemoveAll()
        {
            lock (autolock)
            {
                if (listBgLoading.Count > 0)
                {
                    listBgLoading.Clear();
                }
            }
        }

        private void m_Main()
        {
            FSThread.SetName("PreloadingPreviewPage");

            while (escape == false)
            {
                semWakeupBGLoading.WaitOne();
                if (escape == true)
                {
                    return;
                }

                Component comp = null;
                // Drains the whole list after one wakeup; breaks back to waiting on the semaphore
                // once it is empty.
                while (true)
                {
                    lock (autolock)
                    {
                        if (listBgLoading.Count > 0)
                        {
                            comp = listBgLoading[0];
                            listBgLoading.RemoveAt(0);

                            string strPcgid = "";
                            foreach (Component comp2 in listBgLoading)
                            {
                                if (comp2 != null)
                                {
                                    strPcgid = strPcgid + " " + comp2.ID;
                                }
                            }
                            Logger.Debug("BG Loading : " + strPcgid);
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (comp == null)
                    {
                        // A null entry causes a TIMER_DELAY (2 s) pause before the next item is
                        // taken.
                        Thread.Sleep(TIMER_DELAY);
                        continue;
                    }
                    else
                    {
                        Logger.Debug($" m_Main::COMP:{comp.ID}");
                        // Hands the component to ComponentThreadPool with false as the second
                        // argument.
                        Singleton<ComponentThreadPool>.GetInstance().RunComponent(comp, false);
                    }

                    // Short 100 ms gap between components, so lower-priority items are not all
                    // started at once.
                    System.Threading.Thread.Sleep(100);
                }

                Logger.Debug("m_Main");
            }
        }
    }
}
