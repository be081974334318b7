using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Testcase;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Xunit;

namespace Tests
{
    [Collection("FirstScreen components")]
    public class TestcaseTests
    {
        // Runs every case class of 065 as the device test framework does, through TC.Test() (preconditions, TC_
        // cases, postconditions), with the placeholder back end; returns what the framework wrote, one check a line.
        static string RunCases()
        {
            FieldInfo backEnd = typeof(BPI).GetField("m_bpi", BindingFlags.NonPublic | BindingFlags.Static);
            object previousBackEnd = backEnd.GetValue(null);
            TextWriter previousOut = Console.Out;
            var output = new StringWriter();
            try
            {
                BPI.AllocInstance(BPI.Type.IMPL_DUMMY);
                // The cases run inside the home screen on the TV, whose start sets the launcher's app list up so.
                AppListManager.SetInstanceImpl(() => new AppListManagerST());
                // As at the start, the component manager has registered its classes (on its own thread) before the
                // launcher's list asks it for the bar's components.
                var manager = Singleton<ComponentManager>.GetInstance();
                var classes = (ComponentVersionManager)typeof(ComponentManager).GetField("cvm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
                SpinWait.SpinUntil(() => classes.hashs.Count > 0, 5000);
                TextWriter writer = TextWriter.Synchronized(output);
                Console.SetOut(writer);
                foreach (Type type in typeof(TC).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(TC))).OrderBy(t => t.Name))
                {
                    var cases = (TC)Activator.CreateInstance(type, true);
                    if (!Task.Run(cases.Test).Wait(TimeSpan.FromSeconds(60)))
                        output.WriteLine("DTF TIMEOUT " + type.Name);
                }
                // The async sequence case checks after its two background steps, which may end after the last class.
                SpinWait.SpinUntil(() => { lock (writer) return output.ToString().Contains("TCAsyncAwait::TC_RunSequence"); }, 30000);
            }
            finally
            {
                Console.SetOut(previousOut);
                backEnd.SetValue(null, previousBackEnd);
            }
            return output.ToString();
        }

        // The cases that pass on the host: the app list's add and check, the config adapter's system info and vconf
        // round trips with their change calls, the system settings' country, the timer, async order, the preview store and the source manager's
        // reads. The rest need what only the TV has (README, "The test cases (065)").
        [Fact]
        public void TestCasesRunThroughTheFramework()
        {
            string output = RunCases();

            Assert.DoesNotContain("DTF TIMEOUT", output);
            foreach (string check in new[] { "AddComponent", "CheckComponent:11111", "CheckComponent:44444", "GetComponents",
                "TCCommonConfig::SystemConfigBool", "TCCommonConfig::SystemConfigStr", "TCCommonConfig::VconfInt TC2",
                "TCCommonConfig::VconfStrCallback", "Check CSTimer", "TCAsyncAwait::TC_RunSequence", "TCAsyncAwait::TC_RunParallel",
                "PreviewManager::Set/Data", "[P] SourceManager::GetCurrentList", "[N] SourceManager::GetSourceType",
                "[N] SourceManager::SourceCategory" })
                Assert.Contains("DTF PASS " + check, output);
            Assert.DoesNotContain("DTF FAIL AddComponent", output);
            Assert.DoesNotContain("DTF FAIL TCCommonConfig", output);
            Assert.Contains("DTF FAIL TCMemory.TC_Memory2: Could not find file '/proc/self/vd_memstat'", output);
        }
    }
}
