/*
 * Records the UI thread and a TaskScheduler bound to its synchronization context when the class is
 * first used, installing the Tizen context if the thread has none. Callers then get that scheduler
 * and thread, and IsOnUIThread compares the current thread with the recorded one, so the class
 * must first be touched on the UI thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Tizen.Applications;

namespace Tizen.TV.Service.SAF
{
    public class UITaskSchedulerService : IUITaskSchedulerService
    {
        private static readonly UITaskSchedulerService InstanceField;
        private static readonly TaskScheduler TaskSchedulerUI;
        private static readonly Thread GuiThread;

        static UITaskSchedulerService()
        {
            InstanceField = new UITaskSchedulerService();
            if (SynchronizationContext.Current == null)
            {
                // Gives the thread a context so FromCurrentSynchronizationContext below has one to
                // capture.
                TizenSynchronizationContext.Initialize();
            }

            GuiThread = Thread.CurrentThread;
            // If capture throws, TaskSchedulerUI stays null and GetUITaskScheduler returns null.
            try
            {
                TaskSchedulerUI = TaskScheduler.FromCurrentSynchronizationContext();
            }
            catch (Exception e)
            {
                SAFLogger.Log("TaskScheduler.fromCurrentSynchronizationcontext = " + e.Message);
            }
        }
        public static UITaskSchedulerService Instance
        {
            get
            {
                return InstanceField;
            }
        }
        public TaskScheduler GetUITaskScheduler()
        {
            return TaskSchedulerUI;
        }
        public Thread GetUIThread()
        {
            return GuiThread;
        }

        public bool IsOnUIThread()
        {
            return GuiThread == Thread.CurrentThread;
        }
    }
}
