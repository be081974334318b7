/*
 * Page-index request carrying an agent number and a media name string.
 */
namespace MyContents.Musicplayer
{
	public struct GetPageIndexParam
	{
		public int param_agent;
		public string param_media;
	}
}
