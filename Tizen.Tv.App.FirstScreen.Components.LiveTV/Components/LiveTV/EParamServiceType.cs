/*
 * Enums for channel-data services, function services and request action types; in each one,
 * members count up from 0 and Unknown is fixed at 99.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public enum EChannelService
    {
        PdbLiveTV,
        ContextAware,
        PdbTVPlus,
        WebAppAndPdbTVPlus,
        Unknown = 99
    }

    public enum EFuncService
    {
        TvApp,
        Mbr,
        Http,
        Rvu,
        TvKey,
        Unknown = 99
    }

    public enum EActionType
    {
        TunnerRequest,     //call /LiveTV-ServiceRequest
        MbrRequest,        //call /MBRxxx-ServiceRequest
        HttpRequest,       //call /HttpXXXX-ServiceRequest
        RvuRequest,        //call /RvuXXXX-ServiceRequest
        TvKeyRequest,      //call /TvKeyXXXX-ServiceRequest
        Unknown = 99
    }
}
