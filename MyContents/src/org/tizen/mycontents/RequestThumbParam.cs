namespace org.tizen.mycontents
{
    /// <summary>
    /// The request thumb option, there are 11 elements in it.
    /// 0, originPath, the path of the origin file.
    /// 1, savePath, the thumbnail save path.
    /// 2, mediaType, the file type, photo or video.
    /// 3, sourceType, where is the file from.
    /// 4, thumbWidth, the width of thumbnail, need to be reset to resize.
    /// 5, thumbHeight, the height of thumbnail, need to be reset to resize.
    /// 6, orientation, to called after got the original bitmap, do some logic for video.
    /// 7, usedCache, whether to use cache in the CSFS API.
    /// 8, videoFrameCount, used just for SCSA type.
    /// 9, param_thumb_user_data.
    /// 10, param_thumb_type.
    /// </summary>
    public struct RequestThumbParam
    {
        //! Path of original file
        public string param_origin_path;

        //! Path to save the thumbnail file, Multiple save paths may exist
        public string[] param_save_path;

        //! The content of the thumbnail
        public int param_media_type;

        //! The source type of the thumbnail
        public int param_source_type;

        //! The thumbnail width need to request
        public int param_thumb_width;

        //! The thumbnail height need to request
        public int param_thumb_height;

        //! Thumbnail orientation
        public int param_orientation;

        //! Use cache or recalculate[1:Use cache, 0:Not use cache]
        public int param_used_cache;

        //! The thumbnail video frame count
        public int param_video_frame_count;

        //! User data, return when thumbnail done
        public int param_thumb_user_data;

        /// <summary>
        /// The eleventh element in the summary list; it carries no comment of its own.
        /// </summary>
        public int param_thumb_type;
    };
}
