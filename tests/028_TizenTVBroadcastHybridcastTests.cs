using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Tizen.TV.Broadcast.Hybridcast.Thumbnail;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Broadcast.Hybridcast.Utility;
using Xunit;

namespace Tests
{
    public class HybridcastTests
    {
        static JObject Channel(int major, string name)
        {
            var j = JObject.Parse("{\"str_major\":\"\",\"str_minor\":\"\",\"embed\":\"\",\"activityID\":1}");
            j["str_major"] = major;
            foreach (var key in new[] { "str_program_source_id", "str_channel_name", "str_channel_number", "str_alias", "str_onid", "str_tsid",
                "str_sid", "str_frequency", "str_ptc", "str_icon_url", "str_url_index", "str_dtv", "str_digital_flag", "str_qam_flag", "genre id", "gere name" })
                j[key] = key == "str_channel_name" ? name : "";
            return j;
        }

        [Fact]
        public void ChannelRoundTripsThroughItsJson()
        {
            LiveChannelAttribute.FromJson(Channel(11, "One"), out var channel);
            var json = new JObject();
            LiveChannelAttribute.ToJson(channel, ref json);
            Assert.True(LiveChannelAttribute.FromJson(json, out var back));
            Assert.Equal((11, 0, LiveContentActivity.Slot1, "One"), (back.Major, back.Minor, back.ActivityID, back.ChannelName));
        }

        [Fact]
        public void ChannelWithoutActivityKeepsEarlierFields()
        {
            var json = Channel(5, "x");
            json.Remove("activityID");
            Assert.False(LiveChannelAttribute.FromJson(json, out var channel));
            Assert.Equal(5, channel.Major);
            Assert.Null(channel.ChannelName);
        }

        [Fact]
        public void ChannelListKeepsItemsBeforeABadOne()
        {
            var list = new JArray(Channel(1, "a"), Channel(2, "b"), JValue.CreateString("bad"), Channel(3, "c"));
            FCMarshal.JsonToChannelList(new JObject { ["channel_array"] = list }, out var channels);
            Assert.Equal(new[] { 1, 2 }, channels.ConvertAll(c => c.Major));
            FCMarshal.JsonToChannelList(new JObject(), out channels);
            Assert.Empty(channels);
        }

        [Fact]
        public void MsoConfigRoundTripsAndDefaultsWithoutConfig()
        {
            var config = new LiveMSOConfigAttribute { Headend = "h", SourceType = Source.HDMI2, AntennaMode = AntennaMode.Cable, ServiceMode = ServiceMode.ISDB };
            var json = new JObject();
            LiveMSOConfigAttribute.ToJson(config, ref json);
            Assert.True(LiveMSOConfigAttribute.FromJson(json, out var back));
            Assert.Equal(("h", Source.HDMI2, AntennaMode.Cable, ServiceMode.ISDB), (back.Headend, back.SourceType, back.AntennaMode, back.ServiceMode));
            Assert.False(LiveMSOConfigAttribute.FromJson(new JObject(), out back));
            Assert.Equal((Source.Undefined, AntennaMode.Undefined, ServiceMode.Unknown), (back.SourceType, back.AntennaMode, back.ServiceMode));
        }

        [Theory]
        [InlineData("{\"ret\":\"7\",\"id\":\"3\",\"location\":\"1\"}", 7, 3, 1)]
        [InlineData("{\"ret\":\"\",\"id\":\"x\"}", -1, -1, -1)]
        [InlineData("{}", -1, -1, -1)]
        public void ReplyNumbersFallBackWhenMissingOrBad(string reply, int ret, int id, int location)
        {
            var json = JObject.Parse(reply);
            FCMarshal.JsonToInt(json, out int r);
            FCMarshal.JsonToId(json, out int i);
            FCMarshal.JsonToEDownloadLocation(json, out DownloadLocation l);
            Assert.Equal((ret, id, location), (r, i, (int)l));
        }

        [Fact]
        public void ServiceIdTravelsAsText()
        {
            ulong serviceId = ulong.MaxValue;
            var json = new JObject();
            FCMarshal.VCServiceIdToJson(serviceId, ref json);
            Assert.Equal(JTokenType.String, json["TCServiceId"].Type);
            FCMarshal.VCJsonToServiceId(json, out ulong back);
            Assert.Equal(serviceId, back);
            FCMarshal.VCJsonToServiceId(new JObject { ["TCServiceId"] = "n/a" }, out back);
            Assert.Equal(0UL, back);
        }
    }
}
