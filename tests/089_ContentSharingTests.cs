using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using Tizen.TV.Service.ContentSharing;
using Tizen.TV.Service.ContentSharing.Resolver;
using Xunit;

namespace Tests
{
    public class ContentSharingTests
    {
        const string Framework = "stubs/ContentSharingFramework/bin/Debug/net10.0/ContentSharingFramework.dll";
        const string Client = "tests/ContentSharingApp/bin/Debug/net10.0/ContentSharingApp.dll";
        const string Default = "http://tizen.org/appcontrol/operation/default";

        // A request's result, a provider event and the provider list that the framework leaves in shared memory are
        // read back; an object of a type the framework never writes is not.
        [Fact]
        public void SharedMemoryReadsTheFrameworksMessagesOnly()
        {
            AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
            Tizen.TV.Service.CoBA.Common.FSEventManager.Initialize();
            string path = Path.GetTempFileName();
#pragma warning disable SYSLIB0011
            void Write(object message) { using var file = File.Create(path); new BinaryFormatter().Serialize(file, message); }
            try
            {
                Write(new RequestDoneEventArgs { RequestID = "r1", Result = true, ContentInfoKeyList = new List<string> { "title" },
                    ContentInfoList = new Dictionary<string, List<string>> { { "title", new List<string> { "Harbour at dawn" } } } });
                Assert.True(new SharedMemory("cs.test", path).ReadData(out RequestDoneEventArgs done));
                Assert.Equal("Harbour at dawn", done.ContentInfoList["title"][0]);
                Write(new ContentProviderEventArgs { ID = "sample.photos", EventType = ContentProviderEventType.ReadyToUse, Params = new Dictionary<string, string> { { "a", "b" } } });
                Assert.True(new SharedMemory("cs.test", path).ReadData(out ContentProviderEventArgs ready));
                Assert.Equal("b", ready.Params["a"]);
                Write(new List<ContentProviderInfo> { new ContentProviderInfo { ID = "sample.photos", Name = "Photos" } });
                Assert.True(new SharedMemory("cs.test", path).ReadData(out List<ContentProviderInfo> providers));
                Assert.Equal("Photos", providers[0].Name);

                Write(new Version(1, 2));
                Assert.False(new SharedMemory("cs.test", path).ReadData(out object other));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RegisteredProviderAnswersAClientsQueryThroughTheFramework()
        {
            string ports = Path.Combine(Path.GetTempPath(), "tv-standin-ports"), fwDevice = Path.GetTempFileName(), clientDevice = Path.GetTempFileName();
            string state = File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json"));
            File.WriteAllText(fwDevice, state.Replace("\"self\": \"org.tizen.standin\"", "\"self\": \"com.quavilor.tv.csfw\""));
            File.WriteAllText(clientDevice, state.Replace("\"self\": \"org.tizen.standin\"", "\"self\": \"test.content.client\""));
            try
            {
                var framework = Task.Run(() => StandInRun.Run(Framework,
                    "appcontrol " + Default + " provider=" + Path.Combine(StandInRun.RepoRoot, Client) + "\nwait 18000\nexit\n", fwDevice));
                // The client starts once the framework listens on its port.
                string fw = Path.Combine(ports, "com.quavilor.tv.csfw");
                for (int i = 0; i < 600 && !(Directory.Exists(fw) && Directory.GetDirectories(fw, "csfw-service.*").Any(d => File.Exists(Path.Combine(d, "listening")))); i++)
                    Task.Delay(100).Wait();

                // A second query after 12 s: the client outlives the logger's watchdog (its first report at 10 s).
                string output = StandInRun.Run(Client, "wait 12000\nappcontrol " + Default + " provider=sample.photos query=SELECT\nwait 3000\nexit\n",
                    clientDevice, Default, "provider=sample.photos", "query=SELECT title, date FROM photos");
                framework.Wait();

                Assert.Contains("providers sample.photos=Photos", output);
                Assert.Equal(2, output.Split("done Query True title=Harbour at dawn|Lighthouse date=2026-11-02|2026-11-09").Length - 1);
                Assert.Contains("registered sample.photos (Photos)", StandInRun.LastError);
                Assert.Contains(": Query ", StandInRun.LastError);
            }
            finally
            {
                File.Delete(fwDevice);
                File.Delete(clientDevice);
                foreach (string app in new[] { "com.quavilor.tv.csfw", "test.content.client" })
                    if (Directory.Exists(Path.Combine(ports, app)))
                        Directory.Delete(Path.Combine(ports, app), true);
            }
        }
    }
}
