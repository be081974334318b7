namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// Class ID and Layer ID definition
	/// </summary>
	public class ClassID
	{
		/// <summary>
		/// FirstScreen Layer Class
		/// </summary>
		public const string FIRSTSCREEN = "s/firstscreen";

		/// <summary>
		/// App Layer Class
		/// </summary>
		public const string APP_LAYER = "s/app.layer";

		/// <summary>
		/// System Layer Class
		/// </summary>
		public const string SYSTEM_LAYER = "s/system.layer";

		/// <summary>
		/// Native App Implementation Class
		/// </summary>
		public const string NATIVEAPP = "s/nativeapp";
		/// <summary>
		/// Setup Layer for TnC
		/// </summary>
		public const string SETUP_LAYER = "s/setup.layer";
		/// <summary>
		/// Reminder Layer for TnC
		/// </summary>
		public const string SETUP_PREVIEW = "s/setup.layer.preview";

		/// <summary>
		/// WebApp Implementation Class
		/// </summary>
		public const string WEBAPP = "d/webapp";
		/// <summary>
		/// WebApp Layer Class
		/// </summary>
		public const string WEBAPP_LAYER = "d/webapp.layer";

		/// <summary>
		/// Ads Implementation Class
		/// </summary>
		public const string ADS = "s/ads";
		/// <summary>
		/// Ads Layer Class
		/// </summary>
		public const string ADS_LAYER = "s/ads.layer";
		/// <summary>
		/// Apps Implementation Class
		/// </summary>
		public const string APPS = "s/apps";
		/// <summary>
		/// Apps Recent Layer Class
		/// </summary>
		public const string APPS_RECENT_LAYER = "s/apps.recent_layer";
		/// <summary>
		/// Apps Recommended Layer Class
		/// </summary>
		public const string APPS_RECOMMEND_LAYER = "s/apps.recommend_layer";
		/// <summary>
		/// Demo Implementation Class
		/// </summary>
		public const string DEMO = "d/demo";
		/// <summary>
		/// Demo Layer Class
		/// </summary>
		public const string DEMO_LAYER = "d/demo.layer";

		/// <summary>
		/// Internet Implementation Class
		/// </summary>
		public const string INTERNET = "org.tizen.browser";
		/// <summary>
		/// Internet Recent Layer Class
		/// </summary>
		public const string INTERNET_RECENT_LAYER = "org.tizen.browser.recent_layer";
		/// <summary>
		/// Internet Recommend Layer Class
		/// </summary>
		public const string INTERNET_RECOMMEND_LAYER = "org.tizen.browser.recommend_layer";

		/// <summary>
		/// Livetv Implementation Class
		/// </summary>
		public const string LIVETV = "s/livetv";

		/// <summary>
		/// Livetv Channel Layer Class
		/// </summary>
		public const string LIVETV_CH_LAYER = "s/livetv.ch_layer";

		/// <summary>
		/// Livetv Function Layer Class
		/// </summary>
		public const string LIVETV_FUNC_LAYER = "s/livetv.func_layer";

		/// <summary>
		/// Notification Implementation Class
		/// </summary>
		public const string NOTIFICATION = "s/notification";

		/// <summary>
		/// Search Implementation Class
		/// </summary>
		public const string SEARCH = "s/search";

		/// <summary>
		/// Search Layer Class
		/// </summary>
		public const string SEARCH_LAYER = "s/search.layer";

		/// <summary>
		/// Setting Implementation Class
		/// </summary>
		public const string SETTING = "s/setting";
		/// <summary>
		/// Setting Layer Class
		/// </summary>
		public const string SETTING_LAYER = "s/setting.layer";

		/// <summary>
		/// Source Implementation Class
		/// </summary>
		public const string SOURCE = "s/source";
		/// <summary>
		/// Source Layer Class
		/// </summary>
		public const string SOURCE_LAYER = "s/source.layer";
		/// <summary>
		/// Source Layer Class
		/// </summary>
		public const string SOURCE_LAYER_AV = "s/source.layer.av";
		/// <summary>
		/// Source Layer Class
		/// </summary>
		public const string SOURCE_LAYER_COMP = "s/source.layer.comp";
		/// <summary>
		/// Source Layer Class
		/// </summary>
		public const string SOURCE_LAYER_DLNA = "s/source.layer.dlna";

		/// <summary>
		/// Source Layer Class
		/// </summary>
		public const string SOURCE_LAYER_HDMI = "s/source.layer.hdmi";

		/// <summary>
		/// Source Layer Class
		/// </summary>
		public const string SOURCE_LAYER_PTP = "s/source.layer.ptp";

		/// <summary>
		/// Source Layer Class
		/// </summary>
		public const string SOURCE_LAYER_RVU = "s/source.layer.rvu";

		/// <summary>
		/// Source Layer Class
		/// </summary>
		public const string SOURCE_LAYER_TV = "s/source.layer.tv";

		/// <summary>
		/// Source Layer Class
		/// </summary>
		public const string SOURCE_LAYER_USB = "s/source.layer.usb";
		/// <summary>
		/// Source Layer Class for Connection Guide
		/// </summary>
		public const string SOURCE_LAYER_CONNECTIONGUIDE = "s/source.layer.connectionguide";
		/// <summary>
		/// Source Layer Class
		/// </summary>
		public const string SOURCE_LAYER_UNIVERSALREMOTE = "s/source.layer.universalremote";
		/// <summary>
		/// Source Function Layer Class
		/// </summary>
		public const string SOURCE_FUNC_LAYER = "s/source.func_layer";

		/// <summary>
		/// Source External RemoteWorkspace Layer Class
		/// </summary>
		public const string SOURCE_EXTERNAL_REMOTEWORKSPACE = "s/source.layer.remoteworkspace";
	}
}
