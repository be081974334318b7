namespace Tizen.TV.NUI
{
    /// <summary>
    /// Where a shared file is stored: the TV's own storage, an external (USB) drive, a DLNA server, a camera (PTP or
    /// MTP), a disc, or a Smart View source (a mobile's or a PC's).
    /// </summary>
    public enum StorageType
    {
        Internal = 0,
        External = 1,
        Dlna = 2,
        PTP = 3,
        Remote_video = 4,
        Remote_windows = 5,
        Optical = 6,
        Mtp = 7,
    }
}
