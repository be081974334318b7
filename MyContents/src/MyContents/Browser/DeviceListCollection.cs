/*
 * Keeps an in-memory list of USB mass-storage, PTP and DLNA sources as DeviceModel objects. The
 * list is filled from SealWrap queries and kept current by USB, BD and DLNA callbacks.
 * RegisterDeviceEvent must run first: its completion callback registers the BD and DLNA handlers,
 * marks registration done and starts the initial scan through GetAllDevice. Additions, refreshes
 * and removals reach the delegates bound with BindCmd as connect, update and disconnect. When the
 * device the browser is showing goes away, the status machine is forced to exit and the process
 * either exits or marks the browser as gone. The same list answers lookups by id, mount path and
 * type, and feeds the vconf source record written when SetEdenSource fires.
 */
using System;
using static Tizen.TV.Service.Seal.WebsocketConnection;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.Service.Seal;
using Tizen.TV.System;
using Tizen.Multimedia;
using static Tizen.TV.Service.Seal.SealCsf;
using Tizen.TV.Service.SAF;
using LitJson;
using MyContents.Common;
namespace MyContents.Browser
{
    public class DeviceListCollection
    {
        /// <summary>
        /// Holds every known DeviceModel, typed as object, so each lookup casts entries back. The
        /// Id used for matching is the mount path for USB, the serial number for PTP and storage_id
        /// for DLNA.
        /// </summary>
        private List<object> dataList = null;
        /// <summary>
        /// Delegates added through BindCmd; each is null-checked before it is invoked, since none
        /// may be bound yet.
        /// </summary>
        private event DeviceConnect connect;
        private event DeviceDisConnect disconnect;
        private event DeviceUpdate update;
        /// <summary>
        /// One-shot 300 ms timer started by USB add events; each new add event disposes the pending
        /// timer and starts a fresh one, so a burst of adds leads to a single rescan.
        /// </summary>
        private Timer getAllUsbDeviceListTimer = null;
        /// <summary>
        /// Set by getAllUsbList before scanning; while it is true, newly created USB and PTP
        /// entries are announced through connect.
        /// </summary>
        bool notifyAddFlag = false;
        /// <summary>
        /// Gates connect in addDLNADeviceList: while it is true, listed DLNA servers are stored but
        /// not announced.
        /// </summary>
        bool firstGetDlna = true;
        /// <summary>
        /// Counts USB mass-storage entries added by getUsbListFromCSF minus USB removals seen in
        /// usbEvent, and is published with the UsbDeviceCountChange event.
        /// </summary>
        int usbCount = 0; //为了解决VD 00044678问题
        /// <summary>
        /// Becomes true only inside SetUSBEventFinishCallback, once the SealWrap registration chain
        /// has reported back.
        /// </summary>
        bool isDeviceEventReg = false;
        public DeviceListCollection()
        {
            Logger.E("DeviceListCollection constract");
            dataList = new List<object>();
            // Subscribes to SetEdenSource so the focused source is rewritten into vconf each time
            // that event fires.
            EventMediator.On("SetEdenSource", onUpdateSourceFocusedDevice);
            Logger.E("DeviceListCollection constract end");
            return;
        }

        public void RegisterDeviceEvent()
        {
            Logger.E("[DeviceListCollection] RegisterDeviceEvent ");
            if (isDeviceEventReg)
            {
                Logger.E("[DeviceListCollection] RegisterDeviceEvent alreay register");
            }
            else
            {
                // Registration is asynchronous: only the USB handler is set here, and the other
                // handlers plus the first full scan run from the completion callback.
                SealWrap.GetInstance().SetUSBEvent(this.usbEvent, SetUSBEventFinishCallback);
            }
        }

        /// <summary>
        /// Completion callback for SetUSBEvent. BD and DLNA handlers are registered only after USB
        /// registration has answered, then the initial scan runs; it returns an empty string.
        /// </summary>
        private string SetUSBEventFinishCallback(JsonData InValue)
        {
            Logger.E("[SealWrapl] SetUSBEventCallback" + InValue);
            SealWrap.GetInstance().SetBDEvent(this.BDEvent);
            SealWrap.GetInstance().RegisterDlnaCallback(this.onDLNAEvent);
            isDeviceEventReg = true; //设置后为true，防止来回切换时重复注册。
            // Initial scan; getAllUsbList sets notifyAddFlag first, so USB and PTP devices found
            // now are already announced through connect.
            GetAllDevice();
            return "";
        }

        /// <summary>
        /// get all device
        /// </summary>
        public void GetAllDevice()
        {
            Logger.E("[DeviceListCollection] GetAllDevice");
            // USB and PTP are scanned before DLNA; when GetDLNAList returns null, no DLNA entries
            // are added.
            getAllUsbList();
            Logger.E("LaunchParamters.GetInstance().DeviceType: " + LaunchParamters.GetInstance().DeviceType);
            JsonData deviceList = SealWrap.GetInstance().GetDLNAList();
            if (deviceList != null)
            {
                Logger.E("[DeviceListCollection] GetDLNAList:" + deviceList.ToString());
                addDLNADeviceList(deviceList);
            }
            Logger.E("[DeviceListCollection] GetAllDevice finish");
        }

        /// <summary>
        /// Handlers are added with +=, so binding the same handler twice makes it run twice for
        /// each event.
        /// </summary>
        public void BindCmd(DeviceConnect connect, DeviceDisConnect disconnect, DeviceUpdate update)
        {
            this.connect += connect;
            this.disconnect += disconnect;
            this.update += update;
            return;
        }
        /// <summary>
        /// get usb device count
        /// </summary>
        public int GetUsbCount()
        {
            return usbCount;
        }
        /// <summary>
        /// The payload is an array of device entries. The storage_event of the first entry decides
        /// whether the whole batch is added (1) or removed (2); any other value is ignored.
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

            switch ((int)(value[(0)]["storage_event"]))
            {
                case 1:  // DLNA added
                    addDLNADevice(value);
                    break;

                case 2: // DLNA removed
                    removeDLNADevice(value);
                    break;
            }
        }
        /// <summary>
        /// Handles an add event: each array entry becomes a DLNA model with Id set to storage_id.
        /// It is appended without looking for an existing entry with that id and is always
        /// announced through connect.
        /// </summary>
        private void addDLNADevice(JsonData deviceList)
        {
            Logger.E("[DeviceListCollection] addDLNADevice deviceList " + deviceList);
            for (int i = 0; i < deviceList.Count; i++)
            {
                Logger.E("addDLNADeviceList " + i + ":storage_bQuavilorDev " + deviceList[i]["storage_bQuavilorDev"]);
                string name = (string)deviceList[i]["storage_name"];
                DeviceModel device = new DeviceModel(1, name, null, null, null, null, (string)deviceList[i]["storage_id"], null,
                (int)(Constant.DeviceType.DEVICE_TYPE_DLNA), 0, 0, (string)deviceList[i]["storage_ip"], (bool)deviceList[i]["storage_bQuavilorDev"]
                );
                // Id is set explicitly after construction because searchDevice and
                // removeDLNADevice match on it.
                device.Id = (string)deviceList[i]["storage_id"];
                dataList.Add(device);
                if (connect != null)
                {
                    connect(device);
                }
            }
        }
        /// <summary>
        /// Handles the object returned by GetDLNAList, which has a count and a storage_devices
        /// array. The loop trusts count, so the array needs at least that many entries. Unlike
        /// addDLNADevice, connect fires only when firstGetDlna is false.
        /// </summary>
        private void addDLNADeviceList(JsonData deviceList)
        {
            Logger.E("[DeviceListCollection] addDLNADeviceList deviceList " + deviceList);

            // count is parsed from its string form, so both numeric and string JSON values are
            // accepted.
            int deviceCount = int.Parse(deviceList["count"].ToString());
            JsonData deviceInfo = deviceList["storage_devices"];
            for (int i = 0; i < deviceCount; i++)
            {
                Logger.E("deviceList " + i + ":storage_bQuavilorDev " + deviceInfo[i]["storage_bQuavilorDev"]);
                string name = (string)deviceInfo[i]["storage_name"];

                DeviceModel device = new DeviceModel(1, name, null, null, null, null, (string)deviceInfo[i]["storage_id"], null,
                (int)(Constant.DeviceType.DEVICE_TYPE_DLNA), 0, 0, (string)deviceInfo[i]["storage_ip"], (bool)deviceInfo[i]["storage_bQuavilorDev"]
                );
                device.Id = (string)deviceInfo[i]["storage_id"];
                dataList.Add(device);
                Logger.E("fist get dlna device is " + firstGetDlna);
                if (firstGetDlna) //如果这是第一次去获取DLNA设备，则不自动连接。防止来回切换时连接多次，同一个client起两个线程
                {
                    Logger.E("fist get dlna device is " + firstGetDlna);
                }
                else
                {
                    if (connect != null)
                    {
                        connect(device);
                    }
                }

            }
        }

        /// <summary>
        /// Removes each listed DLNA id from dataList. Ids not present are only logged and do not
        /// reach disconnect.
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
                string removeDeviceId = (string)deviceList[i]["storage_id"];
                DeviceModel device = this.searchDevice(removeDeviceId);
                if (device != null)
                {
                    dataList.Remove(device);
                    // If the removed server is the one being browsed, its name and icon are
                    // written to vconf and the status machine is forced to exit. Then either the
                    // process exit event fires or the browser is marked as gone, depending on
                    // GetTerminateStatus.
                    if (removeDeviceId.Equals(LaunchParamters.GetInstance().DLNAId))
                    {
                        string deviceName = LaunchParamters.GetInstance().DeviceName;
                        Logger.E("[removeDLNADevice]deviceName = " + deviceName);
                        writeDlnaDisconenctInfo(deviceName);
                        MyContentsStatusMachine.ChangeStatus((int)Constant.ActionType.FORCE_EXIT);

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
                    // disconnect fires after the exit handling, so handlers see a device that is
                    // already gone from dataList.
                    if (disconnect != null)
                    {
                        disconnect(device);
                    }
                }
                else
                {
                    Logger.E("Remove DLNA device can not finde DLNA device in device list");
                }
            }
        }

        /// <summary>
        /// Walks every entry in storage_devices. Event 2 is a removal handled at once, event 1 is
        /// an addition that only schedules a full rescan, and other values are skipped.
        /// </summary>
        private void usbEvent(JsonData InValue)
        {
            Logger.E("[DeviceListCollection] usbEvent param:" + InValue.ToString());
            DeviceModel deviceInfo = null;
            int deviceClass = (int)Constant.UsbClassType.CLASS_MASS;
            bool isChangeStatus = false;
            JsonData deviceList = InValue["storage_devices"];
            Logger.E("[DeviceListCollection] usbEvent deviceList:" + deviceList.ToString());
            for (int i = 0; i < deviceList.Count; i++)
            {
                int evnetType = int.Parse((deviceList[i]["storage_event"]).ToString());
                Logger.E("[DeviceListCollection] usbEvent eventType: " + evnetType);
                if (evnetType == 2)  // device remove
                {
                    Logger.E("[DeviceListCollection] usbEvent eventType=2 !!!!!!!!!!");
                    // USB entries are keyed by mount path; for PTP the serial number is used
                    // instead, matching the Id set in getPtpListFromCSF.
                    string deviceId = (string)(deviceList[i]["storage_mountpath"]);   //devices->storage_mountpath
                    Logger.E("[DeviceListCollection] usbEvent deviceId: " + deviceId);
                    int tmpClass = int.Parse(((deviceList[i]["storage_class"])).ToString());
                    Logger.E("[DeviceListCollection] usbEvent deviceClass: " + tmpClass);
                    if (tmpClass == (int)(Constant.UsbClassType.CLASS_PTP))
                    {
                        deviceClass = (int)Constant.DeviceType.DEVICE_TYPE_PTP;
                        Logger.E("This is PTP device, no id,  use serial NO:" + deviceList[i]["storage_serialnumber"]);
                        deviceId = (string)(deviceList[i]["storage_serialnumber"]);
                    }
                    else
                    {
                        Logger.E("[DeviceListCollection] usbEvent usb:");
                    }
                    Logger.E("[onUsbDeviceEvent] device disconnect deviceId " + deviceId);
                    deviceInfo = this.searchDevice(deviceId);
                    Logger.E("[onUsbDeviceEvent] device disconnect device " + deviceInfo);
                    string removeStorageId = "";
                    removeStorageId = DeviceProvider.GetInstance().GetStorageId(deviceId);
                    Logger.E("[onUsbDeviceEvent] device disconnect delete storageId: " + removeStorageId);
                    if (deviceInfo != null)
                    {
                        // usbCount only drops when a mass-storage entry was really found, so it
                        // stays in step with the increments in getUsbListFromCSF.
                        if (deviceInfo.Type == (int)Constant.DeviceType.DEVICE_TYPE_USB)
                        {
                            usbCount--;
                        }
                        dataList.Remove(deviceInfo);
                        if (this.disconnect != null)
                        {
                            disconnect(deviceInfo);
                        }
                    }
                    else
                    {
                        Logger.E("[DeviceListCollection] usbEvent device = null:");
                    }
                    // The browsed device is recognised by bus and address for PTP and by mount
                    // path otherwise; a match takes the same forced-exit path as a DLNA removal.
                    if (deviceClass == (int)Constant.DeviceType.DEVICE_TYPE_PTP)
                    {
                        int curBus = int.Parse((deviceList[i]["storage_bus"]).ToString());
                        int curAddress = int.Parse((deviceList[i]["storage_address"]).ToString());
                        if (curBus == LaunchParamters.GetInstance().PtpBus && curAddress == LaunchParamters.GetInstance().PtpAddress)
                        {
                            Logger.E("[DeviceListCollection] usbEvent same PTP");
                            isChangeStatus = true;
                        }
                    }
                    else //UT18-Reboot flag 10, 删除同一个partion，显示无设备，此时应该回Launcher
                    {
                        if (LaunchParamters.GetInstance().MountPath == deviceId)
                        {
                            isChangeStatus = true;
                        }
                    }
                    if (isChangeStatus)
                    {
                        MyContentsStatusMachine.ChangeStatus((int)Constant.ActionType.FORCE_EXIT);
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

                    // The count is published after each removal entry, even when no matching
                    // device was found.
                    EventMediator.Trigger("UsbDeviceCountChange", usbCount);
                }
                else if (evnetType == 1)
                {
                    Logger.E(" onUsbDeviceEvent  eventType=1 ");
                    // Any pending rescan is cancelled and a new 300 ms one started. With three add
                    // events 100 ms apart, only the timer from the last one fires, 300 ms after
                    // it.
                    if (getAllUsbDeviceListTimer != null)
                    {
                        Logger.E(" onUsbDeviceEvent  remove getAllUsbDeviceListTimer ");
                        getAllUsbDeviceListTimer.Stop();
                        getAllUsbDeviceListTimer.Dispose();
                        getAllUsbDeviceListTimer = null;
                    }
                    if (getAllUsbDeviceListTimer == null)
                    {
                        Logger.E(" onUsbDeviceEvent  add getAllUsbDeviceListTimer ");
                        getAllUsbDeviceListTimer = new Timer(300);
                        getAllUsbDeviceListTimer.Tick += GetAllUsbDeviceListTimerTick;
                        getAllUsbDeviceListTimer.Start();
                    }
                }
            }
        }
        /// <summary>
        /// Runs the full USB and PTP rescan once; returning false stops the NUI timer so it does
        /// not repeat.
        /// </summary>
        bool GetAllUsbDeviceListTimerTick(object source, Timer.TickEventArgs e)
        {
            Logger.E("GetAllUsbDeviceListTimerTick time out");
            getAllUsbList();
            return false;
        }
        /// <summary>
        /// Any BD event forces exit when the browser was launched on the mount path compared below;
        /// the payload itself is only logged.
        /// </summary>
        private void BDEvent(JsonData InValue)
        {
            Logger.E("[DeviceListCollection] BDEvent param: " + InValue.ToString());
            if (LaunchParamters.GetInstance().MountPath == "/mnt/cdrom") //UT704 residual photo
            {
                MyContentsStatusMachine.ChangeStatus((int)Constant.ActionType.FORCE_EXIT);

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
        /// Stores the removed DLNA server's name and the launch icon path in vconf. A null or empty
        /// icon path is written as an empty string, which overwrites any earlier value.
        /// </summary>
        private void writeDlnaDisconenctInfo(string name)
        {
            Logger.E("[DeviceListCollection] writeDlnaDisconenctInfo name: " + name);
            Vconf.SetString("memory/usb-launcher-service/removed_dlna_device", name);
            string deviceimage = LaunchParamters.GetInstance().DeviceImage;
            Logger.E("main view writeDlnaDisconenctInfo deviceImage: " + deviceimage);
            if (deviceimage != "" && deviceimage != null)
            {
                Vconf.SetString("memory/usb-launcher-service/removed_dlna_device_icon_path", deviceimage);
            }
            else
            {
                Vconf.SetString("memory/usb-launcher-service/removed_dlna_device_icon_path", "");
            }
        }
        /// <summary>
        /// notifyAddFlag is set before both scans, so every device these scans create is announced
        /// through connect.
        /// </summary>
        private void getAllUsbList()
        {
            notifyAddFlag = true;
            getPtpListFromCSF();
            getUsbListFromCSF();
        }
        /// <summary>
        /// Reads the PTP list and keeps only CLASS_PTP entries. A known serial updates the stored
        /// model and fires update; an unknown one creates a DEVICE_TYPE_PTP model keyed by serial.
        /// A null result or missing storage_devices ends the scan with no changes.
        /// </summary>
        public void getPtpListFromCSF()
        {
            JsonData result = SealWrap.GetInstance().GetPtpList();
            if (result == null)
            {
                Logger.E("[DeviceListCollection] getPtpListFromCSF res is null, return");
                return;
            }
            Logger.E("[DeviceListCollection] getPtpListFromCSF res:" + result);

            // count is cast directly, so here it has to be a JSON integer, unlike the string parse
            // used for DLNA lists.
            int deviceCount = (int)result["count"];
            Logger.E("[DeviceListCollection] getPtpListFromCSF count:" + deviceCount);
            JsonData deviceList = null;
            deviceList = result["storage_devices"];
            if (deviceList == null)
            {
                Logger.E("[DeviceListCollection] getPtpListFromCSF deviceList is null, return");
                return;
            }

            for (int i = 0; i < deviceCount; i++)
            {
                if ((int)(deviceList[i]["storage_class"]) == (int)(Constant.UsbClassType.CLASS_PTP)) //PTP
                {
                    string name = (string)(deviceList[i]["storage_name"]);
                    string serialNumber = (string)(deviceList[i]["storage_serialnumber"]);
                    string modelName = (string)(deviceList[i]["storage_modelname"]);
                    // The Gear360's sn is fixed 1234567 and have to decide is Gear360 by firmwareversion filed or modelName
                    string firmwareVersion = (string)(deviceList[i]["storage_stitchengineversion"]);
                    bool isGear360 = false;
                    if (firmwareVersion == "0001" || modelName == "SM-R210")
                    {
                        isGear360 = true;
                    }

                    string deviceId = serialNumber;
                    DeviceModel deviceInfo = searchDevice(deviceId);

                    if (deviceInfo != null)
                    {
                        Logger.I("[deviceListCollection] device is not null");
                        // Only name, storage id, serial and the detection flag are refreshed;
                        // mount path, sizes, bus and address keep their values from creation.
                        deviceInfo.DisplayName = name;
                        deviceInfo.StorageId = (string)(deviceList[i]["storage_id"]);
                        deviceInfo.SerialNumber = serialNumber;
                        deviceInfo.Name = (string)(deviceList[i]["storage_name"]);
                        deviceInfo.IsGear360 = isGear360;
                        if (update != null)
                        {
                            update(deviceInfo);
                        }
                        Logger.I("[deviceListCollection] device is not null end");
                        continue;
                    }
                    else
                    {
                        Logger.I("[deviceListCollection] device is null");
                        // Address and bus are stored so getCurPtpDev and usbEvent can later match
                        // this camera against the PTP launch parameters.
                        deviceInfo = new DeviceModel(1, name, (string)(deviceList[i]["storage_mountpath"]), (string)(deviceList[i]["storage_availablesize"]), (string)(deviceList[i]["storage_totalsize"]), serialNumber, (string)(deviceList[i]["storage_id"]), (string)(deviceList[i]["storage_vendor"]), (int)(Constant.DeviceType.DEVICE_TYPE_PTP), (int)(deviceList[i]["storage_address"]), (int)(deviceList[i]["storage_bus"]), "", false);
                        deviceInfo.IsGear360 = isGear360;
                        deviceInfo.Id = deviceId;
                        deviceInfo.Name = (string)(deviceList[i]["storage_name"]);
                        dataList.Add(deviceInfo);
                        if (notifyAddFlag)
                        {
                            if (connect != null)
                            {
                                connect(deviceInfo);
                            }
                        }



                    }
                }
                else
                {
                    Logger.E("It is not PTP device ");
                    continue;
                }
            }

        }
        /// <summary>
        /// Reads the USB list and skips mass-storage entries whose mount path is null or n/a. It
        /// then updates or adds one model per remaining entry and publishes usbCount once at the
        /// end.
        /// </summary>
        public void getUsbListFromCSF()
        {
            JsonData result = SealWrap.GetInstance().GetUSBList();
            if (result == null)
            {
                Logger.E("[DeviceListCollection] GetUSBList result = null");
                return;
            }
            int deviceCount = (int)result["count"];
            Logger.E("[DeviceListCollection] getUsbListFromCSF result:" + result);
            Logger.E("[DeviceListCollection] getUsbListFromCSF count:" + deviceCount);
            JsonData deviceList = null;
            deviceList = result["storage_devices"];
            Logger.E("[DeviceListCollection] getUsbListFromCSF deviceList:" + deviceList);
            for (int i = 0; i < deviceCount; i++)
            {
                if ((int)deviceList[i]["storage_class"] == (int)(Constant.UsbClassType.CLASS_MASS) && (deviceList[i]["storage_mountpath"] == null || deviceList[i]["storage_mountpath"].ToString() == "n/a"))
                {
                    Logger.E("New device deviceList.mountPath == null");
                    continue;
                }
                string name = (string)(deviceList[i]["storage_name"]);
                string serialNumber = (string)(deviceList[i]["storage_serialnumber"]);
                bool uhd = this.getUHDVideoPackFlag((string)(deviceList[i]["storage_vendor"]), name);
                string path = (string)(deviceList[i]["storage_mountpath"]);
                Logger.E("[DeviceListCollection] getUsbListFromCSF device i:  " + deviceList[i].ToString());
                //add for same device with partitions begin 20181010
                int partitionLabelIndex = this.getPartitionLabelIndex(name, serialNumber, path);
                Logger.E(" Same device partitionLabelIndex: " + partitionLabelIndex);
                if (partitionLabelIndex > 1)
                {
                    name = name + "(" + partitionLabelIndex + ")";
                }
                //add for same device with partitions end 20181010
                DeviceModel deviceInfo = searchDevice((string)(deviceList[i]["storage_mountpath"]));
                // Known mount path: sizes are parsed from strings with long.Parse and update
                // fires. Name keeps the raw name, while DisplayName carries any partition suffix.
                if (deviceInfo != null)
                {
                    deviceInfo.DisplayName = name;
                    deviceInfo.StorageId = (string)(deviceList[i]["storage_id"]);
                    deviceInfo.Index = partitionLabelIndex;     //为了解决VD 00044678问题，需要刷新index
                    deviceInfo.SerialNumber = serialNumber;
                    deviceInfo.AvailableSize = long.Parse((string)(deviceList[i]["storage_availablesize"]));
                    deviceInfo.TotalSize = long.Parse((string)(deviceList[i]["storage_totalsize"]));
                    deviceInfo.Uhd = uhd;
                    deviceInfo.Name = (string)(deviceList[i]["storage_name"]);
                    if (update != null)
                    {
                        update(deviceInfo);
                    }

                }
                else
                {
                    usbCount++;     //为了解决VD 00044678问题，需要新增加usb数量count
                    deviceInfo = new DeviceModel(partitionLabelIndex, name, (string)(deviceList[i]["storage_mountpath"]), (string)(deviceList[i]["storage_availablesize"]),
                        (string)(deviceList[i]["storage_totalsize"]), serialNumber, (string)(deviceList[i]["storage_id"]), (string)(deviceList[i]["storage_vendor"]),
                        (int)Constant.DeviceType.DEVICE_TYPE_USB, (int)(deviceList[i]["storage_address"]), (int)(deviceList[i]["storage_bus"]), "", false);
                    // The mount path becomes the Id that searchDevice, usbEvent removal and
                    // getPartitionLabelIndex all match against.
                    deviceInfo.Id = path;
                    deviceInfo.Uhd = uhd;
                    deviceInfo.Name = (string)(deviceList[i]["storage_name"]);
                    dataList.Add(deviceInfo);
                    if (notifyAddFlag)
                    {
                        if (connect != null)
                        {
                            connect(deviceInfo);
                        }
                    }
                }
            }
            EventMediator.Trigger("UsbDeviceCountChange", usbCount);
        }
        /// <summary>
        /// get DLNA device list from CSF
        /// </summary>
        public void getDlnaListFromCSF()
        {
            // Registers the DLNA callback again before reading the list, then adds the listed
            // servers through the same path GetAllDevice uses.
            Logger.E("[DeviceListViewModel] getDlnaListFromCSF");
            SealWrap.GetInstance().RegisterDlnaCallback(this.onDLNAEvent);
            JsonData deviceInfo = SealWrap.GetInstance().GetDLNAList();
            if (deviceInfo != null)
            {
                Logger.E("[DeviceListCollection] getDlnaListFromCSF deviceInfo:" + deviceInfo.ToString());
                addDLNADeviceList(deviceInfo);
            }
        }
        /// <summary>
        /// True only for exact, case-sensitive matches on one of three vendor and name pairs; the
        /// result is stored as the model's Uhd flag.
        /// </summary>
        private bool getUHDVideoPackFlag(string vendor, string name)
        {
            bool uhdVideoPackFlag = false;
            Logger.E("getUHDVideoPackFlag");
            if ((vendor.Equals("UHD Video Pack") && name.Equals("UHD Video Pack")) || (vendor.Equals("Quavilor") && name.Equals("Quavilor STORY Station")) || (vendor.Equals("Quavilor") && name.Equals("UHD Video Pack")))
            {
                uhdVideoPackFlag = true;
            }
            return uhdVideoPackFlag;
        }
        /// <summary>
        /// Only entries with the same serial number and the same raw Name are considered. If one of
        /// them already has this id, its index is reused. Otherwise the others' indexes are
        /// gathered, with maxIndex starting at 1, and getValidIndex picks one.
        /// </summary>
        private int getPartitionLabelIndex(string name, string sn, string id)
        {
            List<int> usedIndexVector = new List<int>();
            int maxIndex = 1;
            int ValidIndex = 0;
            bool flagSameDevice = false;
            DeviceModel templeDevice = null;
            Logger.E("[DeviceListCollection] getPartitionLabelIndex name :" + name + ", sn:" + sn + ",id" + id);
            for (int index = 0; index < dataList.Count; index++)
            {
                // The cast assumes every entry in dataList is a DeviceModel.
                DeviceModel tmpDevice = ((DeviceModel)dataList[index]);
                if (sn != tmpDevice.SerialNumber || tmpDevice.Name != name)   //if name and sn not same, skip
                {
                    continue;
                }
                //judge whether the same device
                if (tmpDevice.Id == id)
                {
                    flagSameDevice = true;
                    Logger.E("[DeviceListCollection] getPartitionLabelIndex find same device ");
                    templeDevice = tmpDevice;
                    break;
                }
                usedIndexVector.Add(tmpDevice.Index);
                if (maxIndex < tmpDevice.Index)
                {
                    maxIndex = tmpDevice.Index;
                }
            }
            if (flagSameDevice)
            {
                ValidIndex = templeDevice.Index;
            }
            else
            {
                ValidIndex = this.getValidIndex(usedIndexVector, maxIndex);
            }
            Logger.E("[DeviceListCollection] getPartitionLabelIndex ValidIndex:  " + ValidIndex);
            return ValidIndex;
        }
        /// <summary>
        /// Returns the lowest index from 1 to MaxIndex that is not in usedIndexVector, or MaxIndex
        /// + 1 when all are taken; an empty list gives 1. For used [1, 2] and MaxIndex 2 the result
        /// is 3; for used [2] it is 1.
        /// </summary>
        private int getValidIndex(List<int> usedIndexVector, int MaxIndex)
        {
            int ValidIndex = 1;
            int found = 1;
            if (usedIndexVector.Count > 0)
            {
                for (int index = 1; index <= MaxIndex; index++)
                {
                    found = 1;
                    for (int j = 0; j < usedIndexVector.Count; j++)
                    {
                        if (index == usedIndexVector[j])
                        {
                            found = 0;
                            break;
                        }
                    }
                    if (found == 1)
                    {
                        ValidIndex = index;
                        break;
                    }
                }
            }
            // found is 0 here only when every index up to MaxIndex was checked and each one was
            // taken.
            if (found == 0)
            {
                ValidIndex = MaxIndex + 1;
            }
            Logger.E("[DeviceListCollection] ValidIndex:" + ValidIndex);
            return ValidIndex;
        }
        /// <summary>
        /// Returns the first model whose Id equals id, or null when none does.
        /// </summary>
        private DeviceModel searchDevice(string id)
        {
            Logger.E("[DeviceListCollection] searchDevice  id :" + id);
            int deviceCount = dataList.Count;
            Logger.E("[DeviceListCollection] searchDevice  deviceCount : " + deviceCount);
            return (DeviceModel)(dataList.Find(
                delegate (object device)
                {
                    return ((DeviceModel)device).Id == id;
                }
                ));
        }
        /// <summary>
        /// Matches on MountPath rather than Id, returning the first match or null.
        /// </summary>
        public DeviceModel getDeviceModel(string mountPath)
        {
            Logger.E("[DeviceListCollection] getDeviceModel mountPath = " + mountPath);
            return (DeviceModel)dataList.Find(
                delegate (object device)
                {
                    return ((DeviceModel)device).MountPath == mountPath;
                }
                );
        }

        /// <summary>
        /// both usb or dlna
        /// </summary>
        public List<object> GetDeviceList(int type)
        {
            Logger.E("[DeviceListCollection] GetDeviceList type：" + type);
            // Builds a new list of the models whose Type equals type. The model objects are shared
            // with dataList, so changes to them show in both.
            List<object> deviceList = new List<object>();
            for (int i = 0; i < dataList.Count; i++)
            {
                if (((DeviceModel)dataList[i]).Type == type)
                {
                    Logger.E("[DeviceListCollection] GetDeviceList find device");
                    deviceList.Add((DeviceModel)dataList[i]);
                }
            }
            return deviceList;
        }

        /// <summary>
        /// Returns an empty string for a null or empty path and the storage id when return_ecode is
        /// 0. It returns the literal default for any other code, or when reading the reply throws.
        /// </summary>
        public string GetStorageId(string mountPath)
        {
            string storageId = "";
            Logger.E("[DeviceListCollection] GetStorageId mountPath: " + mountPath);
            if (string.IsNullOrEmpty(mountPath))
            {
                return storageId;
            }
            JsonData res = SealWrap.GetInstance().GetUsbStorageId(mountPath);
            Logger.E("[DeviceListCollection] GetStorageId res: " + res);
            try
            {
                int returnCode = int.Parse((res["return_ecode"]).ToString());
                if (returnCode == 0)
                {
                    storageId = (string)res["return_data"];
                    Logger.E("[DeviceListCollection] GetStorageId id: " + storageId);
                }
                else
                {
                    Logger.E("[DeviceListCollection] GetStorageId fail");
                    storageId = "default";
                }
            }
            catch (Exception e)
            {
                Logger.E("[DeviceListCollection] GetStorageId fail" + e.Message);
                storageId = "default";
            }
            return storageId;
        }
        /// <summary>
        /// Checks every entry without stopping, so when several share the mount path the last one's
        /// serial wins; no match gives an empty string.
        /// </summary>
        public string GetSerial(string mountPath)
        {
            string serial = "";
            for (int i = 0; i < dataList.Count; i++)
            {
                if (((DeviceModel)dataList[i]).MountPath == mountPath)
                {
                    serial = ((DeviceModel)dataList[i]).SerialNumber;
                }
            }
            return serial;
        }
        /// <summary>
        /// Writes the current source as JSON to vconf, with the format chosen by the launch
        /// DeviceType. DLNA, DLNA_DMP and MOBILE use the DLNA id; BD and USB use the storage id of
        /// the launch mount path; PTP uses the matching camera's serial, bus and address. Nothing
        /// is written when the browser is absent, for other types, or when no PTP device matches.
        /// </summary>
        private void updateSourceFocusedDevice()
        {
            string deviceId = "";
            string source_value = "";
            Logger.E("[DeviceListCollection] updateSourceFocusedDevice ");
            //mycontents is not work, return
            if (!AppStatus.GetInstance().IsContentBrowserExist)
            {
                Logger.E(" updateSourceFocusedDevice mycontent is not exist return");
                return;
            }
            if (LaunchParamters.GetInstance().DeviceType == (int)(Constant.DeviceType.DEVICE_TYPE_DLNA) || LaunchParamters.GetInstance().DeviceType == (int)(Constant.DeviceType.DEVICE_TYPE_DLNA_DMP) || LaunchParamters.GetInstance().DeviceType == (int)(Constant.DeviceType.DEVICE_TYPE_MOBILE))
            {
                deviceId = LaunchParamters.GetInstance().DLNAId;
                source_value = "{\"source_type\":\"dlna\",\"uuid\":\"" + deviceId + "\"}";
                Vconf.SetString("memory/eden/source/current_source", source_value);
            }
            else if (LaunchParamters.GetInstance().DeviceType == (int)(Constant.DeviceType.DEVICE_TYPE_BD) || LaunchParamters.GetInstance().DeviceType == (int)(Constant.DeviceType.DEVICE_TYPE_USB))
            {
                // BD is also written with source_type usb, and the uuid is default when the
                // storage id lookup fails.
                deviceId = GetStorageId(LaunchParamters.GetInstance().MountPath);
                source_value = "{\"source_type\":\"usb\",\"uuid\":\"" + deviceId + "\",\"mount_path\":\"" + LaunchParamters.GetInstance().MountPath + "\"}";
                Vconf.SetString("memory/eden/source/current_source", source_value);
            }
            else if (LaunchParamters.GetInstance().DeviceType == (int)(Constant.DeviceType.DEVICE_TYPE_PTP))
            {
                DeviceModel ptpdev = getCurPtpDev();
                if (ptpdev == null)
                {
                    return;
                }
                deviceId = ptpdev.SerialNumber;
                source_value = "{\"source_type\":\"ptp\",\"uuid\":\"" + deviceId + "\",\"bus_number\":\"" + ptpdev.Bus
                    + "\",\"address_number\":\"" + ptpdev.Address + "\"}";
                Vconf.SetString("memory/eden/source/current_source", source_value);
            }

            Logger.E("updateSourceFocusedDevice source_value:" + source_value);
        }
        /// <summary>
        /// Returns the first model whose address and bus equal the PTP launch parameters. Entries
        /// that are not DeviceModel are skipped, and null means no match.
        /// </summary>
        private DeviceModel getCurPtpDev()
        {
            DeviceModel tempDevice;
            int curaddress = LaunchParamters.GetInstance().PtpAddress;
            int curbus = LaunchParamters.GetInstance().PtpBus;
            for (int i = 0; i < dataList.Count; i++)
            {
                tempDevice = dataList[i] as DeviceModel;
                if (tempDevice == null)
                {
                    continue;
                }
                if (tempDevice.Address == LaunchParamters.GetInstance().PtpAddress &&
                    tempDevice.Bus == LaunchParamters.GetInstance().PtpBus)
                {
                    return tempDevice;
                }
            }
            Logger.E("[DeviceListCollection] getCurPtpDev, Can not find PTP device ");
            return null;
        }


        /// <summary>
        /// 更新焦点的USB设备
        /// </summary>
        void onUpdateSourceFocusedDevice(object o)  //Eden触发onSourceChange
        {
            // Handler for SetEdenSource subscribed in the constructor; its event argument is not
            // used.
            updateSourceFocusedDevice();
        }
    }
}
