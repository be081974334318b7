namespace Tizen.TV.Service.CoBA.Common
{
	/// @brief Level of log
	public enum LogLevel
	{
		/// @brief Debug level.
		DBG,
		/// @brief Error level.
		ERR,
		/// @brief Warning level.
		WRN,
		/// @brief Info level.
		INF,
		/// @brief Critical level.
		CKT,
		/// @brief Exception level.
		EXCEPTION,
	};
}
