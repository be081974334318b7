/*
 * Declares reading, writing and watching configuration values, with a matching set of four methods
 * for each of bool, int and string keys. Each method returns a bool status, getters deliver the
 * value through an out parameter, and the Register and Unregister methods pair a key with one of
 * the listener interfaces from ConfigListener.cs.
 */
using Tizen.TV.Service.SourceList;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Common.Wrapper.Config
{
	/// <summary>
	/// Defines a interface to get and set config a value.
	/// </summary>
	public interface IConfigTarget
	{
		bool GetConfigBool(ConfigAdapter.EBoolKey key, out bool value);
		bool SetConfigBool(ConfigAdapter.EBoolKey key, bool value);
		bool RegisterConfigBoolChanged(ConfigAdapter.EBoolKey key, IConfigBoolListener handler);
		bool UnregisterConfigBoolChanged(ConfigAdapter.EBoolKey key, IConfigBoolListener handler);

		bool GetConfigInt(ConfigAdapter.EIntKey key, out int value);
		bool SetConfigInt(ConfigAdapter.EIntKey key, int value);
		bool RegisterConfigIntChanged(ConfigAdapter.EIntKey key, IConfigIntListener handler);
		bool UnregisterConfigIntChanged(ConfigAdapter.EIntKey key, IConfigIntListener handler);
		
		bool GetConfigStr(ConfigAdapter.EStrKey key, out string value);
		bool SetConfigStr(ConfigAdapter.EStrKey key, string value);
		bool RegisterConfigStrChanged(ConfigAdapter.EStrKey key, IConfigStrListener handler);
		bool UnregisterConfigStrChanged(ConfigAdapter.EStrKey key, IConfigStrListener handler);
	} // IConfigTarget
} // Common.Wrapper
