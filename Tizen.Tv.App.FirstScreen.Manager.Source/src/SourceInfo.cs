/*
 * Holds one source entry's settings and state, with three comparisons: Equals for a full match,
 * and IsMbrChanged and IsSameMbr for MBR-focused checks.
 */
using System;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    using Common;

    public class SourceInfo : IEquatable<SourceInfo>
    {
        public ESourceType SourceType { get; set; } = ESourceType.Undefined;
        public string EditName { get; set; } = null;
        public string DetectedName { get; set; } = null;
        public string IconPath { get; set; } = null;
        public string OrgIconPath { get; set; } = null;
        public Dictionary<string, string> EditIconPath { get; set; } = new Dictionary<string, string>();
        public string UniqueKey { get; set; } = null;
        public bool ConnectionState { get; set; } = false;
        public ESourcePowerState PowerState { get; set; } = ESourcePowerState.Unknown;
        public ESourceMbrActivityIndex MbrActivityIndex { get; set; } = ESourceMbrActivityIndex.Invalid;
        public string UsbCalledApp { get; set; } = null;
        public string UsbDeviceType { get; set; } = null;
        public string UsbDeviceName { get; set; } = null;
        public string UsbVendorName { get; set; } = null;
        public string UsbDevicePath { get; set; } = null;

        public ESourceCategory SourceCategory { get; set; } = ESourceCategory.None;
        public string EditDeviceType { get; set; } = null;
        public ESourceMbrActivityMode MbrActivityMode { get; set; } = ESourceMbrActivityMode.None;
        public ESourceCondition Conditions { get; set; } = ESourceCondition.None;

        /// <summary>
        /// ExtraPreSourceID, like EditIconPath, is not part of any comparison in this class.
        /// </summary>
        public string ExtraPreSourceID = null;

        /// <summary>
        /// Compares every listed property by value, with strings compared by content. EditIconPath
        /// and ExtraPreSourceID are left out, so two entries that differ only there are equal. A
        /// null argument throws at the first member access.
        /// </summary>
        public bool Equals(SourceInfo other)
        {
            return this.SourceType == other.SourceType &&
                this.EditName == other.EditName &&
                this.DetectedName == other.DetectedName &&
                this.IconPath == other.IconPath &&
                this.OrgIconPath == other.OrgIconPath &&
                this.UniqueKey == other.UniqueKey &&
                this.ConnectionState == other.ConnectionState &&
                this.PowerState == other.PowerState &&
                this.MbrActivityIndex == other.MbrActivityIndex &&
                this.UsbCalledApp == other.UsbCalledApp &&
                this.UsbDeviceType == other.UsbDeviceType &&
                this.UsbDeviceName == other.UsbDeviceName &&
                this.UsbVendorName == other.UsbVendorName &&
                this.UsbDevicePath == other.UsbDevicePath &&

                this.SourceCategory == other.SourceCategory &&
                this.EditDeviceType == other.EditDeviceType &&
                this.MbrActivityMode == other.MbrActivityMode &&
                this.Conditions == other.Conditions
                ;
        }

        /// <summary>
        /// True when the source type matches and the MBR index differs, provided the names either
        /// both stayed the same or both changed. For example, an unchanged EditName with a
        /// different DetectedName gives false.
        /// </summary>
        public bool IsMbrChanged(SourceInfo other)
        {
            return this.SourceType == other.SourceType &&
                this.MbrActivityIndex != other.MbrActivityIndex &&
                ((this.EditName == other.EditName && this.DetectedName == other.DetectedName) || this.EditName != other.EditName && this.DetectedName != other.DetectedName)
                ;
        }

        /// <summary>
        /// Matches on source type, MBR index and detected name only. A different EditName still
        /// counts as the same MBR.
        /// </summary>
        public bool IsSameMbr(SourceInfo other)
        {
            return this.SourceType == other.SourceType &&
                this.MbrActivityIndex == other.MbrActivityIndex &&
                this.DetectedName == other.DetectedName
                ;
        }
    }
}
