using System;
using System.Runtime.InteropServices;
using Tizen.TV.System.Config;
using Tizen.TV.System.Information;
using Tizen.TV.System.Manager;
using Xunit;

namespace Tests
{
    public class TizenTVSystemTests
    {
        [Theory]
        [InlineData(new byte[] { 0x41, 0x42, 0, 0x43 }, "AB")]
        [InlineData(new byte[] { 0xC3, 0xA9, 0x74, 0xC3, 0xA9, 0 }, "\u00e9t\u00e9")]
        [InlineData(new byte[] { 0 }, "")]
        public void UsbStringsAreUtf8UpToTheFirstZeroByte(byte[] bytes, string expected)
        {
            IntPtr p = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, p, bytes.Length);
                Assert.Equal(expected, UsbDevice.PtrToStringUtf8(p));
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        [Fact]
        public void UsbStringOfNullPointerIsEmpty()
        {
            Assert.Equal("", UsbDevice.PtrToStringUtf8(IntPtr.Zero));
        }

        [Fact]
        public void StringKeyedSystemInfoRejectsNullKeyBeforeAsking()
        {
            Assert.Throws<ArgumentNullException>(() => system_info.GetPlatformBoolean(null));
            Assert.Throws<ArgumentNullException>(() => system_info.GetPlatformString(null));
            Assert.Throws<ArgumentNullException>(() => system_info.GetCustomInt(null));
        }

        [Fact]
        public void RuntimeInfoRejectsNullStructuresBeforeThePrivilegeCheck()
        {
            RuntimeMemoryInfoS memory = null;
            RuntimeCpuUsageS cpu = null;
            Assert.Throws<ArgumentNullException>(() => RuntimeInfo.RuntimeInfoGetSystemMemoryInfo(ref memory));
            Assert.Throws<ArgumentNullException>(() => RuntimeInfo.RuntimeInfoGetCpuUsage(ref cpu));
        }
    }
}
