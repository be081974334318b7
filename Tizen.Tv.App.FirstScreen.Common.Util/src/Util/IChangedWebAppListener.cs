/*
 * Callback contract for web-app changes: USB presence, lock state, setup preview per store id, and
 * icon updates.
 */
#pragma warning disable 1591

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public interface IChangedWebAppListener
    {
        void OnChangedUSBApp(string storedId, bool isExist);
        void OnChangedLockApp(string storedId, bool islocked);
        void OnChangedSetupPreview(string storeId);
        void OnWASIconUpdated();
    }
}
