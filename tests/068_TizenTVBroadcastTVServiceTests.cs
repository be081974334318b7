using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Utils;
using Xunit;

namespace Tests
{
    public class TVServiceTests
    {
        static byte[] Serialize(object obj)
        {
            using (var f = new Formatter())
            {
                f.Serialize(new TagAttribute(1), obj);
                return f.GetInputStream();
            }
        }

        static void Deserialize(byte[] bytes, object target)
        {
            using (var f = new Formatter())
            {
                f.SerOutputStream(bytes, 0, bytes.Length);
                f.Deserialize(target);
            }
        }

        [Theory]
        [InlineData(1, 0)]
        [InlineData(2, 0x105)]
        [InlineData(3, 0x3FF)]
        public void HeaderKeepsNodeTypeAndTenBitTag(int type, int tag)
        {
            var ms = new MemoryStream();
            new Serializer(ms).WriteHeader((Formatter.TreeNodeType)type, new TagAttribute(tag));
            var d = new Deserializer(new MemoryStream(ms.ToArray()));
            short header = d.DeserializeHeader();
            Assert.Equal((Formatter.TreeNodeType)type, d.GetNodeTypeFromHeader(header));
            Assert.Equal(tag, d.GetTagFromHeader(header));
        }

        [Fact]
        public unsafe void CallValuesReachOutSlotsInOrder()
        {
            byte[] b = Serialize(new List<object> { 7, "hé", (ushort)3, Profile.BackGround, 1.5 });
            // Branch 6 + int 10 + "hé" 9 (3 UTF-8 bytes) + ushort 8 + enum as int 10 + double 14.
            Assert.Equal(57, b.Length);

            int i = 0; ushort s = 0; Profile p = Profile.Main; double dbl = 0;
            var str = new StringUTF8Wrapper();
            Deserialize(b, new List<object> { new ValueWrapper(&i, typeof(int)), str, new ValueWrapper(&s, typeof(ushort)),
                new ValueWrapper(&p, typeof(Profile)), new ValueWrapper(&dbl, typeof(double)) });
            Assert.Equal((7, "hé", (ushort)3, Profile.BackGround, 1.5), (i, str.Str, s, p, dbl));
        }

        [Fact]
        public void Utf16StringGoesBigEndian()
        {
            byte[] b = Serialize(new StringUTF16Wrapper("Aé"));
            Assert.Equal(new byte[] { 0, 0x41, 0, 0xE9 }, b[6..]);
            var back = new StringUTF16Wrapper();
            Deserialize(b, back);
            Assert.Equal("Aé", back.Str);
        }

        [Fact]
        public void TaggedEnumFieldsRoundTrip()
        {
            var mode = new TvMode { antennaMode = AntennaMode.Satellite, serviceMode = ServiceMode.DVB };
            var back = new TvMode();
            Deserialize(Serialize(mode), back);
            Assert.Equal((AntennaMode.Satellite, ServiceMode.DVB), (back.antennaMode, back.serviceMode));
        }

        [Fact]
        public void ArrayFieldIsSizedFromItsLength()
        {
            var item = new EventItem { itemLength = 3, itemDescLength = 9 };
            item.item = new byte[] { 1, 2, 3 };
            var back = new EventItem();
            back.itemDesc[0] = 5;
            Deserialize(Serialize(item), back);
            Assert.Equal(512, back.item.Length);
            Assert.Equal(new byte[] { 1, 2, 3, 0 }, back.item[..4]);
            Assert.Equal(0, back.itemDesc[0]);
            Assert.Equal((3, 9), (back.itemLength, back.itemDescLength));
        }

        [Fact]
        public void ServiceListRoundTrips()
        {
            var a = new ServiceData();
            a.SetServiceId(0x1_0000_0001); a.SetMajor(7); a.SetMinor(-1);
            a.SetChannelType(ChannelType.Virtual); a.SetServiceName("Näme");
            var b = new ServiceData();
            b.SetServiceId(2);
            var back = new List<ServiceData>();
            Deserialize(Serialize(new List<ServiceData> { a, b }), back);
            Assert.Equal(2, back.Count);
            Assert.Equal((0x1_0000_0001UL, (ushort)7, -1, ChannelType.Virtual, "Näme"),
                (back[0].GetServiceId(), back[0].GetMajor(), back[0].GetMinor(), back[0].GetChannelType(), back[0].GetServiceName()));
            Assert.Equal((2UL, ChannelType.Unknown, ""), (back[1].GetServiceId(), back[1].GetChannelType(), back[1].GetServiceName()));
        }

        public class Pair
        {
            [Tag(0)] public int a;
            [Tag(1)] public int b;
        }

        public class PairAndMore
        {
            [Tag(0)] public int a;
            [Tag(1)] public int b;
            [Tag(9)] public int more;
        }

        // An object whose last field is absent from the stream leaves the next object where it starts.
        [Fact]
        public void AnAbsentLastFieldLeavesTheNextObjectInPlace()
        {
            var back = new List<PairAndMore>();
            Deserialize(Serialize(new List<Pair> { new Pair { a = 1, b = 2 }, new Pair { a = 3, b = 4 } }), back);
            Assert.Equal(new[] { (1, 2), (3, 4) }, back.ConvertAll(p => (p.a, p.b)));
        }

        [Theory]
        [InlineData(0, 6)]
        [InlineData(3, 24)]
        public void ValueListIsPackedInOneChild(int count, int size)
        {
            var list = new List<int>();
            for (int i = 1; i <= count; i++) list.Add(i * 10);
            byte[] b = Serialize(list);
            Assert.Equal(size, b.Length);
            var back = new List<int>();
            Deserialize(b, back);
            Assert.Equal(list, back);
        }

        [Fact]
        public void ArrayOfReferencesIsRefused()
        {
            Assert.Throws<ArgumentException>(() => Serialize(new[] { "a" }));
        }

        [Theory]
        [InlineData(-1)]
        [InlineData(5)]
        public void PositionOutsideStreamIsRefused(long position)
        {
            var d = new Deserializer(new MemoryStream(new byte[4]));
            Assert.Throws<ArgumentOutOfRangeException>(() => d.SetPosition(position));
        }

        [Fact]
        public void BoolArgumentsTravelAsOneByte()
        {
            var h = new MarshalHelperProxy();
            h.PushIn(true);
            h.PushInOut(false);
            Assert.Equal(new object[] { (byte)1, (byte)0 }, h.inList);
            Assert.Equal(new object[] { (byte)0 }, h.outList);
        }

        [Theory]
        [InlineData(0x454E47u, 0x656E67u)]   // "ENG" -> "eng"
        [InlineData(0x4B4F00u, 0x6B6F00u)]   // two-letter "KO" keeps its zero byte
        [InlineData(0x383838u, 0x383838u)]   // digits stay
        [InlineData(25u, 25u)]               // small numbers come back untouched
        [InlineData(0x7F000001u, 0x7F000001u)]
        public void LanguageCodeIsLowerCased(uint code, uint expected)
        {
            var lower = typeof(MultipleString).GetMethod("LowerLangCode", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(expected, (uint)lower.Invoke(null, new object[] { code }));
        }

        // Igbo's bibliographic code "ibo" and Swahili's "swa" (upper case too) find their languages; "sca" stays Swahili.
        [Theory]
        [InlineData(0x69626Fu, LanguageCode.Igb)]
        [InlineData(0x737761u, LanguageCode.Sca)]
        [InlineData(0x535741u, LanguageCode.Sca)]
        [InlineData(0x736361u, LanguageCode.Sca)]
        public void MultipleSoundFindsIgboAndSwahiliByTheirCodes(uint code, LanguageCode expected)
        {
            Assert.Equal(expected, MultipleString.MultipleSound(code));
        }

        [Fact]
        public void EveryMultipleSoundGroupIsANamedLanguageCode()
        {
            var table = (int[,])typeof(MultipleString).GetField("MTSSIGroup", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            int last = table.GetLength(0) - 1;
            for (int row = 0; row < last; row++)
                Assert.True(Enum.IsDefined(typeof(LanguageCode), table[row, 0]), $"row {row}");
            for (int col = 0; col < table.GetLength(1); col++)
                Assert.Equal(-1, table[last, col]);
        }

        [Fact]
        public void HybridSubtitlesOfAnotherMagazineAreUnequal()
        {
            var first = new HybridSBT { magazine = 1, page = 0x88 };
            var other = new HybridSBT { magazine = 2, page = 0x88 };
            Assert.True(first != other);
            Assert.False(first.Equals(other));
        }

        [Fact]
        public void NavigationCriteriaModes()
        {
            var c = new CriteriaHelper();
            Assert.True(NavigationModeHelper.GetNavigationCriteria(NavigationMode.Favorites, 5, ref c));
            Assert.Equal(0, c.NavigationMode);
            Assert.True(NavigationModeHelper.GetNavigationCriteria(NavigationMode.Radio, ref c));
            Assert.Equal((int)NavigationMode.Radio, c.NavigationMode);
            Assert.False(NavigationModeHelper.GetNavigationCriteria((NavigationMode)99, ref c));
        }
    }
}
