/*
 * Callback contract for objects that handle an SLiveEventArgs event.
 */
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public interface ISLiveEventListener
    {
        void OnSLiveEvent(SLiveEventArgs args);
    }
}
