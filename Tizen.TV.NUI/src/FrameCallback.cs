using System;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Raises Update on every frame the window renders, with the seconds since the previous frame.
    /// It is registered with the window while Update has handlers.
    /// </summary>
    internal class FrameCallback : FrameCallbackInterface
    {
        private EventHandler<FrameCallbackEventArgs> updateHandler;
        private bool registered = false;

        public FrameCallback()
        {
        }

        public event EventHandler<FrameCallbackEventArgs> Update
        {
            add
            {
                updateHandler += value;
                if (!registered && updateHandler != null)
                {
                    Window.Instance.AddFrameUpdateCallback(this);
                    registered = true;
                }
            }
            remove
            {
                updateHandler -= value;
                if (registered && updateHandler == null)
                {
                    Window.Instance.RemoveFrameUpdateCallback(this);
                    registered = false;
                }
            }
        }

        public override void OnUpdate(float elapsedSeconds)
        {
            updateHandler?.Invoke(this, new FrameCallbackEventArgs(elapsedSeconds));
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }
            if (registered)
            {
                Window.Instance.RemoveFrameUpdateCallback(this);
                registered = false;
            }
            updateHandler = null;
            base.Dispose(type);
        }
    }
}
