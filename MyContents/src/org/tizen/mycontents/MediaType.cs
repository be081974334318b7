/*
 * Codes 0 to 3 and 5 equal ContentItemType's video, photo, music, PVR and SCSA values; 4 is
 * unused.
 */
namespace org.tizen.mycontents
{
    public static class MediaType
    {
        public const int MEDIA_VIDEO = 0;
        public const int MEDIA_PHOTO = 1;
        public const int MEDIA_MUSIC = 2;
        public const int MEDIA_PVR = 3;
        public const int MEDIA_SCSA = 5;
    }
}
