/*
 * Defines SourceInfo, a mutable record of one input source's names, icons, connection, power, MBR
 * and USB details, plus Globals helpers that compare such records. IsMbrChanged and IsSameMbr
 * decide from type, MBR index and names whether two records describe the same MBR device or one
 * whose index moved. DictionaryEquals compares two dictionaries by content, and SourceInfo.Equals
 * compares most fields pairwise.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public static class Globals
    {
        internal static readonly string ULTRA_HD_BD_WITH_FUNCTIONS = "Ultra HD Blu-ray";
        internal static readonly string EMPTY = "";

        /// <summary>
        /// True when the type matches and the MBR index differs, provided the two names either both
        /// match or both differ. For example same type, a changed index, the same EditName but a
        /// new DetectedName gives false, because only one name changed.
        /// </summary>
        internal static bool IsMbrChanged(SourceInfo org, SourceInfo other)
        {
            // not need acquire lock, already applied in parents function!
            return (org.SourceType == other.SourceType
                && org.MbrActivityIndex != other.MbrActivityIndex
                && ( (org.EditName == other.EditName && org.DetectedName == other.DetectedName)
                    || (org.EditName != other.EditName && org.DetectedName != other.DetectedName)));
        }

        /// <summary>
        /// Same MBR means same type, same MBR index and same detected name; EditName is ignored, so
        /// a rename alone keeps this true.
        /// </summary>
        internal static bool IsSameMbr(SourceInfo org, SourceInfo other)
        {
            // not need acquire lock, already applied in parents function!
            return (org.SourceType == other.SourceType && org.MbrActivityIndex == other.MbrActivityIndex && org.DetectedName == other.DetectedName);
        }

        /// <summary>
        /// Extension method: equal references, two nulls included, match and a single null does
        /// not; then counts must agree and every left key must exist in right with a value equal
        /// under the default comparer, which with equal counts makes this a full two-way match.
        /// </summary>
        internal static bool DictionaryEquals<TKey, TValue>(this Dictionary<TKey, TValue> left, Dictionary<TKey, TValue> right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (left == null || right == null)
            {
                return false;
            }

            if (left.Count != right.Count)
            {
                return false;
            }

            EqualityComparer<TValue> valueComparer = EqualityComparer<TValue>.Default;

            foreach (KeyValuePair<TKey, TValue> kvp in left)
            {
                TValue value;
                if (!right.TryGetValue(kvp.Key, out value) || !valueComparer.Equals(kvp.Value, value))
                {
                    return false;
                }
            }
            return true;
        }

        public static readonly string HOTPLUG_POSTFIX = "++hotplug";
    }

    public sealed class SourceInfo : IEquatable<SourceInfo>
    {
        public SourceType SourceType { get; set; } = SourceType.Undefined;
        public string EditName { get; set; } = null;
        public string DetectedName { get; set; } = null;
        public string IconPath { get; set; } = null;
        public string LauncherFocusedIconPath { get; set; } = null;
        public string LauncherUnfocusedIconPath { get; set; } = null;
        public string OrgIconPath { get; set; } = null;
        /// <summary>
        /// Starts as an empty dictionary rather than null, unlike the string properties.
        /// </summary>
        public Dictionary<string, string> EditIconPath { get; set; } = new Dictionary<string, string>();
        public string UniqueKey { get; set; } = null;
        public bool ConnectionState { get; set; } = false;
        public SourcePowerState PowerState { get; set; } = SourcePowerState.Unknown;
        public SourceMbrActivityIndex MbrActivityIndex { get; set; } = SourceMbrActivityIndex.Invalid;
        public string UsbCalledApp { get; set; } = null;
        public string UsbDeviceType { get; set; } = null;
        public string UsbDeviceName { get; set; } = null;
        public string UsbVendorName { get; set; } = null;
        public string UsbDevicePath { get; set; } = null;
        public SourceCategory SourceCategory { get; set; } = SourceCategory.None;
        public string EditDeviceType { get; set; } = null;
        public SourceMbrActivityMode MbrActivityMode { get; set; } = SourceMbrActivityMode.None;
        public SourceCondition Conditions { get; set; } = SourceCondition.None;
        public string ExtraPreSourceID = null;

        /// <summary>
        /// Compares the properties pairwise, but EditIconPath and the ExtraPreSourceID field take
        /// no part, so records differing only there compare equal.
        /// </summary>
        public bool Equals(SourceInfo other)
        {
            return this.SourceType == other.SourceType
                && this.EditName == other.EditName
                && this.DetectedName == other.DetectedName
                && this.IconPath == other.IconPath
                && this.LauncherFocusedIconPath == other.LauncherFocusedIconPath
                && this.LauncherUnfocusedIconPath == other.LauncherUnfocusedIconPath
                && this.OrgIconPath == other.OrgIconPath
                && this.UniqueKey == other.UniqueKey
                && this.ConnectionState == other.ConnectionState
                && this.PowerState == other.PowerState
                && this.MbrActivityIndex == other.MbrActivityIndex
                && this.UsbCalledApp == other.UsbCalledApp
                && this.UsbDeviceType == other.UsbDeviceType
                && this.UsbDeviceName == other.UsbDeviceName
                && this.UsbVendorName == other.UsbVendorName
                && this.UsbDevicePath == other.UsbDevicePath
                && this.SourceCategory == other.SourceCategory
                && this.EditDeviceType == other.EditDeviceType
                && this.MbrActivityMode == other.MbrActivityMode
                && this.Conditions == other.Conditions;
        }
    }
}
