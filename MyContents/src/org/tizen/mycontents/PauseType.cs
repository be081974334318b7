/*
 * Pause causes; None is 0, so a default int means no pause.
 */
namespace org.tizen.mycontents
{
    public static class PauseType
    {
        public const int None = 0;
        public const int Player = 1;
        public const int Others = 2;
    }
}
