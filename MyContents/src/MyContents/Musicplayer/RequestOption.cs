/*
 * Content scan request options; most are strings, but the UHD and selection options are booleans.
 */
namespace MyContents.Musicplayer
{
	public struct RequestOption
	{
		public string param_source_name;
		public string param_scan_path;
		public string param_content_type;
		public string param_sort_category;
		public string param_prepare_data;
		public bool param_is_uhd;
		public string param_folder_id;
		public bool param_selected;
	}
}
