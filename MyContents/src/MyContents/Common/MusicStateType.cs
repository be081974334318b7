/*
 * Music player states, where -1 (Unplay) is kept apart from 0 (None).
 */
namespace MyContents.Common
{
	public static class MusicStateType
	{
		public const int Unplay = -1;
		public const int None = 0;
		public const int Idle = 1;
		public const int Ready = 2;
		public const int Playing = 3;
		public const int Pause = 4;
	}
}
