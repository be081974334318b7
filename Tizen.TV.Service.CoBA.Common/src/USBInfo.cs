using System;
using System.Collections.Generic;
using System.IO;
using Tizen.TV.Service.SourceList;
using Tizen.TV.System.Framework.Lwipc;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// USBInfo class for getting current information about USB. The class contains the name, mount path and total size of USB.
    /// </summary>
    public sealed class USBInfo
    {
        /// <summary>
        /// Caches only a positive readiness result; a negative one is checked again on every call.
        /// </summary>
        static bool sourceServiceReady = false;

        /// <summary>
        /// USB name for identifying current USB.
        /// </summary>
        public string Name { get; private set; } = null;

        /// <summary>
        /// USB mount path which has USB information.
        /// </summary>
        public string MountPath { get; private set; } = null;

        /// <summary>
        /// Total size of USB.
        /// </summary>
        public long TotalSize { get; private set; } = 0;

        /// <summary>
        /// Total free size of USB.
        /// </summary>
        public long TotalFreeSize { get; private set; } = 0;

        /// <summary>
        /// Used only by GetUSBs, which fills the properties through object initialisers.
        /// </summary>
        private USBInfo() { }

        /// <summary>
        /// Constructor for USBInfo which requires mount path to find USB's name and set total size.
        /// </summary>
        /// <param name="mountPath">Mount path of USB. </param>
        public USBInfo(string mountPath)
        {
            // This scans every drive, calling the source service on each construction.
            foreach (var usb in GetUSBs())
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
                // Also thrown when the source service is not ready, because GetUSBs then returns
                // an empty list.
                throw new ArgumentException("cannot find " + mountPath);
            }
        }

        /// <summary>
        /// Check if source service is ready.
        /// </summary>
        /// <returns>true if ready, false if not</returns>
        private static bool IsSourceServiceReady()
        {
            if (sourceServiceReady)
            {
                return true;
            }
            else
            {
                // 최초 한번만...
                if (Lwipc.WaitEvent("/tmp/source_service_ready", 0) == 0)
                {
                    FSLogger.Debug("Ready to use SourceList");
                    sourceServiceReady = true;
                    return true;
                }
                else
                {
                    FSLogger.Debug("SourceList is not ready yet!!!");
                    return false;
                }
            }
        }

        /// <summary>
        /// Get current USB information.
        /// </summary>
        /// <returns>List<USBInfo></returns>
        public static List<USBInfo> GetUSBs()
        {
            using (var mon = new CheckTime("USBInfo.GetUSBs"))
            {
                List<USBInfo> usbs = new List<USBInfo>();
                try
                {
                    if (!IsSourceServiceReady())
                    {
                        // Thrown only so that the shared catch below logs it and an empty list is
                        // returned.
                        throw new Exception("Source Serivce is not ready yet!!!");
                    }

                    List<SourceItem> sourceItemList;
                    using (new CheckDeadlock("SourceList.GetSourceList"))
                    {
                        Tizen.TV.Service.SourceList.SourceList.GetSourceList(out sourceItemList);
                        if (sourceItemList == null)
                        {
                            throw new global::System.InvalidOperationException("GetSourceList returns NULL");
                        }
                    }

                    foreach (SourceItem item in sourceItemList)
                    {
                        if (item.sourceType != global::System.Convert.ToInt32(SourceType.USB))
                        {
                            continue;
                        }

                        USBData usb;
                        using (new CheckDeadlock("SourceList.GetUsbData"))
                        {
                            Tizen.TV.Service.SourceList.SourceList.GetUsbData(item.uniqueKey, out usb);
                        }

                        // A USB source with no device data is skipped instead of ending the whole
                        // scan.
                        if (usb == null)
                        {
                            continue;
                        }

                        long totalSzie = 0;
                        long totalFreeSpace = 0;

                        // A DriveInfo failure on one device aborts the loop, so drives after it
                        // are left out of the returned list.
                        DriveInfo driveInfo = new DriveInfo(usb.devicePath);
                        totalSzie = driveInfo.TotalSize;
                        totalFreeSpace = driveInfo.TotalFreeSpace;

                        usbs.Add(new USBInfo { Name = item.detectedName, MountPath = usb.devicePath, TotalSize = totalSzie, TotalFreeSize = totalFreeSpace });
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(string.Format("Exception: {0}", e));
                }

                return usbs;
            }
        }
    }
}
