using System;
using System.IO;
using Xunit;
using Uuid = Tizen.TV.Service.Adinfo.Adinfo.UuidManager;

namespace Tests
{
    public class AdinfoTests
    {
        [Fact]
        public void UuidIsKeptWhileItsFileIsWholeAndRenewedWhenDamaged()
        {
            string path = new Uuid().path;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, "damaged\n");
            string first = Uuid.Get();
            Assert.True(Guid.TryParseExact(first, "D", out _));
            Assert.Equal(first, Uuid.Get());
            File.WriteAllText(path, first.Substring(1) + "\n");
            Assert.NotEqual(first, Uuid.Get());
        }
    }
}
