/*
 * Callback signatures pairing a ConfigAdapter key with its changed value, one each for bool, int
 * and string keys.
 */
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.FirstScreen.Common.Wrapper.Config
{
    public delegate void ChangeConfigBoolHandler(ConfigAdapter.EBoolKey key, bool changedValue);
    public delegate void ChangeConfigIntHandler(ConfigAdapter.EIntKey key, int changedValue);
    public delegate void ChangeConfigStrHandler(ConfigAdapter.EStrKey key, string changedValue);
}
