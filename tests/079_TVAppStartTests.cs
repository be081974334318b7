using System.Linq;
using Xunit;

namespace Tests
{
    public class TVAppStartTests
    {
        [Fact]
        public void KeyDownMovesTheFocusFromTheTopListToTheBottomListAndDumpShowsIt()
        {
            string output = StandInRun.Run("tests/TvApp/bin/Debug/net10.0/TvApp.dll", "dump\nkey Down\ndump\nexit\n");

            string[] dumps = output.Split("Layer name=\"RootLayer\"").Skip(1).ToArray();
            Assert.Equal(2, dumps.Length);
            Assert.Contains("LinearView name=\"TopList\" pos=100,100 size=1600x120 visible=true *", dumps[0]);
            Assert.DoesNotContain("BottomList\" pos=100,300 size=1600x120 visible=true *", dumps[0]);
            Assert.Contains("LinearView name=\"BottomList\" pos=100,300 size=1600x120 visible=true *", dumps[1]);
            Assert.Equal("First", Highlighted(dumps[0]));
            Assert.Equal("Fourth", Highlighted(dumps[1]));
        }

        // The text of the item that shows the focus highlight.
        static string Highlighted(string dump)
        {
            string after = dump.Substring(dump.IndexOf("highlight/r_highlight_bg_focus"));
            after = after.Substring(after.IndexOf("text=\"") + 6);
            return after.Substring(0, after.IndexOf('"'));
        }
    }
}
