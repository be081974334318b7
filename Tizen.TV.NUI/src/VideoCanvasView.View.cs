using System;
using System.Runtime.InteropServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI.VideoWindowControl;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A view that shows a player's video in its area. The native view reports its display area
    /// whenever it changes, and the area is handed to the player set by SetPlayer.
    /// </summary>
    public class VideoCanvasView : View
    {
        private HandleRef swigCPtr;
        private IVideoWindowControl player;
        private VideoCanvasViewSignal displayAreaSignal;
        private DisplayAreaUpdatedCallbackType displayAreaCallback;

        /// <summary>
        /// Creates a VideoCanvasView.
        /// </summary>
        public VideoCanvasView() : this(Interop.VideoCanvasView.VideoCanvasViewNew(), true)
        {
            SecurityUtil.CheckPlatFormPrivileges();
        }

        internal VideoCanvasView(IntPtr cPtr, bool cMemoryOwn) : base(Interop.VideoCanvasView.VideoCanvasViewUpcast(cPtr), cMemoryOwn)
        {
            swigCPtr = new HandleRef(this, cPtr);
            // The delegate is kept in a field for as long as the native signal may call it.
            displayAreaCallback = OnDisplayAreaUpdated;
            displayAreaSignal = new VideoCanvasViewSignal(Interop.VideoCanvasView.VideoCanvasViewUpdateDisplayAreaSignal(swigCPtr), false);
            displayAreaSignal.Connect(displayAreaCallback);
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void DisplayAreaUpdatedCallbackType(int x, int y, int width, int height);

        /// <summary>
        /// Sets the player whose video this view shows; null detaches the player.
        /// </summary>
        public void SetPlayer(IVideoWindowControl player)
        {
            this.player = player;
        }

        private void OnDisplayAreaUpdated(int x, int y, int width, int height)
        {
            player?.SetDisplayArea(x, y, width, height);
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                displayAreaSignal?.Disconnect(displayAreaCallback);
                displayAreaSignal?.Dispose();
                displayAreaSignal = null;
                player = null;
            }

            if (swigCPtr.Handle != IntPtr.Zero)
            {
                Interop.VideoCanvasView.VideoCanvasViewDelete(swigCPtr);
                swigCPtr = new HandleRef(null, IntPtr.Zero);
            }

            base.Dispose(type);
        }
    }
}
