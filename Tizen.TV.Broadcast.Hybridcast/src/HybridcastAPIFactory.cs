using Tizen.TV.Broadcast.Hybridcast.Live;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Broadcast.Hybridcast.Thumbnail;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;

namespace Tizen.TV.Broadcast.Hybridcast
{
    /// <summary>
    /// Factory class to produce API instance that developer needed.
    /// </summary>
    public class HybridcastAPIFactory
    {
        /// <summary>
        /// Returns an instance of interface ITVPlus.
        /// </summary>
        /// <returns>An instance of interface ITVPlus.</returns>
        public static ITVPlus GetTVPlusAPI()
        {
            // Each getter returns a lazily created singleton whose first creation runs the
            // privilege check, so any of these getters can throw on first call.
            return (ITVPlus)FCTVPlus.Instance();
        }

        /// <summary>
        /// Returns an instance of interface IServicefinder.
        /// </summary>
        /// <returns>An instance of interface IServicefinder.</returns>
        public static IServiceFinder GetServiceFinderAPI()
        {
            // FCServiceFinder is not shown; the cast assumes its Instance result implements
            // IServiceFinder.
            return (IServiceFinder)FCServiceFinder.Instance();
            
        }

        /// <summary>
        /// Returns an instance of interface ILive.
        /// </summary>
        /// <returns>An instance of interface ILive.</returns>
        public static ILive GetLiveAPI()
        {
            return (ILive)FCLive.Instance();
        }

        /// <summary>
        /// Returns an instance of interface IEventSubscriber.
        /// </summary>
        /// <returns>An instance of interface IEventSubscriber.</returns>
        public static IEventSubscriber GetEventSubscriber()
        {
            // Returns the concrete singleton directly; it already implements IEventSubscriber, so
            // no cast is needed.
            return EventSubscriber.Instance();
        }

        /// <summary>
        /// Returns an instance of interface IThumbnail.
        /// </summary>
        /// <returns>An instance of interface IThumbnail.</returns>
        public static IThumbnail GetThumbnailAPI()
        {
            // Repeated calls return the same object, so the privilege check is not run again after
            // the first success.
            return (IThumbnail)FCThumbnail.Instance();
        }
    }
}
