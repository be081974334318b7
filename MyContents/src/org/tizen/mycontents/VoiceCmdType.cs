/*
 * Constants
 */

namespace org.tizen.mycontents
{
    /// <summary>
    /// Holds three distinct descriptive strings; CMD_NULL stands for neither the filter nor the
    /// sort button.
    /// </summary>
    public static class VoiceCmdType
    {
        public const string CMD_NULL = "no cmd for filter or sort Btn";
        public const string VOICE_FILTER_CMD = "voice cmd for filter btn";
        public const string VOICE_SORT_CMD = "voice cmd for sort btn";
    }
}
