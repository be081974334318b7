/*
 * Keeps one in-memory list of USB, PTP and DLNA storage devices. The list is filled from SealWrap
 * listings and kept current by the USB, disc and DLNA callbacks that RegisterDeviceEvent installs.
 * Listing calls either update an entry matched by Id and raise update, or append a new DeviceModel
 * and, when allowed, raise connect. Removal events drop the entry and raise disconnect; handlers
 * for all three events are bound through BindCmd. When the device the app was launched for goes
 * away, the app status becomes Exited, and either the process exit is triggered or only the
 * content-browser flag is cleared. Id holds the mount path for USB entries, the serial number for
 * PTP entries and storage_id for DLNA entries.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.Applications;
using Tizen.TV.NUI.Component;
using Tizen.TV.NUI;
using Tizen.TV.System;

namespace org.tizen.mycontents
{
    /// <summary>
    /// Every entry in dataList is cast to DeviceModel when read, so only DeviceModel objects may be
    /// added to it.
    /// </summary>
    public class DeviceListCollection
    {
        // For Audio Chooser Data List
        List<object> dataList;
        /// <summary>
        /// Raised for a newly added entry; BindCmd adds the handlers, and Invoke runs them before
        /// the calling method goes on.
        /// </summary>
        private event DeviceConnect connect;
        /// <summary>
        /// Raised after an entry has already been removed from dataList.
        /// </summary>
        private event DeviceDisConnect disconnect;
        /// <summary>
        /// Raised after an existing entry was changed in place by a listing call.
        /// </summary>
        private event DeviceUpdate update;
        /// <summary>
        /// Starts false, so getPtpListFromCSF or getUsbListFromCSF called directly add entries
        /// silently; getAllUsbList sets it true and nothing here sets it back, so from then on
        /// every new USB or PTP entry raises connect.
        /// </summary>
        private bool notifyAddFlag = false;
        /// <summary>
        /// Never cleared: a DLNA listing (GetAllDevice) is added without raising connect, so going
        /// back and forth does not connect twice; a device a DLNA event adds raises it.
        /// </summary>
        private bool firstGetDlna = true;
        /// <summary>
        /// Counts USB devices only, never PTP or DLNA; added when a new USB entry is created and
        /// taken away when a USB entry is removed on a disconnect event.
        /// </summary>
        private int usbCount = 0;
        /// <summary>
        /// Guards RegisterDeviceEvent so the SealWrap callbacks are installed once per instance.
        /// </summary>
        private bool isDeviceEventReg = false;
        /// <summary>
        /// Pending delayed USB/PTP refresh started by a USB add event; null until the first add
        /// event.
        /// </summary>
        private Timer getAllUsbDeviceListTimer;

        /// <summary>
        /// Subscribes to the SetEdenSource mediator event for the lifetime of the instance; nothing
        /// here removes that subscription.
        /// </summary>
        public DeviceListCollection()
        {
            Logger.E("DeviceListCollection constract");
            dataList = new List<object>();
            EventMediator.On("SetEdenSource", onUpdateSourceFocusedDevice);
            Logger.E("DeviceListCollection constract end");
        }

        /// <summary>
        /// Installs the USB, disc and DLNA callbacks on the first call only; later calls just log.
        /// </summary>
        public void RegisterDeviceEvent()
        {
            Logger.E("[DeviceListCollection] RegisterDeviceEvent ");
            if (isDeviceEventReg)
            {
                Logger.E("[DeviceListCollection] RegisterDeviceEvent alreay register");
            }
            else
            {
                SealWrap.GetInstance().SetUSBEvent(usbEvent);
                SealWrap.GetInstance().SetBDEvent(BDEvent);
                SealWrap.GetInstance().RegisterDlnaCallback(onDLNAEvent);
                isDeviceEventReg = true;
            }
        }


        /// <summary>
        /// Refreshes PTP and USB first, with notifyAddFlag set so new entries raise connect, then
        /// appends the current DLNA listing, which raises no connect because it is not event-driven
        /// and firstGetDlna stays true. A null DLNA listing is skipped.
        /// </summary>
        public void GetAllDevice()
        {
            Logger.E("[DeviceListCollection] GetAllDevice");
            getAllUsbList();
            Logger.E("LaunchParamters.GetInstance().DeviceType: " + LaunchParamters.GetInstance().DeviceType);
            JsonData deviceInfo = SealWrap.GetInstance().GetDLNAList();
            if (deviceInfo != null)
            {
                Logger.E("[DeviceListCollection] GetDLNAList:" + deviceInfo.ToString());
                addDLNADevice(deviceInfo);
            }
            Logger.E("[DeviceListCollection] GetAllDevice finish");
        }

        /// <summary>
        /// Adds the handlers with +=, so calling it twice makes each event run each handler twice;
        /// nothing here removes them.
        /// </summary>
        public void BindCmd(DeviceConnect connect, DeviceDisConnect disconnect, DeviceUpdate update)
        {
            this.connect += connect;
            this.disconnect += disconnect;
            this.update += update;
        }

        /// <summary>
        /// Read by DeviceProvider.GetUsbCount; it is the same value sent with UsbDeviceCountChange.
        /// </summary>
        public int GetUsbCount()
        {
            return usbCount;
        }

        /// <summary>
        /// Receives a bare array of device entries. The event type is read only from the first
        /// entry and applied to all of them: 1 adds, 2 removes, any other value is ignored.
        /// </summary>
        private void onDLNAEvent(JsonData value)
        {
            if (value == null)
            {
                Logger.E("[onDLNAEvent] deviceInfo = null");
                return;
            }

            Logger.E("[DeviceListCollection] onDLNAEvent parse start !!!  deviceInfo:" + value);
            int deviceListLen = -1;

            deviceListLen = value.Count;
            Logger.E("[DeviceListCollection] onDLNAEvent start !!!  deviceListLen:" + deviceListLen);

            int eventType = (int)value[0]["storage_event"];
            switch (eventType)
            {
                case 1:
                    // Wraps the bare array into the count/storage_devices shape that listings use,
                    // so addDLNADevice can read both; e.g. a two-entry array becomes count 2 with
                    // the array as storage_devices. fromEvent true makes each entry raise connect.
                    JsonData addInfo = new JsonData();
                    addInfo["count"] = value.Count;
                    addInfo["storage_devices"] = value;
                    addDLNADevice(addInfo, true);
                    break;

                case 2:
                    removeDLNADevice(value);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reads count from the count field, parsed from its text, rather than from the array
        /// length, and indexes storage_devices up to it. Each entry becomes a DLNA DeviceModel
        /// keyed by storage_id, with address and bus 0, its IP and a boolean flag taken from the
        /// entry.
        /// </summary>
        private void addDLNADevice(JsonData deviceList, bool fromEvent = false)
        {
            Logger.E("[DeviceListCollection] addDLNADevice deviceList " + deviceList);
            int count = int.Parse(deviceList["count"].ToString());
            JsonData storageDevices = deviceList["storage_devices"];
            for (int i = 0; i < count; i++)
            {
                Logger.E("deviceList " + i + ":storage_bQuavilorDev " + storageDevices[i]["storage_bQuavilorDev"]);
                string displayName = (string)storageDevices[i]["storage_name"];

                DeviceModel dMode = new DeviceModel(1, displayName, null, null, null, null, (string)storageDevices[i]["storage_id"],
                null, Const.DEVICE_TYPE_DLNA, 0, 0, (string)storageDevices[i]["storage_ip"], (bool)storageDevices[i]["storage_bQuavilorDev"]);
                dMode.Id = (string)storageDevices[i]["storage_id"];
                // Entries are appended before the check below, so a listing puts them in dataList
                // even when connect stays silent.
                dataList.Add(dMode);
                Logger.E("fist get dlna device is " + firstGetDlna);
                if (firstGetDlna && !fromEvent)
                {
                    Logger.E("fist get dlna device is " + firstGetDlna);
                }
                else
                {
                    connect?.Invoke(dMode);
                }
            }
        }

        /// <summary>
        /// Takes the raw event array; each entry is matched by storage_id, and ids not in the list
        /// are only logged.
        /// </summary>
        private void removeDLNADevice(JsonData deviceList)
        {
            if (deviceList == null)
            {
                Logger.E("[DeviceListCollection]removeDLNADevice deviceList is null, return");
                return;
            }
            Logger.E("[DeviceListCollection] removeDLNADevice deviceList " + deviceList);
            Logger.E("[DeviceListCollection] removeDLNADevice deviceList.Count " + deviceList.Count);
            for (int i = 0; i < deviceList.Count; i++)
            {
                Logger.E("deviceList " + i + ":storage_bQuavilorDev " + deviceList[i]["storage_bQuavilorDev"]);
                Logger.E("removeDLNADevice deviceList " + i + ":name " + deviceList[i]["storage_name"]);
                Logger.E("removeDLNADevice deviceList " + i + ":id " + deviceList[i]["storage_id"]);
                string id = (string)deviceList[i]["storage_id"];
                DeviceModel dMode = searchDevice(id);
                if (dMode != null)
                {
                    // Removed before the exit handling and before disconnect, so handlers already
                    // see the list without this device.
                    dataList.Remove(dMode);
                    // Only the device the app was launched for, LaunchParamters.DLNAId, takes the
                    // exit path; other DLNA removals just raise disconnect.
                    if (id.Equals(LaunchParamters.GetInstance().DLNAId))
                    {
                        string deviceName = LaunchParamters.GetInstance().DeviceName;
                        Logger.E("[removeDLNADevice]deviceName = " + deviceName);
                        // Records the removed device name and icon through Vconf before the status
                        // changes to Exited.
                        writeDlnaDisconenctInfo(deviceName);
                        MyContentsStatusMachine.ChangeStatus(AppStatusMachine.AppStatus.Exited);
                        // GetTerminateStatus chooses between ending the process through
                        // ExitMycontentsProcess and only clearing IsContentBrowserExist, which
                        // also makes updateSourceFocusedDevice return early from then on.
                        if (Global.GetInstance().GetTerminateStatus())
                        {
                            EventMediator.Trigger("ExitMycontentsProcess", null);
                        }
                        else
                        {
                            Logger.E("removeDLNADevice current browser DLNA, IsMusicPlayerAppExist is true need not terminate process");
                            AppStatus.GetInstance().IsContentBrowserExist = false;
                        }
                    }
                    disconnect?.Invoke(dMode);
                }
                else
                {
                    Logger.E("Remove DLNA device can not finde DLNA device in device list");
                }
            }
        }

        /// <summary>
        /// Walks every entry of storage_devices: storage_event 2 removes one device at once,
        /// storage_event 1 only schedules a full PTP/USB refresh. usbClass and isNeedExit are
        /// declared outside the loop, so a value set while handling one entry is still set for
        /// later entries of the same event.
        /// </summary>
        private void usbEvent(JsonData InValue)
        {
            Logger.E("[DeviceListCollection] usbEvent param:" + InValue.ToString());
            DeviceModel device = null;
            int usbClass = 0;
            bool isNeedExit = false;
            JsonData deviceList = InValue["storage_devices"];
            Logger.E("[DeviceListCollection] usbEvent deviceList:" + deviceList.ToString());
            for (int i = 0; i < deviceList.Count; i++)
            {
                int eventType = int.Parse(deviceList[i]["storage_event"].ToString());
                Logger.E("[DeviceListCollection] usbEvent eventType: " + eventType);
                if (eventType == 2)
                {
                    Logger.E("[DeviceListCollection] usbEvent eventType=2 !!!!!!!!!!");
                    // USB removals are keyed by mount path, which is the Id getUsbListFromCSF
                    // gives USB entries.
                    string deviceId = (string)deviceList[i]["storage_mountpath"];
                    Logger.E("[DeviceListCollection] usbEvent deviceId: " + deviceId);
                    int deviceClass = int.Parse(deviceList[i]["storage_class"].ToString());
                    Logger.E("[DeviceListCollection] usbEvent deviceClass: " + deviceClass);


                    // Class 1 is PTP; those entries were stored with the serial number as Id, so
                    // the lookup key switches to it.
                    if (deviceClass == 1)
                    {
                        usbClass = Const.DEVICE_TYPE_PTP;
                        Logger.E("This is PTP device, no id,  use serial NO:" + deviceList[i]["storage_serialnumber"]);
                        deviceId = (string)deviceList[i]["storage_serialnumber"];
                    }
                    else
                    {
                        Logger.E("[DeviceListCollection] usbEvent usb:" );
                    }
                    Logger.E("[onUsbDeviceEvent] device disconnect deviceId " + deviceId);
                    device = searchDevice(deviceId);
                    Logger.E("[onUsbDeviceEvent] device disconnect device " + device);
                    string storageId = "";
                    // The storage id is fetched through the DeviceProvider singleton even when the
                    // device is not in the list, and its thumbnail folder is removed; a failed
                    // lookup yields "default".
                    storageId = DeviceProvider.GetInstance().GetStorageId(deviceId);
                    Logger.E("[onUsbDeviceEvent] device disconnect delete storageId: " + storageId);
                    ThumbFolderUtil.RemoveStorageIdDir(storageId);

                    if (device != null)
                    {
                        // Only USB entries were counted, so PTP entries leave the count as it is.
                        if (device.Type != Const.DEVICE_TYPE_PTP)
                        {
                            usbCount--;
                        }
                        dataList.Remove(device);
                        disconnect?.Invoke(device);

                        // A PTP removal ends the app when bus and address equal the launch PTP
                        // values; a USB removal does so when the mount path equals the launch
                        // mount path.
                        if (Const.DEVICE_TYPE_PTP == usbClass)
                        {
                            int bus = int.Parse(deviceList[i]["storage_bus"].ToString());
                            int address = int.Parse(deviceList[i]["storage_address"].ToString());
                            if (bus == LaunchParamters.GetInstance().PtpBus && address == LaunchParamters.GetInstance().PtpAddress)
                            {
                                Logger.E("[DeviceListCollection] usbEvent same PTP");
                                isNeedExit = true;
                            }
                        }
                        else
                        {
                            if (LaunchParamters.GetInstance().MountPath == deviceId)
                            {
                                isNeedExit = true;
                            }
                        }

                        if (isNeedExit)
                        {
                            MyContentsStatusMachine.ChangeStatus(AppStatusMachine.AppStatus.Exited);
                            if (Global.GetInstance().GetTerminateStatus())
                            {
                                EventMediator.Trigger("ExitMycontentsProcess", null);
                            }
                            else
                            {
                                Logger.E("onUsbDeviceEvent current browser USB, IsMusicPlayerAppExist is true need not terminate process");
                                AppStatus.GetInstance().IsContentBrowserExist = false;
                            }
                        }
                    } else
                    {
                        Logger.E("[DeviceListCollection] usbEvent device = null:");
                    }

                    // notify MyContents update USB message
                    EventMediator.Trigger("UsbDeviceCountChange", usbCount);
                } else if(eventType == 1)
                {
                    Logger.E(" onUsbDeviceEvent  eventType=1 ");
                    // Each add event cancels a pending timer and starts a new 300 ms one, so adds
                    // arriving 100 ms apart lead to a single refresh 300 ms after the last of
                    // them.
                    if(getAllUsbDeviceListTimer != null)
                    {
                        Logger.E(" onUsbDeviceEvent  remove getAllUsbDeviceListTimer ");
                        getAllUsbDeviceListTimer.Stop();
                        getAllUsbDeviceListTimer.Dispose();
                        getAllUsbDeviceListTimer = null;
                    }
                    // Always true after the block above, so a fresh timer is created on every add
                    // event.
                    if(getAllUsbDeviceListTimer == null)
                    {
                        //add a delay to avoid false access messagebox
                        Logger.E(" onUsbDeviceEvent  add getAllUsbDeviceListTimer ");
                        getAllUsbDeviceListTimer = new Timer(300);
                        getAllUsbDeviceListTimer.Tick += GetAllUsbDeviceListTimerTick;
                        getAllUsbDeviceListTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Returning false stops the timer after this tick, so each timer refreshes once; the
        /// stopped timer stays in the field until the next add event disposes it.
        /// </summary>
        private bool GetAllUsbDeviceListTimerTick(object source, Timer.TickEventArgs e)
        {
            Logger.E("GetAllUsbDeviceListTimerTick time out");
            //fresh usb list
            getAllUsbList();
            return false;
        }

        /// <summary>
        /// The payload is only logged; any disc event ends the app when it was launched on the
        /// /mnt/cdrom mount path, with the same exit choice as the USB and DLNA paths.
        /// </summary>
        private void BDEvent(JsonData InValue)
        {
            Logger.E("[DeviceListCollection] BDEvent param: " + InValue.ToString());
            if (LaunchParamters.GetInstance().MountPath == "/mnt/cdrom")
            {
                MyContentsStatusMachine.ChangeStatus(AppStatusMachine.AppStatus.Exited);
                if (Global.GetInstance().GetTerminateStatus())
                {
                    EventMediator.Trigger("ExitMycontentsProcess", null);
                }
                else
                {
                    Logger.E("[DeviceListCollection] BDEvent current browser USB, IsMusicPlayerAppExist is true need not terminate process");
                    AppStatus.GetInstance().IsContentBrowserExist = false;
                }
            }
        }

        /// <summary>
        /// Writes the name to one Vconf key and the launch device image path to another; a null or
        /// empty image path is written as an empty string, so the icon key never keeps a value from
        /// an earlier removal.
        /// </summary>
        private void writeDlnaDisconenctInfo(string name)
        {
            Logger.E("[DeviceListCollection] writeDlnaDisconenctInfo name: " + name);
            
            Vconf.SetString("memory/usb-launcher-service/removed_dlna_device", name);
            string imgPath = LaunchParamters.GetInstance().DeviceImage;
            Logger.E("main view writeDlnaDisconenctInfo deviceImage: " + imgPath);

            if (imgPath != "" && imgPath != null)
            {
                Vconf.SetString("memory/usb-launcher-service/removed_dlna_device_icon_path", imgPath);
            }
            else
            {
                Vconf.SetString("memory/usb-launcher-service/removed_dlna_device_icon_path", "");
            }
        }

        /// <summary>
        /// PTP is listed before USB; both then add new entries with connect enabled.
        /// </summary>
        private void getAllUsbList()
        {
            notifyAddFlag = true;
            getPtpListFromCSF();
            getUsbListFromCSF();
        }

        /// <summary>
        /// Returns early when the listing or its storage_devices is null; count comes from the
        /// count field. Entries whose storage_class is not 1 are skipped. A match by serial number
        /// gets names, storage id and IsGear360 updated in place and raises update; otherwise a PTP
        /// entry with sizes, address and bus is appended, and connect is raised only when
        /// notifyAddFlag is set.
        /// </summary>
        public void getPtpListFromCSF()
        {
            string storageModelName;
            string deviceSerialNumber;
            string displayName;
            string stitchEngineVersion;
            int i;
            JsonData deviceList;

            JsonData result = SealWrap.GetInstance().GetPtpList();
            if (result == null)
            {
                Logger.E("[DeviceListCollection] getPtpListFromCSF res is null, return");
                return;
            }
            Logger.E("[DeviceListCollection] getPtpListFromCSF res:" + result);
            var count = (int)result["count"];
            Logger.E("[DeviceListCollection] getPtpListFromCSF count:" + count);
            deviceList = result["storage_devices"];
            if (deviceList == null)
            {
                Logger.E("[DeviceListCollection] getPtpListFromCSF deviceList is null, return");
                return ;
            }
            for (i = 0; i < count; ++i)
            {
                if ((int)deviceList[i]["storage_class"] != 1)
                {
                    Logger.E("It is not PTP device ");
                    continue;
                }
                displayName = (string)deviceList[i]["storage_name"];
                deviceSerialNumber = (string)deviceList[i]["storage_serialnumber"];
                storageModelName = (string)deviceList[i]["storage_modelname"];
                stitchEngineVersion = (string)deviceList[i]["storage_stitchengineversion"];
                bool isGear360 = false;
                // IsGear360 becomes true when either the stitch engine version or the model name
                // equals its fixed value; one match is enough.
                if ("0001".Equals(stitchEngineVersion) || "SM-R210".Equals(storageModelName))
                {
                    isGear360 = true;
                }

                // PTP entries are keyed by serial number, so a camera keeps one entry across
                // repeated listings.
                var id2 = deviceSerialNumber;
                DeviceModel device = searchDevice(id2);
                if (device != null)
                {
                    Logger.I("[deviceListCollection] device is not null");
                    device.DisplayName = displayName;
                    device.StorageId = (string)deviceList[i]["storage_id"];
                    device.SerialNumber = deviceSerialNumber;
                    device.Name = (string)deviceList[i]["storage_name"];
                    device.IsGear360 = isGear360;
                    update?.Invoke(device);
                    Logger.I("[deviceListCollection] device is not null end");
                }
                else
                {
                    Logger.I("[deviceListCollection] device is null");
                    device = new DeviceModel(1, displayName, (string)deviceList[i]["storage_mountpath"], (string)deviceList[i]["storage_availablesize"],
                    (string)deviceList[i]["storage_totalsize"], deviceSerialNumber, (string)deviceList[i]["storage_id"],
                    (string)deviceList[i]["storage_vendor"], Const.DEVICE_TYPE_PTP, (int)deviceList[i]["storage_address"], (int)deviceList[i]["storage_bus"], "", false);
                    device.IsGear360 = isGear360;
                    device.Id = id2;
                    device.Name = (string)deviceList[i]["storage_name"];
                    dataList.Add(device);
                    if (notifyAddFlag)
                    {
                        connect?.Invoke(device);
                    }
                }
            }
        }

        /// <summary>
        /// Matches each entry by mount path. A match has its label, sizes, flags and names
        /// refreshed and raises update; a new entry increments usbCount and raises connect when
        /// notifyAddFlag is set. UsbDeviceCountChange is triggered once after the loop, even when
        /// nothing changed.
        /// </summary>
        public void getUsbListFromCSF()
        {
            string deviceSerialNumber;
            string displayName;
            int labelIndex;
            var uhd = false;
            JsonData deviceList;

            JsonData result = SealWrap.GetInstance().GetUSBList();
            var count = (int)result["count"];
            Logger.E("[DeviceListCollection] getUsbListFromCSF result:" + result);
            Logger.E("[DeviceListCollection] getUsbListFromCSF count:" + count);
           
            deviceList = result["storage_devices"];
            Logger.E("[DeviceListCollection] getUsbListFromCSF deviceList:" + deviceList);
            for (int i = 0; i < count; ++i)
            {       
                //maybe PTP device
                if ((int)deviceList[i]["storage_class"] == 0 && 
                    (deviceList[i]["storage_mountpath"] == null || deviceList[i]["storage_mountpath"].ToString() == "n/a"))
                {
                    // Reached for class 0 entries with a null or "n/a" mount path; they have no
                    // key, so they are skipped without being counted.
                    Logger.E("New device deviceList.mountPath == null");
                    continue;
                }
                
                //check device list
                displayName = (string)deviceList[i]["storage_name"];
                deviceSerialNumber = (string)deviceList[i]["storage_serialnumber"];
                
                uhd = getUHDVideoPackFlag(displayName, (string)deviceList[i]["storage_vendor"]);
                var deviceMountPath = (string)deviceList[i]["storage_mountpath"];
                Logger.E("[DeviceListCollection] getUsbListFromCSF device i:  " + deviceList[i].ToString());
                // Partitions of one device share name and serial, so each gets its own label
                // index; e.g. a second partition of a stick already listed at index 1 gets 2 and
                // shows as "Name(2)", while index 1 keeps the plain name.
                labelIndex = getPartitionLabelIndex(displayName, deviceSerialNumber, deviceMountPath);
                Logger.E(" Same device partitionLabelIndex: " + labelIndex);
                if (labelIndex > 1)
                {
                    displayName = displayName + "(" + labelIndex + ")";
                }

                DeviceModel device = searchDevice((string)deviceList[i]["storage_mountpath"]);
                if (device != null)
                {
                    device.DisplayName = displayName;
                    device.StorageId = (string)deviceList[i]["storage_id"];
                    device.Index = labelIndex;
                    device.SerialNumber = deviceSerialNumber;
                    // Sizes are parsed to long here, while new entries pass the raw size strings
                    // to the constructor.
                    device.AvailableSize = long.Parse((string)deviceList[i]["storage_availablesize"]);
                    device.TotalSize = long.Parse((string)deviceList[i]["storage_totalsize"]);
                    device.Uhd = uhd;
                    device.Name = (string)deviceList[i]["storage_name"];
                    update?.Invoke(device);
                }
                else
                {
                    // Counted before the DeviceModel is built; the matching decrement is in
                    // usbEvent, for non-PTP removals.
                    usbCount++;
                    device = new DeviceModel(labelIndex, displayName, (string)deviceList[i]["storage_mountpath"], (string)deviceList[i]["storage_availablesize"],
                   (string)deviceList[i]["storage_totalsize"], deviceSerialNumber, (string)deviceList[i]["storage_id"],
                   (string)deviceList[i]["storage_vendor"], Const.DEVICE_TYPE_USB, (int)deviceList[i]["storage_address"], (int)deviceList[i]["storage_bus"], "", false);

                    device.Id = deviceMountPath;
                    device.Uhd = uhd;
                    device.Name = (string)deviceList[i]["storage_name"];
                    dataList.Add(device);
                    if (notifyAddFlag)
                    {
                        connect?.Invoke(device);
                    }
                }
            }

            // notify MyContents update USB message
            EventMediator.Trigger("UsbDeviceCountChange", usbCount);
        }

        /// <summary>
        /// Registers the DLNA callback directly, outside the isDeviceEventReg guard, then adds the
        /// current listing; as a listing call it raises no connect.
        /// </summary>
        public void getDlnaListFromCSF()
        {
            Logger.E("[DeviceListViewModel] getDlnaListFromCSF");
            SealWrap.GetInstance().RegisterDlnaCallback(onDLNAEvent);
            JsonData deviceInfo = SealWrap.GetInstance().GetDLNAList();
            if (deviceInfo != null)
            {
                Logger.E("[DeviceListCollection] getDlnaListFromCSF deviceInfo:" + deviceInfo.ToString());
                addDLNADevice(deviceInfo);
            }
        }

        /// <summary>
        /// True only for three fixed vendor and name pairs, compared with exact, case-sensitive
        /// Equals; every other pair gives false.
        /// </summary>
        private bool getUHDVideoPackFlag(string vendor, string name)
        {
            bool UHDVideoPack_flag = false;
            Logger.E("getUHDVideoPackFlag");
            if (vendor.Equals("UHD Video Pack") && name.Equals("UHD Video Pack")
                || (vendor.Equals("Quavilor") && name.Equals("Quavilor STORY Station"))
                || (vendor.Equals("Quavilor") && name.Equals("UHD Video Pack")))
            {
                UHDVideoPack_flag = true;
            }
            return UHDVideoPack_flag;
        }

        /// <summary>
        /// Looks only at entries with the same serial number and name. If one of them already has
        /// this id (the mount path), its index is returned unchanged, so refreshing keeps labels
        /// stable; otherwise the other entries' indices and their maximum, at least 1, go to
        /// getValidIndex.
        /// </summary>
        private int getPartitionLabelIndex(string name, string sn, string id)
        {
            List<int> usedIndexVector = new List<int>();
            int maxIndex = 1, validIndex = 0;
            bool found = false;
            DeviceModel dev = null;
            Logger.E("[DeviceListCollection] getPartitionLabelIndex name :" + name + ", sn:" + sn + ",id" + id);
            for (int i = 0; i < dataList.Count; i++)
            {
                dev = (DeviceModel)dataList[i];
                if (!(sn == dev.SerialNumber && dev.Name == name))
                {
                    continue;
                }
                if (dev.Id == id)
                {
                    found = true;
                    Logger.E("[DeviceListCollection] getPartitionLabelIndex find same device ");
                    break;
                }
                else
                {
                    usedIndexVector.Add(dev.Index);
                    if (maxIndex < dev.Index)
                    {
                        maxIndex = dev.Index;
                    }
                    continue;
                }
            }
            if (found)
            {
                // dev still holds the matching entry, because the loop broke on it.
                validIndex = dev.Index;
            }
            else
            {
                validIndex = getValidIndex(usedIndexVector, maxIndex);
            }
            Logger.E("[DeviceListCollection] getPartitionLabelIndex ValidIndex:  " + validIndex);
            return validIndex;
        }

        /// <summary>
        /// Returns the lowest index from 1 to MaxIndex that is not in usedIndexVector, MaxIndex + 1
        /// when all are taken, and 1 when the list is empty. E.g. used {1,3} with max 3: 1 is taken
        /// and 2 is free, so the result is 2; used {1,2} with max 2: both are taken, valid ends at
        /// 0, and the result is 3.
        /// </summary>
        private int getValidIndex(List<int> usedIndexVector, int MaxIndex)
        {
            int validIndex = 1;
            int valid = 1;
            if (usedIndexVector.Count > 0)
            {
                for (int i = 1; i <= MaxIndex; i++)
                {
                    valid = 1;
                    for (int j = 0; j < usedIndexVector.Count; j++)
                    {
                        if (i == usedIndexVector[j])
                        {
                            valid = 0;
                            break;
                        }
                    }
                    if (valid == 1)
                    {
                        validIndex = i;
                        break;
                    }
                }
            }

            // valid is 0 only when the last index checked was taken, meaning no gap up to MaxIndex
            // was found.
            if (valid == 0)
            {
                validIndex = MaxIndex + 1;
            }
            Logger.E("[DeviceListCollection] ValidIndex:" + validIndex);
            return validIndex;
        }

        /// <summary>
        /// Returns the first entry whose Id equals id, or null. The same key field serves USB, PTP
        /// and DLNA entries, so the caller must pass the kind of key that device type uses.
        /// </summary>
        private DeviceModel searchDevice(string id)
        {
            Logger.E("[DeviceListCollection] searchDevice  id :" + id);
            DeviceModel deviceModel = null;
            int deviceCount = dataList.Count;
            Logger.E("[DeviceListCollection] searchDevice  deviceCount : " + deviceCount);
            return deviceModel = (DeviceModel)dataList.Find(device => ((DeviceModel)device).Id == id);
        }

        /// <summary>
        /// Finds by MountPath instead of Id and returns the first match or null; DLNA entries are
        /// built with a null mount path.
        /// </summary>
        public DeviceModel getDeviceModel(string mountPath)
        {
            Logger.E("[DeviceListCollection] getDeviceModel mountPath = " + mountPath);
            DeviceModel deviceModel = null;
            return deviceModel = (DeviceModel)dataList.Find(device => ( ((DeviceModel)device).MountPath == mountPath));
        }

        /// <summary>
        /// Builds a new list on each call, filtered by Type; it is empty, never null, when nothing
        /// matches, and adding to it does not change dataList.
        /// </summary>
        public List<object> GetDeviceList(int type)
        {
            Logger.E("[DeviceListCollection] GetDeviceList type：" + type);
            List<object> list = new List<object>();
            for (int i = 0; i < dataList.Count; i++)
            {
                if (((DeviceModel)dataList[i]).Type == type)
                {
                    Logger.E("[DeviceListCollection] GetDeviceList find device");
                    list.Add((DeviceModel)dataList[i]);
                }
            }
            return list;
        }

        /// <summary>
        /// Asks SealWrap for the storage id of a mount path. Returns "" for a null or empty path,
        /// return_data when return_ecode is 0, and "default" for any other code or any exception,
        /// such as a missing field in the reply.
        /// </summary>
        public string GetStorageId(string mountPath)
        {
            string id = "";
            Logger.E("[DeviceListCollection] GetStorageId mountPath: " + mountPath);
            if (string.IsNullOrEmpty(mountPath))
            {
                return id;
            }
            JsonData res = SealWrap.GetInstance().GetUsbStorageId(mountPath);
            Logger.E("[DeviceListCollection] GetStorageId res: " + res);
            try
            {
                int ercode = int.Parse(res["return_ecode"].ToString());
                if (ercode == 0)
                {
                    id = (string)res["return_data"];
                    Logger.E("[DeviceListCollection] GetStorageId id: " + id);
                }
                else
                {
                    Logger.E("[DeviceListCollection] GetStorageId fail");
                    id = "default";
                }
            }
            catch (Exception e)
            {
                Logger.E("[DeviceListCollection] GetStorageId fail" + e.Message);
                id = "default";
                // maybe PTP devcie, no storage id
            }
            return id;
        }

        /// <summary>
        /// Scans all entries and keeps the last one whose MountPath matches; returns "" when none
        /// does.
        /// </summary>
        public string GetSerial(string mountPath)
        {
            string serialNumber = "";
            for (int i = 0; i < dataList.Count; i++)
            {
                if (((DeviceModel)dataList[i]).MountPath == mountPath)
                {
                    serialNumber = ((DeviceModel)dataList[i]).SerialNumber;
                }
            }
            return serialNumber;
        }

        /// <summary>
        /// Publishes the launched device to Vconf as a JSON string built by concatenation. DLNA and
        /// network types use DLNAId; USB types add the storage id and mount path; PTP adds the
        /// serial, bus and address of the matching entry. Nothing is written when the content
        /// browser is gone, when no PTP entry matches, or for any other device type.
        /// </summary>
        private void updateSourceFocusedDevice()
        {
            string deviceId="";
            string setValue = "";
            Logger.E("[DeviceListCollection] updateSourceFocusedDevice ");
            if (!AppStatus.GetInstance().IsContentBrowserExist)
            {
                Logger.E(" updateSourceFocusedDevice mycontent is not exist return");
                return;
            }
            if (LaunchParamters.GetInstance().DeviceType == Const.DEVICE_TYPE_DLNA
                || LaunchParamters.GetInstance().DeviceType == Const.DEVICE_TYPE_NETWORK_CLIENT
                || LaunchParamters.GetInstance().DeviceType == Const.DEVICE_TYPE_NETWORK)
            {
                deviceId = LaunchParamters.GetInstance().DLNAId;
                // E.g. a DLNAId of abc gives {"source_type":"dlna","uuid":"abc"}.
                setValue = "{\"source_type\":\"dlna\",\"uuid\":\"" + deviceId + "\"}";
                Vconf.SetString("memory/eden/source/current_source", setValue);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Const.DEVICE_TYPE_USB
                || LaunchParamters.GetInstance().DeviceType == Const.DEVICE_TYPE_USB_MEDIA)
            {
                deviceId = GetStorageId(LaunchParamters.GetInstance().MountPath);
                setValue = "{\"source_type\":\"usb\",\"uuid\":\"" + deviceId + "\",\"mount_path\":\"" + LaunchParamters.GetInstance().MountPath + "\"}";
                Vconf.SetString("memory/eden/source/current_source", setValue);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Const.DEVICE_TYPE_PTP)
            {
                DeviceModel dev = getCurPtpDev();
                if (dev == null)
                {
                    return;
                }
                deviceId = dev.SerialNumber;
                setValue = "{\"source_type\":\"ptp\",\"uuid\":\"" + deviceId + "\",\"bus_number\":\""+dev.Bus+ "\",\"address_number\":\"" + dev.Address + "\"}";
                Vconf.SetString("memory/eden/source/current_source", setValue);
            }
            Logger.E("updateSourceFocusedDevice source_value:" + setValue);
        }

        /// <summary>
        /// Returns the first entry whose Address and Bus equal the launch PTP values, without
        /// checking Type; returns null when none matches.
        /// </summary>
        private DeviceModel getCurPtpDev()
        {
            DeviceModel dev;
            int targetAddr = LaunchParamters.GetInstance().PtpAddress;
            int targetBus = LaunchParamters.GetInstance().PtpBus;
            for (int j = 0; j < dataList.Count; j++)
            {

                dev = dataList[j] as DeviceModel;
                if (dev != null)
                {
                    if (dev.Address == LaunchParamters.GetInstance().PtpAddress && dev.Bus == LaunchParamters.GetInstance().PtpBus)
                    {
                        return dev;

                    }
                }

            }
            Logger.E("[DeviceListCollection] getCurPtpDev, Can not find PTP device ");
            return null;
        }

        /// <summary>
        /// Handler for the SetEdenSource mediator event; the event argument is ignored.
        /// </summary>
        private void onUpdateSourceFocusedDevice(Object o)
        {
            updateSourceFocusedDevice();
        }
    }
}
