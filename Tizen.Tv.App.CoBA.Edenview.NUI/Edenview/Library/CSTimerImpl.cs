/*
 * Wraps a NUI timer behind the CSTimer interface and passes each tick on to one registered ITimer
 * listener, whose bool result is handed back to NUI as the tick's return value. Start and the
 * asynchronous Stop do not touch the timer directly: they queue the static CbStart or CbStop
 * callbacks through FSEventManager at high priority, and those callbacks unpack the NUI timer from
 * the event's userdata. Caller details captured in the constructor are appended to every debug log
 * line so that each timer can be traced to where it was created.
 */
using System;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.Tv.App.CoBA.Edenview.NUI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.Tv.App.CoBA.Edenview.Library
{
    public class CSTimerImpl : CSTimer
    {
        private ITimer timerListener = null;
        private Tizen.NUI.Timer timer;
        private uint ms;

        /// <summary>
        /// Set at the end of the constructor and cleared by the finalizer; Stop(true) reads it to
        /// log a use after finalization.
        /// </summary>
        private bool exist = false;

        string memberName;
        string sourceFilePath;
        int sourceLineNumber;

        private string Caller()
        {
            return string.Format("{0}/{1}({2})", memberName, sourceFilePath, sourceLineNumber);
        }

        public CSTimerImpl(uint ms, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            this.ms = ms;
            try
            {
                // Frame 0 is this constructor and frame 1 its direct caller, so index 2 records
                // the code one level further up.
                var st = new System.Diagnostics.StackTrace();
                var traces = st.GetFrames();
                this.sourceFilePath = traces[2].GetFileName();
                this.memberName = traces[2].GetMethod().ReflectedType.Name + "." + traces[2].GetMethod().Name;
                this.sourceLineNumber = traces[2].GetFileLineNumber();
            }
            catch (Exception e)
            {
                // A short stack or a frame with no reflected type makes the frame lookup throw,
                // and the compiler-supplied caller attributes are used instead.
                FSLogger.Error(e);
                this.memberName = memberName;
                this.sourceFilePath = sourceFilePath;
                this.sourceLineNumber = sourceLineNumber;
            }

            timer = new Tizen.NUI.Timer(ms);
            Debug($"Constructor : {ms} " + Caller());
            timer.Tick += OnHandler;

            exist = true;
        }

        ~CSTimerImpl()
        {
            exist = false;
            Debug("Destructor CSTimer" + Caller());
        }

        /// <summary>
        /// Each listener call is wrapped in the CheckTime and CheckDeadlock scopes, which are
        /// disposed in reverse order when the call returns.
        /// </summary>
        protected bool OnHandler(System.Object o, Tizen.NUI.Timer.TickEventArgs args)
        {
            using (new CheckTime("OnHandler : " + Caller()))
            {
                using (new CheckDeadlock("OnHandler : " + Caller()))
                {
                    bool result = false;
                    // With no listener set, or after Delete, the method returns false.
                    if (timerListener != null)
                    {
                        Debug("Invoke Timer " + Caller());
                        result = timerListener.OnTimer();
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Only unsubscribes the tick handler, so later ticks no longer reach the listener; the
        /// timer object itself is left as it is.
        /// </summary>
        public override void Delete()
        {
            timer.Tick -= OnHandler;
            Debug("Delete");
        }

        public override void SetHandler(ITimer timer)
        {
            timerListener = timer;
        }

        static void CbStart(FSEventManager.Object o)
        {
            Debug("CSTimer:CbStart");
            Tizen.NUI.Timer timer = (Tizen.NUI.Timer)o.userdata;
            timer.Start();
        }

        public override void Start([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Debug("CSTimer:Start");
            FSEventManager.Send(CbStart, new FSEventManager.Object(timer), FSEventManager.Priority.High, memberName + "/CSTimer.Start", sourceFilePath, sourceLineNumber);
        }

        static void CbStop(FSEventManager.Object o)
        {
            Debug("CSTimer:CbStop");
            Tizen.NUI.Timer timer = (Tizen.NUI.Timer)o.userdata;
            timer.Stop();
        }

        public override void Stop(bool sync)
        {
            // NOTE
            // If it is sync call, it can be unstable in Edge.
            if (sync == true)
            {
                // The invalid state is only logged, not thrown, so the method still goes on to
                // stop the timer.
                if(exist == false)
                {
                    Exception e = new Exception("Timer instance is invalid");
                    FSLogger.Exception(e);
                }
                // Stops the timer at once, on the calling thread.
                timer.Stop();
                // A Start still queued would run after this stop, so the stop is queued behind it too.
                FSEventManager.Send(CbStop, new FSEventManager.Object(timer), FSEventManager.Priority.High);
            }
            else
            {
                Debug("CSTimer:Stop");
                FSEventManager.Send(CbStop, new FSEventManager.Object(timer), FSEventManager.Priority.High);
            }
        }

    }
}
