using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Shows the images of ImageArray one after another on the attached image view, FPS images a
    /// second, once or in a loop.
    /// </summary>
    public class FrameAnimation : IDisposable
    {
        private ImageView target;
        private Timer timer;
        private int frameIndex;

        public FrameAnimation()
        {
            FPS = 30;
        }

        /// <summary>
        /// Raised when the last image of a play that does not loop is shown.
        /// </summary>
        public event EventHandler Finished;

        public string[] ImageArray { get; set; }

        public int FPS { get; set; }

        public bool Looping { get; set; }

        public bool IsPlaying
        {
            get
            {
                return timer != null;
            }
        }

        public void Attach(ImageView view)
        {
            Stop();
            target = view;
        }

        public void Detach()
        {
            Stop();
            target = null;
        }

        /// <summary>
        /// Starts from the first image; without a view or images nothing plays.
        /// </summary>
        public void Play()
        {
            Stop();
            if (target == null || ImageArray == null || ImageArray.Length == 0)
            {
                return;
            }

            frameIndex = 0;
            target.ResourceUrl = ImageArray[0];
            timer = new Timer((uint)Math.Max(1, 1000 / Math.Max(1, FPS)));
            timer.Tick += OnTick;
            timer.Start();
        }

        public void Stop()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= OnTick;
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Stops, then leaves the view on the image the end action names: the last one for
        /// StopFinal, the first one for Discard, the current one for Cancel.
        /// </summary>
        public void Stop(Animation.EndActions endAction)
        {
            Stop();
            if (target == null || ImageArray == null || ImageArray.Length == 0)
            {
                return;
            }
            if (endAction == Animation.EndActions.StopFinal)
            {
                frameIndex = ImageArray.Length - 1;
            }
            else if (endAction == Animation.EndActions.Discard)
            {
                frameIndex = 0;
            }
            target.ResourceUrl = ImageArray[Math.Min(frameIndex, ImageArray.Length - 1)];
        }

        public void Dispose()
        {
            Detach();
        }

        private bool OnTick(object source, Timer.TickEventArgs e)
        {
            frameIndex++;
            if (frameIndex >= ImageArray.Length)
            {
                if (!Looping)
                {
                    Stop();
                    Finished?.Invoke(this, EventArgs.Empty);
                    return false;
                }
                frameIndex = 0;
            }

            target.ResourceUrl = ImageArray[frameIndex];
            return true;
        }
    }
}
