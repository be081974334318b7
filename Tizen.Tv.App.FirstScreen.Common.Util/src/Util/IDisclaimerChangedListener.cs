/*
 * Callback contract notified with an untyped argument when the disclaimer changes.
 */
#pragma warning disable 1591

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public interface IDisclaimerChangedListener
    {
        void OnDisclaimerChanged(object arg);
    }
}
