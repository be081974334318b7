namespace MyContents.Common
{
	/// <summary>
	/// button name defined for automation test
	/// </summary>
	public static class EditModeBtnName
	{
		/// <summary>
		/// Automated tests look controls up by these exact names. Renaming a value breaks those
		/// lookups.
		/// </summary>
		public const string cancelBtnName = "EditModeView_Cancel";
		public const string selectAllBtnName = "EditModeView_SelectAll";
		public const string operationBtnName = "EditModeView_Operation";
	}
}
