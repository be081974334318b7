/*
 * Integer IDs for content sources: 0 means no source, and the external sources run without gaps
 * from 100 to 118.
 */
namespace MyContents.Common
{
	public static class CSFSourceType
	{
		public const int CSF_EX_NONE_ID = 0;
		public const int CSF_EX_PVRUSB_ID = 100;
		public const int CSF_EX_HDD_ID = 101;
		public const int CSF_EX_USB_ID = 102;
		public const int CSF_EX_PTP_ID = 103;
		public const int CSF_EX_DLNA_ID = 104;
		public const int CSF_EX_SCONNECT_ID = 105;
		public const int CSF_EX_ODD_ID = 106;
		public const int CSF_EX_ODD_CDDA_ID = 107;
		public const int CSF_EX_ODD_VCD_ID = 108;
		public const int CSF_EX_ODD_DVD_VIDEO_ID = 109;
		public const int CSF_EX_ODD_BDROM_ID = 110;
		public const int CSF_EX_ODD_BDRE_ID = 111;
		public const int CSF_EX_ODD_DATA_ID = 112;
		public const int CSF_EX_IPOD_ID = 113;
		public const int CSF_EX_PICASA_ID = 114;
		public const int CSF_EX_FACEBOOK_ID = 115;
		public const int CSF_EX_FAMILYSTORY_ID = 116;
		public const int CSF_EX_CLOUDSTORAGE_ID = 117;
		public const int CSF_EX_NDRIVE_ID = 118;
		/// <summary>
		/// One past the last source ID, so a value v is a listed external source when 100 &lt;= v
		/// &amp;&amp; v &lt; CSF_EX_MAX_ID; for example, 118 passes and 119 does not.
		/// </summary>
		public const int CSF_EX_MAX_ID = 119;
	}


}
