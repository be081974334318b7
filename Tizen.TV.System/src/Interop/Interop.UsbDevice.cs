using System;
using System.Runtime.InteropServices;
using Tizen.TV.System.Manager;

public static partial class Interop
{
    /// <summary>
    /// USB devices and storage events. A device handle from the list stays valid until
    /// free_usb_device_h_0; its strings belong to the handle.
    /// </summary>
    internal static class UsbDevice
    {
        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_init_0();

        [DllImport(Libraries.UsbDevice)]
        internal static extern void usb_device_fini_0();

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_get_connected_device_number_0(UsbClassE type);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_get_device_list_0(UsbClassE type, IntPtr list);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_list_get_count_0(IntPtr list);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_list_get_first_0(IntPtr list, IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_list_get_next_0(IntPtr list, IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_free_device_list_0(IntPtr list);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_set_connected_cb_0(IntPtr callback, IntPtr userData);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_unset_connected_cb_0();

        [DllImport(Libraries.UsbDevice)]
        internal static extern int storage_subscribe_fstype_changed_0(IntPtr handler, IntPtr userData, IntPtr signalId);

        [DllImport(Libraries.UsbDevice)]
        internal static extern void free_usb_device_h_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern UsbClassE usb_device_get_class_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern FsTypeE usb_mass_storage_get_filesystem_type_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern DiskTypeE usb_mass_storage_get_disk_type_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_get_sub_class_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_get_protocol_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_get_vendor_id_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_get_product_id_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_get_bus_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_get_address_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_get_number_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_device_get_port_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern UsbMassStorageStateE usb_mass_storage_state_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern IntPtr usb_device_get_ports_all_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern IntPtr usb_device_get_manufacturer_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern IntPtr usb_device_get_product_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern IntPtr usb_device_get_devname_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern IntPtr usb_device_get_devpath_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern IntPtr usb_device_get_mountpath_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern IntPtr usb_device_get_serial_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern IntPtr usb_device_get_partlabel_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern IntPtr usb_device_get_model_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern IntPtr usb_device_get_device_id_0(IntPtr device);

        [DllImport(Libraries.UsbDevice)]
        internal static extern int usb_mass_storage_check_filesystem_0(IntPtr device);
    }

    /// <summary>The internal storage cleanup.</summary>
    internal static class InternalStorage
    {
        [DllImport(Libraries.InternalStorage)]
        internal static extern int internal_storage_clean_up_unnecessary_files_0();
    }
}
