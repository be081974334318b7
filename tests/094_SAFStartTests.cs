using System;
using System.Collections.Generic;
using System.IO;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using Xunit;

namespace Tests
{
    public class SAFStartTests
    {
        const string SafApp = "tests/SafApp/bin/Debug/net10.0/SafApp.dll";

        [Fact]
        public void SafAppGetsSealReadyThenReadsVconfLaunchesAndSeesAKeyChange()
        {
            string output = RunAs(new[] { "test.saf.app" },
                "wait 1000\n" +
                "appcontrol http://tizen.org/appcontrol/operation/default vconf=db/volt/make_your_smarthub launch=com.quavilor.tv.store watch=db/test/saf\n" +
                "vconf db/test/saf 7\nwait 300\nexit\n");

            Assert.Contains("seal ready True", output);
            Assert.Contains("vconf db/volt/make_your_smarthub = done", output);
            Assert.Contains("launch com.quavilor.tv.store True", output);
            Assert.Contains("I/Seal: launch Aul.launchApp {\"appId\":\"com.quavilor.tv.store\"", StandInRun.LastError);
            Assert.Contains("changed db/test/saf = 7", output);
        }

        [Fact]
        public void MessageToAnotherProgramsPortReachesItWhenItRuns()
        {
            string output = RunAs(new[] { "test.saf.sender", "test.saf.receiver" },
                "appcontrol http://tizen.org/appcontrol/operation/default to=test.saf.receiver text=hello\nexit\n",
                "wait 500\nexit\n");

            Assert.Contains("message from test.saf.sender/SAF/TEST: text=hello", output);
        }

        // Menu, then Detail, then Menu again replacing Detail: Menu's first instance is still cached, so the new one
        // replaces it in the cache; the current view is the new Menu, named by its key.
        [Fact]
        public void ReplacingHistoryWithACachedViewShowsItsNewInstance()
        {
            var router = new TestRouter();
            RouterController.GetInstance().SetRouterInstance(router);
            router.Navigate("Menu", new ViewInfo());
            router.Navigate("Detail", new ViewInfo());
            var replace = new ViewInfo();
            replace.navigateViewInfo.IsReplaceHistory = true;

            IBaseView menu = router.Navigate("Menu", replace);

            Assert.Equal(3, router.Created);
            Assert.Same(menu, RouterController.GetInstance().GetCurrentView());
            Assert.Equal("Menu", RouterController.GetInstance().getCurViewName());
        }

        // A language without its file fails as a result; the same language initialised again is reloaded.
        [Fact]
        public void MultiLangInitFailsForAMissingFileAndReloadsACachedLanguage()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                File.WriteAllText(Path.Combine(dir, "en_US.json"), "{\"OK\": \"OK\"}");
                Assert.Equal(-1, MultiLang.Instance.Init("xx_XX.UTF-8", dir));
                Assert.Equal("", MultiLang.Instance.GetText("OK", "xx_XX"));
                Assert.Equal(0, MultiLang.Instance.Init("en_US.UTF-8", dir));
                File.WriteAllText(Path.Combine(dir, "en_US.json"), "{\"OK\": \"Done\"}");
                Assert.Equal(0, MultiLang.Instance.Init("en_US.UTF-8", dir));
                Assert.Equal("Done", MultiLang.Instance.GetText("OK"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // A row disposed before the enlarge setting changes: its title no longer follows the setting.
        [Fact]
        public void DisposedRowNoLongerFollowsTheEnlargeSetting()
        {
            var row = new SAFContentRow(new List<object> { 0 }, new ComponentTests.ItemBridge(1), 300, title: "Row");
            TextLabel title = Title(row);
            row.Dispose();
            Tizen.TV.System.Vconf.SetInt("db/menu/system/accessibility/focuszoom", 1);
            Tizen.StandIn.MainLoop.Post(Tizen.StandIn.MainLoop.Quit);
            Tizen.StandIn.MainLoop.Run();
            float size = title.PointSize;
            Tizen.TV.System.Vconf.SetInt("db/menu/system/accessibility/focuszoom", 0);
            Assert.Equal(30, size);
        }

        static TextLabel Title(View view)
        {
            for (uint i = 0; i < view.ChildCount; i++)
            {
                View child = view.GetChildAt(i);
                if ((child as TextLabel)?.Text == "Row")
                    return (TextLabel)child;
                if (Title(child) is TextLabel found)
                    return found;
            }
            return null;
        }

        class TestRouter : RouterBase
        {
            public int Created;

            public TestRouter() : base("saf.test." + Guid.NewGuid()) { }

            public override IBaseView createViewInstance(string viewName, Type[] typeArr = null, object[] objArr = null)
            {
                Created++;
                return new TestView();
            }
        }

        class TestView : IBaseView
        {
            public void RenderView(ViewInfo viewInfo = null) { }
            public void ShowView(ViewInfo viewInfo = null) { }
            public void HideView(ViewInfo viewInfo = null) { }
            public void DestroyView(ViewInfo viewInfo = null) { }
            public void ResumeView(ViewInfo viewInfo = null) { }
            public void PauseView(ViewInfo viewInfo = null) { }
        }

        // Runs the app once for each app id (the default device state with that app as self), one after the other,
        // each with its commands; returns the last one's output. The ports the runs made are removed.
        static string RunAs(string[] appIds, params string[] commands)
        {
            string ports = Path.Combine(Path.GetTempPath(), "tv-standin-ports"), device = Path.GetTempFileName(), output = null;
            string state = File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json"));
            try
            {
                for (int i = 0; i < appIds.Length; i++)
                {
                    File.WriteAllText(device, state.Replace("\"self\": \"org.tizen.standin\"", "\"self\": \"" + appIds[i] + "\""));
                    output = StandInRun.Run(SafApp, commands[i], device);
                }
                return output;
            }
            finally
            {
                File.Delete(device);
                foreach (string app in appIds)
                    if (Directory.Exists(Path.Combine(ports, app)))
                        Directory.Delete(Path.Combine(ports, app), true);
            }
        }
    }
}
