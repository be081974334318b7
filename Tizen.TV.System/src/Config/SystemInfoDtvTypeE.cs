namespace Tizen.TV.System.Config
{
    /// <summary>
    /// The digital broadcast family the device reports as its DTV type (system info), as CoBA's live TV
    /// function row tells the European set-top box key list apart.
    /// </summary>
    public enum SystemInfoDtvTypeE
    {
        EU,
    }
}
