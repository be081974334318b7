namespace Tizen.Tv.App.FirstScreen.Common
{
	/// <summary>
	/// Defines listener interface for VSTORE change handler.
	/// </summary>
	public interface IChangeValue
	{
		/// <summary>
		/// Called when a watched string key changes, with its new value.
		/// </summary>
		void OnChangeValue(Vdb.StringKey key, string value);
		void OnChangeValue(Vdb.IntegerKey key, int value);
	} // IChangeValue
} // Common
