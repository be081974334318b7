// Namespaces the app's files name in their using directives and take nothing from here: declared so that those
// directives resolve.
namespace Tizen.TV.System.Wifi
{
}

namespace Tizen.TV.System.Notifications
{
}

namespace Tizen.TV.UIControl
{
}

namespace XBook.Interfaces
{
}

namespace Com.Quavilor.TV.NotificationApp.Utils
{
}

namespace Com.Quavilor.TV.NotificationApp.Renderer
{
}

namespace Com.Quavilor.TV.NotificationApp.ViewController
{
}

namespace Com.Quavilor.TV.NotificationApp.NotificationEventListener
{
}

namespace Com.Quavilor.TV.NotificationApp.Views.Components
{
}
