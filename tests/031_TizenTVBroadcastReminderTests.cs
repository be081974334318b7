using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Tizen.TV.Broadcast.Reminder;
using Tizen.TV.Broadcast.TVService.Types;
using Xunit;

namespace Tests
{
    public class ReminderTests
    {
        // The constructors run the Cynara privilege check (native); the JSON rules do not need it.
        static CRemindInfo Fresh()
        {
            var r = (CRemindInfo)RuntimeHelpers.GetUninitializedObject(typeof(CRemindInfo));
            r.Initialise();
            return r;
        }

        [Fact]
        public void JsonRoundTripKeepsValuesAndSentinels()
        {
            var r = Fresh();
            r.m_nServiceId = 42; r.m_sTitle = "News"; r.m_extProgramId.nEITTableId = 78; r.m_frequency = 474.5f;
            r.m_NotificationData.description.Add(new CRemindInfo.NotificationDescription { language = "eng", title = "t", imgs = "i", logo = "l" });
            var back = Fresh();
            back.m_nServiceId = 1;
            Assert.True(back.FromJson(r.ToJson()));
            Assert.Equal((42UL, "News", 78, 474.5f), (back.m_nServiceId, back.m_sTitle, back.m_extProgramId.nEITTableId, back.m_frequency));
            Assert.Equal(((ServiceProfile)(-1), (sbyte)-1, uint.MaxValue, (short)-1),
                (back.m_nServiceProfile, back.m_cRepeatLabel, back.m_nUTCStartTime, back.m_nEpisodeNumber));
            Assert.Equal("t", Assert.Single(back.m_NotificationData.description).title);
        }

        [Fact]
        public void MissingKeyFailsAfterEarlierFieldsAreSet()
        {
            var r = Fresh();
            r.m_nServiceId = 7; r.m_nChannelType = 3; r.m_sTitle = "x";
            var json = JObject.Parse(r.ToJson());
            json.Remove("m_nMajor");
            var back = Fresh();
            back.m_sTitle = "old";
            Assert.False(back.FromJson(json.ToString()));
            Assert.Equal((7UL, (ushort)3, "old"), (back.m_nServiceId, back.m_nChannelType, back.m_sTitle));
        }

        [Fact]
        public void OptionalKeysKeepProgramIdAndEmptyTheDescriptions()
        {
            var json = JObject.Parse(Fresh().ToJson());
            json.Remove("m_extProgramId");
            json.Remove("description");
            var back = Fresh();
            back.m_extProgramId.nEITTableId = 5;
            back.m_NotificationData.description.Add(new CRemindInfo.NotificationDescription());
            Assert.True(back.FromJson(json.ToString()));
            Assert.Equal(5, back.m_extProgramId.nEITTableId);
            Assert.Empty(back.m_NotificationData.description);
        }
    }
}
