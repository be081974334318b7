/*
 * Thumbnail request built from an origin path; the save paths come as an array, and every other
 * field, including size and cache use, is an integer.
 */
namespace MyContents.Musicplayer
{
	public struct RequestThumbParam
	{
        public string param_origin_path;
        public string[] param_save_path;
        public int param_media_type;
        public int param_source_type;
        public int param_thumb_width;
        public int param_thumb_height;
        public int param_orientation;
        public int param_used_cache;
        public int param_video_frame_count;
        public int param_thumb_user_data;
        public int param_thumb_type;
    }
}
