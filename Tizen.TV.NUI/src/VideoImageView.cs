using System;
using System.Runtime.InteropServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A view that shows the video of the player whose handle is set on it.
    /// </summary>
    public class VideoImageView : View
    {
        private HandleRef swigCPtr;

        public VideoImageView() : this(Interop.VideoImageView.New(), true)
        {
        }

        internal VideoImageView(IntPtr cPtr, bool cMemoryOwn) : base(Interop.VideoImageView.Upcast(cPtr), cMemoryOwn)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Binds the view to a player: its type names the player's kind, the handle is the native player.
        /// </summary>
        public void SetPlayerHandle(Type type, IntPtr handle)
        {
            Interop.VideoImageView.SetPlayerHandle(swigCPtr, type.ToString(), handle);
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (swigCPtr.Handle != IntPtr.Zero)
            {
                Interop.VideoImageView.Delete(swigCPtr);
                swigCPtr = new HandleRef(null, IntPtr.Zero);
            }

            base.Dispose(type);
        }
    }
}
