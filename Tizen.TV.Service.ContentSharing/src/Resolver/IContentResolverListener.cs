namespace Tizen.TV.Service.ContentSharing.Resolver
{
    using System;

    /// <summary>
    /// Interface to receive the event between framework and resolver
    /// <remarks>An application must implements this interface, and call <see cref="IContentResolver.SetListener"/> function.</remarks>
    /// </summary>
    public interface IContentResolverListener
    {
        /// <summary>
        /// Called when the request done.
        /// <remarks>When this method is called, must call <see cref="IContentResolver.GetResponseInfo"/> method to get response of the request</remarks>
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <see cref="RequestDoneEventArgs"/>
        /// <since_tizen>3</since_tizen>
        /// <app_private>public</app_private>
        void OnRequestDone(RequestDoneEventArgs e);

        /// <summary>
        /// Called when the ContentProvider is changed.
        /// </summary>
        /// <param name="e">EventArgs</param>
        /// <see cref="ContentProviderEventArgs"/>
        void OnContentProviderChanged(ContentProviderEventArgs e);

        /// <summary>
        /// Called when the CSFW is changed.
        /// </summary>
        void OnContentSharingFrameworkChanged();
    }
}
