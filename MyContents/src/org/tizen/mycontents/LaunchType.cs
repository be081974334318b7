/*
 * Launch mode codes 1 to 3; LAUNCH_TYPE_NONE is 0, matching a default int.
 */
namespace org.tizen.mycontents
{
    public static class LaunchType
    {
        public const int LAUNCH_TYPE_NONE = 0;
        public const int LAUNCH_TYPE_MYCONTENT = 1;
        public const int LAUNCH_TYPE_MUSICPLAYER = 2;
        public const int LAUNCH_TYPE_DMR = 3;
    }
}
