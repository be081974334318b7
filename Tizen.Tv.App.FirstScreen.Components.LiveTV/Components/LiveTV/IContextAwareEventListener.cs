/*
 * Callback contract for receiving context-aware events by their type.
 */
using Tizen.TV.ContextAware;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public interface IContextAwareEventListener
    {
        void OnContextAwareEvent(ContextAwareEventType type);
    }
}
