/*
 * Lifecycle status codes run from -1 (none) to 5; pause and resume (4, 5) come after the launch
 * and activation codes.
 */
namespace org.tizen.mycontents
{
    public static class Status
    {
        public const int STATUS_NONE = -1;
        public const int STATUS_FIRST_LAUNCH = 0;
        public const int STATUS_RESET_LAUNCH = 1;
        public const int STATUS_ACTIVE = 2;
        public const int STATUS_DEACTIVE = 3;

        public const int STATUS_PAUSE = 4;
        public const int STATUS_RESUME = 5;
    }
}
