namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// Plays the system's sound feedback patterns. FeedbackInitialize must succeed (return 0)
    /// before FeedbackPlay; FeedbackDeinitialize releases it. Every call returns the native result,
    /// 0 on success.
    /// </summary>
    public static class Feedback
    {
        /// <summary>
        /// The feedback patterns, by the number the native side knows them by. Callers with their
        /// own pattern enums cast them to this type.
        /// </summary>
        public enum PatternType
        {
            MoveNavigation = 65,
            Select = 69,
            HomeClose = 89,
            HomeOpen = 90,
            MessagePopup = 91
        }

        public static int FeedbackInitialize()
        {
            return Interop.Feedback.Initialize();
        }

        public static int FeedbackDeinitialize()
        {
            return Interop.Feedback.Deinitialize();
        }

        public static int FeedbackPlay(PatternType pattern)
        {
            return Interop.Feedback.Play((int)pattern);
        }

        public static int FeedbackStop()
        {
            return Interop.Feedback.Stop();
        }
    }
}
