using System;
using System.IO;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Connectivity.ExternalSpeaker
{
    /// <summary>
    /// Class for controlling the external speaker.
    /// </summary>
    public class SSCBridgeAPI
    {
        const string LOG_TAG = "SSCB_API";
        static string clientSession = "";
        static string privilege = "http://tizen.org/privilege/internal/default/platform";
        static bool cynaraInitialised = false;
        static string smackLabel;
        static string uid;

        /// <summary>
        /// Kept in a static field so the delegate handed to native code stays reachable and is not
        /// collected while the native side can still call it.
        /// </summary>
        private static Interop.BridgeAPI.ExtSpkSoundModeChangedCallback _ExtSpkSetSoundModeChangedCallback;
        private static event EventHandler<SoundmodeEventArgs> SoundmodeChangedEvent;
        public static event EventHandler<SoundmodeEventArgs> SoundmodeChanged
        {
            add
            {
                // Native registration happens only when the first handler is added. Removing every
                // handler leaves the native callback registered, and adding a handler again
                // registers a fresh delegate.
                if (SoundmodeChangedEvent == null)
                {
                    RegisterSoundModeChangedCallback();
                }
                SoundmodeChangedEvent += value;
            }

            remove
            {
                // Removing a handler never unregisters the native callback; with no handlers left,
                // notifications are dropped by the null-conditional invoke.
                SoundmodeChangedEvent -= value;
            }
        }

        /// <summary>
        /// Runs once per process. The label and uid are cached in static fields and reused for
        /// every later privilege check.
        /// </summary>
        private static void InitialiseCynaraCheck()
        {
            try
            {
                // A nonzero result aborts before cynaraInitialised is set, so the next call tries
                // the whole initialization again.
                if (Cynara.CynaraInitialize(false) != 0)
                    throw new UnauthorizedAccessException("Unable to Check Access, Try later");

                //Obtaining Current Smack Label
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                //Obtaining Current Client UID
                uid = TV.Security.Privilege.Cynara.GetUid();
                // Set only after both the label and the uid are read, so a failure partway through
                // leaves the flag false.
                cynaraInitialised = true;
            }
            catch (System.ObjectDisposedException e)
            {
                Log.Error(LOG_TAG, "cynara INIT failed");
                throw e;
            }
        }

        /// <summary>
        /// Called at the start of every public API. It throws MethodAccessException, carrying the
        /// privilege name, whenever the check result is not an allow.
        /// </summary>
        private static void CheckSecurityAccess()
        {
            try
            {
                // The check-then-set on the flag has no lock, so concurrent first calls may each
                // initialize.
                if (!cynaraInitialised)
                    InitialiseCynaraCheck();

                // The empty clientSession is passed unchanged on every check.
                if (TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == (int)TV.Security.Privilege.eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    Log.Debug(LOG_TAG, "Access Accept");
                }
                else
                    throw new MethodAccessException(privilege);
            }
            catch (System.ObjectDisposedException e)
            {
                Log.Error(LOG_TAG, "Access Denied");
                throw e;
            }
        }

        private static void RegisterSoundModeChangedCallback()
        {
            _ExtSpkSetSoundModeChangedCallback = (SoundmodeType soundmode, nint user_data) =>
            {
                // The sender is null because the event is static. The null-conditional guards
                // against every handler having been removed.
                SoundmodeChangedEvent?.Invoke(null, new SoundmodeEventArgs(soundmode, user_data));
            };

            // The user data is always a zero pointer, so UserData in the event args reflects
            // whatever the native side echoes back.
            Interop.BridgeAPI.ExtSpkSetSoundModeChangedCb(_ExtSpkSetSoundModeChangedCallback, new nint());
        }

        /// <summary>
        /// This API initializes the D-Bus connection.
        /// </summary>
        /// <returns>0 indicating successful initialization.</returns>
        public static int InitDbusConnection()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            return (Interop.BridgeAPI.InitDbusConnection());
        }

        /// <summary>
        /// This API finilizes the connection. This API is to be called towards the end of application.
        /// </summary>
        public static void FiniDbusConnection()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            Interop.BridgeAPI.FiniDbusConnection();
        }

        /// <summary>
        /// This API returns connected status of Soundbar/Woofer.
        /// </summary>
        /// <returns>SoundbarConnectionStatus Enum indicating connection status.</returns>
        public static SoundbarConnectionStatus IsSoundBarConnected()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            return ((SoundbarConnectionStatus)(Interop.BridgeAPI.IsSoundBarConnected()));
        }

        /// <summary>
        /// This API indicates if the feature is supported.
        /// </summary>
        /// <returns>FeatureSupportStatus Enum indicating support status.</returns>
        public static FeatureSupportStatus IsFeatureSupported()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            return ((FeatureSupportStatus)(Interop.BridgeAPI.IsFeatureSupported()));
        }

        /// <summary>
        /// This API returns the current sound mode.
        /// </summary>
        /// <returns>SoundMode Enum indicating current sound mode status.</returns>
        public static SoundmodeType GetMode()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            return ((SoundmodeType)(Interop.BridgeAPI.GetMode()));
        }

        /// <summary>
        /// This API sets the sound mode to the specified soundmode argument.
        /// </summary>
        /// <param name="mode"> indicates the new sound mode.</param>
        /// <returns>0 if soundmode is set successfully or -1 if sound mode could not be set.</returns>
        public static int SetMode(SoundmodeType mode)
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            // Enum casts accept any int, so the value is checked against the declared members
            // before it reaches native code.
            if (!CheckBound("SoundmodeType", (int) mode))
            {
                throw new ArgumentException("mode out of range", "mode");
            }

            return (Interop.BridgeAPI.SetMode((int)mode));
        }

        /// <summary>
        /// This API returns the current woofer level enumeration.
        /// </summary>
        /// <returns>Current woofer level is returned.</returns>
        public static WooferLevel GetWooferLevel()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            return ((WooferLevel)(Interop.BridgeAPI.GetWooferLevel()));
        }

        /// <summary>
        /// This API sets the new woofer level.
        /// </summary>
        /// <param name="wooferLevel"> indicates the WooferLevel.</param>
        /// <returns>0 if it is set successfully or -1 if woofer level could not be set.</returns>
        public static int SetWooferLevel(WooferLevel wooferLevel)
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            if (!CheckBound("WooferLevel", (int) wooferLevel))
            {
                throw new ArgumentException("wooferLevel out of range", "wooferLevel");
            }

            return (Interop.BridgeAPI.SetWooferLevel((int)wooferLevel));
        }

        /// <summary>
        /// This API returns the woofer mode availability.
        /// </summary>
        /// <returns>true if woofer mode is supported or false if woofer mode is not supported.</returns>
        public static bool IsAvailableWooferMode()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            return (Interop.BridgeAPI.IsAvailableWooferMode());
        }

        /// <summary>
        /// This API returns the Equalizer availability
        /// </summary>
        /// <returns>true if Equalizer is available.</returns>
        public static bool IsAvailableEqualizer()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            return (Interop.BridgeAPI.IsAvailableEqualizer());
        }

        /// <summary>
        /// This API returns the SSC State.
        /// </summary>
        /// <returns>SSC State is returned.</returns>
        public static SSCState IsSSCReady()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            return ((SSCState)(Interop.BridgeAPI.IsSSCReady()));
        }

        /// <summary>
        /// This API sets the new equalizer level.The equalizer level array accepts 7-band values.
        /// </summary>
        /// <param name="eq"> indicates the Equalizer Level.</param>
        public static void SetEqualizerLevel(int[] eq)
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            // The null test must come before the length test, which would otherwise dereference a
            // null array.
            if (eq == null)
            {
                throw new ArgumentException("eq is NULL", "eq");
            }

            if (eq.Length != 7)
            {
                throw new ArgumentException("eq needs to be integer array of size 7", "eq");
            }

            // Each band must equal a declared UserEQLevels value, which gives the range 0 to 13.
            if (!CheckEqBound(eq))
            {
                throw new ArgumentException("7band eq value is out of bounds: permissible range: 0 to 13  ", "eq");
            }

            // Pinning keeps the GC from moving the array while native code reads it through the
            // raw address.
            GCHandle pinnedEq7BandArray = GCHandle.Alloc(eq, GCHandleType.Pinned);
            try
            {
                nint eqPointer = pinnedEq7BandArray.AddrOfPinnedObject();
                Interop.BridgeAPI.SetEqualizerLevel(eqPointer, eq.Length);
            }
            finally
            {
                // The handle is freed in finally, so the pin is released even if the native call
                // throws.
                if (pinnedEq7BandArray.IsAllocated)
                {
                    pinnedEq7BandArray.Free();
                }
            }
        }

        /// <summary>
        /// This API returns the Equalizer level along with the length of the Equalizer band.
        /// </summary>
        /// <returns>array of equalizer values is returned.</returns>
        public static int[] GetEqualizerLevel()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            int[] levels = new int[0];
            // The buffer holds 10 ints, 40 bytes with a 4-byte int. Native code receives the
            // capacity through length and returns the actual count in it.
            int length = 10;
            nint intPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(length) * length);
            // Passing the pointer by ref means native code may replace it. The copy and the free
            // that follow use whatever pointer comes back.
            Interop.BridgeAPI.GetEqualizerLevel(ref intPtr, ref length);
            // A length of zero or less returns an empty array instead of null.
            if (length > 0)
            {
                levels = new int[length];
                Marshal.Copy(intPtr, levels, 0, length);
            }
            Marshal.FreeCoTaskMem(intPtr);
            return levels;
        }

        /// <summary>
        /// This API returns the Mode list along with length.
        /// </summary>
        /// <returns>array of modelist is returned.</returns>
        public static int[] GetModeList()
        {
            try
            {
                CheckSecurityAccess();
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
            int[] levels = new int[0];
            // Same pattern as GetEqualizerLevel with a capacity of 100 ints, 400 bytes.
            int length = 100;
            nint intPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(length) * length);
            Interop.BridgeAPI.GetModeList(ref intPtr, ref length);
            if (length > 0)
            {
                levels = new int[length];
                Marshal.Copy(intPtr, levels, 0, length);
            }
            Marshal.FreeCoTaskMem(intPtr);
            return levels;
        }

        /// <summary>
        /// This API indicates the connection status of the woofer
        /// </summary>
        /// <returns>WooferState status is returned.</returns>
        public static WooferState GetWooferState()
        {
            try
            {
                CheckSecurityAccess();
                // Unlike the other methods, the native call sits inside the try, but the catch
                // only rethrows, so the behaviour is the same.
                return ((WooferState)(Interop.BridgeAPI.GetWooferState()));
            }
            catch (System.ObjectDisposedException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Unknown enumType strings fall through the switch and return false, which makes the
        /// caller throw ArgumentException.
        /// </summary>
        private static bool CheckBound(string enumType, int value)
        {
            bool isValid = false;
            switch (enumType)
            {
                case "WooferLevel":
                    foreach (WooferLevel enumData in Enum.GetValues(typeof(WooferLevel)))
                    {
                        if ((int)enumData == value)
                        {
                            isValid = true;
                            break;
                        }
                    }
                    break;

                case "SoundmodeType":
                    foreach (SoundmodeType enumData in Enum.GetValues(typeof(SoundmodeType)))
                    {
                        if ((int)enumData == value)
                        {
                            isValid = true;
                            break;
                        }
                    }
                    break;
            }
            return isValid;
        }

        /// <summary>
        /// Only the first seven entries are examined; the caller has already ensured the length is
        /// exactly 7. Checking stops at the first invalid band.
        /// </summary>
        private static bool CheckEqBound(int[] eq)
        {
            bool isValid = false;
            for (int i = 0; i < 7; i++)
            {
                isValid = false;
                foreach (UserEQLevels enumData in Enum.GetValues(typeof(UserEQLevels)))
                {
                    if ((int)enumData == eq[i])
                    {
                        isValid = true;
                        break;
                    }
                }
                if (!isValid)
                {
                    break;
                }
            }
            return isValid;
        }
    }
}
