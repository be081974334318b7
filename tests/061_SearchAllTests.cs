using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    /// <summary>SearchAll (061) with the search it loads (005), started through the stand-in host.</summary>
    public class SearchAllTests
    {
        const string SearchAll = "Tizen.TV.Service.SearchAll/out/com.quavilor.tv.searchall/bin/Tizen.Tv.Service.SearchAll.dll";
        const string Launch = "http://tizen.org/appcontrol/operation/default";

        static string Run(string commands, string deviceJson = null, params string[] extra) => Run(new Func<string>[] { () => commands }, deviceJson, extra);

        // As above, the commands in parts. Without a device state of its own, the search asks the search server over the
        // test catalogue.
        static string Run(Func<string>[] parts, string deviceJson, params string[] extra)
        {
            if (deviceJson == null)
            {
                string output = null;
                WithServer(Catalogue, device => output = Run(parts, device, extra));
                return output;
            }
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.searchall";
            try
            {
                string[] args = new string[extra.Length + 1];
                args[0] = Launch;
                extra.CopyTo(args, 1);
                return StandInRun.Run(SearchAll, parts, deviceJson, args);
            }
            finally
            {
                StandInRun.Environment.Remove("TV_APP_ID");
            }
        }

        // Runs the search server on a free port over the catalogue given; the device points the search at it.
        internal static void WithServer(string catalogue, Action<string> run, Action<JsonNode> edit = null)
        {
            string data = Path.GetTempFileName(), device = Path.GetTempFileName();
            File.WriteAllText(data, catalogue);
            var start = new ProcessStartInfo("python3") { RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Path.Combine(StandInRun.RepoRoot, "stubs/SearchServer/search_server.py"));
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(data);
            using (var server = Process.Start(start))
            {
                try
                {
                    string line = server.StandardOutput.ReadLine();
                    Assert.StartsWith("listening on ", line);
                    var state = JsonNode.Parse(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json")));
                    state["searchServer"] = line.Substring("listening on ".Length);
                    edit?.Invoke(state);
                    File.WriteAllText(device, state.ToJsonString());
                    run(device);
                }
                finally
                {
                    server.Kill();
                    File.Delete(data);
                    File.Delete(device);
                }
            }
        }

        [Fact]
        public void FirstScreenLaunchShowsTheSearchFieldWithTheFocus()
        {
            string output = Run("wait 1500\ndump\nexit\n", null, "enter_point=firstscreen");

            Assert.Contains("InputField name=\"searchInputfield\"", output);
            Assert.Contains("TextField name=\"InputField.SinglelineText\" pos=0,0 size=0x0 visible=true *", output);
        }

        // A keyword typed into the field asks the server for suggestions (handed to the keyboard) and, on the
        // keyboard's Done, shows the catalogue's matches by category; a keyword nothing matches shows the no-result text.
        [Fact]
        public void TypedKeywordShowsTheCataloguesMatchesByCategoryAndNoMatchShowsNoResult()
        {
            WithServer(Catalogue, device =>
            {
                string output = Run("wait 1500\ntype quiz\nwait 1500\nkey Select\nwait 1500\ndump\nexit\n", device, "enter_point=firstscreen");

                Assert.Contains("autoword=Quiz Master", StandInRun.LastError);
                Assert.Contains("SAFTextLabel text=\"Apps\"", output);
                Assert.Contains("TextLabel name=\"MainText\" text=\"Quiz Master\"", output);
                Assert.Contains("TextLabel name=\"SubText1\" text=\"Games\"", output);
                Assert.Contains("TextLabel name=\"MainText\" text=\"http://quiz.example.org\"", output);
                Assert.DoesNotContain("Cooking Time", output);

                output = Run("wait 1500\ntype zebra\nwait 1500\nkey Select\nwait 1500\ndump\nexit\n", device, "enter_point=firstscreen");

                Assert.Contains("No search results found.", output);
                Assert.DoesNotContain("Quiz Master", output);
            });
        }

        // A second search in the running search shows only its own results in every row: the rows drop the first
        // search's items when their data is reset.
        [Fact]
        public void SecondSearchShowsOnlyTheNewKeywordsResults()
        {
            string output = Run(new Func<string>[]
            {
                () => StandInRun.AfterLog("normal launch search case", "type quiz\n"),
                () => StandInRun.AfterLog("autoword=Quiz Master", "key Select\n"),
                () => StandInRun.AfterLog("P_RESULTS PG002 {key=quiz", "key XF86Back\ntype cooking\n"),
                () => StandInRun.AfterLog("autoword=Cooking Time", "key Select\n"),
                () => StandInRun.AfterLog("P_RESULTS PG002 {key=cooking", "dump\nexit\n"),
            }, null, "enter_point=firstscreen");

            Assert.Contains("TextLabel name=\"MainText\" text=\"Cooking Time\"", output);
            Assert.DoesNotContain("Quiz Master", output);
            Assert.DoesNotContain("quiz.example.org", output);
        }

        // A search server that does not answer (nothing listens on its port) shows the server error popup with its status.
        [Fact]
        public void UnansweredServerShowsTheServerErrorPopup()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string device = Path.GetTempFileName();
            var state = JsonNode.Parse(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json")));
            state["searchServer"] = "http://localhost:" + port;
            File.WriteAllText(device, state.ToJsonString());
            try
            {
                string output = Run(new Func<string>[]
                {
                    () => "wait 1500\ntype quiz\nwait 1500\nkey Select\n",
                    () => StandInRun.AfterLog("ShowErrorPopup", "wait 500\ndump\nexit\n"),
                }, device, "enter_point=firstscreen");

                Assert.Contains("Popup name=\"msgPopup\"", output);
                Assert.Contains("text=\"Unable to connect to the server (0). Check the network.\"", output);
            }
            finally
            {
                File.Delete(device);
            }
        }

        // A searched keyword is kept (the app's local storage) and offered to the keyboard on the next start; the Smart
        // Hub reset key set to 0 clears the history.
        [Fact]
        public void SearchedKeywordIsKeptAsRecentAndTheResetKeyClearsIt()
        {
            string home = "/home/owner/apps_rw/com.quavilor.tv.searchall";
            if (Directory.Exists(home))
                Directory.Delete(home, true);
            Directory.CreateDirectory(home + "/data");
            try
            {
                Run("wait 1500\ntype quiz\nwait 500\nkey Select\nwait 500\nexit\n", null, "enter_point=firstscreen");
                Run("wait 1500\nvconf db/smarthub/reset/search-all 0\nwait 500\nexit\n", null, "enter_point=firstscreen");

                string log = StandInRun.LastError;
                int kept = log.IndexOf("ignorecaller=1&autoword=quiz\n");
                Assert.True(kept >= 0);
                Assert.True(log.IndexOf("ignorecaller=1&autoword=\n", kept) > kept);
            }
            finally
            {
                Directory.Delete(home, true);
            }
        }

        // FirstScreen's search tile opens a recent search with its keyword and the bundle the search reported of the
        // opened result (a typed search's post_body is empty): the search shows that keyword's results at once, when
        // started by it and when already running.
        [Fact]
        public void FirstScreenRecentRestoresTheKeywordsResults()
        {
            WithServer(Catalogue, device =>
            {
                string data = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("{\"type_new\":\"app\",\"poster\":\"\",\"title\":\"Quiz Master\"," +
                    "\"keyword\":\"quiz\",\"from\":\"IME\",\"app_id\":\"Qz1.QuizMaster\",\"post_body\":\"\"}"));
                Func<string> shown = () => StandInRun.AfterLog("ShowBestMatchResults", "wait 500\ndump\nexit\n");
                string output = Run(new[] { shown }, device, "enter_point=firstscreen_recent", "keywords=quiz", "data=" + data);

                Assert.Contains("TextField name=\"InputField.SinglelineText\" text=\"quiz\"", output);
                Assert.Contains("TextLabel name=\"MainText\" text=\"Quiz Master\"", output);

                output = Run(new Func<string>[] { () => StandInRun.AfterLog("normal launch search case",
                    "appcontrol " + Launch + " enter_point=firstscreen_recent keywords=quiz data=" + data + "\n"), shown }, device, "enter_point=firstscreen");

                Assert.Contains("TextField name=\"InputField.SinglelineText\" text=\"quiz\"", output);
                Assert.Contains("TextLabel name=\"MainText\" text=\"Quiz Master\"", output);
            });
        }

        const string VoiceResult = "{\"rsp\":{\"stat\":\"ok\",\"tvcontent\":[{\"type\":\"app\",\"domain\":[\"app\"]," +
            "\"app_info\":{\"id\":\"Wx8kT2mQ4r.WeatherNow\",\"title\":\"Weather Now\",\"category\":\"Lifestyle\",\"poster\":null}}]}}";

        // The voice app hands over its keyword and result: the search shows them without asking the server.
        [Fact]
        public void VoiceLaunchShowsTheVoiceResult()
        {
            string output = Run("wait 2500\ndump\nexit\n", null, "enter_point=voice", "callapi=search", "keywords=weather", "data=" + VoiceResult);

            Assert.Contains("TextField name=\"InputField.SinglelineText\" text=\"weather\"", output);
            Assert.Contains("TextLabel name=\"MainText\" text=\"Weather Now\"", output);
        }

        // Return on an installed app's result launches the app (through the Seal service's launch helper).
        [Fact]
        public void OpeningAnAppResultLaunchesTheApp()
        {
            Run("wait 2500\nkey Return\nwait 1500\nexit\n", null, "enter_point=voice", "callapi=search", "keywords=weather", "data=" + VoiceResult);

            Assert.Contains("I/Seal: launch LaunchHelper.launchApp {\"type\":\"normal\",\"appId\":\"Wx8kT2mQ4r.WeatherNow\"", StandInRun.LastError);
        }

        // A web result opens the browser at its address.
        [Fact]
        public void OpeningAWebResultLaunchesTheBrowserAtItsAddress()
        {
            string web = "{\"rsp\":{\"stat\":\"ok\",\"tvcontent\":[{\"type\":\"web\",\"domain\":[\"web\"],\"web_info\":{\"web_link\":\"http://quiz.example.org\"}}]}}";
            Run("wait 2500\nkey Return\nwait 1500\nexit\n", null, "enter_point=voice", "callapi=search", "keywords=quiz", "data=" + web);

            Assert.Contains("I/Seal: launch Aul.launchAppEx {\"appId\":\"org.tizen.browser\",\"data\":{\"__APP_SVC_URI__\":\"http://quiz.example.org\"", StandInRun.LastError);
        }

        // The detail pages are other apps' assemblies, not on this device: an app that is not installed goes to the
        // store's detail (CommonStore.dll) and a movie to the UB detail (CommonDetail.dll); each load finds no file and
        // nothing is launched.
        [Theory]
        [InlineData("{\"type\":\"app\",\"domain\":[\"app\"],\"app_info\":{\"id\":\"Qz1.QuizMaster\",\"title\":\"Quiz Master\",\"category\":\"Games\",\"poster\":null}}",
            "CommonStore.dll, is not exists", "storeDetailAssembly == null")]
        [InlineData("{\"type\":\"umd_movie\",\"domain\":[\"umd_movie\"],\"umd_program\":{\"id\":\"mv1\",\"title\":\"Quiz Night\",\"season_number\":0,\"genres\":[{\"name\":\"Drama\"}],\"rating\":\"PG\",\"poster\":null}}",
            "CommonDetail.dll, is not exists", "launch ub detail result:False")]
        public void OpeningAResultWithADetailPageRunsToTheDetailsAbsence(string item, string notFound, string handled)
        {
            Run("wait 2500\nkey Return\nwait 1500\nexit\n", null, "enter_point=voice", "callapi=search", "keywords=quiz",
                "data={\"rsp\":{\"stat\":\"ok\",\"tvcontent\":[" + item + "]}}");

            string log = StandInRun.LastError;
            Assert.Contains(notFound, log);
            Assert.True(log.IndexOf(handled) > log.IndexOf(notFound));
            Assert.DoesNotContain("I/Seal: launch", log);
        }

        // A channel result of a programme on air (the voice app's result) in the device's tunable list: Return tunes
        // it, the program source id's service set through the Seal service and the TV viewer launched.
        [Fact]
        public void OpeningAChannelResultOnAirTunesItsService()
        {
            Run("wait 2500\nkey Return\nwait 1500\nexit\n", null, "enter_point=voice", "callapi=search", "keywords=rivers", "data=" + ChannelResult(-1));

            string log = StandInRun.LastError;
            int tune = log.IndexOf("I/Seal: tune Tvs.setService {\"serviceId\":\"1002\"}");
            Assert.True(tune >= 0);
            Assert.True(log.IndexOf("I/Seal: launch Aul.launchApp {\"appId\":\"org.tizen.tv-viewer\"", tune) > tune);
        }

        // A channel result whose programme poster has images with a url but no index, or no images, still shows.
        [Theory]
        [InlineData("{\"images\":{\"url\":\"http://img.example.org/p_%02d.jpg\"}}")]
        [InlineData("{}")]
        public void AChannelResultsPosterWithoutAnIndexOrImagesStillShowsTheResult(string poster)
        {
            string output = Run(new Func<string>[] { () => StandInRun.AfterLog("ShowBestMatchResults", "wait 500\ndump\nexit\n") }, null,
                "enter_point=voice", "callapi=search", "keywords=rivers", "data=" + ChannelResult(-1).Replace("\"poster\":null", "\"poster\":" + poster));

            Assert.Contains("TextLabel name=\"MainText\" text=\"Wild Rivers\"", output);
        }

        // An opened result is reported to the home screen's port: FirstScreen's search tile, running, shows it under
        // "Recent Searches", and opening it there hands its keyword back to the search.
        [Fact]
        public void OpenedResultShowsInTheRunningFirstScreensRecentSearches()
        {
            string ports = Path.Combine(Path.GetTempPath(), "ports-" + Guid.NewGuid().ToString("N"));
            WithServer(Catalogue, device =>
            {
                StandInRun.Environment["TV_MESSAGE_PORTS"] = ports;
                StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.csfs";
                try
                {
                    string output = FirstScreenRun.Run(CompSourceTests.DeviceState(
                        @", { ""id"": ""com.quavilor.tv.searchall"", ""package"": ""com.quavilor.tv.searchall"", ""label"": ""Search"" }", ""),
                        CompSourceTests.HandOff, "", () =>
                        {
                            for (int i = 0; i < 600 && !File.Exists(Path.Combine(ports, "com.quavilor.tv.csfs/firstscreenPort.untrusted/listening")); i++)
                                System.Threading.Thread.Sleep(100);
                            Run("wait 2500\nkey Return\nwait 1500\nexit\n", device, "enter_point=voice", "callapi=search", "keywords=rivers", "data=" + ChannelResult(-1));
                            return CompSourceTests.LeftEnd + "key Right\nkey Right\nkey Right\nwait 300\nkey Up\nwait 500\ndump\nkey Return\nwait 500\n";
                        });

                    Assert.Contains("TextLabel text=\"Recent Searches\"", output);
                    Assert.Contains("FSTextLabel text=\"Wild Rivers\"", output);
                    Assert.Matches("launch app=com.quavilor.tv.searchall .*keywords=rivers .*enter_point=firstscreen_recent", StandInRun.LastError);
                }
                finally
                {
                    StandInRun.Environment.Remove("TV_MESSAGE_PORTS");
                    StandInRun.Environment.Remove("TV_APP_ID");
                    if (Directory.Exists(ports))
                        Directory.Delete(ports, true);
                }
            }, state => state["vconf"]["db/first_screen/type"] = "com.quavilor.tv.csfs");
        }

        // The same report reaches CoBA's search tile, running: the recent result is added and the tile is reached without the
        // back end's view of it throwing for its art (its play icon was missing from the blank art). A web result's tile,
        // on the browser icon's blank art, shows, and Return on it opens the site.
        [Fact]
        public void OpenedResultReachesTheRunningCoBAsSearchTile()
        {
            string ports = Path.Combine(Path.GetTempPath(), "ports-" + Guid.NewGuid().ToString("N"));
            string[] written = { "/home/owner/apps_rw/com.quavilor.tv.coba", "/opt/usr/home/owner/share/com.quavilor.tv.coba" };
            bool[] had = written.Select(Directory.Exists).ToArray();
            StandInRun.Environment["TV_MESSAGE_PORTS"] = ports;
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.coba";
            try
            {
                string output = StandInRun.Run("Tizen.TV.Service.CoBA.Core/start/bin/com.quavilor.tv.coba/bin/Tizen.Tv.App.CoBA.dll", new Func<string>[]
                {
                    () => "appcontrol http://tizen.org/appcontrol/operation/default entry_point=smarthub_key\n",
                    () =>
                    {
                        for (int i = 0; i < 600 && !File.Exists(Path.Combine(ports, "com.quavilor.tv.coba/firstscreenPort.untrusted/listening")); i++)
                            System.Threading.Thread.Sleep(100);
                        Run("wait 2500\nkey Return\nwait 1500\nexit\n", null, "enter_point=voice", "callapi=search", "keywords=rivers", "data=" + ChannelResult(-1));
                        StandInRun.WaitForLog("ImplNUI.AddItem entity=s/search.layer.recent@");
                        Run("wait 2500\nkey Return\nwait 1500\nexit\n", null, "enter_point=voice", "callapi=search", "keywords=quiz",
                            "data={\"rsp\":{\"stat\":\"ok\",\"tvcontent\":[{\"type\":\"web\",\"domain\":[\"web\"],\"web_info\":{\"web_link\":\"http://quiz.example.org\"}}]}}");
                        StandInRun.WaitForLog("ImplNUI.AddItem entity=s/search.layer.recent@web");
                        return "key Left\nkey Left\nkey Left\nkey Left\nkey Left\nwait 400\nkey Right\nkey Right\nkey Right\nwait 1000\ndump\nkey Up\nwait 500\nkey Return\n";
                    },
                    () => StandInRun.AfterLog("launch app=", "exit\n"),
                }, null, new string[0]);

                string log = StandInRun.LastError;
                Assert.Contains("ImplNUI.AddItem entity=s/search.layer.recent@channel", log);
                Assert.Contains("Select Tile = s/search", log);
                Assert.Matches("WebAppImageView [^\\n]*visible=true\\n(.*\\n){1,9}? *TextLabel text=\"http://quiz.example.org\"", output);
                Assert.Contains("launch app=org.tizen.browser operation= uri=http://quiz.example.org", log);
                Assert.DoesNotContain("Should not delete local image resource", log);
            }
            finally
            {
                StandInRun.Environment.Remove("TV_MESSAGE_PORTS");
                StandInRun.Environment.Remove("TV_APP_ID");
                if (Directory.Exists(ports))
                    Directory.Delete(ports, true);
                for (int i = 0; i < written.Length; i++)
                    if (!had[i] && Directory.Exists(written[i]))
                        Directory.Delete(written[i], true);
            }
        }

        // A programme that has not started is not tuned: its reminder goes to the Seal service's notification module,
        // with the channel's service to tune when it starts.
        [Fact]
        public void OpeningAProgrammeNotStartedSetsItsReminder()
        {
            Run("wait 2500\nkey Return\nwait 1500\nexit\n", null, "enter_point=voice", "callapi=search", "keywords=rivers", "data=" + ChannelResult(1));

            string log = StandInRun.LastError;
            string reminder = log.Substring(log.IndexOf("I/Seal: reminder Notification.remindMe ")).Split('\n')[0];
            Assert.Contains("\\\"title\\\":\\\"Wild Rivers\\\"", reminder);
            Assert.Contains("\\\"tuneActionData\\\":{\\\"tuneType\\\":\\\"RF\\\",\\\"id\\\":\\\"1002\\\"", reminder);
            Assert.Contains("\\\"language\\\":\\\"en_US\\\",", reminder);
            Assert.DoesNotContain("I/Seal: tune", log);
        }

        // The quick keys typed in the results open their popups: 12321 the search's version, 32123 the assistant's
        // parameters (after the first is closed).
        [Fact]
        public void QuickKeysOpenTheVersionAndTheAssistantsParametersPopups()
        {
            string output = Run("wait 2500\nkey 1 2 3 2 1\nwait 500\ndump\nkey Return\nkey 3 2 1 2 3\nwait 500\ndump\nexit\n",
                null, "enter_point=voice", "callapi=search", "keywords=weather", "data=" + VoiceResult);

            string[] dumps = output.Split("Layer name=\"RootLayer\"");
            Assert.Contains("TextLabel text=\"Search Version\"", dumps[1]);
            Assert.Contains("TextLabel text=\"Bixby Parameters\"", dumps[2]);
        }

        // With the programme rating lock on, an adult result asks for the PIN first: a wrong PIN is refused (the popup
        // stays, nothing is tuned), the PIN of db/menu/system/change_pin unlocks it and Return then tunes it.
        [Fact]
        public void RatingLockAsksForThePinBeforeAnAdultResultOpens()
        {
            WithServer(Catalogue, device =>
            {
                string output = Run("wait 2500\nkey Return\nwait 1000\nkey 1\nkey 2\nkey 3\nkey 5\nwait 1000\ndump\n" +
                    "key 1\nkey 2\nkey 3\nkey 4\nwait 1500\ndump\nkey Return\nwait 1500\nexit\n",
                    device, "enter_point=voice", "callapi=search", "keywords=rivers", "data=" + ChannelResult(-1, "No"));

                string[] dumps = output.Split("Layer name=\"RootLayer\"");
                Assert.Contains("PinPopup name=\"PinPopup\"", dumps[1]);
                Assert.Contains("text=\"Incorrect PIN. Try again.\"", dumps[1]);
                Assert.DoesNotContain("PinPopup", dumps[2]);
                string log = StandInRun.LastError;
                int unlocked = log.IndexOf("AreInputtedPinsCorrect: True");
                Assert.True(unlocked > 0);
                Assert.True(log.IndexOf("I/Seal: tune Tvs.setService {\"serviceId\":\"1002\"}") > unlocked);
            }, state =>
            {
                state["vconf"]["db/menu/broadcasting/program-rating-lock"] = true;
                state["vconf"]["db/menu/system/change_pin"] = "1234";
            });
        }

        // A category's row holds the first page (20) of its results; the focus entering the row asks the server once for
        // the next page, whose items are added to the row.
        [Fact]
        public void ACategoryRowAsksForItsNextPageWhenFocused()
        {
            var apps = new System.Text.StringBuilder();
            for (int i = 1; i <= 25; i++)
                apps.Append(i > 1 ? "," : "").Append("{\"app_info\":{\"id\":\"Qz" + i + ".Quiz\",\"title\":\"Quiz " + i + "\",\"category\":\"Games\",\"poster\":null}}");
            string catalogue = "{\"domains\":[{\"domain\":\"app\",\"name\":\"Apps\"}],\"app\":[" + apps + "]}";
            WithServer(catalogue, device =>
            {
                string right = string.Concat(System.Linq.Enumerable.Repeat("key Right\n", 24));
                string output = Run("wait 1500\ntype quiz\nwait 1500\nkey Select\nwait 1500\nkey Down\nwait 1500\n" + right + "wait 500\ndump\nexit\n",
                    device, "enter_point=firstscreen");

                Assert.Contains("TextLabel name=\"MainText\" text=\"Quiz 25\"", output);
            });
        }

        // The searched keyword goes to the front of the kept history, an older entry of it (any case) is dropped, and at
        // most seven are kept.
        [Fact]
        public void HistoryKeepsTheNewestSevenKeywordsOnceEach()
        {
            string home = "/home/owner/apps_rw/com.quavilor.tv.searchall";
            if (Directory.Exists(home))
                Directory.Delete(home, true);
            Directory.CreateDirectory(home + "/data");
            try
            {
                var kept = new JsonArray();
                foreach (string name in new[] { "a", "Quiz", "b", "c", "d", "e", "f", "g" })
                    kept.Add(new JsonObject { ["Name"] = name, ["timestamp"] = "1" });
                File.WriteAllText(home + "/data/local-storage.dat", new JsonObject { ["history_keywords"] = kept.ToJsonString() }.ToJsonString() + "SAFEND\n");

                Run("wait 1500\ntype quiz\nwait 500\nkey Select\nwait 500\nexit\n", null, "enter_point=firstscreen");

                string line = File.ReadAllLines(home + "/data/local-storage.dat")[0];
                var stored = JsonNode.Parse(JsonNode.Parse(line.Substring(0, line.LastIndexOf("SAFEND")))["history_keywords"].GetValue<string>()).AsArray();
                Assert.Equal(new[] { "quiz", "a", "b", "c", "d", "e", "f" }, System.Linq.Enumerable.Select(stored, k => (string)k["Name"]));
            }
            finally
            {
                Directory.Delete(home, true);
            }
        }

        // The voice app's result of one channel (9-1 of device.json, program source 1002), its programme starting
        // the hours given from now and lasting two hours; a certificate other than "Yes" makes it adult.
        static string ChannelResult(int startHours, string cert = "Yes")
        {
            DateTime start = DateTime.UtcNow.AddHours(startHours);
            return "{\"rsp\":{\"stat\":\"ok\",\"tvcontent\":[{\"type\":\"channel\",\"domain\":[\"channel\"],\"channel_number\":\"9-1\"," +
                "\"channel\":{\"channel_name\":\"Nature One\",\"schedule\":{\"start_time\":\"" + start.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture) +
                "\",\"end_time\":\"" + start.AddHours(2).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture) + "\"},\"dtv\":true,\"source_id\":\"1002\"}," +
                "\"program\":{\"id\":\"prog-2\",\"title\":\"Wild Rivers\",\"cert_flag\":\"" + cert + "\",\"poster\":null},\"umd_program\":null,\"umd_channel\":null}]}}";
        }

        // The voice assistant's chooser rule (TVSearchAll_19) opens the chooser on the catalogue's match; its callbacks
        // reach the search: a page left at the first item is answered "no more item", Return opens the focused result,
        // Back closes the chooser and the search; on a web-only match, Return on "Search on TV" shows its results. The
        // full-search rule (TVSearchAll_1) fills the field with the utterance and shows its results.
        [Fact]
        public void ChooserRuleOpensTheChooserAndItsCallbacksReachTheSearch()
        {
            const string open = "wait 1500\nvconf db/comss/countrycode US\n" +
                "bixby emes_pathrule_info {\"pathRuleInfo\":{\"pathRuleId\":\"TVSearchAll_19\",\"utterance\":\"quiz\",\"apps\":[{\"appName\":\"TVSearchAll\"}],\"states\":[]}}\n" +
                "bixby emes_state {\"appName\":\"TVSearchAll\",\"seqNum\":\"1\",\"ruleId\":\"TVSearchAll_19\",\"stateId\":\"ContentChooser\",\"isLastState\":true,\"parameters\":[{\"parameterName\":\"title\",\"slotValue\":\"quiz\"}]}\nwait 2500\n";
            WithServer(Catalogue, device =>
            {
                string output = Run(open + "dump\nbixby emes_state {\"appName\":\"TVSearchAll\",\"seqNum\":\"2\",\"ruleId\":\"TVSearchAll_20\",\"stateId\":\"ContentChooser\"," +
                    "\"isLastState\":true,\"parameters\":[{\"parameterName\":\"page\",\"slotValue\":\"previous\"}]}\nwait 500\nkey Return\nwait 1500\nexit\n", device, "enter_point=firstscreen");

                string log = StandInRun.LastError;
                Assert.Contains("LinearViewEx name=\"apps-list\"", output);
                Assert.Contains("\"ruleId\":\"TVSearchAll_20\",\"currentStateIds\":[\"ContentChooser\"],\"nlgParamMode\":\"none\",\"screenParameters\":[{\"parameterName\":\"Direction\",\"attributeName\":\"Valid\",\"attributeValue\":\"No\"}]", log);
                Assert.Contains("appID: Qz1.QuizMaster", log);

                Run(open + "key XF86Back\nwait 1000\nexit\n", device, "enter_point=firstscreen");
                Assert.Contains("search all hiden callback", StandInRun.LastError);

                output = Run(new Func<string>[]
                {
                    () => open.Replace("quiz", "example"),
                    () => StandInRun.AfterLog("Set focus to LinearViewEx decision-list", "key Return\n"),
                    () => StandInRun.AfterLog("P_RESULTS PG002 {key=example", "dump\nexit\n"),
                }, device, "enter_point=firstscreen");
                Assert.Matches("SAFLinearView name=\"10\" .* visible=true \\*", output);
                Assert.Contains("TextLabel name=\"MainText\" text=\"http://quiz.example.org\"", output);

                output = Run(new Func<string>[]
                {
                    () => open.Replace("TVSearchAll_19", "TVSearchAll_1").Replace("ContentChooser", "FullSearch"),
                    () => StandInRun.AfterLog("P_RESULTS PG002 {key=quiz", "dump\nexit\n"),
                }, device, "enter_point=firstscreen");
                Assert.Contains("TextField name=\"InputField.SinglelineText\" text=\"quiz\"", output);
                Assert.Contains("TextLabel name=\"MainText\" text=\"Quiz Master\"", output);
                Assert.DoesNotContain("is not supported", StandInRun.LastError);
            });
        }

        const string Catalogue = "{\"domains\":[{\"domain\":\"app\",\"name\":\"Apps\"},{\"domain\":\"web\",\"name\":\"Web\"}]," +
                "\"app\":[{\"app_info\":{\"id\":\"Qz1.QuizMaster\",\"title\":\"Quiz Master\",\"category\":\"Games\",\"poster\":null}}," +
                "{\"app_info\":{\"id\":\"Ck2.Cooking\",\"title\":\"Cooking Time\",\"category\":\"Lifestyle\",\"poster\":null}}]," +
                "\"web\":[{\"web_info\":{\"web_link\":\"http://quiz.example.org\"}}]}";
    }
}
