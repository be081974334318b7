namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Media type as CSF counts it. The values are those MyContents uses for CSF media types;
    /// 4 is not a media type here.
    /// </summary>
    public enum MediaType
    {
        Video = 0,
        Photo = 1,
        Music = 2,
        PVR = 3,
        SCSA = 5,
    }
}
