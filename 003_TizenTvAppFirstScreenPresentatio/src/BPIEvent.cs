namespace Tizen.Tv.App.FirstScreen.Presentation
{
    /// <summary>
    /// Remote keys and show or hide transitions reported to every registered OnBPIListener.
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
        BixbyChooserRequest,
        BixbyChooserHide,
        BixbyChooserDestroy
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
