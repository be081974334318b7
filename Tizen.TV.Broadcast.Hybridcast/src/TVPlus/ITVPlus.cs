using Tizen.TV.Broadcast.Hybridcast;

namespace Tizen.TV.Broadcast.Hybridcast.TVPlus
{
    /// <summary>
    /// Define the channel logo size in TV+.
    /// </summary>
    /// <remarks>
    /// The file path of channel logo size consists as following, 
    ///   /usr/tv-logoes/[Operator]/[ChannelLogoSize]_[filename].png
    ///   Example : /usr/tv-logoes/SATL/82x82_ORL1.jpg 
    /// </remarks>
    public enum ChannelLogoSize : int
    {
        /// <summary>
        /// Size166x60 channel logo size
        /// </summary>
        Size166x60 = 10,
        /// <summary>
        /// Size111x40 channel logo size
        /// </summary>
        Size111x40 = 11,
        /// <summary>
        /// Size140x140 channel logo size
        /// </summary>
        Size140x140 = 12,
        /// <summary>
        /// Size94x94 channel logo size
        /// </summary>
        Size94x94 = 13,
        /// <summary>
        /// Size124x124 channel logo size
        /// </summary>
        Size124x124 = 14,
        /// <summary>
        /// Size82x82 channel logo size
        /// </summary>
        Size82x82 = 15,
        /// <summary>
        /// Size180x180 channel logo size
        /// </summary>
        Size180x180 = 21,
        /// <summary>
        /// Size120x120 channel logo size
        /// </summary>
        Size120x120 = 22,
        /// <summary>
        /// Size140x180 channel logo size
        /// </summary>
        Size140x180 = 23,
        /// <summary>
        /// Size94x120 channel logo size
        /// </summary>
        Size94x120 = 24,
        /// <summary>
        /// Size332x120 channel logo size
        /// </summary>
        Size332x120 = 35,
        /// <summary>
        /// Size200x72 channel logo size.
        /// </summary>
        Size200x72 = 36,
        /// <summary>
        /// Size100x100 channel logo size.
        /// </summary>
        Size100x100 = 39,
        /// <summary>
        /// Size168x168 channel logo size
        /// </summary>
        Size168x168 = 41
    }

    /// <summary>
    /// Interface for TVPlus Service
    /// </summary>
    public interface ITVPlus
    {
        /// <summary>
        /// Gets the channel logo path in TV+.
        /// </summary>
        /// <param name="serviceId">The service id of TV+.</param>
        /// <param name="logoSize">The size of the channel logo in TV+. </param>
        /// <param name="channelLogoPath">The file path of channel logo.</param>
        /// <returns>True if the call succeeds, false otherwise <see cref="TVPlusException"/>.</returns>
        /// <exception cref="InvalidParameterException">
        /// Invalid parameter is given.
        /// </exception>
        /// <exception cref="OperationFailedException">
        /// An execution run is failed.
        /// </exception>
        /// <seealso cref="ChannelLogoSize"/>
        bool GetChannelLogo(ulong serviceId, ChannelLogoSize logoSize, out string channelLogoPath);
        /// <summary>
        /// Sets the Mytvplus.
        /// </summary>
        /// <param name="condition">Add <see langword="true"/>,Delete <see langword="false"/>.</param>
        /// <returns>True if the call succeeds,otherwise false<see cref="TVPlusException"/></returns>
        /// <exception cref="OperationFailedException">An execution run is failed.</exception>
        bool SetMyTvplus(bool condition);
        /// <summary>
        /// Gets the file path of TvplusPreviewData.
        /// </summary>
        /// <param name="outData">The json data of TvplusPreviewData</param>
        /// <returns>True if the call succeeds,otherwise false<see cref="TVPlusException"/></returns>
        /// <exception cref="OperationFailedException">An execution run is failed.</exception>
        bool GetTvplusPreviewData(out string outData);
        /// <summary>
        /// Set deeplink info which includes the source service reference information in the deeplink interface.
        /// </summary>      
        /// <param name="deepLinkInfo">DeepLink info(including type information).</param>
        /// <returns>True if the call succeeds,otherwise false<see cref="TVPlusException"/></returns>
        /// <exception cref="IvalidParameterException">Invalid parameter is given.</exception>
        bool SetDeepLink(string deepLinkInfo);
        /// <summary>
        /// Sets the On/Off of TV+.
        /// </summary>
        /// <param name="onoff"> On/Off</param>
        /// <returns>True if the call succeeds,otherwise false<see cref="TVPlusException"/></returns>
        /// <exception cref="OperationFailedException">An execution run is failed.</exception>
        bool SetTVPlusOnOff(bool onoff);

    }
}
