using Tizen.TV.Broadcast.Hybridcast.Types;

namespace Tizen.TV.Broadcast.Hybridcast.Live
{
    /// <summary>
    /// Interface for content and points live hybridcast
    /// </summary>
    public interface IServiceFinder
    {
        /// <summary>
        /// API to find a FMP channel by service ID
        /// </summary>
        /// <remarks>
        /// Application can find out a FMP channel by service ID 
        /// using return value from this method 
        /// e.q. if the FIRecordManager returns result with service ID 
        /// (result.recordSets.item(i).channelId) because AP wants to change  
        /// the current channel to the channel with the FMP channel attributes. 
        /// Get a FMP channel by FIFcServiceFinder.GetLiveChannelByServiceId() 
        /// and use this output for getting FMP channel attributes. 
        /// </remarks>
        /// <param name="activityID">Slot of content provided by live.</param>
        /// <param name="serviceID">Channel ID of the event which is provided from FIFcRecordManager().QueryEventRecords()</param>
        /// <param name="liveChannel">live channel attribute<see cref="TVPlusException"/></param>
        /// <returns>True, if the call is ok, otherwise false.</returns> 
        /// <exception cref="IvalidParameterException">Invalid parameter is given.</exception>
        bool GetLiveChannelByServiceID(LiveContentActivity activityID, ulong serviceID, out LiveChannelAttribute liveChannel);

        /// <summary>
        /// API to get a service ID by FMP channel
        /// </summary>
        /// <remarks>
        /// Application uses this API when record events using WatchList. 
        /// At first, Application gets the FMP channel using event::notifyChannelTuned(). 
        /// Then Application gets the serviceId using GetServiceIDByLiveChannel() because 
        /// Program::record() takes serviceID as input, not FMP channel. 
        /// </remarks>
        /// <param name="activityID">Slot of content provided by live.</param>
        /// <param name="liveChannel">Channel which is provided from single_program::notifyChannelTuned().</param>
        /// <param name="serviceID">Channel ID of event.</param>
        /// <returns>True if the call is OK, otherwise false.</returns> 
        /// <exception cref="IvalidParameterException">Invalid parameter is given.</exception>
        bool GetServiceIDByLiveChannel(LiveContentActivity activityID, LiveChannelAttribute liveChannel, out ulong serviceID);
        /// <summary>
        /// API to get a service ID by program source ID
        /// </summary>
        /// <remarks>
        /// Application("watching application" such as preview or HbbTV)  
        /// can recovery the channel using the service ID when the service 
        /// ID is stored on the application side
        /// </remarks>
        /// <param name="activityID">Slot of content provided by live.</param>
        /// <param name="programSourceID">Program source ID of channel.</param>
        /// <param name="serviceID"><see cref="TVPlusException"/>Channel ID of event.</param>
        /// <returns>True if the call is OK, otherwise false and serviceID is set to 0.</returns>
        /// <exception cref="InvalidParameterException">Invalid parameter is given.</exception>
        /// <exception cref="OperationFailedException">An execution run is failed.</exception>
        bool GetServiceIDByProgramSourceID(LiveContentActivity activityID, string programSourceID, out ulong serviceID);

    }

}
