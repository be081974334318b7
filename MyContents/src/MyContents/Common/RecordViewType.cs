namespace MyContents.Common
{
	/// <summary>
	/// The foot info row's kinds of recording view (transcoding, by channel, scheduled, tasks, incomplete
	/// tasks), beside the item kinds of ContentItemType; no item's MediaItemType takes these values.
	/// </summary>
	public static class RecordViewType
	{
		public const int TranscordingView = 100;
		public const int RecordChannelView = 101;
		public const int RecordScheduledView = 102;
		public const int RecordTasksView = 103;
		public const int RecordTasksIncompleteView = 104;
	}
}
