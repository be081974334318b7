/*
 * Polls mounted USB drives on a background thread every 500 ms and reports changes to a single
 * registered callback. Each pass collects the mount paths containing "/opt/media/USBDrive" and
 * compares them with the previous pass. It then calls the callback with false for removed paths
 * and with true for added ones. The class is a process-wide singleton, and RegisterCallback has to
 * be called before the first change is seen, since the callback is invoked directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    public class UsbMonitoringService
    {
        /// <summary>
        /// connected is false for removals and true for additions; usbList holds only the paths
        /// that changed in that pass, not the full set.
        /// </summary>
        public delegate void UsbListChanged(bool connected, List<string> usbList);

        private UsbListChanged callback;
        /// <summary>
        /// Holds the mount paths seen on the previous pass; only the polling loop writes to it.
        /// </summary>
        private List<string> usbList = new List<string>();

        private static readonly UsbMonitoringService instance = new UsbMonitoringService();

        private bool working = false;

        private UsbMonitoringService() { }

        ~UsbMonitoringService()
        {
            callback = null;
        }

        public static UsbMonitoringService GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Each call starts another polling thread that shares usbList and callback.
        /// </summary>
        public void StartThread()
        {
            working = true;
            new Thread(UsbMonitoringThread).Start();
        }

        public void UsbMonitoringThread()
        {
            Logger.Debug("UsbMonitoringThread started!!!");
            while (working)
            {
                // The first check happens 500 ms after start, and usbList begins empty, so drives
                // already mounted then are reported as connected.
                Thread.Sleep(500);
                List<string> currentUsbList = new List<string>();

                foreach (USBInfo di in USBInfo.GetUSBs())
                {
                    if (di.MountPath.Contains("/opt/media/USBDrive"))
                    {
                        currentUsbList.Add(di.MountPath);
                    }
                }

                // Except is a set difference: previous [A, B] and current [B, C] give removed [A]
                // here and added [C] below, with duplicates collapsed.
                List<string> previousNotCurrent = usbList.Except(currentUsbList).ToList();
                if (previousNotCurrent.Count != 0)
                {
                    Logger.Debug("Disconnected USB");
                    foreach (string devName in previousNotCurrent)
                    {
                        Logger.Debug("previousNotCurrent : " + devName);
                    }
                    // Within one pass, removals are reported before additions.
                    callback(false, previousNotCurrent);
                }

                List<string> currentNotPrevious = currentUsbList.Except(usbList).ToList();
                if (currentNotPrevious.Count != 0)
                {
                    Logger.Debug("Connected USB");
                    foreach (string devName in currentNotPrevious)
                    {
                        Logger.Debug("currentNotPrevious : " + devName);
                    }
                    callback(true, currentNotPrevious);
                }

                // The list is refilled in place rather than reassigned, so the same instance is
                // kept for the next comparison.
                usbList.Clear();

                currentUsbList.ForEach((e) => {
                    usbList.Add(e);
                });

                currentUsbList.Clear();
                currentUsbList = null;
            }
        }

        public void RegisterCallback(UsbListChanged callback)
        {
            this.callback = callback;
        }
    }
}
