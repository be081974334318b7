/*
 * Program entry: runs the notification service app until its main loop ends, then disposes it.
 */
using Tizen.Applications;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    internal class MainClass
    {
        static void Main(string[] args)
        {
            var app = new NotificationServiceApp();
            app.Run(args);
            app.Dispose();
        }
    }
}
