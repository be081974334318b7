namespace Tizen.TV.Service.ContentSharing.Provider
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Delegate function for forking.
    /// </summary>
    public delegate IContentProvider DelegateFork(ProviderHelper helper);
}
