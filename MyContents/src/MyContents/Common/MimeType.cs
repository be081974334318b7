/*
 * Supplies the lists of file extensions for each media kind, with some lists chosen by the board
 * type or regional setting read once when the shared instance is first created. The getters return
 * the stored arrays themselves, not copies, so a caller that edits an array changes it for every
 * later caller.
 */
using Tizen.TV.NUI;

namespace MyContents.Common
{
	public class MimeType
	{
		private string[] videoFilter = { "avi", "mpg", "mpeg", "mp4", "vob", "vro", "ts", "trp", "tp", "svi", "mkv",
			"wmv", "asf", "3gp", "flv", "m2ts", "mov", "mts", "webm", "s4ud" };
		private string[] videoFilterCN = { "avi", "mpg", "mpeg", "mp4", "vob", "vro", "ts", "trp", "tp", "svi", "mkv",
			"wmv", "asf", "3gp", "flv", "m2ts", "mov", "mts", "webm", "s4ud", "rmvb", "rm" };
		private string[] photoFilter = { "jpg", "jpeg", "mpo", "bmp", "png"};
		/// <summary>
		/// The USB music lists also include mp4, 3gp and asf, container formats that appear in the
		/// video list as well.
		/// </summary>
		private string[] musicFilterUsb = { "aac", "aif", "aiff", "midi", "ape", "flac",
			"m4a", "mid", "mp3", "mpa", "ogg", "wav", "wma", "mp4", "3gp", "asf"};
		/// <summary>
		/// The ATSC lists hold the same extensions as their non-ATSC counterparts; GetMusicFilter
		/// picks them by board type.
		/// </summary>
		private string[] atscMusicFilterUsb = { "aac", "aif", "aiff", "midi", "ape", "flac",
			"m4a", "mid", "mp3", "mpa", "ogg", "wav", "wma", "mp4", "3gp", "asf"};
		private string[] musicFilter = {"aac", "aif", "aiff", "midi", "ape", "flac",
			"m4a", "mid", "mp3", "mpa", "ogg", "wav", "wma"};
		private string[] atscMusicFilter = {"aac", "aif", "aiff", "midi", "ape", "flac",
			"m4a", "mid", "mp3", "mpa", "ogg", "wav", "wma"};
		private string[] pvrFilter = { "srf"};
		private string[] uhdFilter = { "um4", "sum4" };
		private string[] korUhdFilter = { "um4", "km4", "sum4" };
		private string[] scsaFilter = { "scsa", "uvu", "uva", "uvp", "smp", "svp", "dmp"};
		private string localSet;
		private string boardType;

		private static MimeType instance = new MimeType();

		private MimeType()
		{
			// Read once here; a change to the regional setting or board type later in the run is
			// not seen by the getters.
			localSet = MyContentsUtility.GetInstance().GetLocalSet();
			boardType = MyContentsUtility.GetInstance().GetBoardType();
		}

		public static MimeType GetInstance()
		{
			return 	instance;
		}

		/// <summary>
		/// Picks one of four lists from two checks: the USB or non-USB source, and whether
		/// boardType is one of the three listed board names.
		/// </summary>
		public string[] GetMusicFilter(bool isUSB)
		{
			string[] fileFilter;
			if (isUSB) {
				if (boardType == "HKPAKUC" || boardType == "HKMFAKUC" ||
					boardType == "HKMAKUC") {
					fileFilter = atscMusicFilterUsb;
				} else {
					fileFilter = musicFilterUsb;
				}
			} else {
				if (boardType == "HKPAKUC" || boardType == "HKMFAKUC" ||
					boardType == "HKMAKUC") {
					fileFilter = atscMusicFilter;
				} else {
					fileFilter = musicFilter;
				}
			}
			return fileFilter;
		}

		public string[] GetVideoFilter()
		{
			string[] fileFilter;
			if (localSet == "CHI_DTV" || localSet == "HKG_DTV"){
				fileFilter = videoFilterCN;
			} else {
				fileFilter = videoFilterCN;
			}
			return fileFilter;
		}

		public string[] GetPhotoFilter()
		{
			return photoFilter;
		}

		public string[] GetPvrFilter()
		{
			return pvrFilter;
		}

		/// <summary>
		/// The KOR setting adds "km4" to the two UHD extensions used everywhere else.
		/// </summary>
		public string[] GetUhdFilter()
		{
			string[] fileFilter;
			if (localSet == "KOR") {
				fileFilter = korUhdFilter;
			} else {
				fileFilter = uhdFilter;
			}
			return fileFilter;
		}

		public string[] GetSCSAFilter()
		{
			return scsaFilter;
		}
	}
}
