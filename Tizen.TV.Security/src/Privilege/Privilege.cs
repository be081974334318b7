using System;
using System.Threading;
using Tizen.TV.Security.Interop;

using Secure = global::Tizen.TV.Security.Interop;

namespace Tizen.TV.Security.Privilege
{
    /// <summary>
    /// Keeps one process-wide Cynara handle, reference-counted under locker. CynaraInitialize adds
    /// one and CynaraFinish takes one away; the native handle is released only when the count drops
    /// back to 0.
    /// </summary>
    public static class Cynara
    {
        static readonly object locker = new object();
        static CynaraInfo cynaraInfo = null;
        static int CynaraInitCount = 0;
        static bool activated = true;

        public static string GetUid()
        {
            return Secure.Internal.getuid().ToString();
        }

        public static unsafe int CynaraInitialize(bool Cache)
        {
            lock (locker)
            {
                int ret = (int)eCynaraReturnType.CYNARA_API_SUCCESS;

                // Only the first caller opens the native handle; later callers just add to the
                // count.
                if (CynaraInitCount == 0)
                {
                    IntPtr cynara_ptr;

                    ret = Secure.Internal.cynara_initialize(&cynara_ptr, IntPtr.Zero);
                    if (ret == 0)
                    {
                        cynaraInfo = new CynaraInfo();

                        // new never returns null, so this branch never runs.
                        if (cynaraInfo == null)
                        {
                            ret = (int)eCynaraReturnType.CYNARA_API_OUT_OF_MEMORY;
                            Secure.Internal.cynara_finish(cynara_ptr);
                        }
                        else
                        {
                            cynaraInfo.CynaraPtr = cynara_ptr;
                        }
                    }
                }
                else if (CynaraInitCount < 0)
                {
                    ret = (int)eCynaraReturnType.CYNARA_API_FILESYSTEM_ERROR;
                }
                // The count goes up only on success, so a failed initialize must not be paired
                // with a CynaraFinish.
                if (ret == (int)eCynaraReturnType.CYNARA_API_SUCCESS)
                {
                    // Increase initialize count
                    CynaraInitCount++;
                }

                if (ret != 0)
                {
                    InternalLog.Error("PRIVILEGE", "cynara_initialize (return value:" + ret + ")");
                }

                return ret;
            }
        }

        public static int CynaraFinish()
        {
            lock (locker)
            {
                int ret = (int)eCynaraReturnType.CYNARA_API_SUCCESS;

                // If Initialize count > 0 Decrease initialize count
                if (CynaraInitCount > 0)
                    CynaraInitCount--;

                // If Initialize count == 0 Finish
                if (CynaraInitCount == 0 && cynaraInfo != null)
                {
                    ret = Secure.Internal.cynara_finish(cynaraInfo.CynaraPtr);

                    cynaraInfo = null;
                }
                return ret;
            }
        }

        /// <summary>
        /// Throws ObjectDisposedException when no handle exists. While checks are deactivated it
        /// returns 2 without asking Cynara.
        /// </summary>
        public static int CynaraCheck(string smackLabel, string clientSession, string uid, string privilege)
        {
            lock (locker)
            {
                if (!activated)
                {
                    return 2;
                }
                if (cynaraInfo == null)
                {
                    // when Cynara isn't Initialized
                    InternalLog.Error("PRIVILEGE", "cynara_check denied : Cynara wasn't Initialized");
                    throw new System.ObjectDisposedException("Cynara wasn't Initialized");
                }
                int ret = Secure.Internal.cynara_check(cynaraInfo.CynaraPtr, smackLabel, clientSession, uid, privilege);

                if (ret != (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    InternalLog.Error("PRIVILEGE", "cynara_check denied (return value:" + ret + " /smakeLabel:" + smackLabel + " /privilege name:" + privilege + ")");
                }

                return ret;
            }
        }

        /// <summary>
        /// Takes locker and keeps holding it on return, so all other checks are blocked until
        /// ActivateCynaraCheck is called on the same thread. A second call without reactivating
        /// releases the lock and throws.
        /// </summary>
        internal static void DeactivateCynaraCheck()
        {
            Monitor.Enter(locker);
            if (!activated)
            {
                Monitor.Exit(locker);
                throw new Exception("Recursive calling");
            }
            activated = false;
        }

        /// <summary>
        /// Must run on the thread that called DeactivateCynaraCheck, because Monitor.Exit fails on
        /// any thread that does not own the lock.
        /// </summary>
        internal static void ActivateCynaraCheck()
        {
            if (activated)
            {
                throw new Exception("Wrong calling without DeactivateCynaraCheck");
            }
            activated = true;
            Monitor.Exit(locker);
        }
    }

    internal class CynaraInfo
    {
        private IntPtr cynaraPtr;

        public IntPtr CynaraPtr
        {
            get
            {
                return cynaraPtr;
            }
            set
            {
                cynaraPtr = value;
            }
        }

        internal CynaraInfo()
        {
        }
    }
}
