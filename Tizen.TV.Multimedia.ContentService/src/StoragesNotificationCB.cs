using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>Change of the USB, DLNA or BD storage list.</summary>
    /// <param name="pUserData">user data given with the callback</param>
    /// <param name="storagelist">the storage list now present</param>
    /// <returns>true to go on receiving, false to stop</returns>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool StoragesNotificationCB(System.IntPtr pUserData, StorageListHandle storagelist);
}
