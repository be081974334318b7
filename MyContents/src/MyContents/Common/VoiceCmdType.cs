namespace MyContents.Common
{
	public static class VoiceCmdType
	{
		//a string send to platform -> filterBtnControl, sortBtnControl
		public const string CMD_NULL = "no cmd for filter or sort Btn";

		//a string send to platform -> filterBtnControl
		public const string VOICE_FILTER_CMD = "voice cmd for filter btn";

		//a string send to platform -> sortBtnControl
		public const string VOICE_SORT_CMD = "voice cmd for sort btn";
	}
}
