namespace Tizen.TV.Service.CoBA.Core
{
	using global::System;
	using Tizen.Applications;
	using Tizen.TV.Service.CoBA.Common;

	/// <summary>
	/// DB abstraction. Base Directory, Application directory path
	/// </summary>
	public sealed class DB
	{

		/// <summary>
		/// Package Name
		/// </summary>
		public static string PACKAGE_NAME = "Please invoke the Initialize function";
		/// <summary>
		/// Root Directory path of app
		/// </summary>
		public static string PATH_ROOT = null;
		/// <summary>
		/// Resource Directory path of app
		/// </summary>
		public static string PATH_RES = null;
		/// <summary>
		/// Data Directory path of app
		/// </summary>
		public static string PATH_DATA
		{
			get
			{
				if (_PATH_DATA == null)
				{
					throw new Exception("Please call DB.Initialize  function");
				}

				return _PATH_DATA;
			}
		}
		private static string _PATH_DATA = null;
		private static bool flag = false;
		internal static void Initialize(string packageName, DirectoryInfo info)
		{
			if (!flag)
			{
				flag = true;
				PACKAGE_NAME = packageName;
				FSLogger.Debug("!!");

				var info2 = PackageManager.GetPackage(PACKAGE_NAME);
				PATH_ROOT = info2.RootPath + "/";
				PATH_RES = PATH_ROOT + "res/";
				if (info != null)
				{
					_PATH_DATA = info.Data;
				}
				else
				{
					_PATH_DATA = "/home/owner/apps_rw/" + packageName + "/data/";
				}

				FSLogger.Debug("Initialize ROOT: " + PATH_ROOT);
				FSLogger.Debug("Initialize DATA: " + PATH_DATA);
				try
				{
					var info1 = new global::System.IO.DirectoryInfo(PATH_DATA);
					if (!info1.Exists)
					{
						info1.Create();
					}
				}
				catch (Exception ee)
				{
					FSLogger.Exception(ee);
				}
			}
		}
	}
}
