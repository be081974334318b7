namespace Tizen.TV.Service.Ambient
{
	/// <summary>
	/// This EDownloadType is for communicating with ambient_contents_downloader.
	/// Only E_MESSAGE_DOWNLOAD_SUCCESS, E_MESSAGE_DOWNLOAD_FAIL should be sent between ContentApp and Downloader, others are not preferred.
	/// </summary>
	public enum EDownloadType 
	{
		/// <summary>
		/// Send from content app to main app
		/// </summary>
		E_MESSAGE_NEED_DOWNLOAD = 0,

		/// <summary>
		/// Send from content downloader to main app
		/// </summary>
		E_MESSAGE_DOWNLOAD_FAIL = 1,

		/// <summary>
		/// Send from content downloader to main app
		/// </summary>
		E_MESSAGE_DOWNLOAD_SUCCESS = 2 
			
	}
}
