/*
 * Which player caused a pause, with 0 for none and 3 for any other source.
 */
namespace MyContents.Common
{
	/// <summary>
	/// Player type
	/// </summary>
	public static class PauseType
	{
		public const int None = 0;
		public const int Player = 1;
		public const int Dmr = 2;
		public const int Others = 3;
	}
}
