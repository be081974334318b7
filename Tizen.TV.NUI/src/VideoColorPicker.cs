using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Picks the colour of an area of the playing video: after Start, the video colour picker of
    /// the device reports the area's colour through ColorPicked until Stop.
    /// </summary>
    public class VideoColorPicker : IDisposable
    {
        public delegate void ColorReceivedEventHandler(float red, float green, float blue);

        /// <summary>
        /// The picked area, in screen pixels.
        /// </summary>
        public struct Rect
        {
            public int X;
            public int Y;
            public int Width;
            public int Height;

            public Rect(int x, int y, int width, int height)
            {
                X = x;
                Y = y;
                Width = width;
                Height = height;
            }
        }

        /// <summary>
        /// What a subscription hands to the device: the area, and the callback with its data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PickInfo
        {
            public int X;
            public int Y;
            public int Width;
            public int Height;
            public IntPtr Callback;
            public IntPtr UserData;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void NativeColorPickedCallback(float red, float green, float blue, IntPtr userData);

        private readonly NativeColorPickedCallback nativeCallback;
        private IntPtr info = IntPtr.Zero;
        private int subscriptionId = 0;

        public VideoColorPicker()
        {
            nativeCallback = OnNativeColorPicked;
        }

        public event ColorReceivedEventHandler ColorPicked;

        public Rect PickingArea { get; set; }

        public bool IsPicking => subscriptionId > 0;

        /// <summary>
        /// Subscribes with the current area; a second Start while picking does nothing. Throws
        /// InvalidOperationException when the device refuses.
        /// </summary>
        public void Start()
        {
            if (IsPicking)
            {
                return;
            }

            var pickInfo = new PickInfo
            {
                X = PickingArea.X,
                Y = PickingArea.Y,
                Width = PickingArea.Width,
                Height = PickingArea.Height,
                Callback = Marshal.GetFunctionPointerForDelegate(nativeCallback),
                UserData = IntPtr.Zero,
            };
            info = Marshal.AllocHGlobal(Marshal.SizeOf<PickInfo>());
            Marshal.StructureToPtr(pickInfo, info, false);

            int id = Interop.VideoColorPick.native_videocolorpick_subscribe(info);
            if (id <= 0)
            {
                FreeInfo();
                throw new InvalidOperationException("Video color pick subscription failed: " + id);
            }
            subscriptionId = id;
        }

        public void Stop()
        {
            if (!IsPicking)
            {
                return;
            }

            int ret = Interop.VideoColorPick.native_videocolorpick_unsubscribe(subscriptionId);
            if (ret != 0)
            {
                Tizen.Log.Error("NUI", "Video color pick unsubscription failed: " + ret);
            }
            subscriptionId = 0;
            FreeInfo();
        }

        public void Dispose()
        {
            Stop();
        }

        private void FreeInfo()
        {
            if (info != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(info);
                info = IntPtr.Zero;
            }
        }

        private void OnNativeColorPicked(float red, float green, float blue, IntPtr userData)
        {
            ColorPicked?.Invoke(red, green, blue);
        }
    }
}
