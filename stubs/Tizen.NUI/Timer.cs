// Stands in for the TV platform: the UI toolkit's timer, ticking on the stand-in host's main loop.
using System;
using Tizen.StandIn;

namespace Tizen.NUI
{
    /// <summary>Ticks on the main loop every Interval ms while running; it stops when a tick returns false.</summary>
    public class Timer : BaseHandle
    {
        uint interval;
        bool running;
        int generation;

        public class TickEventArgs : EventArgs
        {
        }

        public event EventHandlerWithReturnType<object, TickEventArgs, bool> Tick;

        public Timer(uint milliSec)
        {
            interval = milliSec;
        }

        public uint Interval
        {
            get => interval;
            set => SetInterval(value);
        }

        public void Start()
        {
            if (disposed)
                return;
            running = true;
            Schedule(++generation);
        }

        public void Stop()
        {
            running = false;
            generation++;
        }

        public void Pause() => Stop();

        public void Resume()
        {
            if (!running)
                Start();
        }

        public bool IsRunning() => running;

        public void SetInterval(uint milliSec)
        {
            interval = milliSec;
            // As the platform does: setting the interval restarts the timer.
            if (running)
                Schedule(++generation);
        }

        void Schedule(int gen)
        {
            MainLoop.Post(() =>
            {
                if (gen != generation || !running || disposed)
                    return;
                if (OnTick())
                    Schedule(gen);
                else if (gen == generation)
                    running = false;
            }, (int)Math.Min(interval, int.MaxValue));
        }

        bool OnTick()
        {
            if (Tick == null)
                return false;
            bool again = false;
            foreach (EventHandlerWithReturnType<object, TickEventArgs, bool> handler in Tick.GetInvocationList())
                again |= handler(this, new TickEventArgs());
            return again;
        }

        protected override void Dispose(DisposeTypes type)
        {
            Stop();
            base.Dispose(type);
        }
    }
}
