namespace Tizen.TV.Service.CoBA.Common
{
	/// @brief Type of Config Target.
	internal interface IConfigTarget
	{
		/// @brief Retrives BOOL value of FSConfig.
		/// @param[in] key Config key which is the enumerator of FSConfigAdapter.BoolKey.
		/// @param[out] value Storage for bool value.
		/// @return true to success, false otherwise.
		bool GetConfigBool(FSConfigAdapter.BoolKey key, out bool value);
		/// @brief Sets BOOL value of FSConfig.
		/// @param[in] key Config key which is the enumerator of FSConfigAdapter.BoolKey.
		/// @param[in] value Value to set.
		/// @return True to success, false otherwise.
		bool SetConfigBool(FSConfigAdapter.BoolKey key, bool value);
		/// @brief Registers event handler when BOOL value of FSConfig is changed.
		/// @param[in] key Event key.
		/// @param[in] handler Config listener.
		/// @return True to success, false otherwise.
		bool RegisterConfigBoolChanged(FSConfigAdapter.BoolKey key, IConfigBoolListener handler);
		/// @brief Unregisters event handler when BOOL value has been changed.
		/// @param[in] key Config key for event which is the enumerator of FSConfigAdapter.BoolKey.
		/// @param[in] handler Config listener.
		/// @return True to success, false otherwise.
		bool UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey key, IConfigBoolListener handler);

		/// @brief Retrives INT value of FSConfig.
		/// @param[in] key Config key which is the enumerator of FSConfigAdapter.IntKey.
		/// @param[out] value Storage for int value.
		/// @return True to success, false otherwise.
		bool GetConfigInt(FSConfigAdapter.IntKey key, out int value);
		/// @brief Sets INT value of FSConfig.
		/// @param[in] key Config key which is the enumerator of FSConfigAdapter.IntKey.
		/// @param[in] value Value to set
		/// @return True to success, false otherwise.
		bool SetConfigInt(FSConfigAdapter.IntKey key, int value);
		/// @brief Registers event listener when INT value of FSConfig is changed.
		/// @param[in] key Config key for event which is the enumerator of FSConfigAdapter.IntKey.
		/// @param[in] listener Config listener.
		/// @return True to success, false otherwise.
		bool RegisterConfigIntChanged(FSConfigAdapter.IntKey key, IConfigIntListener handler);
		/// @brief Unregisters event listener when INT value has been changed.
		/// @param[in] key Config key for event which is the enumerator of FSConfigAdapter.IntKey.
		/// @param[in] listener Config listener.
		/// @return True to success, false otherwise.
		bool UnregisterConfigIntChanged(FSConfigAdapter.IntKey key, IConfigIntListener handler);

		/// @brief Retrives STRING value of FSConfig.
		/// @param[in] key Config key which is the enumerator of FSConfigAdapter.StrKey.
		/// @param[out] value Storage for string value.
		/// @return True to success, false otherwise.
		bool GetConfigStr(FSConfigAdapter.StrKey key, out string value);
		/// @brief Sets STRING value of FSConfig.
		/// @param[in] key Config key which is the enumerator of FSConfigAdapter.StrKey.
		/// @param[in] value Value to set.
		/// @return True to success, false otherwise.
		bool SetConfigStr(FSConfigAdapter.StrKey key, string value);
		/// @brief Registers event listener when STRING value of FSConfig is changed.
		/// @param[in] key Config key for event which is the enumerator of FSConfigAdapter.StrKey.
		/// @param[in] listener Config listener.
		/// @return True to success, false otherwise.
		bool RegisterConfigStrChanged(FSConfigAdapter.StrKey key, IConfigStrListener handler);
		/// @brief Unregisters event listener when STRING value has been changed.
		/// @param[in] key Config key for event which is the enumerator of FSConfigAdapter.StrKey.
		/// @param[in] listener Config listener.
		/// @return True to success, false otherwise.
		bool UnregisterConfigStrChanged(FSConfigAdapter.StrKey key, IConfigStrListener handler);

		/// @brief Retrives BOOL value of FSConfig.
		/// @param[in] key Config key which is the string of "persist.system.*".
		/// @param[out] value Storage for bool value.
		/// @return true to success, false otherwise.
		bool GetConfigBool(string key, out bool value);
		/// @brief Sets BOOL value of FSConfig.
		/// @param[in] key Config key which is the string of "persist.system.*".
		/// @param[in] value Value to set.
		/// @return True to success, false otherwise.
		bool SetConfigBool(string key, bool value);
		/// @brief Registers event handler when BOOL value of FSConfig is changed.
		/// @param[in] key Event key which is the string of "persist.system.*".
		/// @param[in] handler Config listener.
		/// @return True to success, false otherwise.
		bool RegisterConfigBoolChanged(string key, IAdditionalConfigBoolListener handler);
		/// @brief Unregisters event handler when BOOL value has been changed.
		/// @param[in] key Config key for event which is the string of "persist.system.*".
		/// @param[in] handler Config listener.
		/// @return True to success, false otherwise.
		bool UnregisterConfigBoolChanged(string key, IAdditionalConfigBoolListener handler);

		/// @brief Retrives INT value of FSConfig.
		/// @param[in] key Config key which is the string of "persist.system.*".
		/// @param[out] value Storage for int value.
		/// @return True to success, false otherwise.
		bool GetConfigInt(string key, out int value);
		/// @brief Sets INT value of FSConfig.
		/// @param[in] key Config key which is the string of "persist.system.*".
		/// @param[in] value Value to set
		/// @return True to success, false otherwise.
		bool SetConfigInt(string key, int value);
		/// @brief Registers event listener when INT value of FSConfig is changed.
		/// @param[in] key Config key for event which is the string of "persist.system.*".
		/// @param[in] listener Config listener.
		/// @return True to success, false otherwise.
		bool RegisterConfigIntChanged(string key, IAdditionalConfigIntListener handler);
		/// @brief Unregisters event listener when INT value has been changed.
		/// @param[in] key Config key for event which is the string of "persist.system.*".
		/// @param[in] listener Config listener.
		/// @return True to success, false otherwise.
		bool UnregisterConfigIntChanged(string key, IAdditionalConfigIntListener handler);

		/// @brief Retrives STRING value of FSConfig.
		/// @param[in] key Config key which is the string of "persist.system.*".
		/// @param[out] value Storage for string value.
		/// @return True to success, false otherwise.
		bool GetConfigStr(string key, out string value);
		/// @brief Sets STRING value of FSConfig.
		/// @param[in] key Config key which is the string of "persist.system.*".
		/// @param[in] value Value to set.
		/// @return True to success, false otherwise.
		bool SetConfigStr(string key, string value);
		/// @brief Registers event listener when STRING value of FSConfig is changed.
		/// @param[in] key Config key for event which is the string of "persist.system.*".
		/// @param[in] listener Config listener.
		/// @return True to success, false otherwise.
		bool RegisterConfigStrChanged(string key, IAdditionalConfigStrListener handler);
		/// @brief Unregisters event listener when STRING value has been changed.
		/// @param[in] key Config key for event which is the string of "persist.system.*".
		/// @param[in] listener Config listener.
		/// @return True to success, false otherwise.
		bool UnregisterConfigStrChanged(string key, IAdditionalConfigStrListener handler);
	}
}
