/*
 * Plain data holders with public fields and no validation. AppsData describes one app entry as
 * used by the apps managers and by AppsCommon, and MakeYourSmarthubData describes a similar entry
 * keyed by appId.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
	public class AppsData
	{
		public string packageName2;
		public string storeId;
		public string appType;
		public string icon_r;
		public string launcherApp;
		public string launcherAppType;
		public string order;
		public string title;
		public string titleLang;
		public string url;
		public string normalIconUrl;
		public string focusedIconUrl;
		public string acceleratorIconUrl;
		public string normalIcon;
		public string focusedIcon;
		public string acceleratorIcon;
		public bool visible;
		public AppsLayerType appsLayerType;
		public int installedSourceType; // HomeAppInfo.SOURCE_TYPE
		public string squareIcon;

		public object Clone()
		{
			// MemberwiseClone makes a shallow copy: every field is copied, and any referenced
			// object is shared with the original.
			return this.MemberwiseClone();
		}
	}

	// class MakeYourSmarthubData
	public class MakeYourSmarthubData
	{
		public string appId;
		public string icon;
		public string icon_r;
		public string launcherApp;
		public string launcherAppType;
		public string order;
		public string title;
		public string titleLang;
		public string url;
		public string acceleratorIcon;
		public string focusedIcon;
		public string normalIcon;
	}
}
