namespace org.tizen.mycontents
{
    /// <summary>
    /// The request option, its first elements are:
    /// 0, sourceName, want to operat on the specific source, empty means all source
    /// 1, scanPath, scan content under specific path, empty means fully scan
    /// 2, contentType, which type content are need to request
    /// 3, dateTaken, date taken filter
    /// 4, sortCategory, category of the sort method,
    ///    value may be event time, taken time, modified time and so on, it refers to the category
    /// </summary>
    public struct RequestOption
    {
        /// <summary>
        /// Per the summary, an empty source name means all sources and an empty scan path means a
        /// full scan.
        /// </summary>
        public string param_source_name;
        public string param_scan_path;
        public string param_content_type;
        public string param_date_taken;
        public string param_sort_category;
        public string param_prepare_data;

        public bool param_is_uhd;

        public string param_folder_id;

        /// <summary>
        /// True when the request is for the contents of one folder, which is named by
        /// param_folder_id.
        /// </summary>
        public bool in_folder;

        public string thumbnailBase;

        public int param_event;
        public int param_agent;

        public string param_model_name;
        /// <summary>
        /// Bus and device values, together with the model name, identify a physical device.
        /// </summary>
        public int param_bus_value;
        public int param_device_value;

        public string param_playlist_name;
        /// <summary>
        /// When set, only playlists are requested, with param_playlist_name picking one.
        /// </summary>
        public bool param_is_only_playlist;
        public bool param_is_partial;

        /// <summary>
        /// Separate from param_is_partial; the two flags are set on their own.
        /// </summary>
        public bool partialUpdate;
    };
}
