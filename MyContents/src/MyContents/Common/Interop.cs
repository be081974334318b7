/*
 * Nested static classes that group interop definitions; Streamline holds AnnotateColor, a
 * uint-backed enum whose named colors all end in the byte 0x1B.
 */
namespace MyContents.Common
{
	/// <summary>
	/// Interop bindings structure.
	/// </summary>
	public static class Interop
	{
		public static class Streamline
		{
			public enum AnnotateColor : uint
			{
				Red = 0x0000FF1B,
				Blue = 0xFFB5001B,
				Green = 0x00FF001B,
				Purple = 0xFF00FF1B,
				Yellow = 0x00FFFF1B,
				Cyan = 0xFFFF001B,
				White = 0xFFFFFF1B,
				LightGrey = 0xBBBBBB1B,
				DarkGrey = 0x5555551B,
				Black = 0x1B
			}
		}
	}
}
