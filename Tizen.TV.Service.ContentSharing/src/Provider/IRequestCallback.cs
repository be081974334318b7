namespace Tizen.TV.Service.ContentSharing.Provider
{
    using Tizen.TV.Service.ContentSharing.Resolver;

    /// <summary>
    /// Interface of callback method to notify that the request is done asynchronously.
    /// </summary>
    public interface IRequestCallback
    {
        /// <summary>
        /// This method is called when the request to content provider is done.
        /// </summary>
        /// <param name="e">Request done event argument containing the state of done, RequestID and etc<see cref="RequestDoneEventArgs"/></param>
        /// <param name="userData">userData given when the request is made</param>
        bool OnRequestDone(RequestDoneEventArgs e, object userData);
    }
}
