using System;
using System.Collections.Generic;
using System.Threading;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Dispatcher for Thread in RC
    /// </summary>
    public class FSParallelThread
    {
        private static FSParallelThread instance = null;
        /// <summary>
        /// The job queue is static and shared, while the signalling semaphore belongs to the single
        /// instance.
        /// </summary>
        private static List<ParallelObject> listWorker = new List<ParallelObject>();

        private Thread[] th = null;
        private bool escape = false;
        /// <summary>
        /// The semaphore counts queued jobs and is capped at 50. Releasing beyond that throws
        /// SemaphoreFullException, which Task logs while an asynchronous job stays queued.
        /// </summary>
        private Semaphore sem = new Semaphore(0, 50);
        private int numberOfTasks = 0;

        /// <summary>
        /// Class for thread information and job
        /// </summary>
        private class ParallelObject
        {
            public WorkerTask job = null;
            public object obj = null;
            public Semaphore sync = null;
            public object ret = null;

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="job">job</param>
            /// <param name="obj">object</param>
            /// <param name="sync">sync</param>
            public ParallelObject(WorkerTask job, object obj, Semaphore sync)
            {
                this.job = job;
                this.obj = obj;
                this.sync = sync;
            }
        }

        /// <summary>
        /// Starts numberOfTasks worker threads right away; they all block on sem until work is
        /// queued.
        /// </summary>
        private FSParallelThread(int numberOfTasks)
        {
            this.numberOfTasks = numberOfTasks;
            th = new Thread[numberOfTasks];
            for (int i = 0; i < numberOfTasks; i++)
            {
                FSLogger.Debug(string.Format("[{0}] Task is created", i));
                th[i] = new Thread((unused) => mThread());
                th[i].Start();
            }
        }

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="numberOfTasks">Number of Task</param>
        public static void Initialize(int numberOfTasks)
        {
            FSLogger.Debug(string.Format("Initialize numberOfTask:{0}", numberOfTasks));
            // Only one pool may exist per process; a second call throws instead of replacing the
            // threads.
            if (instance != null)
            {
                throw new Exception("FSParallelThread module is created already!");
            }

            instance = new FSParallelThread(numberOfTasks);
        }

        private void mThread()
        {
            FSLogger.Debug(string.Format("Start : {0}", escape));
            while (!escape)
            {
                FSLogger.Debug("Waiting...");
                sem.WaitOne();

                // Checked again after waking, because Finish wakes the workers only so they can
                // exit.
                if (escape)
                {
                    break;
                }
                FSLogger.Debug("Wake Up");

                //get job
                ParallelObject po = null;

                lock (listWorker)
                {
                    // A wake-up can find the queue empty, for example when a job's signal was lost
                    // to a full semaphore; the loop then simply waits again.
                    if (listWorker.Count > 0)
                    {
                        po = listWorker[0];
                        listWorker.RemoveAt(0);
                    }
                }

                //do job
                if (po != null)
                {
                    using (CheckTime checkTime = new CheckTime("Working..." + po.job.Method.Name))
                    {
                        try
                        {
                            po.ret = po.job(po.obj);
                            checkTime.Check();
                        }
                        catch (Exception e)
                        {
                            // A failing job is logged and leaves ret null, but a synchronous
                            // caller is still released below.
                            FSLogger.Exception(e);
                        }
                        po.sync?.Release();
                    }
                }
            }
            FSLogger.Debug(string.Format("End : {0}", escape));
        }

        /// <summary>
        /// Finish all the threads
        /// </summary>
        public static void Finish()
        {
            FSLogger.Debug("Finish...");
            instance.InternalFinish();
        }

        /// <summary>
        /// One release per worker so every blocked thread wakes up, sees escape and leaves; jobs
        /// still queued are never run.
        /// </summary>
        private void InternalFinish()
        {
            escape = true;
            for (int i = 0; i < numberOfTasks; i++)
            {
                sem.Release();
            }
        }

        /// <summary>
        /// Add Task
        /// </summary>
        /// <param name="job">work function</param>
        /// <param name="obj">args</param>
        /// <param name="syncflag">flag for block</param>
        /// <returns>If synflag is true , return the return value of job(), else null</returns>
        public static object Task(WorkerTask job, object obj = null, bool syncflag = false)
        {
            FSLogger.Debug(string.Format("Task sync:{0}", syncflag));

            Semaphore sync = null;

            if (syncflag)
            {
                // A private semaphore per synchronous call; the worker releases it once when the
                // job ends.
                sync = new Semaphore(0, 5);
            }

            //add job
            FSParallelThread.ParallelObject po = new FSParallelThread.ParallelObject(job, obj, sync);
            lock (listWorker)
            {
                listWorker.Add(po);
            }

            //notice
            try
            {
                // Throws if Initialize has not been called, since instance is then null; the error
                // is logged.
                instance.sem.Release();
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                // No worker was signalled, so a synchronous job still queued runs on the caller.
                if (sync != null)
                {
                    bool removed;
                    lock (listWorker)
                    {
                        removed = listWorker.Remove(po);
                    }
                    if (removed)
                    {
                        sync = null;
                        try
                        {
                            po.ret = job(obj);
                        }
                        catch (Exception ex)
                        {
                            FSLogger.Exception(ex);
                        }
                    }
                }
            }

            // Blocks the caller until a worker has finished this job. Asynchronous calls return
            // null straight away.
            sync?.WaitOne();

            return po.ret;
        }
    }
}
