/*
 * Constants
 */

namespace org.tizen.mycontents
{
    /// <summary>
    /// View codes start with ALL at 0, so VIDEO is 1 while MediaType.MEDIA_VIDEO is 0.
    /// </summary>
    public static class ContentViewType
    {
        public const int ALL = 0;
        public const int VIDEO = 1;
        public const int PHOTO = 2;
        public const int MUSIC = 3;
        public const int RECORD = 4;
    }
}
