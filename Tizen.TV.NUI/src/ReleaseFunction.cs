using System;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Enumeration for pixel buffer release function.
    /// </summary>
    public enum ReleaseFunction : uint
    {
        /// <summary>
        /// Func call Free.
        /// </summary>
        Free,

        /// <summary>
        /// Func call Delete_Array.
        /// </summary>
        Delete_Array,
    }
}
