using System;

namespace Tizen.TV.Network.Bluetooth
{
    /// <summary>
    /// Product Headless APIs of BT
    /// </summary>
    public class BluetoothProductHeadless
    {

		/// <summary>
		/// This API Opens Mobile BD Address headless DB
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception>  
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHeadlessOpenDB(ref IntPtr sdb)
        {
            // The radio state is checked before any native call. When it is off, the native
            // function is never reached and the caller gets the NotEnabled error instead.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The native side writes the database handle into sdb. It is passed by ref so the
                // caller's own variable holds the handle that the later add, get, delete and close
                // calls take.
                int ret = Interop.Bluetooth.BtHeadlessOpenDB(ref sdb);
                // Any code other than None counts as failure. The raw int is passed on so the
                // factory can pick the exception type.
                if (ret != (int)BluetoothError.None)
                {
                    // The error is logged before the throw, so the failure stays in the log even
                    // when a caller catches the exception. Casting to BluetoothError prints the
                    // enum name, and a code outside the enum prints as its number.
                    Log.Error("BTCSAPI", "Failed to Open Mobile Headless DB, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                // Only the NotEnabled code is raised here, so a caller cannot tell from this path
                // whether the database would have opened.
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This API Closes Mobile BD Address headless DB
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHeadlessCloseDB(ref IntPtr sdb)
        {
            // Closing also needs the radio on. If it is turned off first, this throws NotEnabled
            // and the handle is not passed to the native close.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The handle goes by ref so the native close can change the caller's variable. The
                // caller should not reuse sdb after a successful close.
                int ret = Interop.Bluetooth.BtHeadlessCloseDB(ref sdb);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to Close Mobile Headless DB, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This Add Mobile BD Address to Headless DB Without Permission Flag
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtAddHeadlessMobileInDB(IntPtr db,string remote_address)
        {
            // This adds an address with no permission flag. The handle in db should come from a
            // successful BtHeadlessOpenDB.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The address string goes to the native side unchanged. Its format and any
                // duplicate handling are decided there.
                int ret = Interop.Bluetooth.BtAddHeadlessMobileInDB(db, remote_address);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtAddHeadlessMobileInDB, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This Add Mobile BD Address &amp; Device Type to Headless DB Without Permission Flag
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtAddHeadlessDeviceInDB(IntPtr db,string remote_address,string dev_type)
        {
            // This is the same as the address-only add, but it also stores a device type string.
            // That string is not checked here either.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // A null or badly formed address or type is rejected, if at all, by the native
                // code. The error then comes back as an exception through the factory.
                int ret = Interop.Bluetooth.BtAddHeadlessDeviceInDB(db, remote_address, dev_type);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtAddHeadlessDeviceInDB, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This Add Mobile BD Address &amp; Device Type to MobileBdAddress DB with Permission Flag
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtAddHeadlessDeviceWithPermissionInDB(IntPtr sdb,string remoteAddress,string devType,bool bPermission)
        {
            // This adds an entry with a permission flag. The separate update method changes the
            // flag of an entry already stored.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // bPermission is handed to the native layer as a plain bool, so its meaning is set
                // entirely by the native database.
                int ret = Interop.Bluetooth.BtAddHeadlessDeviceWithPermissionInDB(sdb, remoteAddress, devType,bPermission);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to Add the BD address & Device Type of Mobile in DB with Permission Flag, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This Updates Mobile BD Address &amp; Device Type to MobileBdAddress DB with Permission Flag
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtUpdateHeadlessDevicePermissionInDB(IntPtr sdb, string remoteAddress, string devType, bool bPermission)
        {
            // This has the same parameters as the add-with-permission call. Which one to use
            // depends on whether the entry already exists in the database.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // Whether updating an address that is not stored fails or adds it is decided by
                // the native code. This wrapper only reports a non-None result.
                int ret = Interop.Bluetooth.BtUpdateHeadlessDevicePermissionInDB(sdb, remoteAddress, devType, bPermission);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to Update the BD address & Device Type of Mobile in DB with Permission Flag, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This Delete a Mobile BD Address from Headless DB
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtDeleteHeadlessMobileInDB(IntPtr db,string remoteAddress)
        {
            // This deletes one address. Removing every address is done with
            // BtDeleteAllHeadlessMobileInDB.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtDeleteHeadlessMobileInDB(db, remoteAddress);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to Delete the BD address of Mobile in DB, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This Get all the BD address &amp; Dev type of Device Present in DB By Address
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtGetAllHeadlessDeviceInDBByAddress(IntPtr sdb1,ref IntPtr addressList)
        {
            // The list comes back through addressList as a native pointer. Reading it and freeing
            // it is left to the caller.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The native side fills addressList. If the call fails, the exception is thrown
                // and the value in addressList should not be used.
                int ret = Interop.Bluetooth.BtGetAllHeadlessDeviceInDBByAddress(sdb1, ref addressList);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to Get the BD address of Device Present in DB By Address, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This Get all the BD address of Mobile Presnet in DB
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtGetAllHeadlessMobileInDB(IntPtr db,ref IntPtr devList)
        {
            // This returns only addresses. The device-list variant also carries the device type of
            // each entry.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // devList is written by the native code. On an empty database, what it holds
                // depends on the native side.
                int ret = Interop.Bluetooth.BtGetAllHeadlessMobileInDB(db, ref devList);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to Get the BD address of Mobile Present in DB, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This Get all the BD address &amp; Dev type of Mobile Present in DB
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtGetAllHeadlessDeviceInDB(IntPtr db,ref IntPtr devList)
        {
            // This uses the same out-pointer pattern as the other getters. The structures it
            // returns are the kind released through BtFreeHeadlessDeviceInfo.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // A failure throws before the caller sees devList, so only a non-throwing return
                // means the pointer was filled.
                int ret = Interop.Bluetooth.BtGetAllHeadlessDeviceInDB(db, ref devList);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to Get the BD address and Dev type of Mobile in Present in DB, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This Delete all the Mobile BD Address from Headless DB
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtDeleteAllHeadlessMobileInDB(IntPtr db)
        {
            // This removes every stored address in a single native call. There is no per-entry
            // result.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtDeleteAllHeadlessMobileInDB(db);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to Delete the All BD address of Mobile in DB, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This Frees headless dev info structures allocated previously
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtFreeHeadlessDeviceInfo(ref bt_adapter_headless_dev_info_s device_info)
        {
            // Even freeing memory requires the radio to be on. If it is off, this throws
            // NotEnabled and the structure is not released.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The structure goes by ref so the native free can clear the fields that pointed
                // at the memory it released.
                int ret = Interop.Bluetooth.BtFreeHeadlessDeviceInfo(ref device_info);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to Frees headless dev info structures allocated previously, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This Set Headless Scan Mode.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtSetHeadlessScanControl(bool llr_scan)
        {
            // One bool is passed straight through to set the headless scan mode. The value is not
            // checked here.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtSetHeadlessScanControl(llr_scan);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to Set Headless Scan Mode., Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

    }
}
