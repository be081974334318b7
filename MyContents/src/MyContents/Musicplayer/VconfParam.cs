/*
 * Shuffle and repeat modes, both held as strings rather than integer codes.
 */
namespace MyContents.Musicplayer
{
	public struct VconfParam
	{
        public string shuffleMode;
        public string repeatMode;
    }
}
