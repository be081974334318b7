namespace Tizen.TV.Broadcast.TVService.Library
{
	/// <summary>
	/// Class for Library Information Management
	/// </summary>
	internal class Library
	{
		private const string prefix = "/usr/lib/";
		private const string postfix = ".so";
		/// <summary>
		/// Absolute path of the native library; it resolves to /usr/lib/libtvs-api.so.
		/// </summary>
		public const string TVSlibTVSFile = prefix + "libtvs-api" + postfix;
	}
}
