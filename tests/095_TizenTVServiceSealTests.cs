using System.IO;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using Tizen.TV.Service.Seal;
using Xunit;

namespace Tests
{
    public class SealTests
    {
        [Fact]
        public void ReplyWithRegisteredIdReachesItsHandler()
        {
            WebsocketConnection.SetScheduler(TaskScheduler.Default, Thread.CurrentThread);
            var got = new TaskCompletionSource<JsonData>();
            WebsocketConnection.SetCallback("RestResponse", d => { got.TrySetResult(d); return ""; });

            // No "rsp" member: the message still goes to the handler registered under its id.
            WebsocketConnection.OnMessageCallback("{\"id\":\"RestResponse\",\"body\":7}");

            Assert.True(got.Task.Wait(5000));
            Assert.Equal(7, (int)got.Task.Result["body"]);
        }

        [Fact]
        public void NotSupportedReplyWakesPendingSyncCall()
        {
            WebsocketConnection.SetScheduler(TaskScheduler.Default, Thread.CurrentThread);
            WebsocketConnection.init();
            WebsocketConnection.Destroy(); // stops the connect timer; the reply stores stay
            using var done = new CancellationTokenSource();
            // The reply carries no id: it is handed to whichever sync call waits.
            var feeder = Task.Run(() =>
            {
                while (!done.IsCancellationRequested)
                {
                    WebsocketConnection.OnMessageCallback("{\"rsp\":\"Not Support Module Name\"}");
                    Thread.Sleep(20);
                }
            });

            var sw = System.Diagnostics.Stopwatch.StartNew();
            string result = WebsocketConnection.SendSync("{\"module\":\"x\",\"func\":\"y\",\"params\":{}}");
            done.Cancel();
            feeder.Wait();

            Assert.Equal("Not Support Module Name", result);
            Assert.True(sw.ElapsedMilliseconds < 8000);
        }

        // A GUI-thread sync call that got no reply in time does not leave its late reply to the next call.
        [Fact]
        public void LateReplyOfATimedOutSyncCallIsNotTheNextCallsResult()
        {
            WebsocketConnection.SetScheduler(TaskScheduler.Default, Thread.CurrentThread);
            WebsocketConnection.init();
            WebsocketConnection.Destroy();
            Assert.Equal("", WebsocketConnection.SendSync("{\"module\":\"x\",\"func\":\"y\",\"params\":{}}"));
            WebsocketConnection.OnMessageCallback("{\"rsp\":\"Not Support Module Name (late)\"}");

            using var done = new CancellationTokenSource();
            var feeder = Task.Run(() =>
            {
                while (!done.IsCancellationRequested)
                {
                    WebsocketConnection.OnMessageCallback("{\"rsp\":\"Not Support Module Name\"}");
                    Thread.Sleep(20);
                }
            });
            string result = WebsocketConnection.SendSync("{\"module\":\"x\",\"func\":\"z\",\"params\":{}}");
            done.Cancel();
            feeder.Wait();

            Assert.Equal("Not Support Module Name", result);
        }

        // Many searches in a row through the search helper (the Seal stand-in asking the search server replacement):
        // every answer reaches its callback, also one that comes before its send has returned.
        [Fact]
        public void EverySearchAnswerReachesItsCallback()
        {
            SearchAllTests.WithServer("{\"domains\":[]}", device =>
            {
                string server = (string)JsonNode.Parse(File.ReadAllText(device))["searchServer"];
                WebsocketConnection.SetScheduler(TaskScheduler.Default, Thread.CurrentThread);
                WebsocketConnection.LoadWebsocketSO("SealTests");
                WebsocketConnection.init();
                for (int i = 0; i < 100 && !WebsocketConnection.CheckSealInitStatus(); i++)
                    Thread.Sleep(100);
                SealSearchHelper.Init();
                int answered = 0;
                for (int i = 0; i < 200; i++)
                    SealSearchHelper.Send(server + "/searchall/service/v5/domains", "GET", rsp => Interlocked.Increment(ref answered));
                for (int i = 0; i < 1200 && answered < 200; i++)
                    Thread.Sleep(100);

                Assert.Equal(200, answered);
            });
        }
    }
}
