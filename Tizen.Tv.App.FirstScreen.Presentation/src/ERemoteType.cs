/*
 * Remote control kinds that BPIBase.RemoteType reports.
 */
namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public enum ERemoteType
    {
        IR,
        Bluetooth,
        NONE
    }
}
