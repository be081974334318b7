/*
 * Enums naming the service a channel function runs through (FuncService) and its request kind
 * (ActionType), plus a listener for context-aware events; each enum pins Unknown at 99.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public enum FuncService
    {
        TvApp,
        Mbr,
        Http,
        Rvu,
        TvKey,
        Unknown = 99
    }

    public enum ActionType
    {
        TunnerRequest,
        MbrRequest,
        HttpRequest,
        RvuRequest,
        TvKeyRequest,
        Unknown = 99
    }

    public interface IContextAwareEventListener
    {
        void OnContextAwareEvent(Tizen.TV.ContextAware.ContextAwareEventType type);
    }
}
