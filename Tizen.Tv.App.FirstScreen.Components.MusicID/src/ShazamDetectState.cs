/*
 * Steps of music detection: idle, detecting or fetching the last result, then done with or without
 * data.
 */
namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public enum ShazamDetectState
    {
        NotStart = 0,
        Detecting,
        GettingLast,
        DetectedNoData,
        DetectedWithData,
        GetLastDetectNoData,
        GetLastDetectWithData
    }
}
