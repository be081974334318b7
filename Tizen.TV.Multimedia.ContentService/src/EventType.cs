namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// CSF event ids, as the native side sends them to the list, share and thumbnail callbacks.
    /// The values are the CSF event ids MyContents compares against.
    /// </summary>
    public enum EventType
    {
        RequestListSuccess = 0,
        RequestListFail = 1,
        RequestDetailSuccess = 2,
        RequestDetailFail = 3,
        ActSuccess = 4,
        ActFail = 5,
        DisconnectSuccess = 6,
        DisconnectFail = 7,
        RequestListEmpty = 8,
        RequestDetailEmpty = 9,
        ActProgressUpdate = 10,
        ShareDone = 11,
        ShareComplete = 12,
        ShareFail = 13,
        ShareSourceDeviceDisconnect = 14,
        ShareDestDeviceDisconnect = 15,
        SharePvrIsRecording = 16,
        ShareOneFileFinished = 17,
        ShareAllFileFinished = 18,
        ShareFileUpdate = 19,
        RaDeviceConnected = 20,
        RaDeviceDisconnected = 21,
        DlnaDeviceConnected = 22,
        DlnaDeviceDisconnected = 23,
        DlnaGetDeviceFinished = 24,
        RaDeviceDisconnectedAll = 25,
        RequestMetaSuccess = 26,
        RequestMetaFailed = 27,
        RequestMetaLatest = 28,
        RequestItemNotExist = 29,
        ThumbnailFinished = 100,
        ThumbnailFail = 101,
        ThumbnailUnknow = 102,
    }
}
