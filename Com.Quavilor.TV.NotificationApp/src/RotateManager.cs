/*
 * Tracks screen rotation and tells subscribers when it changes. Current starts as a mock that
 * always reports Rotate0; Init may swap it for a variant picked by product type, and DeInit
 * disposes it and sets it to null. The TV variant polls the panel motor on its own thread and
 * posts changes to the UI synchronization context. The LFD variant reads a settings key and reacts
 * to its change callback. Both raise ScreenRotate through NotifyScreenRotated with a null sender.
 */
using System;
using System.Threading;
using Tizen.System;
using Tizen.TV.NUI;
using Tizen.TV.System;
using Config = Tizen.TV.System.Config;

namespace Com.Quavilor.TV.NotificationApp
{
    public class RotateManager
    {
        public event EventHandler<RotationType> ScreenRotate;

        /// <summary>
        /// Starts as a mock reporting Rotate0, so callers can read it before Init or when no
        /// rotating variant applies.
        /// </summary>
        public static RotateManager Current { get; set; } = new MockRotateManager();

        public virtual RotationType CurrentRotationType { get; }

        private static bool bInitialized = false; 

        public static void Init(SystemConfig.ProductType productType)
        {
            // In lite mode Init leaves the mock in place.
            if(SystemConfig.IsLiteMode || bInitialized)
            {
                //Lite don't need to use this class
                return;
            }

            switch (productType)
            {
                case SystemConfig.ProductType.TV:
                    // A TV gets the motor-polling variant only when the portrait panel flag is
                    // set; otherwise the mock stays.
                    if (Config.system_info.GetBoolean(Config.SystemInfoKeye.TV_PORTRAIT_PANEL))
                    {
                        Current = new PortlandRotateManager();
                    }
                    break;
                case SystemConfig.ProductType.LFD:
                    Current = new LfdRotateManager();
                    break;
                default:
                    break;
            }
        }

        public static void DeInit()
        {
            Current.Dispose();
            // After this Current is null, so callers must not touch Current again until a new
            // instance is assigned.
            Current = null;
        }

        protected virtual void Dispose()
        {
        }

        protected void NotifyScreenRotated(RotationType type)
        {
            // With no subscribers the change is only logged.
            if (ScreenRotate == null)
            {
                NotiLogger.Error("no EventHandlers to be propagated !!");
            }
            else
                ScreenRotate(null, type);
        }

        //Support the rotateManager even UI_ROTATE is disabled
        private class MockRotateManager : RotateManager
        {
            public override RotationType CurrentRotationType => RotationType.Rotate0;
        }

        //Rotating panel that reports its state through the motor status
        private class PortlandRotateManager : RotateManager
        {
            //Constants form tv_system.h
            private const int RETVAL_OK = 0;
            private const int PORTRAIT = 1;
            private const int LANDSCAPE = 2;

            public PortlandRotateManager()
            {
                if (stateCheckThread != null)
                {
                    return;
                }

                // Up to three attempts; if all fail, the state read keeps Rotate0 as the starting
                // value.
                int retry = 3;
                while (retry > 0)
                {
                    if (TryGetRotationState(out currentRotationType) == false)
                    {
                        NotiLogger.Error("Failed to get current rotation state.");
                        retry--;
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }

                // The polling thread starts in the constructor, so an instance begins watching the
                // motor as soon as Init creates it.
                stateCheckThread = new Thread(ThreadMain);
                stateCheckThread.Start();
            }


            protected override void Dispose()
            {
                // The polling loop checks this flag at the top of each pass, so it stops within
                // about one poll interval.
                bStop = true;
            }

            private void ThreadMain(object o)
            {
                // The loop waits for the UI context to exist because changes are posted there.
                Thread.Sleep(1200);

                while (bStop == false)
                {
                    if (AppMain.UISynchronizationContext == null /* NUI is not initialized*/)
                    {
                        NotiLogger.Error("waiting for initializing synchronizationContext");
                        Thread.Sleep(500);
                        continue;
                    }

                    try
                    {
                        RotationType rotationType;
                        if (TryGetRotationState(out rotationType) == true)
                        {
                            // Only a real change is posted, so subscribers are not called every
                            // second with the same value.
                            if (rotationType != currentRotationType)
                            {
                                NotiLogger.Info("rotated");
                                currentRotationType = rotationType;
                                // Posting runs the event on the UI thread instead of this polling
                                // thread.
                                AppMain.UISynchronizationContext.Post(
                                    rType => NotifyScreenRotated((RotationType)rType), currentRotationType);
                            }
                        }
                        else
                        {
                            NotiLogger.Error("Failed to get current rotation state.");
                        }
                    }
                    catch (EntryPointNotFoundException)
                    {
                        // A missing native entry point ends the thread for good, since retrying
                        // cannot succeed.
                        NotiLogger.Error("EntryPointNotFound");
                        return;
                    }

                    Thread.Sleep(1000);
                    continue;
                }
            }

            public override RotationType CurrentRotationType => currentRotationType;
            private bool bStop = false;

            private static class Interop
            {
                [System.Runtime.InteropServices.DllImport("/usr/lib/libtvsystem.so")]
                public static extern int tv_system_motor_get_status(out IntPtr status, out IntPtr position);
            }

            private static bool TryGetRotationState(out RotationType rotationType)
            {
                try
                {
                    int tvstate;
                    IntPtr tvCmdGetStatus;
                    IntPtr tvCmdGetPosition;
                    tvstate = Interop.tv_system_motor_get_status(out tvCmdGetStatus, out tvCmdGetPosition);
                    int rotation = tvCmdGetPosition.ToInt32();
                    NotiLogger.Info("ret : " + tvstate + " rot : " + rotation);
                    // Both the call's return value and the reported status must be 0; otherwise
                    // the result is Rotate0 and false.
                    if (tvstate != RETVAL_OK || tvCmdGetStatus.ToInt32() != RETVAL_OK)
                    {
                        rotationType = RotationType.Rotate0;
                        return false;
                    }
                    // Position 1 maps to Rotate270 and 2 to Rotate0; any other position is treated
                    // as a failed read.
                    switch (rotation)
                    {
                        case 1: //PORTRAIT
                            rotationType = RotationType.Rotate270;
                            break;
                        case 2://LANDSCAPE
                            rotationType = RotationType.Rotate0;
                            break;
                        default:
                            rotationType = RotationType.Rotate0;
                            return false;
                    }

                    return true;
                }
                catch (Exception e)
                {
                    // This exception is rethrown so ThreadMain can stop polling; every other
                    // exception becomes a failed read.
                    if (e is EntryPointNotFoundException)
                    {
                        throw e;
                    }
                    NotiLogger.Error("Failed " + e);
                    rotationType = RotationType.Rotate0;
                    return false;
                }
            }

            private RotationType currentRotationType;
            private Thread stateCheckThread;
        }

        //Smart Tv with LFD panel support the rotateManager 
        private class LfdRotateManager : RotateManager
        {
            const string keyRotateType = "db/menu/onscreendisplay/display_orientation/onscreen_menu_orientation";
            /// <summary>
            /// Keeping the delegate in a field keeps it reachable while it is registered, and
            /// Dispose needs the same delegate to unregister.
            /// </summary>
            private static Vconf.VconfCallBack rotationChangeCallback;

            public LfdRotateManager()
            {
                rotationChangeCallback = OnMenuOrientationChanged;
                Vconf.NotifyKeyChanged(keyRotateType, rotationChangeCallback, IntPtr.Zero);
            }

            protected override void Dispose()
            {
                Vconf.IgnoreKeyChanged(keyRotateType, rotationChangeCallback);
                rotationChangeCallback = null;
            }

            public override RotationType CurrentRotationType
            {
                get
                {
                    int value = 0;
                    int ret = Vconf.GetInt(keyRotateType, out value);
                    // A failed read reports Rotate0; otherwise the stored integer is cast straight
                    // to RotationType.
                    if (ret == -1)
                    {
                        return RotationType.Rotate0;
                    }
                    return (RotationType)(value);
                }
            }

            void OnMenuOrientationChanged(IntPtr node, IntPtr userData)
            {
                // The value is read again here rather than taken from the callback arguments.
                RotationType rType = CurrentRotationType;
                NotiLogger.Info("Screen has been rotated " + rType);
                try
                {
                    // Exceptions thrown by subscribers are caught and logged so they do not leave
                    // the callback.
                    NotifyScreenRotated(rType);
                }
                catch (Exception)
                {
                    NotiLogger.Error("Invalid rotationType ");
                    return;
                }
            }
        }
    }
}
