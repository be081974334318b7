/*
 * Play info: the app name, a media id and a flag for whether an update is needed.
 */
namespace MyContents.Musicplayer
{
	public struct VconfPlayInfoParam
	{
		public string app_name;
		public string media_id;
		public bool need_update;
	}
}
