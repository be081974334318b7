namespace org.tizen.mycontents
{
    public struct RequestFolderThumbParam
    {
        //Folder thumbnail 

        //! Path of folder
        public string param_folder_thumb_path;

        //! Content type of folder, folder_thumb[8]
        public string param_folder_thumb_content_type;

        //! Number of thumbnails need to request
        public int param_folder_thumb_request_num;

        //! thumbnail width need to request
        public int param_folder_thumb_target_width;

        //! thumbnail height need to request
        public int param_folder_thumb_target_height;

        /// <summary>
        /// The storage holding the folder, which goes with the path.
        /// </summary>
        public string param_folder_thumb_storage_id;

    };
}
