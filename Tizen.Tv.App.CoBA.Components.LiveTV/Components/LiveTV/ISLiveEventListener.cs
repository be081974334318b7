using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// Event listener interface of preview event of props.
    /// </summary>
    public interface ISLiveEventListener
    {
        /// <summary>
        /// Called with the preview event arguments for each event.
        /// </summary>
        void OnSLiveEvent(SLiveEventArgs args);
    }
}
