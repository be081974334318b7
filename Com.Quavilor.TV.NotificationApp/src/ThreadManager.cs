using System;
using System.Threading.Tasks;
using Tizen.TV.Service.SAF;

namespace Com.Quavilor.TV.NotificationApp
{
    public static class ThreadManager
    {
        /// <summary>
        /// Create and start a new task
        /// Intended for long time procedures
        /// Does NOT need a return value
        /// UI thread NOT guaranteed
        /// </summary>
        public static Task StartNewTask(Action action)
        {
            return Task.Factory.StartNew(action);
        }

        /// <summary>
        /// Create and start a new task
        /// Intended for long time procedures
        /// Needs a function with return value
        /// UI thread NOT guaranteed
        /// </summary>
        public static Task<TResult> StartNewTask<TResult>(Func<TResult> function, Action<Task<TResult>> continuationAction)
        {
            Task<TResult> task = Task.Factory.StartNew(function);
            // A null continuation is skipped, and the task is returned either way so the caller
            // can still wait on it.
            if (continuationAction != null)
            {
                // The continuation is scheduled on the UI scheduler, so it runs on the UI thread
                // even though the work itself does not.
                task.ContinueWith(continuationAction, UITaskSchedulerService.Instance.GetUITaskScheduler());
            }
            return task;
        }

        /// <summary>
        /// Nothing is returned, so the caller cannot wait on or observe this task.
        /// </summary>
        public static void StartNewTask(Action action, Action<Task> continuationAction, bool processInUITaskScheduler = false)
        {
            Task task = Task.Factory.StartNew(action);
            if (processInUITaskScheduler)
            {
                task.ContinueWith(continuationAction, UITaskSchedulerService.Instance.GetUITaskScheduler());
            }
            else
            {
                // Without the flag the continuation runs on the default scheduler, so UI code in
                // it is not on the UI thread.
                task.ContinueWith(continuationAction);
            }
        }

        /// <summary>
        /// Behaves the same as the generic StartNewTask overload.
        /// </summary>
        public static Task<TResult> StartNewTaskWithResult<TResult>(Func<TResult> function, Action<Task<TResult>> continuationAction)
        {
            Task<TResult> task = Task.Factory.StartNew(function);
            if (continuationAction != null)
            {
                task.ContinueWith(continuationAction, UITaskSchedulerService.Instance.GetUITaskScheduler());
            }
            return task;
        }
    }
}
