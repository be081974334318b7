using System.Linq;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.IoT.Client;
using Xunit;

namespace Tests
{
    public class IoTClientTests
    {
        static Place NewPlace(string id, uint index, uint score)
        {
            var place = new Place();
            place.BuildDetailInfo(JObject.Parse($"{{\"Id\":\"{id}\",\"Owner\":\"me\",\"Index\":{index}}}"), "me");
            place.Score = score;
            return place;
        }

        [Theory]
        [InlineData("ab-cd-1234", "ab-cd-****")]
        [InlineData("abc", "***")]
        public void SecuredIdMasksTheLastDashPart(string id, string secured)
        {
            var device = new Device();
            device.Id = "x-y";
            device.Id = id;
            Assert.Equal(secured, device.SecuredId);
        }

        [Fact]
        public void PlaceOfAnotherOwnerGoesAfterOwnPlaces()
        {
            var place = new Place();
            place.BuildDetailInfo(JObject.Parse("{\"Id\":\"p\",\"Owner\":\"other\",\"Index\":2}"), "me");
            Assert.Equal(1002u, place.Index);
        }

        [Theory]
        [InlineData("{\"Id\":\"p_0\",\"Name\":\"DefaultGroup\"}", true)]
        [InlineData("{\"Id\":\"p_0\",\"Name\":\"Kitchen\"}", false)]
        public void DefaultGroupNeedsItsIdAndName(string json, bool isDefault)
        {
            var group = new Group();
            group.BuildDetailInfo(JObject.Parse(json));
            Assert.Equal(isDefault, group.IsDefaultGroup);
        }

        [Fact]
        public void PlacesKeepIndexOrderOrComeMostUsedFirst()
        {
            var manager = new InstanceManager();
            manager.AddPlace(NewPlace("b", 2, 9));
            manager.AddPlace(NewPlace("c", 3, 1));
            manager.AddPlace(NewPlace("a", 1, 5));

            Assert.Equal(new[] { "a", "b", "c" }, manager.GetPlaces(OrderingOption.AsCloudSent).Select(p => p.Id));
            Assert.Equal(new[] { "b", "a", "c" }, manager.GetPlaces(OrderingOption.AsFrequentlyUsed).Select(p => p.Id));
        }

        [Fact]
        public void GroupMergeKeepsKnownDevicesAndDropsMissingOnes()
        {
            Group Build(params string[] ids)
            {
                var g = new Group();
                g.BuildDetailInfo(JObject.Parse("{\"Id\":\"g\"}"));
                foreach (var id in ids)
                {
                    var d = new Device();
                    d.BuildDetailInfo(JObject.Parse($"{{\"Id\":\"{id}\",\"Name\":\"{id}\"}}"), false);
                    g.AddDevice(d);
                }
                return g;
            }

            var group = Build("d1", "d2");
            var kept = group.FindDevice("d1");
            group.ApplyChanges(Build("d1", "d3"));

            Assert.Same(kept, group.FindDevice("d1"));
            Assert.False(group.FindDevice("d2").IsValidObject());
            Assert.True(group.FindDevice("d3").IsValidObject());
        }
    }
}
