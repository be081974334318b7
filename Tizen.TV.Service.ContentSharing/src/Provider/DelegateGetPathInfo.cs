namespace Tizen.TV.Service.ContentSharing.Provider
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Delegate function for getting path information of Content Provider.
    /// </summary>
    public delegate bool DelegateGetPathInfo(out string basePath, out long availSize);
}
