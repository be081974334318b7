using System.Collections.Generic;
using Tizen.TV.Broadcast.Hybridcast.Types;

namespace Tizen.TV.Broadcast.Hybridcast.Live
{
    /// <summary>
    /// Interface for live hybridcast.
    /// </summary>
    public interface ILive
    {
        /// <summary>
        /// Get the configuration of live content.
        /// </summary>
        /// <param name="activityID">Slot of content provided by live.</param>
        /// <param name="config">Configuration of live content<see cref="LiveMSOConfigAttribute"/></param>
        /// <returns>True if the call succeeds, false otherwise <see cref="TVPlusException"/>.</returns> 
        /// <exception cref="IvalidParameterException">Invalid parameter is given.</exception> 
        bool GetLiveContentConfig(LiveContentActivity activityID, out LiveMSOConfigAttribute config);
        /// <summary>
        /// Get the no-featured channel list
        /// </summary>
        /// <param name="activityID">Slot of content provided by live.</param>
        /// <param name="channels">No-featured cahnnel list<see cref="LiveChannelAttribute"/></param>
        /// <returns>True if the call is ok, false otherwise <see cref="TVPlusException"/>.</returns>
        /// <exception cref="IvalidParameterException">Invalid parameter is given</exception>
        bool GetTunableChannelList(LiveContentActivity activityID, out List<LiveChannelAttribute> channels);
        /// <summary>
        /// Get the featured channel list
        /// </summary>
        /// <param name="activityID">Slot of content provided by live.</param>
        /// <param name="channels">No-featured cahnnel list<see cref="LiveChannelAttribute"/></param>
        /// <returns>True if the call is ok, false otherwise <see cref="TVPlusException"/>.</returns>
        /// <exception cref="IvalidParameterException">Invalid parameter is given</exception>
        bool GetFeaturedChannels(LiveContentActivity activityID, out List<LiveChannelAttribute> channels);

        /// <summary>
        /// No support yet.
        /// </summary>
        bool NotifyPreviewDownloaderFinish(string appID);
    }
}
