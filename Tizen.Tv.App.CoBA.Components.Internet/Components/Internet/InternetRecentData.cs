/*
 * Plain data holder with settable properties for one recent entry: counter, date, id, snapshot
 * data, title, url and user id.
 */
namespace Tizen.Tv.App.CoBA.Components.Internet
{
	public class InternetRecentData
	{
		public int counter { get; set; }
		public string date { get; set; }
		public string id { get; set; }
		public string snapshot_data { get; set; }
		public string title { get; set; }
		public string url { get; set; }
		public string userId { get; set; }
	}
}
