/*
 * Declares the change callbacks for configuration values, one interface per value type; each
 * OnChange receives the changed key and its new value, as PowerManager's shared instance does for
 * PmState.
 */
using Tizen.TV.Service.SourceList;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Common.Wrapper.Config
{
	public interface IConfigIntListener
	{
		void OnChange(ConfigAdapter.EIntKey key, int changedValue);
	} // IConfigIntListener

	public interface IConfigBoolListener
	{
		void OnChange(ConfigAdapter.EBoolKey key, bool changedValue);
	} // IConfigBoolListener

	public interface IConfigStrListener
	{
		void OnChange(ConfigAdapter.EStrKey key, string changedValue);
	} // IConfigStrListener
} // Common.Wrapper
