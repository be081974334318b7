namespace Tizen.TV.Service.ContentSharing.Resolver
{
    using System;
    using System.Threading.Tasks;
    using Tizen.TV.Service.ContentSharing.Common;

    /// <summary>
    /// This class provides the functions of ContentSharingFramework
    /// </summary>
    public interface IContentResolver : IDisposable
    {
        /// <summary>
        /// Get the ContentSharingFrameworkInfo registered in CSFW
        /// </summary>
        Task<ContentSharingFrameworkInfo> GetContentSharingFrameworkInfoAsync();

        /// <summary>
        /// Get the ContentProviderInfos registered in CSFW
        /// </summary>
        Task<ContentProviderInfo> GetContentProviderInfoAsync();

        /// <summary>
        /// Set the UserConfigurationInfo to content provider or content sharing framework
        /// </summary>
        /// <param name="configurationInfo"><see cref="UserConfigurationInfo"/></param>
        void SetUserConfigurationInfo(UserConfigurationInfo configurationInfo);

        /// <summary>
        /// This API should be used for to set the listener for notifying the state of Content Sharing Fremework.
        /// This API can be called multiple times most recent call is valid.
        /// </summary>
        /// <param name="listener"><see cref="IContentResolverListener"/></param>
        void SetListener(IContentResolverListener listener);

        /// <summary>
        /// Insert the sql information to CSFW.
        /// </summary>
        /// <param name="sql"><see cref="SqlInsert" /></param>
        Request Insert(SqlInsert sql);

        /// <summary>
        /// Query the sql information to CSFW.
        /// </summary>
        /// <param name="sql"><see cref="SqlQuery" /></param>
        Request Query(SqlQuery sql);

        /// <summary>
        /// Update the sql information to CSFW
        /// </summary>
        /// <param name="sql"><see cref="SqlUpdate" /></param>
        Request Update(SqlUpdate sql);

        /// <summary>
        /// Delete the sql information to CSFW
        /// </summary>
        /// <param name="sql"><see cref="SqlDelete" /></param>
        Request Delete(SqlDelete sql);

        /// <summary>
        /// Refresh the sql information to CSFW.
        /// </summary>
        /// <param name="sql"><see cref="SqlRefresh" /></param>
        Request Refresh(SqlRefresh sql);

        /// <summary>
        /// Get ResponseInfo
        /// Can http response value in JToken information using key attribute of ResponseInfo
        /// </summary>
        /// <param name="request"></param>
        /// <param name="responseInfo"></param>
        void GetResponseInfo(Request request, out ResponseInfo responseInfo);
    }
}
