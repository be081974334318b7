using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Xunit;

namespace Tests
{
    [Collection("FirstScreen components")]
    public class SourceManagerTests
    {
        // The constructor (and the type's first static use) starts threads that wait on the
        // device's source service, so the manager is made without it and reached by accessors,
        // which leave the type's statics alone.
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "previousSourceInfoList")]
        static extern ref Dictionary<string, SourceInfo> Previous(SourceManager m);
        [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "notDetectedRemovedList")]
        static extern ref List<string> NotFound(SourceManager m);
        [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "MakeSourceListChangedEventArgs")]
        static extern void Diff(SourceManager m, Dictionary<string, SourceInfo> latest, out SourceListChangedEventArgs args);
        [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "_GetProviderSourceType")]
        static extern bool ProviderSource(SourceManager m, out ESourceType type);

        static SourceManager Bare(Dictionary<string, SourceInfo> previous)
        {
            var m = (SourceManager)RuntimeHelpers.GetUninitializedObject(typeof(SourceManager));
            GC.SuppressFinalize(m);
            Previous(m) = previous;
            NotFound(m) = new List<string>();
            return m;
        }

        [Theory]
        [InlineData(ESourceType.TV, ESourceMbrActivityIndex.Invalid, null, "TV")]
        [InlineData(ESourceType.USB, ESourceMbrActivityIndex.Invalid, "key", "USB/key")]
        [InlineData(ESourceType.HDMI2, ESourceMbrActivityIndex.Third, null, "HDMI2/2")]
        [InlineData(ESourceType.AV1, ESourceMbrActivityIndex.First, null, "AV1/0")]
        [InlineData(ESourceType.HDMI2, ESourceMbrActivityIndex.Current, "key", "HDMI2")]
        public void SourceIdIsTypeWithKeyForNetworkAndMbrIndexForInputs(ESourceType type, ESourceMbrActivityIndex index, string key, string id)
        {
            var info = new SourceInfo { SourceType = type, MbrActivityIndex = index, UniqueKey = key };
            Assert.Equal(id, Bare(new Dictionary<string, SourceInfo>()).GenerateSourceID(info));
        }

        [Fact]
        public void DiffReportsAddedModifiedAndAnMbrMoveAsModifiedNotRemoved()
        {
            var previous = new Dictionary<string, SourceInfo>
            {
                { "TV", new SourceInfo { SourceType = ESourceType.TV } },
                { "HDMI1/0", new SourceInfo { SourceType = ESourceType.HDMI1, MbrActivityIndex = ESourceMbrActivityIndex.First } },
                { "USB/k", new SourceInfo { SourceType = ESourceType.USB, UniqueKey = "k" } },
            };
            var latest = new Dictionary<string, SourceInfo>
            {
                { "TV", new SourceInfo { SourceType = ESourceType.TV } },
                { "HDMI1/1", new SourceInfo { SourceType = ESourceType.HDMI1, MbrActivityIndex = ESourceMbrActivityIndex.Second,
                    Conditions = ESourceCondition.MbrChanged, ExtraPreSourceID = "HDMI1/0" } },
                { "HDMI2", new SourceInfo { SourceType = ESourceType.HDMI2 } },
                { "USB/k", new SourceInfo { SourceType = ESourceType.USB, UniqueKey = "k", PowerState = ESourcePowerState.On } },
            };
            var m = Bare(previous);

            Diff(m, latest, out var args);

            Assert.Equal(new[] { "HDMI2" }, args.addedList);
            Assert.Empty(args.removedList);
            Assert.Equal(new[] { "USB/k", "HDMI1/1" }, args.modifiedList);
            Assert.Equal("HDMI1/1", args.mbrChangedList["HDMI1/0"]);
            Assert.Same(latest, Previous(m));
        }

        [Fact]
        public void AskedForButMissingIdIsReportedRemovedUnlessAListHasIt()
        {
            var m = Bare(new Dictionary<string, SourceInfo> { { "TV", new SourceInfo { SourceType = ESourceType.TV } } });
            var notFound = NotFound(m);
            notFound.AddRange(new[] { "HDMI3", "HDMI2", "" });
            var latest = new Dictionary<string, SourceInfo>
            {
                { "TV", new SourceInfo { SourceType = ESourceType.TV } },
                { "HDMI2", new SourceInfo { SourceType = ESourceType.HDMI2 } },
            };

            Diff(m, latest, out var args);

            Assert.Equal(new[] { "HDMI2" }, args.addedList);
            Assert.Equal(new[] { "HDMI3" }, args.removedList);
            Assert.Empty(notFound);
        }

        [Fact]
        public void MbrChangeNeedsSameTypeOtherIndexAndNamesAllKeptOrAllChanged()
        {
            var old = new SourceInfo { SourceType = ESourceType.HDMI1, MbrActivityIndex = ESourceMbrActivityIndex.First, EditName = "E", DetectedName = "D" };
            SourceInfo With(string edit, string detected, ESourceMbrActivityIndex index = ESourceMbrActivityIndex.Second) =>
                new SourceInfo { SourceType = ESourceType.HDMI1, MbrActivityIndex = index, EditName = edit, DetectedName = detected };

            Assert.True(old.IsMbrChanged(With("E", "D")));
            Assert.True(old.IsMbrChanged(With("X", "Y")));
            Assert.False(old.IsMbrChanged(With("X", "D")));
            Assert.False(old.IsMbrChanged(With("E", "D", ESourceMbrActivityIndex.First)));
            Assert.True(old.IsSameMbr(With("renamed", "D", ESourceMbrActivityIndex.First)));
            // Equality leaves out the edit icons and the previous ID, and sees the conditions.
            var copy = With("E", "D", ESourceMbrActivityIndex.First);
            copy.EditIconPath["E"] = "/i.png";
            copy.ExtraPreSourceID = "HDMI1/3";
            Assert.True(old.Equals(copy));
            copy.Conditions = ESourceCondition.Edited;
            Assert.False(old.Equals(copy));
        }

        [Theory]
        [InlineData(ESourceType.TV, "s/source.layer.tv")]
        [InlineData(ESourceType.AV3, "s/source.layer.av")]
        [InlineData(ESourceType.COMP2, "s/source.layer.comp")]
        [InlineData(ESourceType.HDMI4, "s/source.layer.hdmi")]
        [InlineData(ESourceType.DLNA, "s/source.layer.dlna")]
        [InlineData(ESourceType.PLAYBACK, null)]
        public void SourceTypeMapsToItsFamilyClassIdAndOthersThrow(ESourceType type, string classID)
        {
            if (classID == null)
                Assert.Throws<Exception>(() => SourceIDConverter.SourceClassID(type));
            else
                Assert.Equal(classID, SourceIDConverter.SourceClassID(type));
        }

        [Theory]
        [InlineData("{\"config\":{\"str_additional_info_with_json_format\":\"{\\\"strMsoId\\\":\\\"m\\\",\\\"strTvSource\\\":\\\"HDMI2\\\"}\"}}", true, ESourceType.HDMI2)]
        [InlineData("{\"config\":{\"str_additional_info_with_json_format\":\"{\\\"strMsoId\\\":\\\"m\\\",\\\"strTvSource\\\":\\\"DVI\\\"}\"}}", true, ESourceType.Undefined)]
        [InlineData("{\"config\":{\"str_additional_info_with_json_format\":\"{\\\"strMsoId\\\":\\\"\\\",\\\"strTvSource\\\":\\\"TV\\\"}\"}}", false, ESourceType.Undefined)]
        [InlineData("", false, ESourceType.Undefined)]
        public void ProviderSourceComesFromTheMsoConfigsNestedJson(string mso, bool ok, ESourceType type)
        {
            ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.MsoConfig, mso);
            Assert.Equal(ok, ProviderSource(Bare(null), out var found));
            Assert.Equal(type, found);
        }

        [Theory]
        [InlineData("detected,HDMI", true)]
        [InlineData("not_detected", false)]
        public void HdmiDetectionStateIsTheFirstFieldOfThePortsKey(string value, bool detected)
        {
            ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.Hdmi3DetectState, value);
            var m = Bare(null);
            Assert.True(m.GetHdmiDetectionState(ESourceType.HDMI3, out var state));
            Assert.Equal(value.Split(',')[0], state);
            Assert.Equal(detected, m.IsHdmiDetected(ESourceType.HDMI3));
            Assert.False(m.GetHdmiDetectionState(ESourceType.AV1, out state));
        }

        // A source cache cut short, whose parse error quotes a brace, is read as an empty list: the constructor
        // does not throw.
        [Fact]
        public void SourceCacheCutShortIsReadAsEmpty()
        {
            string file = DB.PATH_DATA + ".sourceCache";
            Directory.CreateDirectory(DB.PATH_DATA);
            File.WriteAllText(file, "{\"TV\":{\"SourceType\":}");
            try
            {
                Assert.Empty(new SourceCache().SourceInfoList);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void BrandLogoListKeepsTwoOrThreeFieldLinesFirstWinsAndRereadsAChangedFile()
        {
            var path = Path.Combine(Path.GetTempPath(), $"logolist-{Guid.NewGuid()}.info");
            File.WriteAllText(path, "A\ta.png\nB\tb.png\tb_f.png\nA\tdup.png\nbad line\nC\t1\t2\t3\n");
            var proxyType = typeof(BrandLogo).GetNestedType("Proxy", BindingFlags.NonPublic);
            var proxy = Activator.CreateInstance(proxyType, path);
            Tuple<string, string> Request(string brand)
            {
                var args = new object[] { brand, null };
                proxyType.GetMethod("Request").Invoke(proxy, args);
                return (Tuple<string, string>)args[1];
            }
            try
            {
                Assert.Equal(Tuple.Create("a.png", ""), Request("A"));
                Assert.Equal(Tuple.Create("b.png", "b_f.png"), Request("B"));
                Assert.Null(Request("C"));
                File.WriteAllText(path, "C\tc.png\n");
                Assert.Equal(Tuple.Create("c.png", ""), Request("C"));
                Assert.Null(Request("A"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
