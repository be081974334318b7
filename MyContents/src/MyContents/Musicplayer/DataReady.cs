/*
 * Callback delegate that reports how many items are ready.
 */
namespace MyContents.Musicplayer
{
	public delegate void DataReadyDelegate(int count);
}
