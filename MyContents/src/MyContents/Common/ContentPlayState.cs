namespace MyContents.Common
{
	/// <summary>
	/// defines the Player's current play state
	/// </summary>
	public static class ContentPlayState
	{
		/// <summary>
		/// None (0) means no play state has been reported yet. FastForwarding and the two MovingTo
		/// values are transitional states, not final ones.
		/// </summary>
		public const int None = 0;
		public const int Playing = 1;
		public const int Paused = 2;
		public const int Stopped = 3;
		public const int FastForwarding = 4;
		public const int Rewinding = 5;
		public const int MovingToNext = 6;
		public const int MovingToPrevious = 7;
	}
}
