/*
 * Measures elapsed time and per-frame time on NUI frame updates. Play subscribes to a
 * FrameCallback's Update event, and Pause and Stop unsubscribe from it. Each later update raises
 * Elapsed with the total milliseconds since start and the frame delta in seconds. The first update
 * after creation or Stop only records the start tick, and the first update after Pause shifts
 * startTime so that the paused span is left out. Stop and Pause set the initStart and paused flags
 * under syncObject, and the update handler reads them under the same lock.
 */
using System;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class TimerEx : NUIDisposable
    {
        private FrameCallback fCallback;
        private object syncObject = new object();
        // Tick value taken as the start of the timer.
        private long startTime;

        // Ticks elapsed since startTime at the last update.
        private long elapsedTicks;

        // True until the first update after creation or Stop.
        private bool initStart = true;

        // Tick value of the previous update, used to compute the delta.
        private long prevTime;

        // This is set to true once Pause has been called. The next update
        // resumes the timer from where it left off, keeping elapsedTicks.
        private bool paused = false;

        public TimerEx()
        {
            // The timer owns this FrameCallback; Dispose with Explicit unsubscribes from it and
            // disposes it.
            fCallback = new FrameCallback();
            State = States.Stopped;

            initStart = true;
            paused = false;
        }

        public enum States
        {
            Playing, Stopped, Pause
        }

        public enum StopMode
        {
            Sync, Async
        }

        /// <summary>
        /// To get the timer state
        /// </summary>
        internal States State
        {
            get;
            private set;
        }

        public event EventHandler<TimerExEventArgs> Elapsed;
        public event EventHandler<EventArgs> Finished;

        public void Stop()
        {
            // Stopping while already Stopped raises no Finished event; stopping from Pause or
            // Playing does raise it.
            if (State == States.Stopped)
            {
                return;
            }
            // The update handler is removed first. Resetting initStart makes the next Play start
            // from zero, and Finished is raised while syncObject is held.
            fCallback.Update -= FCallback_Update;
            lock (syncObject)
            {
                initStart = true;
                paused = false;

                Finished?.Invoke(this, EventArgs.Empty);
            }
            State = States.Stopped;
        }

        public void Pause()
        {
            if (State == States.Pause)
            {
                return;
            }
            fCallback.Update -= FCallback_Update;
            lock (syncObject)
            {
                // elapsedTicks is left as it is, so the next update can rebuild startTime from it.
                paused = true;
            }
            State = States.Pause;
        }

        public void Play()
        {
            if (State == States.Playing)
            {
                return;
            }
            // Play from Stopped or from Pause resubscribes. Whether the next update restarts or
            // resumes depends on the flags that Stop or Pause set.
            fCallback.Update += FCallback_Update;
            State = States.Playing;
        }

        private void FCallback_Update(object sender, FrameCallbackEventArgs e)
        {
            long curTime;
            long delta;
            TimeSpan deltaDateTime, elapsedDateTime;

            lock (syncObject)
            {
                if (initStart)
                {
                    startTime = DateTime.Now.Ticks;
                    prevTime = startTime;
                    initStart = false;
                    // No Elapsed event is raised on this first update; timing starts from here.
                    return;
                }
                if (paused == true)
                {
                    long ticks = DateTime.Now.Ticks;
                    // Example: with elapsedTicks = 5,000,000 (0.5 s) at pause and a resume at tick
                    // T, startTime becomes T - 5,000,000, so the next update reports 0.5 s plus
                    // the time since T.
                    startTime = ticks - elapsedTicks;
                    prevTime = ticks;
                    paused = false;
                    return;
                }
            }

            // These fields are read and written outside the lock.
            curTime = DateTime.Now.Ticks;
            // Ticks are 100 ns units. A delta of 166,667 ticks gives 16.6667 ms, and dividing by
            // 1000 gives about 0.0167 s.
            delta = curTime - prevTime;
            elapsedTicks = curTime - startTime;
            deltaDateTime = new TimeSpan(delta);
            elapsedDateTime = new TimeSpan(elapsedTicks);

            // The sender is the FrameCallback, not the timer. The int cast drops any fractional
            // milliseconds.
            Elapsed?.Invoke(fCallback, new TimerExEventArgs((int)elapsedDateTime.TotalMilliseconds, (float)deltaDateTime.TotalMilliseconds / 1000.0f));

            prevTime = curTime;
        }

        /// <summary>
        /// An Implicit dispose only marks the object disposed; fCallback is released only on an
        /// Explicit dispose.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                fCallback.Update -= FCallback_Update;
                fCallback.Dispose();
                fCallback = null;
            }

            disposed = true;
        }
    }
}
