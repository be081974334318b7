using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Xunit;

namespace Tests
{
    // The art app's preview tiles (001's PreviewManager rows from the content service's preview database, device.json's
    // "previews") and their menu: Remove and Clear all (001's Web/RemoveMenuItem, Web/ClearAllMenuItem).
    [Collection("FirstScreen components")]
    public class PreviewTileMenuTests
    {
        const string Ready = "/run/user/5001/.contentservice_ready";

        // A frame TV (system info 583) with the art app installed (its tile reads the ambient sample's config.json);
        // edit changes the art app's preview row.
        static string ArtDevice(Action<JsonObject> edit = null) => PlugInDevice.State(d =>
        {
            d["systemInfo"]["583"] = 1;
            d["apps"].AsArray().Add(new JsonObject { ["id"] = "org.tizen.art-app", ["package"] = "org.tizen.art-app", ["label"] = "Art" });
            d["packages"].AsArray().Add(new JsonObject { ["id"] = "org.tizen.art-app", ["root"] = "../../../org.tizen.ambientapp" });
            edit?.Invoke(d["previews"]["org.tizen.art-app"]["sections"][0].AsObject());
        });

        // Runs with the content service's ready mark (the preview manager waits up to 30 s for it), removed after.
        static T WithContentService<T>(Func<T> run)
        {
            bool made = !File.Exists(Ready), madeDir = !Directory.Exists(Path.GetDirectoryName(Ready));
            Directory.CreateDirectory(Path.GetDirectoryName(Ready));
            File.WriteAllText(Ready, "");
            try
            {
                return run();
            }
            finally
            {
                if (made)
                    File.Delete(Ready);
                if (madeDir)
                    Directory.Delete(Path.GetDirectoryName(Ready));
            }
        }

        // Guide's rows (its package vUf39tzQ3s) as the content service keeps them: the art app's row.
        internal static string GuideDevice(Action<JsonNode> edit = null) => PlugInDevice.State(d =>
        {
            var row = d["previews"]["org.tizen.art-app"].DeepClone();
            row["app_pkg_name"] = "vUf39tzQ3s";
            edit?.Invoke(row["sections"][0]);
            d["previews"]["vUf39tzQ3s"] = row;
        });

        // Guide's rows stored again in the device state a run reads: a new row (section 2), the first tile gone, the other renamed.
        internal static void GuideRowsStoredAgain(string device)
        {
            File.WriteAllText(device + ".new", GuideDevice(row => { row["_id"] = 2; row["tiles"].AsArray().RemoveAt(0); row["tiles"][0]["title"] = "Irises"; }));
            File.Move(device + ".new", device, true);
        }

        // Runs the home screen as appId with the content service's ready mark and own message ports; post(package) leaves
        // the content service's notice that the package's rows changed at the home screen's preview refresh port (the
        // port of its first ContentDBEvent), as the content service sends it.
        internal static T WithPreviewNotices<T>(string appId, Func<Action<string>, T> run)
        {
            string ports = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("TV_MESSAGE_PORTS", ports);
            StandInRun.Environment["TV_APP_ID"] = appId;
            try
            {
                return WithContentService(() => run(package =>
                {
                    using (var notice = new Bundle())
                    {
                        notice.AddItem("app_pkg_name", package);
                        new MessagePort("preview-event-receiver", false).Send(notice, appId, "preview_refresh_port0");
                    }
                }));
            }
            finally
            {
                StandInRun.Environment.Remove("TV_APP_ID");
                Environment.SetEnvironmentVariable("TV_MESSAGE_PORTS", null);
                Directory.Delete(ports, true);
            }
        }

        static string HandOff => File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "Tizen.Tv.App.FirstScreen/FromSmarthubToFS.txt"));

        // From the bar's right end (Guide, News, the browser after live TV), Left four times reaches the art tile, Up its
        // preview row (the first tile, Sunflowers), Up again the tile's menu, whose focus starts on Clear all.
        static readonly string ToTheArtTile = "wait 2500\n" + string.Concat(Enumerable.Repeat("key Right\n", 10))
            + string.Concat(Enumerable.Repeat("key Left\n", 4)) + "wait 1000\n";
        static readonly string ToTheMenu = ToTheArtTile + "key Up\nwait 1000\nkey Up\nwait 1000\n";

        // Remove or Clear all opens its confirm box; OK (left of the focused No) closes it and asks the art app to act
        // on its tile: the app is launched with the command and the tile's play URL.
        [Theory]
        [InlineData("Remove", "Remove", "Remove Sunflowers")]
        [InlineData("ClearAll", "Delete All", "Do you want to remove all items from this list?")]
        public void MenuItemConfirmsAndSendsItsCommandToTheArtApp(string command, string title, string message)
        {
            string output = WithContentService(() => FirstScreenRun.Run(ArtDevice(), HandOff,
                ToTheMenu + (command == "Remove" ? "key Up\nwait 300\n" : "") + "key Return\nwait 1000\ndump\nkey Left\nkey Return\nwait 1000\ndump\n"));
            string[] dumps = output.Split("Layer name=\"RootLayer\"");

            Assert.Contains("ImplNUI.AddItem entity=d/webapp.layer.tile@tile@11 to parent=d/webapp.layer@section@1", FirstScreenRun.Log);
            Assert.Contains("FSTextLabel text=\"Remove\"", dumps[1]);
            Assert.Contains("FSTextLabel text=\"Clear All\"", dumps[1]);
            string box = dumps[1].Substring(dumps[1].IndexOf("  Popup "));
            Assert.StartsWith("  Popup pos=477,320 size=966x440 visible=true *", box);
            Assert.Contains($"TextLabel text=\"{title}\"", box);
            Assert.Contains(message, box);
            Assert.Contains("Popup pos=477,320 size=966x440 visible=false", dumps[2]);
            Assert.Matches("I/AppManager: .*launch app=org.tizen.art-app .*PayLoad=\\{\"values\":\"\\{\\\\\"content_id\\\\\":\\\\\"SAM-001\\\\\"\\}\"\\} Operation=DeepLink .*Command=" + command,
                FirstScreenRun.Log);
        }

        // The bar keeps the art app's rows in its data folder; a restart reads the app's rows again and, where the app
        // has stored them again since without a tile (as it does on Remove; the database gives the stored row a new
        // id), replaces the kept row: the tile is gone. The first run ends once the rows are kept, the restart's dump
        // waits for the new row and is taken on the art tile.
        [Fact]
        public void RestartTakesTheRowsTheArtAppLeft()
        {
            string dump = WithContentService(() => FirstScreenRun.RunAndRestart(ArtDevice(), HandOff,
                () => { StandInRun.WaitForLog("id:tile@12", "PreviewManagerCache.cs: OnSaveOnMainThread"); return ""; },
                ArtDevice(row => { row["_id"] = 2; row["tiles"].AsArray().RemoveAt(0); }), () =>
                {
                    StandInRun.WaitForLog("ImplNUI.AddItem entity=d/webapp.layer.tile@tile@12 to parent=d/webapp.layer@section@2");
                    return string.Concat(Enumerable.Repeat("key Right\n", 10)) + string.Concat(Enumerable.Repeat("key Left\n", 4)) + "wait 1000\ndump\n";
                }));

            Assert.Contains("COMPARE : SECTION section@2 => FALSE", FirstScreenRun.Log);
            Assert.Contains("FSTextLabel text=\"Water Lilies\"", dump);
            Assert.DoesNotContain("Sunflowers", dump);
        }

        // A web app's rows, kept by the content service under its package, show on its tile: the preview manager takes
        // the tile's store id to the package the tile asks for. Guide is the bar's second tile from its right end.
        [Fact]
        public void WebAppTileShowsItsPackagesRows()
        {
            string dump = WithContentService(() => FirstScreenRun.Run(GuideDevice(), HandOff, "", () =>
            {
                StandInRun.WaitForLog("ImplNUI.AddItem entity=d/webapp.layer.tile@tile@12 to parent=d/webapp.layer@section@1");
                return string.Concat(Enumerable.Repeat("key Right\n", 10)) + "key Left\nkey Left\nwait 1000\ndump\n";
            }));

            Assert.Contains("CT:PreviewMetadata:vUf39tzQ3s", FirstScreenRun.Log);
            Assert.DoesNotContain("CT:PreviewMetadata:vUf39tzQ3s.UniversalGuide", FirstScreenRun.Log);
            Assert.Contains("FSTextLabel text=\"Sunflowers\"", dump);
            Assert.Contains("FSTextLabel text=\"Water Lilies\"", dump);
        }

        // The start switches the preview sync on: the content service's notice that Guide's rows were stored again is read
        // by the preview refresh port's listener, which reads the package's rows again, and Guide's tile shows the new row.
        [Fact]
        public void ContentServiceNoticeBringsTheNewRowsToTheTile()
        {
            string dump = WithPreviewNotices("com.quavilor.tv.csfs", post => FirstScreenRun.Run(GuideDevice(), HandOff, "", () =>
            {
                StandInRun.WaitForLog("ImplNUI.AddItem entity=d/webapp.layer.tile@tile@12 to parent=d/webapp.layer@section@1");
                GuideRowsStoredAgain(FirstScreenRun.DeviceFile);
                post("vUf39tzQ3s");
                StandInRun.WaitForLog("CheckTime END  : LoadpreviewDB:vUf39tzQ3s");
                StandInRun.WaitForLog("ImplNUI.AddItem entity=d/webapp.layer.tile@tile@12 to parent=d/webapp.layer@section@2");
                return string.Concat(Enumerable.Repeat("key Right\n", 10)) + "key Left\nkey Left\nwait 1000\ndump\n";
            }));

            Assert.Contains("CheckTime END  : LoadpreviewDB:vUf39tzQ3s", FirstScreenRun.Log);
            Assert.Contains("FSTextLabel text=\"Irises\"", dump);
            Assert.DoesNotContain("Sunflowers", dump);
            Assert.DoesNotContain("Water Lilies", dump);
        }
    }
}
