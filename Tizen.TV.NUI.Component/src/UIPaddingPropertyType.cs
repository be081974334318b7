namespace Tizen.TV.NUI
{
    /// <summary>
    /// The slots of a four-member padding array, in the order the styles fill it: left, right,
    /// top, bottom.
    /// </summary>
    internal static class UIPaddingPropertyType
    {
        public const int Left = 0;
        public const int Right = 1;
        public const int Top = 2;
        public const int Bottom = 3;
    }
}
