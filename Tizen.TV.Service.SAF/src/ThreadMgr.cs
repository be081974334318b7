/*
 * Static helpers that run work on a new started thread or on the default task scheduler, with an
 * optional continuation that runs either there or on the UI scheduler from UITaskSchedulerService.
 * The task helpers return the original task, not its continuation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Tizen.TV.Service.SAF
{
    public static class ThreadMgr
    {
        public static Thread ThreadStart(ThreadStart tm)
        {
            Thread t = new Thread(tm);
            t.Start();
            return t;
        }

        public static Thread ThreadStart(ParameterizedThreadStart tm, object o)
        {
            Thread t = new Thread(tm);
            t.Start(o);
            return t;
        }



        /// <summary>
        /// Returns nothing, so the caller cannot wait on the task or on its continuation.
        /// </summary>
        public static void StartNewTask(global::System.Action action, global::System.Action<Task> continuationAction, bool processInUITaskScheduler = false)
        {
            Task t = Task.Factory.StartNew(action);
            if(processInUITaskScheduler)
            {
                t.ContinueWith(continuationAction, UITaskSchedulerService.Instance.GetUITaskScheduler());
            }
            else
            {
                t.ContinueWith(continuationAction);
            }
        }

        public static Task StartNewTask(global::System.Action action)
        {
            Task t = Task.Factory.StartNew(action);

            return t;
        }


        /// <summary>
        /// 暂时不支持连续的task
        /// </summary>
        public static Task<TResult> StartNewTask<TResult>(global::System.Func<TResult> function, global::System.Action<Task<TResult>> continuationAction)
        {
            Task<TResult> t = Task.Factory.StartNew(function);

            // A null continuationAction just returns the running task; any other continuation
            // always runs on the UI scheduler.
            if (continuationAction != null)
            {
                t.ContinueWith(continuationAction, UITaskSchedulerService.Instance.GetUITaskScheduler());
            }

            return t;
        }

        public static Task<TResult> StartNewTask<TResult>(global::System.Func<TResult> function)
        {
            Task<TResult> t = Task.Factory.StartNew(function);

            return t;
        }

    }
}
