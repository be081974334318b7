namespace Tizen.TV.NUI
{

    /// <summary>
    /// Type for Voice Navigation.
    /// </summary>
    public enum VoiceNavigationKey
    {
        /// <summary>
        /// Left direction
        /// </summary>
        Left = 0,
        /// <summary>
        /// Right direction
        /// </summary>
        Right = 1,
        /// <summary>
        /// Up direction
        /// </summary>
        Up = 2,
        /// <summary>
        /// Down direction
        /// </summary>
        Down = 3,
        /// <summary>
        /// Previous node
        /// </summary>
        Previous = 4,
        /// <summary>
        /// Next node
        /// </summary>
        Next = 5,
        /// <summary>
        /// Move to  first (order : the nearest time)
        /// </summary>
        MoveToFirst = 6,
        /// <summary>
        /// Move to last (order : the nearest time)
        /// </summary>
        MoveToLast = 7,
        /// <summary>
        /// Select current focused node
        /// </summary>
        Select = 8,
        /// <summary>
        /// Select $index focused node
        /// </summary>
        SelectNth = 9,
        /// <summary>
        /// To scroll left
        /// </summary>
        PageLeft = 10,
        /// <summary>
        /// To scroll right
        /// </summary>
        PageRight = 11,
        /// <summary>
        /// To scroll up
        /// </summary>
        PageUp = 12,
        /// <summary>
        /// To scroll down
        /// </summary>
        PageDown = 13,
        /// <summary>
        /// To scroll previous page
        /// </summary>
        PreviousPage = 14,
        /// <summary>
        /// To scroll next page
        /// </summary>
        NextPage = 15,
        /// <summary>
        /// Move left by N
        /// </summary>
        MoveLeftByN = 16,
        /// <summary>
        /// Move right by N
        /// </summary>
        MoveRightByN = 17,
        /// <summary>
        /// Move up by N
        /// </summary>
        MoveUpByN = 18,
        /// <summary>
        /// Move down by N
        /// </summary>
        MoveDownByN = 19,
        /// <summary>
        /// Move to N (order: nearest the current focused node)
        /// </summary>
        MoveToNth = 20
    };
}
