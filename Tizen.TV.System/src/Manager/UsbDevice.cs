/*
 * Wraps a native USB device library for managed callers and gates every native call on the
 * platform privilege, checked through Cynara. UsbDevice lists connected devices as UsbDeviceData
 * objects. Each of these owns a native device handle, which it frees on Dispose or finalization
 * and queries through privilege-checked getters. Two static events bridge native callbacks:
 * UsbConnected registers a stored delegate when its first handler is added and unregisters it when
 * the last is removed, while StorageFsTypeChanged subscribes once through SubscribeHelper. Native
 * strings arrive as UTF-8 pointers that PtrToStringUtf8 turns into managed strings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.System.Manager
{
    internal class Logger
    {
        const string LogTag = "CS_USB_DEVICE";

        /// <summary>
        /// The caller attributes let the compiler fill in the calling file, member and line, so
        /// callers pass only the message; every entry is logged under the CS_USB_DEVICE tag.
        /// </summary>
        public static void Info(string log, [CallerFilePath] string file = null, [CallerMemberName] string member = null, [CallerLineNumber] int line = 0)
        {
            InternalLog.Info(LogTag, log, file, member, line);
        }
    }

    class SubscribeHelper
    {
        /// <summary>
        /// Native subscribe function shape: it takes a callback pointer and user data, and writes a
        /// signal id into the buffer given as the third argument.
        /// </summary>
        public delegate int Subscriber(IntPtr handler, IntPtr user_data, IntPtr signal_id);
        long signalId;
        public SubscribeHelper()
        {
            // A value of -1 means Subscribe has not yet stored an id.
            signalId = -1;
        }
        public void Subscribe(Subscriber subscriber, UsbDeviceSignalIdCb handler, IntPtr user_data)
        {
            Logger.Info("Entered subscribe");
            unsafe
            {
                // A pointer-sized buffer is handed to native code to receive the signal id. Only
                // its first 32 bits are read back before the buffer is freed.
                IntPtr p = Marshal.AllocHGlobal(sizeof(IntPtr));
                subscriber(UsbDevice.DelegateToPtr(handler), user_data, p);
                signalId = Marshal.ReadInt32(p);
                Marshal.FreeHGlobal(p);
                Logger.Info("Subscribed with signal id: " + signalId);
            }
        }

        /// <summary>
        /// Same steps as the overload above; only the delegate type handed to DelegateToPtr
        /// differs.
        /// </summary>
        public void Subscribe(Subscriber subscriber, StorageMountPathChangedCb handler, IntPtr user_data)
        {
            Logger.Info("Entered subscribe");
            unsafe
            {
                IntPtr p = Marshal.AllocHGlobal(sizeof(IntPtr));
                subscriber(UsbDevice.DelegateToPtr(handler), user_data, p);
                signalId = Marshal.ReadInt32(p);
                Marshal.FreeHGlobal(p);
                Logger.Info("Subscribed with signal id: " + signalId);
            }
        }

        /// <summary>
        /// Same steps again, for the file-system-type callback used by StorageFsTypeChanged.
        /// </summary>
        public void Subscribe(Subscriber subscriber, StorageFstypeChangedCb handler, IntPtr user_data)
        {
            Logger.Info("Entered subscribe");
            unsafe
            {
                IntPtr p = Marshal.AllocHGlobal(sizeof(IntPtr));
                subscriber(UsbDevice.DelegateToPtr(handler), user_data, p);
                signalId = Marshal.ReadInt32(p);
                Marshal.FreeHGlobal(p);
                Logger.Info("Subscribed with signal id: " + signalId);
            }
        }
    }

    public class UsbDeviceEventArgs : EventArgs
    {
        public UsbDeviceData UsbDevice { get; internal set; }
        public IntPtr UserData { get; internal set; }

        public override string ToString()
        {
            // Builds the text from the device's ToString, which queries every device property, so
            // each one runs a privilege check.
            return "UsbDeviceEventArgs:\n" + UsbDevice.ToString();
        }
    }

    public class UsbDeviceActionEventArgs : UsbDeviceEventArgs
    {
        public string Action { get; internal set; }

        public override string ToString()
        {
            // Appends the action string delivered by the native connected callback.
            return base.ToString() + "\nAction: " + Action;
        }
    }

    public class UsbDeviceChangeEventArgs : EventArgs
    {
        public string DevicePath { get; internal set; }
        public IntPtr UserData { get; internal set; }
    }

    public class UsbDeviceFsTypeEventArgs : UsbDeviceChangeEventArgs
    {
        public FsTypeE FsType { get; internal set; }
        public override string ToString()
        {
            // base.ToString() here is Object.ToString, so the text begins with this type's full
            // name, followed by the file system type.
            return base.ToString() + "\nFile system type: " + FsType.ToString();
        }
    }

    public class UsbDevice
    {
        static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";
        /// <summary>
        /// Holding the listener delegate in a static field keeps it reachable while native code
        /// holds its function pointer.
        /// </summary>
        static UsbDeviceActionCb usbConnectedEventListener;
        /// <summary>
        /// Stays non-null after a successful subscribe, so later handler additions do not subscribe
        /// again; it is reset to null only when subscribing fails.
        /// </summary>
        static SubscribeHelper storageFsTypeChangedSubscribeHelper;
        static StorageFstypeChangedCb storageFsTypeChangedEventListener;

        internal static void ThrowIfPrivilegeMissing()
        {
            if (!CheckPrivilege(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
        }
        /// <summary>
        /// Same Cynara sequence as the storage cleanup class: initialize, read the SMACK label and
        /// uid, check with an empty session, then finish. An initialization failure or an
        /// ObjectDisposedException yields false.
        /// </summary>
        private static bool CheckPrivilege(string privilegeName)
        {
            string client_smack_label, client_session, client_uid;
            client_session = "";
            bool status = false;

            if (Cynara.CynaraInitialize(false) != (int)eCynaraReturnType.CYNARA_API_SUCCESS)
            {
                return status;
            }

            client_smack_label = File.ReadAllText("/proc/self/attr/current");
            client_uid = Cynara.GetUid();

            try
            {
                if ((eCynaraCheckResponseType)Cynara.CynaraCheck(client_smack_label, client_session, client_uid, privilegeName) == eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    status = true;
                }
                else
                {
                    status = false;
                }
                Cynara.CynaraFinish();
            }
            catch (ObjectDisposedException) {
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Scans forward until a NUL byte and decodes the bytes before it as UTF-8. For example,
        /// bytes 0x61 0x62 0x00 give len 2 and the string "ab". A null pointer or a pointer to an
        /// immediate NUL returns an empty string instead of null.
        /// </summary>
        internal static string PtrToStringUtf8(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
                return "";

            int len = 0;

            while (Marshal.ReadByte(ptr, len) != 0)
                len++;

            if (len == 0)
                return "";

            byte[] array = new byte[len];
            Marshal.Copy(ptr, array, 0, len);

            return global::System.Text.Encoding.UTF8.GetString(array);
        }

        /// <summary>
        /// A null delegate becomes a null function pointer rather than an exception.
        /// </summary>
        internal static IntPtr DelegateToPtr(Delegate callback)
        {
            if (callback == null)
                return IntPtr.Zero;

            return Marshal.GetFunctionPointerForDelegate(callback);
        }

        internal static int Init()
        {
            return Interop.UsbDevice.usb_device_init_0();
        }

        internal static void Finish()
        {
            Interop.UsbDevice.usb_device_fini_0();
        }

        public static List<UsbDeviceData> GetDeviceList(UsbClassE type)
        {
            ThrowIfPrivilegeMissing();
            // An InvalidOperationError from init is accepted like success. Any other nonzero code
            // makes the method return null rather than a list.
            int ret = Init();
            if (ret != 0 && ret != (int) UsbDeviceError.InvalidOperationError)
            {
                return null;
            }

            List<UsbDeviceData> UsbDevices = new List<UsbDeviceData>();
            // When the native count is zero or negative, the method returns an empty list without
            // fetching the device list.
            int count = Interop.UsbDevice.usb_get_connected_device_number_0(type);
            if (count > 0)
            {
                unsafe
                {
                    IntPtr listHandle = Marshal.AllocHGlobal(sizeof(IntPtr));
                    // Native code writes the list handle into this buffer, and the next line reads
                    // it back as a pointer.
                    IntPtr handle_buf = Marshal.AllocHGlobal(sizeof(IntPtr));
                    Interop.UsbDevice.usb_device_get_device_list_0(type, handle_buf);
                    listHandle = (IntPtr)Marshal.PtrToStructure(handle_buf, typeof(IntPtr));
                    // The loop runs on the list's own count rather than the earlier
                    // connected-device count.
                    int number_of_devices = Interop.UsbDevice.usb_device_list_get_count_0(listHandle);
                    for (int i = 0; i < number_of_devices; i++)
                    {
                        IntPtr handle = Marshal.AllocHGlobal(sizeof(IntPtr));
                        // The first iteration starts the native cursor with get_first; each later
                        // one advances it with get_next, so this order must be kept.
                        if (i == 0)
                        {
                            Interop.UsbDevice.usb_device_list_get_first_0(listHandle, handle);
                        }
                        else
                        {
                            Interop.UsbDevice.usb_device_list_get_next_0(listHandle, handle);
                        }
                        // Each device handle read from the buffer is wrapped in UsbDeviceData,
                        // which frees that handle when disposed or finalized.
                        UsbDeviceData dev = new UsbDeviceData((IntPtr)Marshal.PtrToStructure(handle, typeof(IntPtr)));
                        UsbDevices.Add(dev);
                    }
                    // Frees the native list after every device has been wrapped.
                    Interop.UsbDevice.usb_device_free_device_list_0(listHandle);
                }
            }

            return UsbDevices;
        }

        public static event EventHandler<UsbDeviceActionEventArgs> UsbConnected
        {
            add
            {
                // Only the first subscriber starts the native listener. If starting throws, the
                // handler is not added and the field stays null, so the next add tries again.
                if (usbConnectedHandlers == null)
                {
                    StartUsbConnectedEventListener();
                }
                usbConnectedHandlers += value;
            }
            remove
            {
                usbConnectedHandlers -= value;
                // Once the last handler is removed the field becomes null, and the native callback
                // is unset.
                if (usbConnectedHandlers == null)
                {
                    StopUsbConnectedEventListener();
                }
            }
        }

        private static event EventHandler<UsbDeviceActionEventArgs> usbConnectedHandlers;
        private static void StartUsbConnectedEventListener()
        {
            // Native arguments are turned into event args: the device pointer is wrapped in
            // UsbDeviceData and the action pointer is decoded as UTF-8. The event is raised with a
            // null sender because it is static.
            usbConnectedEventListener = delegate(IntPtr usbDevice, IntPtr action, IntPtr userData)
            {
                UsbDeviceActionEventArgs evt = new UsbDeviceActionEventArgs()
                {
                    UsbDevice = new UsbDeviceData(usbDevice),
                    Action = PtrToStringUtf8(action),
                };

                usbConnectedHandlers?.Invoke(null, evt);
            };

            // Any failure, including a missing privilege, is rethrown as a plain Exception that
            // carries only the original message.
            try
            {
                ThrowIfPrivilegeMissing();
                // The callback is registered with null user data, so the args' UserData keeps its
                // default value.
                Interop.UsbDevice.usb_set_connected_cb_0(DelegateToPtr(usbConnectedEventListener), IntPtr.Zero);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        private static void StopUsbConnectedEventListener()
        {
            ThrowIfPrivilegeMissing();
            Interop.UsbDevice.usb_unset_connected_cb_0();
        }

        public static event EventHandler<UsbDeviceFsTypeEventArgs> StorageFsTypeChanged
        {
            add
            {
                if (storageFsTypeChangedSubscribeHelper == null)
                {
                    // Subscription happens only while no helper exists. Removing handlers never
                    // clears it, so the native subscription stays in place after the last handler
                    // is removed.
                    StartStorageFsTypeChangedEventListener();
                }
                storageFsTypeChangedHandlers += value;
            }
            remove
            {
                storageFsTypeChangedHandlers -= value;
            }
        }

        private static event EventHandler<UsbDeviceFsTypeEventArgs> storageFsTypeChangedHandlers;
        private static void StartStorageFsTypeChangedEventListener()
        {
            // The integer file system type is cast straight to FsTypeE. The device path is decoded
            // from UTF-8, and the user data is passed through unchanged.
            storageFsTypeChangedEventListener = delegate(IntPtr devPath, int fsType, IntPtr userData)
            {
                UsbDeviceFsTypeEventArgs evt = new UsbDeviceFsTypeEventArgs()
                {
                    DevicePath = PtrToStringUtf8(devPath),
                    FsType = (FsTypeE)fsType,
                    UserData = userData
                };

                storageFsTypeChangedHandlers?.Invoke(null, evt);
            };

            try
            {
                ThrowIfPrivilegeMissing();
                storageFsTypeChangedSubscribeHelper = new SubscribeHelper();
                storageFsTypeChangedSubscribeHelper.Subscribe(Interop.UsbDevice.storage_subscribe_fstype_changed_0,
                storageFsTypeChangedEventListener, IntPtr.Zero);
            }
            catch (Exception e)
            {
                // Clearing the helper on failure lets a later add attempt to subscribe again.
                storageFsTypeChangedSubscribeHelper = null;
                throw new Exception(e.Message);
            }
        }
    }

    /// <summary>
    /// Owns one native device handle. Dispose frees it, the disposed flag makes repeated calls do
    /// nothing, and the finalizer frees it when Dispose was never called.
    /// </summary>
    public class UsbDeviceData : IDisposable
    {
        IntPtr DevicePtr;
        bool disposed;

        internal UsbDeviceData(IntPtr devPtr)
        {
            DevicePtr = devPtr;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            disposed = true;
            Interop.UsbDevice.free_usb_device_h_0(DevicePtr);
        }

        ~UsbDeviceData()
        {
            Dispose(false);
        }

        /// <summary>
        /// Each getter below checks the privilege and then queries the native handle on every read;
        /// the empty setters discard any assigned value.
        /// </summary>
        UsbClassE UsbClass
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_class_0(DevicePtr);
            }
            set { }
        }
        FsTypeE FsType
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_mass_storage_get_filesystem_type_0(DevicePtr);
            }
            set { }
        }
        DiskTypeE DiskType
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_mass_storage_get_disk_type_0(DevicePtr);
            }
            set { }
        }
        int SubClass
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_sub_class_0(DevicePtr);
            }
            set { }
        }
        int Protocol
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_protocol_0(DevicePtr);
            }
            set { }
        }
        int VendorId
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_vendor_id_0(DevicePtr);
            }
            set { }
        }
        int ProductId
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_product_id_0(DevicePtr);
            }
            set { }
        }
        int Bus
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_bus_0(DevicePtr);
            }
            set { }
        }
        int Address
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_address_0(DevicePtr);
            }
            set { }
        }
        int Number
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_number_0(DevicePtr);
            }
            set { }
        }
        int Port
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_port_0(DevicePtr);
            }
            set { }
        }
        UsbMassStorageStateE State
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_mass_storage_state_0(DevicePtr);
            }
            set { }
        }
        /// <summary>
        /// These pointer-valued getters return native UTF-8 strings, which the public Get methods
        /// convert with PtrToStringUtf8.
        /// </summary>
        IntPtr Ports
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_ports_all_0(DevicePtr);
            }
            set { }
        }
        IntPtr Manufacturer
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_manufacturer_0(DevicePtr);
            }
            set { }
        }
        IntPtr Product
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_product_0(DevicePtr);
            }
            set { }
        }
        IntPtr DevName
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_devname_0(DevicePtr);
            }
            set { }
        }
        IntPtr DevPath
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_devpath_0(DevicePtr);
            }
            set { }
        }
        IntPtr MountPath
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_mountpath_0(DevicePtr);
            }
            set { }
        }
        IntPtr Serial
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_serial_0(DevicePtr);
            }
            set { }
        }
        IntPtr PartLabel
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_partlabel_0(DevicePtr);
            }
            set { }
        }
        IntPtr Model
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_model_0(DevicePtr);
            }
            set { }
        }
        IntPtr DeviceId
        {
            get
            {
                UsbDevice.ThrowIfPrivilegeMissing();
                return Interop.UsbDevice.usb_device_get_device_id_0(DevicePtr);
            }
            set { }
        }

        public UsbClassE GetUsbClass()
        {
            return UsbClass;
        }
        public FsTypeE GetFsType()
        {
            return FsType;
        }
        public DiskTypeE GetDiskType()
        {
            return DiskType;
        }
        public int GetSubClass()
        {
            return SubClass;
        }
        public int GetProtocol()
        {
            return Protocol;
        }
        public int GetVendorId()
        {
            return VendorId;
        }
        public int GetProductId()
        {
            return ProductId;
        }
        public int GetBus()
        {
            return Bus;
        }
        public int GetAddress()
        {
            return Address;
        }
        public int GetNumber()
        {
            return Number;
        }
        public int GetPort()
        {
            return Port;
        }
        public UsbMassStorageStateE GetState()
        {
            return State;

        }
        public string GetPorts()
        {
            return UsbDevice.PtrToStringUtf8(Ports);
        }
        public string GetManufacturer()
        {
            return UsbDevice.PtrToStringUtf8(Manufacturer);
        }
        public string GetProduct()
        {
            return UsbDevice.PtrToStringUtf8(Product);
        }
        public string GetDeviceName()
        {
            return UsbDevice.PtrToStringUtf8(DevName);
        }
        public string GetDevicePath()
        {
            return UsbDevice.PtrToStringUtf8(DevPath);
        }
        public string GetMountPath()
        {
            return UsbDevice.PtrToStringUtf8(MountPath);
        }
        public string GetSerial()
        {
            return UsbDevice.PtrToStringUtf8(Serial);
        }
        public string GetPartLabel()
        {
            return UsbDevice.PtrToStringUtf8(PartLabel);
        }
        public string GetModel()
        {
            return UsbDevice.PtrToStringUtf8(Model);
        }
        public string GetDeviceId()
        {
            return UsbDevice.PtrToStringUtf8(DeviceId);
        }
        /// <summary>
        /// Runs the native file system check on this device after a privilege check and returns the
        /// native result code unchanged.
        /// </summary>
        public int UsbMassStorageCheckFilesystem()
        {
            UsbDevice.ThrowIfPrivilegeMissing();
            return Interop.UsbDevice.usb_mass_storage_check_filesystem_0(DevicePtr);
        }
        public override string ToString()
        {
            // Calls 22 getters, and each one runs its own Cynara privilege check. Any getter can
            // throw MethodAccessException partway through building the string.
            return "Address: " + GetAddress() + "\nBus: " + GetBus() +
                "\nDevice Id: " + GetDeviceId() + "\nDevice name: " + GetDeviceName() +
                "\nDevice path: " + GetDevicePath() + "\nDisk type: " + GetDiskType().ToString() +
                "\nFile system type: " + GetFsType().ToString() + "\nManufacturer: " + GetManufacturer() +
                "\nModel: " + GetModel() + "\nMount path: " + GetMountPath() + "\nNumber: " + GetNumber() +
                "\nPartition label: " + GetPartLabel() + "\nPort: " + GetPort() +
                "\nPorts: " + GetPorts() + "\nProduct: " + GetProduct() + "\nProduct Id: " + GetProductId() +
                "\nProtocol: " + GetProtocol() + "\nSerial: " + GetSerial() + "\nState: " + GetState().ToString() +
                "\nSub class: " + GetSubClass() + "\nUSB class: " + GetUsbClass() + "\nVendor Id: " + GetVendorId();
        }
    }
}
