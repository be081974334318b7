/*
 * Declares the plain data carriers, one enum, the callback signatures shared by the browser code,
 * and the integer codes for BRAVATRA folder kinds. The structs hold only public fields and no
 * logic. Each caller fills the fields it needs and passes the whole value, and as value types they
 * are copied on assignment. The delegates fix the shapes of the grid focus, data-ready and device
 * connect, disconnect and update callbacks.
 */
using Tizen.Multimedia;
using Tizen.TV.Service.SAF;

namespace MyContents.Browser
{
    /// <summary>
    /// Carries only the agent handle, for calls that need nothing else.
    /// </summary>
    public struct CSFAgentParam
    {
        public int param_agent;
    }

    public struct GetPageIndexParam
    {
        public int param_agent;
        public string param_media;
    }
    /// <summary>
    /// Names one item by agent and index and one field of it by name, with param_value carried
    /// alongside.
    /// </summary>
    public struct GetItemValue
    {
        public int param_agent;
        public int param_index;
        public string param_field;
        public string param_value;
    }

    /// <summary>
    /// Bundles every option of a content request in one value; any field a caller leaves unset
    /// keeps its default of null, 0 or false.
    /// </summary>
    public struct RequestOption
    {
        public string param_source_name;
        public string param_scan_path;
        public string param_content_type;
        public string param_sort_category;
        public string param_prepare_data;
        public bool param_is_uhd;
        public string param_folder_id;
        public bool in_folder;
        public string thumbnailBase;
        public int param_event;
        public int param_agent;
        public string param_model_name;
        public int param_bus_value;
        public int param_device_value;
        public string param_playlist_name;
        public bool param_is_only_playlist;
        public bool param_is_partial;
        public bool partialUpdate;
    }

    public struct RequestThumbParam
    {
        public string param_origin_path;
        /// <summary>
        /// An array of save paths, unlike the single origin path above it.
        /// </summary>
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

    public struct RequestFolderThumbParam
    {
        public string param_folder_thumb_path;
        public string param_folder_thumb_content_type;
        public int param_folder_thumb_request_num;
        public int param_folder_thumb_target_width;
        public int param_folder_thumb_target_height;
        public string param_folder_thumb_storage_id;
    }

    /// <summary>
    /// InsufficientMemory and WeakNoSignal take 1 and 2 implicitly. The explicit 3 keeps
    /// LackOfAvailableScrambleResource at that value even if an entry is inserted above it, and
    /// ReasonMax sits apart at 100.
    /// </summary>
    public enum IncompleteReasonEnum
    {
        None = 0,
        InsufficientMemory,                      // Insufficient memory when adding Content Item in Contents list, with reason = InsufficientMemory
        WeakNoSignal,                            // Weak or not received Signal  when adding Content Item in Contents list, with reason = WeakNoSignal
        LackOfAvailableScrambleResource = 3,     // lack of available scramble resource
        ReasonMax = 100
    }

    /// <summary>
    /// Receives the group, and the index within that group, of the item that took focus.
    /// </summary>
    public delegate void GridViewFocusChage(int group, int index);
    public delegate void DataReadyDelegate(object eventType);

    public delegate void DeviceConnect(DeviceModel device);
    public delegate void DeviceDisConnect(DeviceModel device);
    public delegate void DeviceUpdate(DeviceModel device);
}

namespace MyContents.Common
{
    /// <summary>
    /// Results of IsBRAVATRAFolder that select an BRAVATRA folder icon. The video thumbnail view treats any
    /// other value as an ordinary folder.
    /// </summary>
    public static class BRAVATRAFolderType
    {
        public const int NoPassword = 1;
        public const int Password = 2;
        public const int Default = 3;

    }
}
