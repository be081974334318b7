/*
 * Holds the package id, lazily resolved install paths and resource DLL names for the settings
 * component. BASE_PATH and RESOURCE_BASE_PATH ask the package manager once and cache the answer.
 * The resource package id gets a wall or normal suffix depending on FSSystemProperty.IsTheWall.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	public static class Globals
	{
		public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.setting";
		private static string basePath = null;
		public static string BASE_PATH
		{
			get
			{
				if (basePath == null)
				{
					basePath = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID);
					FSLogger.Debug($"[{PACKAGE_ID}] Base Path : [{basePath}]");
				}
				return basePath;
			}
		}
		/// <summary>
		/// Static initializers run in textual order, so this reads BASE_PATH during type
		/// initialization; basePath's null initializer comes before it, so the cached value is not
		/// reset afterwards.
		/// </summary>
		public static readonly string SHARED_LIB_PATH = BASE_PATH + "/shared/res/";

		private static string resourceBasePath = null;
		public static string RESOURCE_BASE_PATH
		{
			get
			{
				if (resourceBasePath == null)
				{
					string packageId = Globals.PACKAGE_ID + (FSSystemProperty.IsTheWall ? ".res.wall" : ".res.normal");
					resourceBasePath = FSPackageManagerAgent.GetInstance().Path(packageId);
					FSLogger.Debug($"[{packageId}] Resource Base Path : [{resourceBasePath}]");
				}
				return resourceBasePath;
			}
		}
		/// <summary>
		/// Likewise resolves RESOURCE_BASE_PATH during type initialization, after resourceBasePath
		/// has been set to null.
		/// </summary>
		public static readonly string RESOURCE_SHARED_LIB_PATH = RESOURCE_BASE_PATH + "/shared/res/";
		public static readonly string RESOURCE_LOGIC_DLL = "ResourceEdenSetting.dll";

		public static readonly string TEXT_RESOURCE_DLL = "TextResourceSetting.dll";
		public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceSetting.resources.dll";
	}
}
