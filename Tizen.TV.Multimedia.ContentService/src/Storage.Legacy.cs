/*
 * Binds queries on storage devices and device lists. Lists come from GetUsbList, GetDlnaList or
 * GetBDList, and GetListCount and GetStorage walk them by index. Unlike the other bindings, the
 * per-device getters return their value directly instead of an ErrorCode, and the text-valued ones
 * return a raw IntPtr that nothing in this class converts or frees. Clone and ListClone write a
 * copy through their ref argument, while Destroy and ListDestory release handles. Change
 * notifications are registered per source with a callback and user pointer and removed with the
 * matching Unset call.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    internal static partial class Interop
    {
        internal static class CSFStorage
        {
            /// <summary>
            /// Returns a pointer to the id text rather than a string; the caller converts it, and
            /// no free happens here.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_id", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetID(
                StorageHandle storage_device);

            /// <summary>
            /// Returns the name as a raw pointer, in the same form as GetID.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_name", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetName(
                StorageHandle storage_device);

            /// <summary>
            /// Returns the available size as an unsigned 64-bit value.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_availablesize", CallingConvention = CallingConvention.Cdecl)]
            public static extern ulong GetAvailableSize(
                StorageHandle storage_device);

            /// <summary>
            /// Returns the total size as an unsigned 64-bit value.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_totalsize", CallingConvention = CallingConvention.Cdecl)]
            public static extern ulong GetTotalSize(
                StorageHandle storage_device);

            /// <summary>
            /// Returns the mount path as a raw pointer; CSFAgent.GetStorageID takes a mount path as
            /// a managed string.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_mountpath", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetMountPath(
                StorageHandle storage_device);

            /// <summary>
            /// The return value converts straight to the FileSystem enum, so an unknown native
            /// value still converts without error.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_filesystem", CallingConvention = CallingConvention.Cdecl)]
            public static extern FileSystem GetFileSystem(
                StorageHandle storage_device);

            /// <summary>
            /// Returns the serial number as a raw pointer.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_serialnumber", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetSerialNumber(
                StorageHandle storage_device);

            /// <summary>
            /// Returns the vendor as a raw pointer.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_vendor", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetVendor(
                StorageHandle storage_device);

            /// <summary>
            /// Returns the index as a plain int, with no error code to distinguish failure.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_index", CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetIndex(
                StorageHandle storage_device);

            /// <summary>
            /// Returns the address as a plain int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_address", CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetAddress(
                StorageHandle storage_device);

            /// <summary>
            /// Returns the bus as a plain int.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_bus", CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetBus(
                StorageHandle storage_device);

            /// <summary>
            /// Returns the partition label as a raw pointer.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_partitionlabel", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetPartitionLabel(
                StorageHandle storage_device);

            /// <summary>
            /// The return value converts straight to the DeviceClass enum.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_class", CallingConvention = CallingConvention.Cdecl)]
            public static extern DeviceClass GetClass(
                StorageHandle storage_device);

            /// <summary>
            /// Returns the IP as a raw pointer to text.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_ip", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetIp(
                StorageHandle storage_device);

            /// <summary>
            /// The C# name drops the prefix of the export name; the bool return uses the default
            /// 4-byte marshaling.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_bQuavilorDevice", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool GetQuavilorDevice(
                StorageHandle storage_device);

            /// <summary>
            /// Returns how many storages the list holds; valid GetStorage indexes run from 0 to
            /// this count minus one.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_list_count", CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetListCount(
                StorageListHandle storagelist);

            /// <summary>
            /// The index comes first and the list second, the reverse of most calls here.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_get_storage", CallingConvention = CallingConvention.Cdecl)]
            public static extern StorageHandle GetStorage(
                int index,
                StorageListHandle storagelist);

            /// <summary>
            /// Writes a new handle into dst from src; the destination is the first parameter.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_clone", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode Clone(
                ref StorageHandle dst,
                StorageHandle src);

            /// <summary>
            /// Writes a copy of the list into dst, with the destination first as in Clone.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_list_clone", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode ListClone(
                ref StorageListHandle dst,
                StorageListHandle src);

            /// <summary>
            /// Releases a single storage handle, such as one from Clone.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_destroy", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode Destroy(
                StorageHandle storage);

            /// <summary>
            /// Bound under the export spelling "destory"; the C# name keeps it.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_storage_list_destory", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode ListDestory(
                StorageListHandle storagelist);

            /// <summary>
            /// The delegate becomes a native function pointer and must stay referenced until
            /// UnsetUsbCallback runs.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_set_usb_callback", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetUsbCallback(
                StoragesNotificationCB cb, 
                IntPtr pUserData);

            /// <summary>
            /// Takes no arguments, so it removes whichever USB callback is registered.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_unset_usb_callback", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode UnsetUsbCallback();

            /// <summary>
            /// Writes a list of the requested StorageDeviceType into storages.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_usb_list", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetUsbList(
                StorageDeviceType eType, 
                ref StorageListHandle storages);

            /// <summary>
            /// Starts the service and reports through cb with user_data; keep the delegate
            /// referenced while it can be called.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_Init_dlna_service", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode InitDlnaService(
                DlnaInitCB cb, 
                IntPtr user_data);

            /// <summary>
            /// Also takes a callback and user data, so completion of finalizing is reported the
            /// same way as init.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_finalize_dlna_service", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode FinalizeDlnaService(
                DlnaInitCB cb, 
                IntPtr user_data);

            /// <summary>
            /// Registers the notification delegate for this source; it stays in use until
            /// UnsetDlnaCallback.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_set_dlna_callback", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetDlnaCallback(
                StoragesNotificationCB cb,
                IntPtr pUserData);

            /// <summary>
            /// Removes the callback set by SetDlnaCallback.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_unset_dlna_callback", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode UnsetDlnaCallback();

            /// <summary>
            /// Writes the current list into storages.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_dlna_list", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetDlnaList(
                ref StorageListHandle storages);

            /// <summary>
            /// Writes the current list into storages, like GetDlnaList.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_get_bd_list", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode GetBDList(
                ref StorageListHandle storages);

            /// <summary>
            /// Registers the notification delegate; keep it referenced until UnsetBdCallback.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_set_bd_callback", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode SetBdCallback(
                StoragesNotificationCB cb, 
                IntPtr pUserData);

            /// <summary>
            /// Removes the callback set by SetBdCallback.
            /// </summary>
            [DllImport("libcsf-content-agent.so.18", EntryPoint = "csf_unset_bd_callback", CallingConvention = CallingConvention.Cdecl)]
            public static extern ErrorCode UnsetBdCallback();
        }
    }
}
