/*
 * Exposes the device list through one process-wide instance that owns a single
 * DeviceListCollection. The private constructor binds the collection's connect, disconnect and
 * update events once to forwarders. These re-raise each event on the provider's own events, so UI
 * code subscribes and unsubscribes here with RegsiterListener and UnregsiterListener. Listing,
 * lookup and count calls pass straight to the collection. During USB removal the collection calls
 * back into GetInstance for storage ids.
 */
using Tizen.NUI.Binding;
using Tizen.NUI;
using Tizen.TV.NUI.Component;
using System.Collections.Generic;
using ChooserCommon;
using LitJson;

namespace org.tizen.mycontents
{
    public class DeviceProvider
    {
        /// <summary>
        /// Created by the static field initializer, so the collection exists before the first
        /// GetInstance call returns.
        /// </summary>
        static DeviceProvider instance = new DeviceProvider();
        private event DeviceConnect connectEvent;
        private event DeviceDisConnect disconnectEvent;
        private event DeviceUpdate updateEvent;

        DeviceListCollection deviceListCollection = null;
        /// <summary>
        /// Private, so GetInstance is the only way to reach the collection; BindCmd runs once here,
        /// so each collection event reaches the provider once.
        /// </summary>
        private DeviceProvider()
        {
            Logger.E("DeviceProvider constract");
            deviceListCollection = new DeviceListCollection();
            deviceListCollection.BindCmd(onConnect, onDisConnect, onUpdate);
            Logger.E("DeviceProvider constract end");
        }

        public void RegisterDeviceEvent()
        {
            Logger.E("DeviceProvider RegisterDeviceEvent");
            deviceListCollection.RegisterDeviceEvent();
        }

        /// <summary>
        /// Each forwarder re-raises on the provider event with a null check, so an event that
        /// arrives before any listener subscribes is dropped.
        /// </summary>
        private void onConnect(DeviceModel device)
        {
            Logger.E("DeviceProvider onConnect");
            connectEvent?.Invoke(device);
        }

        private void onDisConnect(DeviceModel device)
        {
            Logger.E("DeviceProvider onDisConnect");
            disconnectEvent?.Invoke(device);
        }

        private void onUpdate(DeviceModel device)
        {
            Logger.E("DeviceProvider onUpdate");
            updateEvent?.Invoke(device);
        }

        public static DeviceProvider GetInstance()
        {
            Logger.E("DeviceProvider GetInstance");
            return instance;
        }

        public void GetAllDevice()
        {
            Logger.E("DeviceProvider GetAllDevice ");
            deviceListCollection.GetAllDevice();
        }

        public void GetUSBDevice()
        {
            deviceListCollection.getUsbListFromCSF();
        }

        public void GetPTPDevice()
        {
            deviceListCollection.getPtpListFromCSF();
        }

        public void GetDLNADevice()
        {
            deviceListCollection.getDlnaListFromCSF();
        }

        /// <summary>
        /// Looks up the PTP entry with this address and bus in a freshly built PTP list and returns
        /// its IsGear360 flag; returns false when none matches.
        /// </summary>
        public bool IsGear360(int address, int bus)
        {
            Logger.E("DeviceProvider check if IsGear360m,  address:" + address + " bus:" + bus);
            bool isGear360 = false;
            DeviceModel dev;
            List<object> ptpList = deviceListCollection.GetDeviceList(Const.DEVICE_TYPE_PTP);
            if (ptpList == null)
            {
                Logger.E("ptpList is null, return");
                return isGear360;
            }
            int count = ptpList.Count;
            for (int i = 0; i < count; i++)
            {
                dev = ptpList[i] as DeviceModel;
                if (dev != null)
                {
                    if (address == dev.Address && bus == dev.Bus)
                    {
                        isGear360 = dev.IsGear360;
                        Logger.E("DeviceProvider  IsGear360 find ptp device, IsGear360: " + isGear360);
                        break;
                    }
                }
            }
            return isGear360;
        }

        /// <summary>
        /// Null delegates are skipped, so a listener can subscribe to only some of the three
        /// events; subscribing the same delegate twice makes it run twice.
        /// </summary>
        public void RegsiterListener(DeviceConnect connect, DeviceDisConnect disconnect, DeviceUpdate update)
        {
            Logger.E("DeviceProvider RegsiterListener");
            if (connect != null)
            {
                connectEvent += connect;
            }
            if (disconnect != null)
            {
                disconnectEvent += disconnect;
            }
            if (update != null)
            {
                updateEvent += update;
            }
        }

        /// <summary>
        /// Each -= removes one earlier subscription of that delegate; null arguments are skipped.
        /// </summary>
        public void UnregsiterListener(DeviceConnect connect, DeviceDisConnect disconnect, DeviceUpdate update)
        {
            Logger.E("DeviceProvider UnregsiterListener");
            if (connect != null)
            {
                connectEvent -= connect;
            }
            if (disconnect != null)
            {
                disconnectEvent -= disconnect;
            }
            if (update != null)
            {
                updateEvent -= update;
            }
        }

        /// <summary>
        /// Also called by DeviceListCollection itself during USB removal; it returns "", the
        /// storage id or "default", as the collection decides.
        /// </summary>
        public string GetStorageId(string mountPath)
        {
            string id = "";
            Logger.E("[DeviceProvider]GetStorageId mountPath = " + mountPath);
            id = deviceListCollection.GetStorageId(mountPath);
            Logger.E("[DeviceProvider]GetStorageId id = " + id);
            return id;
        }

        public string GetSerial(string mountPath)
        {
            string serialNumber = "";
            serialNumber = deviceListCollection.GetSerial(mountPath);
            return serialNumber;
        }

        public List<object> GetUsbDeviceList()
        {
            Logger.E("DeviceProvider GetUsbDeviceList ");
            if (deviceListCollection != null)
            {
                return deviceListCollection.GetDeviceList(Const.DEVICE_TYPE_USB);
            }
            else
            {
                Logger.E("DeviceProvider GetUsbDeviceList return null");
                return null;
            }
        }

        public List<object> GetPtpDeviceList()
        {
            return deviceListCollection.GetDeviceList(Const.DEVICE_TYPE_PTP);
        }

        public List<object> GetDlnaDeviceList()
        {
            return deviceListCollection.GetDeviceList(Const.DEVICE_TYPE_DLNA);
        }

        /// <summary>
        /// Counts USB entries only; PTP and DLNA entries are not included.
        /// </summary>
        public int GetUsbCount()
        {
            return deviceListCollection.GetUsbCount();
        }

        /// <summary>
        /// Matches by mount path and returns null when no entry has it.
        /// </summary>
        public DeviceModel GetDeviceModel(string mountPath)
        {
            Logger.E("[DeviceProviderl mountPath = " + mountPath);
            return deviceListCollection.getDeviceModel(mountPath);
        }
    }
}
