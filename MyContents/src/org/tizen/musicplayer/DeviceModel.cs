/*
 * Stores the description of one storage or network device exactly as it was passed to the
 * constructor: display name, mount path, sizes, serial number, storage id, vendor name, type,
 * address and bus. Building an instance logs its display name and mount path at error level. No
 * accessors are declared here.
 */
namespace org.tizen.musicplayer
{
    /// <summary>
    /// Holds one storage or network device; ip and bQuavilorDevice are optional and default to
    /// empty and false.
    /// </summary>
    public class DeviceModel
    {
        private int index;
        private string displayName;
        private string mountPath;
        private int availableSize;
        private int totalSize;
        private string serialNumber;
        private string storageId;
        private string venderName;
        private int type;
        private int address;
        private int bus;
        private string ip;
        private bool bQuavilorDevice;

        /// <summary>
        /// Each argument is copied into the field of the same name with no checks, so null strings
        /// and negative sizes are stored as given.
        /// </summary>
        public DeviceModel(int index, string displayName, string mountPath, int availableSize, int totalSize, string serialNumber, string storageId, string venderName, int type, int address, int bus, string ip = "", bool bQuavilorDevice = false)
        {
            Logger.E("New DeviceModel displayName: " + displayName + " mountPath:" + mountPath);
            this.index = index;
            this.displayName = displayName;
            this.mountPath = mountPath;
            this.availableSize = availableSize;
            this.totalSize = totalSize;
            this.serialNumber = serialNumber;
            this.storageId = storageId;
            this.venderName = venderName;
            this.type = type;
            this.address = address;
            this.bus = bus;
            this.ip = ip;
            this.bQuavilorDevice = bQuavilorDevice;
        }
    }
}
