/*
 * Provides one shared device provider that wraps a DeviceListCollection and passes its connect,
 * disconnect and update callbacks on to listeners added through RegsiterListener. The collection
 * is built and bound to the three private relay methods once, when the static instance is created.
 * Every caller of GetInstance therefore shares the same collection and the same subscriber lists.
 * The query methods pass through to the collection by storage type or mount path. IsGear360
 * searches the PTP list for a device that matches an address and a bus.
 */
using System;
using System.Collections.Generic;
using MyContents.Common;

namespace MyContents.Browser
{
    public class DeviceProvider
    {
        /// <summary>
        /// Created eagerly when the type is initialized, so the constructor runs once before the
        /// first GetInstance returns; an exception there would surface as a
        /// TypeInitializationException on every later access.
        /// </summary>
        private static DeviceProvider instance = new DeviceProvider();
        private DeviceProvider(){
            Logger.E("DeviceProvider constract");
            deviceListCollection = new DeviceListCollection();
            // The relays are bound before any caller can subscribe. A collection callback that
            // arrives while no one has subscribed is dropped by the null checks in the relays.
            deviceListCollection.BindCmd(onConnect, onDisConnect, onUpdate);
            Logger.E("DeviceProvider constract end");
        }

        public void RegisterDeviceEvent(){
            Logger.E("DeviceProvider RegisterDeviceEvent");
            deviceListCollection.RegisterDeviceEvent();
        }

        /// <summary>
        /// Each relay raises its event only when at least one listener is subscribed; otherwise the
        /// device notice is discarded.
        /// </summary>
        void onConnect(DeviceModel device){
            Logger.E("DeviceProvider onConnect");
            if(connectEvent != null){
                connectEvent(device);
            }
        }
        void onDisConnect(DeviceModel device){
            Logger.E("DeviceProvider onDisConnect");
            if(disconnectEvent != null){
                disconnectEvent(device);
            }
        }
        void onUpdate(DeviceModel device)
        {
            Logger.E("DeviceProvider onUpdate");
            if (updateEvent != null)
            {
                updateEvent(device);
            }
        }

		public static DeviceProvider GetInstance(){
            Logger.E("DeviceProvider GetInstance");
            return instance;
		}
        public void GetAllDevice(){
            Logger.E("DeviceProvider GetAllDevice ");
            deviceListCollection.GetAllDevice();
        }
        public void GetUSBDevice(){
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

        public bool IsGear360(int address,int bus){

            Logger.E("DeviceProvider check if IsGear360m,  address:"+address+" bus:"+bus);
            bool ret = false;
            // Only the PTP list is searched, so a device kept under another storage type yields
            // false even if its address and bus match.
            List<Object> ptpList = deviceListCollection.GetDeviceList(StorageType.PTP);
            if(ptpList == null){
                Logger.E("ptpList is null, return");
                return ret;
            }
            int len = ptpList.Count;
            for(int i =0;i < len; i ++){
                // Entries that are not a DeviceModel become null through the as cast and are
                // skipped instead of throwing.
                DeviceModel model = ptpList[i] as DeviceModel;
                if(model!=null){
                    // The first entry whose address and bus both match decides the result and
                    // stops the loop; for example, address 5 and bus 1 matching the second entry
                    // returns that entry's flag, and no match leaves false.
                    if(address == model.Address && bus == model.Bus){
                        ret = model.IsGear360;
                        Logger.E("DeviceProvider  IsGear360 find ptp device, IsGear360: "+ret.ToString());
                        break;
                    }
                }
                

            }
            return ret;
        }

        public void RegsiterListener(DeviceConnect connect,DeviceDisConnect disconnect,DeviceUpdate update){
            Logger.E("DeviceProvider RegsiterListener");
            // Null handlers are ignored, so one call can subscribe to any subset of the three
            // events; adding the same delegate twice makes it run twice for each notice.
            if(connect != null){
                connectEvent += connect;
            }
            if(disconnect != null){
                disconnectEvent += disconnect;
            }
            if(update != null){
                updateEvent += update;
            }
		}
        public void UnregsiterListener(DeviceConnect connect,DeviceDisConnect disconnect, DeviceUpdate update){
            Logger.E("DeviceProvider UnregsiterListener");
			// Each non-null handler removes one matching subscription; removing one that was never
			// added leaves the event unchanged.
			if(connect != null){
                connectEvent -= connect;
            }
            if(disconnect != null){
                disconnectEvent -= disconnect;
            }
            if(update != null){
                updateEvent -= update;
            }
		}
        //return storageId
        public string GetStorageId(string mountPath){
            string storageId = "";
            Logger.E("[DeviceProvider]GetStorageId mountPath = "+mountPath);
            storageId = deviceListCollection.GetStorageId(mountPath);
            Logger.E("[DeviceProvider]GetStorageId id = "+storageId);
			return storageId;
        }
        //return serial
        public string GetSerial(string mountPath)
        {
            string serial = "";
            serial = deviceListCollection.GetSerial(mountPath);
            return serial;
        }
        
        public List<Object> GetUsbDeviceList(){
            Logger.E("DeviceProvider GetUsbDeviceList ");
            if(deviceListCollection != null){
                return deviceListCollection.GetDeviceList(StorageType.USB);
			}else{
                Logger.E("DeviceProvider GetUsbDeviceList return null");
                return null;
			}
            
		}


        public List<Object> GetPtpDeviceList()
        {
            return deviceListCollection.GetDeviceList(StorageType.PTP);
        }
        public List<Object> GetDlnaDeviceList()
        {
            // The DLNA list is the one the collection keeps under StorageType.FROM_CP.
            return deviceListCollection.GetDeviceList(StorageType.FROM_CP);
        }


		public int GetUsbCount()
		{
            return deviceListCollection.GetUsbCount();
		}
        public DeviceModel GetDeviceModel(string mountPath){
            Logger.E("[DeviceProviderl mountPath = "+mountPath);
            return deviceListCollection.getDeviceModel(mountPath);
        }

        /// <summary>
        /// This null initializer runs before the constructor body, which then replaces it with the
        /// bound collection.
        /// </summary>
        private DeviceListCollection deviceListCollection = null;

        private event DeviceConnect connectEvent;
        private event DeviceDisConnect disconnectEvent;
        private event DeviceUpdate updateEvent;
        
    }
}
