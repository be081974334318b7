using static Tizen.TV.System.Manager.Feedback;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Different types of audio feedback can be played using the AudioFeedback.Play() method.
    /// Call method AudioFeedback.Stop() to stop the currently playing feedback.
    /// </summary>
    public sealed class AudioFeedback
    {
        /// <summary>
        /// The types of audio feedback available
        /// </summary>
        public enum Pattern
        {
            /// <summary>
            /// Arrow or Left/Right Focus moving
            /// </summary>
            MoveNavigation = 65,
            /// <summary>
            /// Selection (Key Enter / Select)
            /// </summary>
            Select = 69,
        }
        /// <summary>
        /// Retrieves the instance of AudioFeedback
        /// </summary>
        public static AudioFeedback Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Created eagerly when the class is first used, so the feedback system is initialised
        /// before any Play or Stop call.
        /// </summary>
        private static readonly AudioFeedback instance = new AudioFeedback();

        private bool isInitialized = false;

        /// <summary>
        /// Property for audio feedback enabling.
        /// </summary>
        public bool StateAudioFeedbackEnable
        {
            get;
            set;
        }

        /// <summary>
        /// Plays the audio feedback for the given pattern.
        /// </summary>
        /// <param name="pattern">The audio feedback pattern</param>
        /// <returns>The 0 on success, otherwise a negative error value on failure<br />
        /// Exception should be handled as below.<br />
        /// Tizen.TV.SystemException : System error<br />
        /// Tizen.TV.NotSupportedException : Not supported</returns>
        public int Play(Pattern pattern)
        {
            // Disabled feedback returns 0 without playing, so callers cannot tell a skipped sound
            // from a played one.
            if (StateAudioFeedbackEnable)
            {
                return FeedbackPlay((PatternType)pattern);
            }
            return 0;
        }

        /// <summary>
        /// Stops any audio feedback that is being played.
        /// </summary>
        /// <returns>The 0 on success, otherwise a negative error value on failure <br />
        /// Exception should be handled as below.<br />
        /// Tizen.TV.SystemException : System error<br />
        /// Tizen.TV.NotSupportedException : Not supported</returns>
        public int Stop()
        {
            // Stop does not check the enabled flag or whether initialisation succeeded.
            return FeedbackStop();
        }

        private AudioFeedback()
        {
            // The enabled flag starts off; it is only set explicitly when initialisation succeeds.
            if (FeedbackInitialize() == 0)
            {
                isInitialized = true;
                StateAudioFeedbackEnable = false;
            }
        }

        /// <summary>
        /// Deinitialise only runs if initialisation succeeded, and only when the finaliser runs,
        /// which has no fixed time.
        /// </summary>
        ~AudioFeedback()
        {
            if (isInitialized)
            {
                FeedbackDeinitialize();
            }
        }
    }
}
