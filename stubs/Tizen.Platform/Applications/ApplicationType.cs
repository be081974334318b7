// Stands in for the TV platform: the kinds of app a package holds (device.json "apps" "component": ui, service, widget, watch).
namespace Tizen.Applications
{
    public enum ApplicationType
    {
        All = 0,
        Ui = 1,
        Service = 2,
        Widget = 3,
        Watch = 4,
    }
}
