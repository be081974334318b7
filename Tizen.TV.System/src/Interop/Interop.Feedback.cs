using System.Runtime.InteropServices;

public static partial class Interop
{
    /// <summary>
    /// Sound feedback. Every call returns 0 on success.
    /// </summary>
    internal static class Feedback
    {
        [DllImport(Libraries.Feedback, EntryPoint = "feedback_initialize")]
        internal static extern int Initialize();

        [DllImport(Libraries.Feedback, EntryPoint = "feedback_deinitialize")]
        internal static extern int Deinitialize();

        [DllImport(Libraries.Feedback, EntryPoint = "feedback_play")]
        internal static extern int Play(int pattern);

        [DllImport(Libraries.Feedback, EntryPoint = "feedback_stop")]
        internal static extern int Stop();
    }
}
