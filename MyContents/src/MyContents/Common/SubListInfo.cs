namespace MyContents.Common
{
	/// <summary>
	/// This structure is contain some informations for subview with list
	///and reallcate UI when exit sublist view or view change by send signal.
	/// </summary>
	public struct SubListInfo
	{
		/// <summary>
		/// Saved so that focus, filter and sort choices can be restored when the sublist view
		/// closes.
		/// </summary>
		public int focusIndex;
		public int filterByLastIndex;
		public int sortByLastIndex;
		/// <summary>
		/// The msg and btn fields describe the popup to rebuild. Unused buttons are left null.
		/// </summary>
		public string msgStyle;
		public string msgTitle;
		public string msgContentText;
		public string msgDescription;
		public string btn1Text;
		public string btn2Text;
		public string btn3Text;
	}
}
