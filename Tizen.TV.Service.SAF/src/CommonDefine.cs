/*
 * Holds two shared static readonly integers, BG_W 1920 and BG_H 1080.
 */
namespace Tizen.TV.Service.SAF
{
    public static class CommonDefine
    {
        public static readonly int BG_W = 1920;
        public static readonly int BG_H = 1080;
    }
}
