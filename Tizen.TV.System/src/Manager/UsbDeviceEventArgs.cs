namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// The interface represents USB device event arguments that includes USB signal id.
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public class UsbDeviceSignalIDEventArgs : UsbDeviceEventArgs
    {
        /// <summary>
        /// Signal id.
        /// </summary>
        /// <since_tizen> 4</since_tizen>
        public int SignalId { get; internal set;}

        /// <summary>
        /// A string that represents the current interface.
        /// </summary>
        /// <returns>A string that represents the current interface.</returns>
        /// <since_tizen> 4</since_tizen>
        public override string ToString() {
            // Adds the signal id as one more line under the text the base class builds, so the id
            // shows up in logs next to the shared device details.
            return base.ToString() + "\nSignal Id: " + SignalId;
        }
    }
    /// <summary>
    /// The interface represents USB device change event arguments that includes mount path information.
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public class UsbDeviceMountPathEventArgs : UsbDeviceChangeEventArgs
    {
        /// <summary>
        /// Disk mount path.
        /// </summary>
        /// <since_tizen> 4</since_tizen>
        public string MountPath { get; internal set;}

        /// <summary>
        /// A string that represents the current interface.
        /// </summary>
        /// <returns>A string that represents the current interface.</returns>
        /// <since_tizen> 4</since_tizen>
        public override string ToString() {
            // Adds the mount path under the base change-event text. A null MountPath becomes an
            // empty string in the concatenation rather than throwing.
            return base.ToString() + "\nMount path: " + MountPath;
        }
    }
}
