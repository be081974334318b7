namespace Tizen.TV.System.DisplayRotator
{
    /// <summary>The state of the rotator; the numbers are the native ones.</summary>
    public enum DisplayRotatorStatus
    {
        /// <summary>The rotator cannot report a valid state.</summary>
        Abnormal = -1,
    }

    /// <summary>The screen orientation; the numbers are the native ones.</summary>
    public enum DisplayRotatorOrientation
    {
        /// <summary>No valid orientation is known.</summary>
        Invalid = -1,
    }
}
