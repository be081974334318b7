using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// MyContents (041) on the stand-in host, browsing the USB storage "Stick" of device.json (its files are the sample
    /// folder stubs/media/USBDriveA1, served by the Seal stand-in's content service).
    /// </summary>
    public class MyContentsTests : IDisposable
    {
        const string App = "MyContents/bin/Debug/net10.0/MyContents.dll";
        const string Launch = "appcontrol http://tizen.org/appcontrol/operation/default launch_type=mycontents device_type=USB "
            + "device_path=/opt/media/USBDriveA1 device_name=Stick\nwait 2500\n";
        // The thumbnail disk cache of the program (a fixed device path).
        const string ThumbCache = "/opt/usr/home/owner/share/mycontents_temp";

        public MyContentsTests()
        {
            StandInRun.Environment["TV_APP_ID"] = "com.quavilor.tv.mycontents";
            if (Directory.Exists(ThumbCache))
                Directory.Delete(ThumbCache, true);
        }

        public void Dispose()
        {
            StandInRun.Environment.Clear();
            foreach (string copy in copies)
                Directory.Delete(copy, true);
            if (Directory.Exists(ThumbCache))
                Directory.Delete(ThumbCache, true);
        }

        /// <summary>The grid's tiles of a dump (the last one), their texts in the order they stand (rows, then columns).</summary>
        static List<string> Grid(string output)
        {
            string dump = output.Substring(output.LastIndexOf("Layer name=\"RootLayer\"", StringComparison.Ordinal));
            var tiles = new List<(int y, int x, string text)>();
            var tile = new Regex("ThumbnailView name=\"ImageItem\" pos=(-?\\d+),(-?\\d+)");
            var text = new Regex("name=\"MainText\" text=\"([^\"]*)\"");
            Match at = null;
            foreach (string line in dump.Split('\n'))
            {
                Match m = tile.Match(line);
                if (m.Success)
                    at = m;
                Match t = text.Match(line);
                if (t.Success && at != null)
                {
                    tiles.Add((int.Parse(at.Groups[2].Value), int.Parse(at.Groups[1].Value), t.Groups[1].Value));
                    at = null;
                }
            }
            return tiles.OrderBy(t => t.y).ThenBy(t => t.x).Select(t => t.text).ToList();
        }

        /// <summary>A copy of the sample folder (modified times set) served as "Stick" by a device.json of its own.</summary>
        string SampleCopy(Action<JObject> change = null)
        {
            string root = Directory.CreateTempSubdirectory("h21-stick").FullName;
            string sample = Path.Combine(StandInRun.RepoRoot, "stubs/media/USBDriveA1");
            foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(root, Path.GetRelativePath(sample, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            File.SetLastWriteTime(Path.Combine(root, "clip.mp4"), new DateTime(2025, 1, 15));
            File.SetLastWriteTime(Path.Combine(root, "sunset.png"), new DateTime(2026, 6, 15));
            JObject device = JObject.Parse(File.ReadAllText(Path.Combine(StandInRun.RepoRoot, "stubs/device.json")));
            device["usbData"]["usb1"]["folder"] = root;
            change?.Invoke(device);
            File.WriteAllText(Path.Combine(root, ".device.json"), device.ToString());
            copies.Add(root);
            return Path.Combine(root, ".device.json");
        }

        readonly List<string> copies = new List<string>();

        // In Filter by, from All to Recorded (All, Videos, Photos, Music, Recorded: a TV that records).
        const string FourDowns = "key Down\nwait 300\nkey Down\nwait 300\nkey Down\nwait 300\nkey Down\nwait 300\n";

        [Fact]
        public void SortByDateOrdersTheFilesNewestFirstAndTheFoldersAfter()
        {
            string device = SampleCopy();
            string output = StandInRun.Run(App, Launch + "key Down\nwait 300\nkey Right\nwait 300\nkey Return\nwait 800\n"
                + "key Down\nwait 300\nkey Return\nwait 2500\ndump\nexit\n", device);

            Assert.Contains("text=\"Sort by : Date\"", output);
            Assert.Equal(new[] { "sunset.png", "clip.mp4", "Holiday", "Music", "Recordings" }, Grid(output));
            // Each date group is headed by its date (the service's group name, yyyyMMdd, shown day first in English).
            Assert.Contains("SAFTextLabel name=\"GroupTitle0\" text=\"15/06/2026\"", output);
            Assert.Contains("SAFTextLabel name=\"GroupTitle1\" text=\"15/01/2025\"", output);
        }

        [Fact]
        public void OneDownInFilterByPicksVideosAndLeavesTheFoldersAndTheVideo()
        {
            string output = StandInRun.Run(App, Launch + "key Down\nwait 300\nkey Return\nwait 800\nkey Down\nwait 300\nkey Return\nwait 2500\ndump\nexit\n");

            Assert.Contains("text=\"Filter by : Videos\"", output);
            Assert.Equal(new[] { "Holiday", "Music", "Recordings", "clip.mp4" }, Grid(output));
        }

        [Fact]
        public void StartsWithTheStoragesItemsAndTheFocusOnTheGrid()
        {
            string dump = StandInRun.Run(App, Launch + "dump\nexit\n");

            Assert.Equal(new[] { "Holiday", "Music", "Recordings", "clip.mp4", "sunset.png" }, Grid(dump));
            Assert.Contains("GridView name=\"ContentGridList\"", dump.Split('\n').Single(l => l.EndsWith(" *")));
        }

        // Back from a folder gives the root with the focus on that folder: Return opens it again.
        [Fact]
        public void AFolderOpensAndBackComesToTheRootOnThatFolder()
        {
            string output = StandInRun.Run(App, Launch + "key Return\nwait 2000\ndump\nkey XF86Back\nwait 2000\ndump\nexit\n");
            string inFolder = output.Substring(0, output.LastIndexOf("Layer name=\"RootLayer\"", StringComparison.Ordinal));

            Assert.Equal(new[] { "Upper folder", "beach.png", "forest.png" }, Grid(inFolder));
            Assert.Equal(new[] { "Holiday", "Music", "Recordings", "clip.mp4", "sunset.png" }, Grid(output));

            output = StandInRun.Run(App, new Func<string>[]
            {
                () => Launch + "key Right\nwait 300\nkey Return\n",
                () => StandInRun.AfterLog("tune.mp3", "wait 1000\nkey XF86Back\n"),
                () => StandInRun.AfterLog("setGridListFocus SetFoucsItemIndex focusIndex: 1", "wait 1000\nkey Return\nwait 2000\ndump\nexit\n"),
            }, null, new string[0]);
            Assert.Equal(new[] { "Upper folder", "tune.mp3" }, Grid(output));
        }

        [Fact]
        public void APhotosThumbnailIsMadeOnceAndReadFromTheDiskCacheAfter()
        {
            const string Thumb = "/opt/usr/home/owner/share/mycontents_temp/app/usb1/";
            StandInRun.Run(App, Launch + "exit\n");
            Assert.Contains("I/Seal: Csf thumbnail /opt/media/USBDriveA1/sunset.png -> " + Thumb, StandInRun.LastError);

            string dump = StandInRun.Run(App, Launch + "dump\nexit\n");

            Assert.DoesNotContain("Csf thumbnail /opt/media/USBDriveA1/sunset.png", StandInRun.LastError);
            Assert.Matches("MainImage\" url=\"" + Thumb + "[0-9a-f]+\\.jpg\"", dump);
        }

        // In Holiday a photo's thumbnail comes back while the grid still loads its tile or the next one: both are shown.
        [Fact]
        public void AThumbnailThatComesWhileTheGridStillLoadsIsShown()
        {
            string dump = StandInRun.Run(App, new Func<string>[]
            {
                () => Launch + "key Return\n",
                () => StandInRun.AfterLog("UpdateItem  groupIndex:0 itemIndex:2", "wait 300\ndump\nexit\n"),
            }, null, new string[0]);

            Assert.Equal(2, Regex.Matches(dump, "MainImage\" url=\"" + ThumbCache + "/app/usb1/[0-9a-f]+\\.jpg\"").Count);
        }

        [Fact]
        public void OpeningAPhotoLaunchesThePhotoPlayer()
        {
            StandInRun.Run(App, Launch + "key Right\nwait 200\nkey Right\nwait 200\nkey Right\nwait 200\nkey Right\nwait 300\nkey Return\nwait 1500\nexit\n");

            Assert.Matches("I/Seal: launch Aul.launchApp \\{\"appId\":\"org.tizen.mycontent-photo-player-tv\",\"data\":\\{[^\\n]*"
                + "\"content_path\":\"/opt/media/USBDriveA1\"", StandInRun.LastError);
        }

        [Fact]
        public void TheRecordingsAreListedByTheirProgramme()
        {
            // A TV that records: the filter then offers Recorded (All, Videos, Photos, Music, Recorded). The recording is
            // rated 18, above the TV's rating lock (15): it is shown blocked.
            string device = SampleCopy(d =>
            {
                d["systemInfo"]["125"] = 1;
                d["recordings"]["citynews.srf"]["PARENTAL_RATING"] = 18;
                d["vconf"]["db/menu/broadcasting/program-rating-lock-dvb"] = 15;
            });
            File.SetLastWriteTime(Path.Combine(Path.GetDirectoryName(device), "Recordings/citynews.srf"), new DateTime(2025, 12, 14));
            // Then its long-press menu's Information: the info window shows the programme (a digital channel's).
            string output = StandInRun.Run(App, Launch + "key Down\nwait 300\nkey Return\nwait 800\n" + FourDowns
                + "key Return\nwait 2500\nkey Up\nwait 300\nkey Right\nwait 300\nkey Right\nwait 300\nkey Return\nwait 2500\ndump\n"
                + "key Right\nwait 300\nkeydown Return\nwait 1500\nkeyup Return\nwait 500\nkey Return\nwait 1500\ndump\nexit\n", device);

            Assert.Contains("text=\"Filter by : Recorded\"", output);
            Assert.Equal(new[] { "Upper folder", "City News at Six" }, Grid(output));
            Assert.Contains("getUsbItemValue data.IsLocked: True", StandInRun.LastError);
            Assert.Contains("MainImage\" url=\"" + StandInRun.RepoRoot + "/MyContents/res/images/DefaultThumb/mc_f_blocked_content.png\"", output);
            Assert.Contains("SAFTextLabel name=\"tvmode\" text=\"DTV\"", output);
            Assert.Contains("SAFTextLabel name=\"ChannelTitle\" text=\"City News\"", output);
            Assert.Contains("SAFTextLabel name=\"duration\" text=\"14/12/2025\"", output);
        }

        [Fact]
        public void APhotoSentToTheOtherUsbDriveIsCopiedWithItsProgressAndTheGridComesBack()
        {
            string card = Directory.CreateTempSubdirectory("h21-card").FullName;
            copies.Add(card);
            // A TV that records and copies (the options then hold Play selected, Delete, Send to USB drive, Refresh).
            string device = SampleCopy(d =>
            {
                d["usbData"]["usb2"]["folder"] = card;
                d["systemInfo"]["125"] = 1;
                d["systemInfo"]["50007"] = 1;
            });
            // Options, Send to USB drive (the third); in the edit mode the photo is checked, then Send, the drive "Card", and OK.
            string output = StandInRun.Run(App, Launch + "key Down\nwait 300\nkey Right\nwait 300\nkey Right\nwait 300\nkey Return\nwait 1000\n"
                + "key Down\nwait 300\nkey Down\nwait 300\nkey Return\nwait 1500\nkey Right\nwait 200\nkey Right\nwait 200\nkey Right\nwait 200\nkey Right\nwait 300\nkey Return\nwait 500\n"
                + "key Down\nwait 300\nkey Right\nwait 300\nkey Return\nwait 1000\nkey Return\nwait 2500\ndump\nkey Return\nwait 2500\ndump\nexit\n", device);
            string progress = output.Substring(0, output.LastIndexOf("Layer name=\"RootLayer\"", StringComparison.Ordinal));

            Assert.Contains("SAFTextLabel text=\"Successfully sent\"", progress);
            Assert.Contains("SAFTextLabel text=\"100%\"", progress);
            Assert.Equal(File.ReadAllBytes(Path.Combine(StandInRun.RepoRoot, "stubs/media/USBDriveA1/sunset.png")),
                File.ReadAllBytes(Path.Combine(card, "sunset.png")));
            Assert.Equal(new[] { "Holiday", "Music", "Recordings", "clip.mp4", "sunset.png" }, Grid(output));
        }

        // Two items sent together: once both are sent, the progress view's OK closes it without stopping the send as a
        // cancel would.
        [Fact]
        public void OkAfterTwoItemsWereSentClosesTheViewWithoutStoppingTheFinishedSend()
        {
            string card = Directory.CreateTempSubdirectory("h21-card").FullName;
            copies.Add(card);
            string device = SampleCopy(d =>
            {
                d["usbData"]["usb2"]["folder"] = card;
                d["systemInfo"]["125"] = 1;
                d["systemInfo"]["50007"] = 1;
            });
            // Options, Send to USB drive; in the edit mode the video and the photo are checked, then Send and the drive "Card".
            string output = StandInRun.Run(App, new Func<string>[]
            {
                () => Launch + "key Down\nwait 300\nkey Right\nwait 300\nkey Right\nwait 300\nkey Return\nwait 1000\n"
                    + "key Down\nwait 300\nkey Down\nwait 300\nkey Return\nwait 1500\nkey Right\nwait 200\nkey Right\nwait 200\nkey Right\nwait 300\n"
                    + "key Return\nwait 300\nkey Right\nwait 300\nkey Return\nwait 500\nkey Down\nwait 300\nkey Right\nwait 300\nkey Return\nwait 1000\nkey Return\n",
                () => StandInRun.AfterLog("onUpdateTwoProgressBarInfo send finished", "wait 300\ndump\nkey Return\nwait 2500\ndump\nexit\n"),
            }, device, new string[0]);
            string progress = output.Substring(0, output.LastIndexOf("Layer name=\"RootLayer\"", StringComparison.Ordinal));

            Assert.Contains("SAFTextLabel text=\"Successfully sent\"", progress);
            Assert.True(File.Exists(Path.Combine(card, "clip.mp4")));
            Assert.True(File.Exists(Path.Combine(card, "sunset.png")));
            Assert.DoesNotContain("to cancel sending", StandInRun.LastError);
            Assert.Equal(new[] { "Holiday", "Music", "Recordings", "clip.mp4", "sunset.png" }, Grid(output));
        }

        [Fact]
        public void DeleteFromTheOptionsRemovesTheCheckedRecordingWithItsProgressAndTheGridAfter()
        {
            // A TV that records and copies: in the Recordings folder, filtered by Recorded, Down reaches the options'
            // Delete (the second of four); in the edit mode the recording is checked, then Delete and the confirmation's
            // Delete.
            string device = SampleCopy(d =>
            {
                d["systemInfo"]["125"] = 1;
                d["systemInfo"]["50007"] = 1;
            });
            string recording = Path.Combine(Path.GetDirectoryName(device), "Recordings/citynews.srf");
            string output = StandInRun.Run(App, Launch + "key Down\nwait 300\nkey Return\nwait 800\n" + FourDowns
                + "key Return\nwait 2500\nkey Up\nwait 300\nkey Right\nwait 300\nkey Right\nwait 300\nkey Return\nwait 2500\n"
                + "key Down\nwait 300\nkey Right\nwait 300\nkey Right\nwait 300\nkey Return\nwait 1000\n"
                + "key Down\nwait 300\nkey Return\nwait 1500\nkey Right\nwait 300\nkey Return\nwait 500\n"
                + "key Down\nwait 300\nkey Right\nwait 300\nkey Return\nwait 1000\nkey Left\nwait 300\nkey Return\nwait 2500\ndump\n"
                + "key Return\nwait 2500\ndump\nexit\n", device);
            string progress = output.Substring(0, output.LastIndexOf("Layer name=\"RootLayer\"", StringComparison.Ordinal));

            Assert.Contains("SAFTextLabel text=\"Deleted successfully\"", progress);
            Assert.Contains("SAFTextLabel text=\"100%\"", progress);
            Assert.False(File.Exists(recording));
            Assert.Equal(new[] { "Upper folder" }, Grid(output));
        }

        // Return held on a tile opens its long-press menu (Information, and Delete for a photo).
        const string LongPressOnThePhoto = "key Right\nwait 200\nkey Right\nwait 200\nkey Right\nwait 200\nkey Right\nwait 300\n"
            + "keydown Return\nwait 1500\nkeyup Return\nwait 500\ndump\n";

        [Fact]
        public void ALongPressOpensTheMenuWhoseInformationShowsTheContentInfoWindow()
        {
            string output = StandInRun.Run(App, Launch + LongPressOnThePhoto + "key Return\nwait 1500\ndump\nexit\n");
            string menu = output.Substring(0, output.LastIndexOf("Layer name=\"RootLayer\"", StringComparison.Ordinal));

            Assert.Contains("SAFOptionList name=\"LongPressOptionList\"", menu.Split('\n').Single(l => l.EndsWith(" *")));
            Assert.Contains("SAFTextLabel name=\"TitleInfor\" text=\"sunset.png\"", output);
            Assert.Contains("SAFTextLabel name=\"FormatInfor\" text=\"png\"", output);
        }

        [Fact]
        public void TheLongPressMenusDeleteRemovesThePhotoWithItsProgressAndTheGridAfter()
        {
            string device = SampleCopy();
            string photo = Path.Combine(Path.GetDirectoryName(device), "sunset.png");
            // Delete (Down), the confirmation's Delete (Left, Return), then the progress view's OK.
            string output = StandInRun.Run(App, Launch + LongPressOnThePhoto + "key Down\nwait 300\nkey Return\nwait 1000\n"
                + "key Left\nwait 300\nkey Return\nwait 2500\ndump\nkey Return\nwait 2500\ndump\nexit\n", device);
            string progress = output.Substring(0, output.LastIndexOf("Layer name=\"RootLayer\"", StringComparison.Ordinal));

            Assert.Contains("SAFTextLabel text=\"Deleted successfully\"", progress);
            Assert.False(File.Exists(photo));
            Assert.Equal(new[] { "Holiday", "Music", "Recordings", "clip.mp4" }, Grid(output));
        }

        // A song opened in the browser (Music, then tune.mp3) plays with the folder's songs in the player's list.
        [Fact]
        public void ASongOpenedFromTheBrowserListsTheFoldersSongsInThePlayer()
        {
            string device = SampleCopy();
            string music = Path.Combine(Path.GetDirectoryName(device), "Music");
            File.Copy(Path.Combine(music, "tune.mp3"), Path.Combine(music, "waves.mp3"));
            bool listed = false;
            string dump = StandInRun.Run(App, new Func<string>[]
            {
                () => Launch + "key Right\nwait 300\nkey Return\nwait 2000\nkey Right\nwait 300\nkey Return\n",
                () => (listed = StandInRun.WaitForLog("CreateMusicListView!", "voiceText: tune\n", "voiceText: waves\n")) ? "dump\nexit\n" : "exit\n",
            }, device, new string[0]);

            Assert.True(listed);
            string list = dump.Substring(dump.IndexOf("View name=\"MusicGridList\"", StringComparison.Ordinal));
            Assert.Contains("TextItem name=\"ListItem1\"", list);
            Assert.Contains("TextLabel name=\"MainText\" text=\"waves\"", list);
        }

        [Fact]
        public void TheMusicPlayerPlaysThroughTheMediaControlServer()
        {
            string dump = StandInRun.Run(App, "appcontrol http://tizen.org/appcontrol/operation/default launch_type=music_player "
                + "called_app=org.tizen.usb-launcher-tv device_type=USB device_path=/opt/media/USBDriveA1 "
                + "music_url=/opt/media/USBDriveA1/Music/tune.mp3\nwait 3000\ndump\nexit\n");

            Assert.Contains("SAFButton name=\"pauseicon\"", dump.Split('\n').Single(l => l.EndsWith(" *")));
            Assert.Contains("> playback Playing", StandInRun.LastError);
        }

        // Without device_path the player takes the mount path from music_url: one with no folder, or none, gives none.
        [Theory]
        [InlineData("music_url=tune.mp3")]
        [InlineData("")]
        public void TheMusicPlayerShowsWithoutADevicePathWhateverItsUrl(string url)
        {
            string dump = StandInRun.Run(App, "appcontrol http://tizen.org/appcontrol/operation/default launch_type=music_player "
                + "called_app=org.tizen.other device_type=USB " + url + "\nwait 3000\ndump\nexit\n");

            Assert.Contains("SAFButton name=\"pauseicon\"", dump.Split('\n').Single(l => l.EndsWith(" *")));
        }

        // The USB launcher's player (device_path given) ends when its storage is removed.
        [Fact]
        public void TheUsbLaunchersMusicPlayerEndsWhenTheUsbIsRemoved()
        {
            string output = StandInRun.Run(App, new Func<string>[]
            {
                () => "appcontrol http://tizen.org/appcontrol/operation/default launch_type=music_player "
                    + "called_app=org.tizen.usb-launcher-tv device_type=USB device_path=/opt/media/USBDriveA1 "
                    + "music_url=/opt/media/USBDriveA1/Music/tune.mp3\n",
                () => StandInRun.AfterLog("> playback Playing", "vconf memory/sysman/usbhost_status 0\nwait 1500\ndump\nexit\n"),
            }, null, new string[0]);

            Assert.DoesNotContain("RootLayer", output);
            Assert.Contains("onExitApp call Exit", StandInRun.LastError);
        }

        [Fact]
        public void TheDmrPlayerShowsWhatTheDmrServiceSendsAndPlaysIt()
        {
            string dump = StandInRun.Run(App, "appcontrol http://tizen.org/appcontrol/operation/default launch_type=dmr "
                + "called_app=dmr_service_app title=Harbour artist=Tidewaiters uri=http://localhost/harbour.mp3 playerInstanceId=1 "
                + "startingTimePosition=0 fileSize=1668\nwait 3000\ndump\nexit\n");

            Assert.Contains("SAFTextLabel text=\"Harbour\"", dump);
            Assert.Contains("SAFTextLabel text=\"Tidewaiters\"", dump);
            Assert.Contains("SAFButton name=\"pauseicon\"", dump.Split('\n').Single(l => l.EndsWith(" *")));
            Assert.Contains("\"module\":\"Player\",\"func\":\"play\"", StandInRun.LastError);
            Assert.Contains("\"module\":\"Dmr\",\"func\":\"notify\"", StandInRun.LastError);
        }

        // The program ends itself when the browsed device is removed (the USB host's state) or the panel is hidden: no dump
        // comes after, and its termination is logged.
        [Theory]
        [InlineData("memory/sysman/usbhost_status 0")]
        [InlineData("memory/volt/panel_hide 1")]
        public void ExitsWhenTheDeviceIsRemovedOrThePanelHidden(string vconf)
        {
            string output = StandInRun.Run(App, Launch + "vconf " + vconf + "\nwait 1500\ndump\nexit\n");

            Assert.DoesNotContain("RootLayer", output);
            Assert.Contains("onExitApp call Exit", StandInRun.LastError);
            Assert.Contains("AppFrameWork  OnTerminate", StandInRun.LastError);
        }

        // The focus zoom setting taken at the start and on its change is the key's value (on: 1), not the read's status.
        [Fact]
        public void TheFocusZoomSettingIsReadAtTheStartAndOnItsChange()
        {
            string device = SampleCopy(d => d["vconf"]["db/menu/system/accessibility/focuszoom"] = 1);
            StandInRun.Run(App, Launch + "vconf db/menu/system/accessibility/focuszoom 0\nwait 300\n"
                + "vconf db/menu/system/accessibility/focuszoom 1\nwait 300\nexit\n", device);

            Assert.Contains("[AppFrameWork] enlarge = 1", StandInRun.LastError);
            Assert.Contains("[AppFrameWork] onEnlargeChange value =  1", StandInRun.LastError);
        }

        [Fact]
        public void BackAtTheRootAsksToExitAndExitEndsTheProgram()
        {
            string output = StandInRun.Run(App, Launch + "key XF86Back\nwait 1000\ndump\nkey Left\nwait 300\nkey Return\nwait 1000\ndump\nexit\n");

            Assert.Single(Regex.Matches(output, "RootLayer"));
            Assert.Contains("SAFTextLabel text=\"Do you want to exit?\"", output);
            Assert.Contains("onExitApp call Exit", StandInRun.LastError);
        }

        [Fact]
        public void CancelOnTheExitPopupGivesTheGridItsFocusBackAndBackAsksAgain()
        {
            string output = StandInRun.Run(App, Launch + "key XF86Back\nwait 1000\nkey Return\nwait 1000\ndump\nkey XF86Back\nwait 1000\ndump\nexit\n");
            string cancelled = output.Substring(0, output.LastIndexOf("Layer name=\"RootLayer\"", StringComparison.Ordinal));

            Assert.Contains("GridView name=\"ContentGridList\"", cancelled.Split('\n').Single(l => l.EndsWith(" *")));
            Assert.Contains("SAFTextLabel text=\"Do you want to exit?\"", output.Substring(cancelled.Length));
        }
    }
}
