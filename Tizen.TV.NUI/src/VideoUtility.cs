namespace Tizen.TV.NUI
{
    /// <summary>
    /// This is an event handler for the AsyncColorPicking callback.
    /// </summary>
    /// <param name="imagePath">The image path</param>
    /// <param name="color">Picked color of input image</param>
    /// <since_tizen> 9 </since_tizen>
    public delegate void ImageColorPickAsyncDelegate(string imagePath, Tizen.NUI.Color color);
}
