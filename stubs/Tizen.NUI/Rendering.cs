// Stands in for the TV platform: the UI toolkit's rendering objects (the renderer handle).
// They keep what they are given; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    /// <summary>Finds the managed handle made for a native pointer.</summary>
    internal static class Registry
    {
        static readonly Dictionary<IntPtr, WeakReference<BaseHandle>> handles = new Dictionary<IntPtr, WeakReference<BaseHandle>>();

        internal static void Register(BaseHandle handle, IntPtr cPtr)
        {
            if (cPtr != IntPtr.Zero)
                lock (handles)
                    handles[cPtr] = new WeakReference<BaseHandle>(handle);
        }

        internal static BaseHandle GetManagedBaseHandleFromNativePtr(IntPtr cPtr)
        {
            lock (handles)
                return handles.TryGetValue(cPtr, out var weak) && weak.TryGetTarget(out var handle) ? handle : null;
        }

        internal static BaseHandle GetManagedBaseHandleFromNativePtr(BaseHandle baseHandle) => baseHandle;
    }

    public class Renderer : Animatable
    {
        internal Renderer(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            Registry.Register(this, cPtr);
        }

        internal static new HandleRef getCPtr(BaseHandle obj) => BaseHandle.getCPtr(obj);
    }
}
