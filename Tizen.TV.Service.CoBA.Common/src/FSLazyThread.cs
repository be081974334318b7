/*
 * Runs registered delegates in order on one background worker started by Initialize. RegisterJob
 * appends to a locked list and releases a semaphore. The worker wakes on each release, drains
 * every queued job and runs each with its object argument, logging exceptions so a failing job
 * does not stop the thread. Finish sets a flag and releases once, and the worker returns at its
 * next wake without running jobs still queued.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Tizen.TV.Service.CoBA.Common
{
    public class FSLazyThread
    {
        private class JobObject
        {
            public DelegateJob job = null;
            public object obj = null;

            public JobObject(DelegateJob _job, object _obj)
            {
                job = _job;
                obj = _obj;
            }
        }

        private static bool flag = false;

        private static bool escape = false;

        private static List<JobObject> listJob = new List<JobObject>();

        /// <summary>
        /// The count starts at 0 and is capped at 50; a release beyond the cap throws, which
        /// RegisterJob only logs, and the job still runs when the worker next drains the list.
        /// </summary>
        private static readonly Semaphore sem = new Semaphore(0, 50);

        public static bool Initialize()
        {
            if (flag)
            {
                return false;
            }

            flag = true;

            Thread thread = new Thread((unused) => sm_Main());
            thread.Start();
            return true;
        }

        public static void Finish()
        {
            escape = true;
            sem.Release();
        }

        private static void sm_Main()
        {
            FSThread.SetName("FSLazyThread");

            while (true)
            {
                sem.WaitOne();
                if (escape)
                {
                    return;
                }

                bool isDone = false;
                // One wake can run several jobs, so later releases may find the list empty and
                // just loop back to wait.
                while (!isDone)
                {
                    JobObject job = null;
                    lock (listJob)
                    {
                        if (listJob.Count > 0)
                        {
                            job = listJob[0];
                            listJob.RemoveAt(0);
                        }
                        else
                        {
                            isDone = true;
                            break;
                        }
                    }

                    using (new CheckTime("Working..." + job.job.Method.Name))
                    {
                        try
                        {
                            job.job(job.obj);
                        }
                        catch (Exception e)
                        {
                            FSLogger.Exception(e);
                        }
                    }
                }
            }
        }

        public static void RegisterJob(DelegateJob job, object obj = null)
        {
            lock (listJob)
            {
                listJob.Add(new JobObject(job, obj));
            }

            try
            {
                sem.Release();
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
}
