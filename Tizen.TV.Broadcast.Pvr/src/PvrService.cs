/*
 * Hands out the four API instances and makes sure the native PVR service has been initialized
 * before any of them is returned. A static flag records whether initialization has run. Each
 * getter calls _Init first, which runs the native init only while the flag is false, and Destroy
 * clears the flag so the next getter initializes again.
 */
using System;
using Tizen.TV.Broadcast.Pvr.Types;
using Tizen.TV.Broadcast.Pvr;
namespace Tizen.TV.Broadcast.Pvr
{
    public class PvrService
    {
        private static bool flagInit = false;
        /// <summary>
        /// Every other member is static, so this public constructor only performs the privilege
        /// check and throws MethodAccessException when it fails.
        /// </summary>
        public PvrService()
        {
            if (!PrivilegeChecker.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
        }

        ~PvrService()
        {
        }

        /// <summary>
        /// Returns the native init status on the first call and 1 on later ones; the flag is set
        /// whatever the native call returned, and the getters ignore the return value.
        /// </summary>
        private static int _Init()
        {
            Interop.Logger.Fatal("PvrService Init");
            int ret = 0;
            if (!flagInit)
            {
                ret = PvrServiceCTypeAPI.svc_pvr_service_init();
                flagInit = true;
            }
            else
            {
                Interop.Logger.Fatal("PvrService has already Init");
                ret = 1;
            }
            return ret;
        }

        /// <summary>
        /// The API instances built earlier are kept, so after Destroy a getter reinitializes the
        /// native service and then returns the same instance as before.
        /// </summary>
        public static int Destroy()
        {
            Interop.Logger.Fatal("PvrService Destroy");
            flagInit = false;
            return PvrServiceCTypeAPI.svc_pvr_service_destroy();
        }

        public static DeviceAPI GetDeviceAPIInstance()
        {
            _Init();
            return DeviceAPI.GetInstance();
        }

        public static ControlAPI GetControlAPIInstance()
        {
            _Init();
            return ControlAPI.GetInstance();
        }


        public static RegisterAPI GetRegisterAPIInstance()
        {
            _Init();
            return RegisterAPI.GetInstance();
        }

        public static UtilAPI GetUtilAPIInstance()
        {
            _Init();
            return UtilAPI.GetInstance();
        }
    }
}
