/*
 * Package-wide constants; BASE_PATH asks FSPackageManagerAgent for the package path and caches it.
 */
using System.IO;
using System.Runtime.Loader;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
	public static class Globals
	{
		public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.apps";
		private static string basePath = null;
		public static string BASE_PATH
		{
			get
			{
				// The result is cached only when it is not null; if the lookup returns null, the
				// next read asks again.
				if (basePath == null)
				{
					basePath = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID);
					FSLogger.Debug("[" + PACKAGE_ID + "] Base Path : [" + basePath + "]");
				}
				return basePath;
			}
		}
		/// <summary>
		/// Computed once during static initialization, which reads BASE_PATH and so performs the
		/// package path lookup at that point.
		/// </summary>
		public static readonly string SHARED_LIB_PATH = BASE_PATH + @"/shared/res/";
		public static readonly string RESOURCE_LOGIC_DLL = "ResourceApps.dll";
		public static readonly string TEXT_RESOURCE_DLL = "TextResourceApps.dll";
		public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceApps.resources.dll";
	}
}
