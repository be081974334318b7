namespace Tizen.TV.Service.ContentSharing.Provider
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Tizen.TV.Service.ContentSharing.Resolver;

    /// <summary>
    /// Interface of IContentProvider.
    /// </summary>
    public interface IContentProvider
    {
        /// <summary>
        /// This API should be used for to set the listener for notifying the state of Content Provider.
        /// This API can be called multiple times most recent call is valid.
        /// </summary>
        void SetListener(IContentProviderListener listener);

        /// <summary>
        /// Sets UserConfigurationInfo.
        /// </summary>
        void SetUserConfigurationInfo(UserConfigurationInfo configurationInfo);

        /// <summary>
        /// Insert the content of contents.
        /// </summary>
        /// <param name="sql">information about contents user want to insert</param>
        /// <param name="cb">call back to notify that the request is done asynchronously</param>
        /// <param name="userData">data that would be given from cb when request done</param>
        void Insert(SqlInsert sql, IRequestCallback cb, object userData);

        /// <summary>
        /// Query the contents that are registered to Content Provider
        /// </summary>
        /// <param name="sql">information about contents user want to query<see cref="SqlQuery"/></param>
        /// <param name="cb">call back to notify that the request is done asynchronously</param>
        /// <param name="userData">data that would be given from cb when request done</param>
        void Query(SqlQuery sql, IRequestCallback cb, object userData);

        /// <summary>
        /// Update the eixsted items with given information.
        /// </summary>
        /// <param name="sql">information about contents user want to update</param>
        /// <param name="cb">call back to notify that the request is done asynchronously</param>
        /// <param name="userData">data that would be given from cb when request done</param>
        void Update(SqlUpdate sql, IRequestCallback cb, object userData);

        /// <summary>
        /// Delete the contents that are registered to Content Provider.
        /// </summary>
        /// <param name="sql">information about contents user want to delete</param>
        /// <param name="cb">call back to notify that the request is done asynchronously</param>
        /// <param name="userData">data that would be given from cb when request done</param>
        void Delete(SqlDelete sql, IRequestCallback cb, object userData);

        /// <summary>
        /// Refresh the changed item since last refresh.
        /// </summary>
        /// <param name="sql">filter about items user want to refresh</param>
        /// <param name="cb">call back to notify that the request is done asynchronously</param>
        /// <param name="userData">data that would be given from cb when request done</param>
        void Refresh(SqlRefresh sql, IRequestCallback cb, object userData);

        /// <summary>
        /// Notify Event with eventType
        /// </summary>
        /// <param name="eventType">EventType</param>
        /// <param name="param">Parameter</param>
        void NotifyEvent(string eventType, params object[] param);
    }
}
