using System.IO;
using Xunit;

namespace Tests
{
    public class FSWidgetTests
    {
        const string Program = "Tizen.TV.Service.CoBA.Core/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll";
        const string AppData = "/home/owner/apps_rw/com.quavilor.tv.coba";
        const string ServiceLoadCount = "/tmp/csfs_service_load";

        // CoBA's start loads the widget of the package device.json marks support-fs-widget=true from its shared/res/,
        // and the widget registers its two commands with the core's service manager.
        [Fact]
        public void StartLoadsTheWidgetWhichRegistersItsCommands()
        {
            bool hadData = Directory.Exists(AppData), hadCount = File.Exists(ServiceLoadCount);
            try
            {
                StandInRun.Run(Program, "wait 1000\nexit\n");
                Assert.Contains("FSWidget.cs: Load", StandInRun.LastError);
                Assert.Contains("RegisterCommand, command:launch_edit_source_popup", StandInRun.LastError);
                Assert.Contains("RegisterCommand, command:launch_usb_detail_info", StandInRun.LastError);
            }
            finally
            {
                if (!hadData && Directory.Exists(AppData))
                    Directory.Delete(AppData, true);
                if (!hadCount)
                    File.Delete(ServiceLoadCount);
            }
        }
    }
}
