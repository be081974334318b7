/*
 * Builds snapshots of attached USB storage by querying the TV source list, keeping USB-type
 * sources that have USB data, and reading each device path's total and free space through
 * DriveInfo. GetUSBs refuses to query until the source service has signalled readiness. It never
 * throws: errors are logged, and whatever was collected so far is returned. The public constructor
 * looks up one device by mount path from a fresh GetUSBs call, while the private one serves the
 * object initializer inside GetUSBs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.TV.Service.SourceList;
using Tizen.TV.System.Framework.Lwipc;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public sealed class USBInfo
    {
        /// <summary>
        /// Set once the readiness event has been seen and never reset, so later calls skip the
        /// check.
        /// </summary>
        static bool sourceServiceReady = false;

        public static List<USBInfo> GetUSBs()
        {
            using (new CheckTime("USBInfo.GetUSBs", "GetUSBs"))
            {
                List<USBInfo> listUSB = new List<USBInfo>();
                try
                {
                    if (IsSourceServiceReady() == false)
                    {
                        // Caught by the handler below, so a service that is not ready produces an
                        // empty list rather than an exception.
                        throw new Exception("Source Serivce is not ready yet!!!");
                    }

                    List<SourceItem> listSource;
                    using (new CheckDeadlock("SourceList.GetSourceList", "GetUSBs"))
                    {
                        SourceList.GetSourceList(out listSource);
                        if (null == listSource)
                        {
                            throw new InvalidOperationException("GetSourceList returns NULL");
                        }
                    }

                    // The try covers the whole loop, so an exception for one source stops
                    // enumeration and keeps only the devices added before it.
                    foreach (SourceItem item in listSource)
                    {
                        if (item.sourceType != Convert.ToInt32(SourceType.USB))
                            continue;

                        USBData usbData;
                        using (new CheckDeadlock("SourceList.GetUsbData", "GetUSBs"))
                        {
                            SourceList.GetUsbData(item.uniqueKey, out usbData);
                            if (null == usbData)
                                continue;
                        }

                        long totalSize = 0;
                        long freeSpace = 0;

                        DriveInfo drive = new DriveInfo(usbData.devicePath);
                        totalSize = drive.TotalSize;
                        freeSpace = drive.TotalFreeSpace;

                        listUSB.Add(new USBInfo() { Name = item.detectedName, MountPath = usbData.devicePath, TotalSize = totalSize, TotalFreeSize = freeSpace });
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(string.Format("Exception: {0}", e));
                }

                return listUSB;
            }
        }

        private static bool IsSourceServiceReady()
        {
            if (sourceServiceReady)
            {
                return true;
            }
            else
            {
                // Checks the readiness event with a second argument of 0; only a return of 0
                // counts as ready, and a not-ready result is not cached, so the next call checks
                // again.
                if (Lwipc.WaitEvent("/tmp/source_service_ready", 0) == 0)
                {
                    Logger.Debug("Ready to use SourceList");
                    sourceServiceReady = true;
                    return sourceServiceReady;
                }
                else
                {
                    Logger.Debug("SourceList is not ready yet!!!");
                    return false;
                }
            }
        }

        public string Name { get; private set; } = null;

        public string MountPath { get; private set; } = null;

        public long TotalSize { get; private set; } = 0;

        public long TotalFreeSize { get; private set; } = 0;

        /// <summary>
        /// Mount paths are compared by exact string equality and the first match wins. No match
        /// throws ArgumentException, and that includes the empty list returned when the service is
        /// not ready.
        /// </summary>
        public USBInfo(string mountPath)
        {
            List<USBInfo> listUSB = GetUSBs();
            foreach (USBInfo usb in listUSB)
            {
                if (usb.MountPath == mountPath)
                {
                    Name = usb.Name;
                    MountPath = usb.MountPath;
                    TotalSize = usb.TotalSize;
                    TotalFreeSize = usb.TotalFreeSize;
                    break;
                }
            }

            if (Name == null || MountPath == null)
            {
                throw new System.ArgumentException(string.Format("cannot find {0}", mountPath));
            }
        }

        /// <summary>
        /// Lets GetUSBs create instances through an object initializer without a device lookup.
        /// </summary>
        private USBInfo()
        {
        }
    }
}
