using System.Reflection;
using Tizen.TV.Connectivity.ExternalSpeaker;
using Xunit;

namespace Tests
{
    public class ExternalSpeakerTests
    {
        // The bound checks are private; SetMode, SetWooferLevel and SetEqualizerLevel reach them
        // only after the Cynara check, which needs the device's native library.
        static object Call(string name, params object[] args) =>
            typeof(SSCBridgeAPI).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        [Theory]
        [InlineData("WooferLevel", 0, true)]
        [InlineData("WooferLevel", 3, false)]
        [InlineData("SoundmodeType", 115, true)]
        [InlineData("SoundmodeType", 116, false)]
        [InlineData("Unknown", 0, false)]
        public void BoundCheckAcceptsOnlyDeclaredMembers(string enumType, int value, bool valid)
        {
            Assert.Equal(valid, Call("CheckBound", enumType, value));
        }

        [Theory]
        [InlineData(new[] { 0, 1, 2, 3, 4, 5, 12 }, true)]
        [InlineData(new[] { 0, 1, 2, 13, 4, 5, 6 }, false)]
        [InlineData(new[] { 0, 1, 2, 3, 4, 5, -1 }, false)]
        public void EqualizerBandsMustBeDeclaredLevels(int[] eq, bool valid)
        {
            Assert.Equal(valid, Call("CheckEqBound", eq));
        }
    }
}
