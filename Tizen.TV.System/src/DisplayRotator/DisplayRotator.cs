/*
 * Controls a native display-rotation service. It checks a platform privilege through Cynara on
 * construction, reads the current status and orientation, lets callers set the orientation, and
 * raises updates. Status, orientation, handlers, the running flag and the callback delegate are
 * static, so every instance reads and changes the same state. The first DataUpdated handler
 * triggers Start, which registers one native callback, and removing the last handler triggers
 * Stop. While registered, that callback refreshes the cached status and orientation, so the
 * getters return the cache instead of querying. Most failures are logged and swallowed; only a
 * failed privilege check escapes the constructor.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;
using static Interop;

namespace Tizen.TV.System.DisplayRotator
{
    /// <summary>
    /// Class for librotator.so functions
    /// </summary>
    /// <remarks>
    /// Privilege for creating the rotator: http://tizen.org/privilege/internal/default/platform
    /// </remarks>
    /// <since_tizen> 5 </since_tizen>
    public class DisplayRotator
    {
        /// <summary>
        /// Both fields keep these defaults when the constructor's status read fails, since that
        /// error is only logged. They, the handlers and the running flag are static, as the native
        /// side holds one callback for the process: every instance shares that one registration.
        /// </summary>
        private static DisplayRotatorStatus _status = DisplayRotatorStatus.Abnormal;
        private static DisplayRotatorOrientation _orientation = DisplayRotatorOrientation.Invalid;
        private static event EventHandler<DisplayRotatorDataUpdatedEventArgs> _event_handler = null;
        /// <summary>
        /// True only between a successful Start and a successful Stop. The Status and Orientation
        /// getters skip native reads while it is set.
        /// </summary>
        private static bool _is_running = false;
        internal const string LogTag = "DisplayRotator";

        /// <summary>
        /// Never assigned, so it stays default-valued. GetStatus uses it for the buffer size and
        /// the buffer's initial contents.
        /// </summary>
        private Interop.DisplayRotatorStatusStruct _status_struct;
        /// <summary>
        /// Static, the one delegate registered for all instances; it stays referenced here for the
        /// native side.
        /// </summary>
        private static Interop.DisplayRotator.DisplayRotatorEventCallback _callback;
        /// <summary>
        /// Holds the last successful support query, so a throwing query returns the previous result
        /// (false initially).
        /// </summary>
        private static bool _is_supported = false;

        /// <summary>
        /// Reads this process's SMACK label from /proc/self/attr/current and its uid, then asks
        /// Cynara about the privilege. Once the check has begun, Cynara is finished in the finally
        /// block, whether access is granted or not.
        /// </summary>
        private void CheckPrivilege()
        {
            string smackLabel;
            string uid;
            string clientSession = "";
            string privilegeName = "http://tizen.org/privilege/internal/default/platform";

            // Failing to initialize is reported as MethodAccessException so the constructor
            // rethrows it like a denial.
            if (Cynara.CynaraInitialize(false) != 0)
                throw new MethodAccessException("Cynara Initialization Fail");
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
            try
            {
                // Any result other than 2 is treated as a denial.
                if (Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName) != 2)
                {
                    throw new MethodAccessException(privilegeName);
                }
            }
            catch (ObjectDisposedException ex)
            {
                Log.Error(LogTag, ex.Message);
                throw new MethodAccessException(privilegeName, ex);
            }
            finally
            {
                Cynara.CynaraFinish();
            }
        }

        /// <summary>
        /// The privilege check runs before the status read. Only MethodAccessException is rethrown;
        /// any other failure is logged, leaving an instance whose cached values are the defaults or
        /// whatever was cached before.
        /// </summary>
        public DisplayRotator()
        {
            try
            {
                CheckPrivilege();
                GetStatus();
                Log.Info(LogTag, "Create DisplayRotator");
            }
            catch (MethodAccessException e)
            {
                Log.Error(LogTag, e.Message);
                throw;
            }
            catch (Exception e)
            {
                Log.Error(LogTag, e.Message);
            }
        }

        /// <summary>
        /// Checks whether DisplayRotator is supported or not.
        /// </summary>
        /// <returns>
        /// true : supported,
        /// false : unsupported.
        /// </returns>
        /// <since_tizen> 5 </since_tizen>
        public static bool IsSupported
        {
            // Queries the native side on every access rather than trusting the cached flag.
            get
            {
                try
                {
                    _is_supported = Interop.DisplayRotator.IsSupported();
                    Log.Info(LogTag, "DisplayRotator Supported: " + _is_supported);
                }
                catch (Exception e)
                {
                    Log.Error(LogTag, e.Message);
                }

                return _is_supported;
            }
            private set
            { }
        }

        public DisplayRotatorStatus Status
        {
            get
            {
                try
                {
                    // While the callback is registered it keeps the cache current. Otherwise
                    // GetStatus refreshes it, and on failure the last cached value is returned.
                    if (!_is_running)
                        GetStatus();
                }
                catch (Exception e)
                {
                    Log.Error(LogTag, e.Message);
                }

                return _status;
            }
            private set
            { }
        }

        public DisplayRotatorOrientation Orientation
        {
            get
            {
                try
                {
                    if (!_is_running)
                        GetStatus();
                }
                catch (Exception e)
                {
                    Log.Error(LogTag, e.Message);
                }

                return _orientation;
            }
            // Does not update the cached orientation, which only GetStatus or the callback change.
            // A native error throws InvalidOperationException to the caller.
            set
            {
                SetOrientation(value);
            }
        }

        public event EventHandler<DisplayRotatorDataUpdatedEventArgs> DataUpdated
        {
            add
            {
                try
                {
                    // Start is called on every add, but it returns early once running, so only the
                    // first successful add registers. A failed registration is logged, leaving the
                    // handler attached and _is_running false, so the next add retries.
                    _event_handler += value;
                    if (_event_handler != null)
                        Start();
                }
                catch (Exception e)
                {
                    Log.Error(LogTag, e.Message);
                }
            }
            remove
            {
                try
                {
                    // Unregisters only when the last handler is gone.
                    _event_handler -= value;
                    if (_event_handler == null)
                        Stop();
                }
                catch (Exception e)
                {
                    Log.Error(LogTag, e.Message);
                }
            }
        }

        private void Start()
        {
            if (_is_running)
                return;

            // Updates the shared cache before raising the event. The sender is the instance whose
            // add triggered Start, even for handlers added through other instances.
            _callback = delegate (IntPtr statusPtr, IntPtr data)
            {
                DisplayRotatorStatusStruct statusStruct = IntPtrToEventStruct(statusPtr);
                _status = (DisplayRotatorStatus)statusStruct.status;
                _orientation = (DisplayRotatorOrientation)statusStruct.orientation;

                Log.Info(LogTag, "Status : " + _status + " Orientation : " + _orientation);
                _event_handler?.Invoke(this, new DisplayRotatorDataUpdatedEventArgs((DisplayRotatorStatus)statusStruct.status,
                    (DisplayRotatorOrientation)statusStruct.orientation, statusStruct.angle));
            };

            int err = Interop.DisplayRotator.RegisterCallback(0u, _callback, IntPtr.Zero);
            if (err != (int)DisplayRotatorError.None)
            {
                throw new InvalidOperationException("Error setting event callback for DisplayRotator");
            }

            // Set only after registration succeeds, so a failed Start leaves the state as it was
            // and can be retried.
            _is_running = true;
        }

        /// <summary>
        /// Stops updating status information.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        private void Stop()
        {
            if (!_is_running)
                return;

            int err = Interop.DisplayRotator.UnRegisterCallback();
            if (err != (int)DisplayRotatorError.None)
            {
                throw new InvalidOperationException("Error unsetting event callback for DisplayRotator");
            }

            // Cleared only after unregistration succeeds, so a failed Stop keeps the callback
            // counted as registered.
            _is_running = false;
            Log.Info(LogTag, "Success to stop");
        }

        /// <summary>
        /// Gets current status.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        private void GetStatus()
        {
            IntPtr statusPtr = IntPtr.Zero;

            try
            {
                // Allocates unmanaged memory sized for the status struct and copies the default
                // struct in so the native call starts with initialized contents. The buffer is
                // new, so there is no old content to release.
                statusPtr = Marshal.AllocHGlobal(Marshal.SizeOf(_status_struct));
                Marshal.StructureToPtr(_status_struct, statusPtr, false);

                int err = Interop.DisplayRotator.GetStatus(statusPtr);
                if (err != (int)DisplayRotatorError.None)
                {
                    throw new InvalidOperationException("Error getting status for DisplayRotator");
                }

                // Reached only when the native call succeeded. The finally block frees the buffer
                // on every path, including the throw above.
                DisplayRotatorStatusStruct statusStruct = IntPtrToEventStruct(statusPtr);
                _status = (DisplayRotatorStatus)statusStruct.status;
                _orientation = (DisplayRotatorOrientation)statusStruct.orientation;
                Log.Info(LogTag, "Status : " + _status + " Orientation : " + _orientation);
            }
            finally
            {
                if (statusPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(statusPtr);
            }
        }

        /// <summary>
        /// Set Screen Orientation
        /// <param name="Orientation">Screen Orientation</param>
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        private void SetOrientation(DisplayRotatorOrientation Orientation)
        {
            // The enum is passed to the native side as its integer value.
            int err = Interop.DisplayRotator.SetOrientation((int)Orientation);
            if (err != (int)DisplayRotatorError.None)
            {
                throw new InvalidOperationException("Error setting control signal for DisplayRotator");
            }
            Log.Info(LogTag, "Success to set orientation to " + Orientation);
        }
    }
}
