/*
 * Wraps the native recording-device calls in a lazily created instance that checks the platform
 * privilege when it is built. The calls list devices, read their info, choose the default
 * recording device and run a performance test on one. Each method returns the native int status
 * unchanged and writes its answer through a ref or array argument.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.Broadcast.Pvr.Types;
using Tizen.TV.Broadcast.Pvr;
namespace Tizen.TV.Broadcast.Pvr
{
    public class DeviceAPI
    {
        private static DeviceAPI instance = null;
        private static object looker = new object();

        private DeviceAPI()
        {
            if (!PrivilegeChecker.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
        }

        /// <summary>
        /// Uses the same double-checked creation as the other API classes; a failed privilege check
        /// throws and leaves instance null.
        /// </summary>
        public static DeviceAPI GetInstance()
        {
            if (instance == null)
            {
                lock (looker)
                {
                    if (instance == null)
                    {
                        instance = new DeviceAPI();
                        return instance;
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// temp starts at 0, so an unwritten value reads as false; only a native 1 gives true.
        /// </summary>
        public int IsNeedPerformanceTest(ref bool result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_need_performance_test(ref temp);
            result = (temp == 1) ? true : false;
            return ret;
        }

        public int StartPerformanceTest(int devHandle)
        {
            return PvrServiceCTypeAPI.svc_pvr_start_performance_test(devHandle);
        }

        public int GetPerformanceTestResult(int devHandle, ref PsResult result)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_performance_test_result(devHandle, ref result);
        }

        public int SetDefaultRecDevice(int devHandle)
        {
            return PvrServiceCTypeAPI.svc_pvr_set_default_rec_device(devHandle);
        }

        public int GetDefaultRecDevice(ref int devHandle)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_default_rec_device(ref devHandle);
        }

        /// <summary>
        /// The caller allocates the array, and its length is passed as the most entries native code
        /// may fill; numOfItem receives how many were reported. A null array throws before the
        /// native call.
        /// </summary>
        public int GetDeviceList([Out] int[] deviceHandleList, ref int numOfItem)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_device_list(deviceHandleList, deviceHandleList.Length, ref numOfItem);
        }

        public int GetDeviceInfo(int devHandle, ref PsDeviceInfo devInfo)
        {
            return PvrServiceCTypeAPI.svc_pvr_get_device_info(devHandle, ref devInfo);
        }

        /// <summary>
        /// Casts the raw uint straight to DeviceStatus with no range check, so a value outside the
        /// enum's named members passes through as is.
        /// </summary>
        public int IsAvailableDevice(ref DeviceStatus result)
        {
            uint temp = 0;
            int ret = PvrServiceCTypeAPI.svc_pvr_is_available(ref temp);
            result = (DeviceStatus)temp;
            return ret;
        }
    }
}
