namespace Tizen.Tv.App.FirstScreen.Presentation
{
    /// <summary>
    /// Remote keys, show or hide transitions, the end of a channel scan and the Bixby chooser
    /// requests, reported to every registered OnBPIListener.
    /// </summary>
    public enum BPIEvent
    {
        Unknown,
        KeyBack,
        KeyHome,
        KeySource,
        KeyExit,
        Show,
        ShowFinished,
        Hide,
        HideTimeOut,
        ShowPopup,
        HidePopup,
        ChannelScanFinished,
        BixbyChooserRequest,
        BixbyChooserHide,
        BixbyChooserDestroy,
        COLD_BOOT,
        SYSTEM_INFO_READY
    };

    public interface OnBPIListener
    {
        void OnBPIEvent(BPIEvent e);
    }


    /// <summary>
    /// Returns false when the size is unknown; width and height are set in every case, as out
    /// parameters require.
    /// </summary>
    public delegate bool GetImageSizeHandler(string url, out int width, out int height);
    public delegate string GetPathHandler(string url, bool requestNotify);
    public delegate void BPIEventDelegate(BPIEvent e);
}
