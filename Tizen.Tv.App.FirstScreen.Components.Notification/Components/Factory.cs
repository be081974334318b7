/*
 * Registers the notification tile with the component version manager under its class ID, so
 * instances are created through CompNotification.Alloc.
 */
using Tizen.Tv.App.FirstScreen.Components.Notification;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class Factory : IComponentFactory
    {
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            cvm.Add(CompNotification.CLASS_ID, new ComponentAgent(
                new DelegateFork(CompNotification.Alloc), 1));

            return true;
        }
    }
}
