// Stands in for the TV platform: the audio connection manager of network (multiroom) speakers, read from
// device.json "networkSpeakers" { "enabled": …, "groups": [{ "id": …, "name": …, "type": …, "selected": …, "connectionType": … }] }
// (disabled and empty when absent).
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Tizen.StandIn;

namespace Tizen.TV.Network.Speaker
{
    public static class AcmApi
    {
        public struct NetSpkListInfo
        {
            public int m_nID;
            public string m_strListName;
            public string m_strSpeakerType;
            public int m_nSelected;
        }

        static JsonObject Speakers => Device.Section("networkSpeakers");

        static IEnumerable<JsonNode> Groups => Speakers["groups"] as JsonArray ?? new JsonArray();

        public static bool FlagEnableNetworkSpeaker() => Speakers["enabled"]?.GetValue<bool>() ?? false;

        public static NetSpkListInfo[] GetNetSpkListInfo(out int count)
        {
            var list = new List<NetSpkListInfo>();
            foreach (var group in Groups)
                list.Add(new NetSpkListInfo
                {
                    m_nID = group["id"]?.GetValue<int>() ?? 0,
                    m_strListName = Device.GetString(group, "name", ""),
                    m_strSpeakerType = Device.GetString(group, "type", ""),
                    m_nSelected = group["selected"]?.GetValue<int>() ?? 0,
                });
            count = list.Count;
            return list.ToArray();
        }

        /// <summary>A linked group can be left, and its settings entered, once it is listed.</summary>
        public static bool CanCancelMultiroomLink() => FlagEnableNetworkSpeaker();

        public static bool CanEnterMultiroomLinkSettings() => FlagEnableNetworkSpeaker();

        public static int GetSpksConnectionTypeByID(int id)
        {
            foreach (var group in Groups)
                if ((group["id"]?.GetValue<int>() ?? 0) == id)
                    return group["connectionType"]?.GetValue<int>() ?? 0;
            return 0;
        }
    }
}
