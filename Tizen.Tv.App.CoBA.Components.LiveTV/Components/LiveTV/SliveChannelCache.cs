/*
 * Serializable data holders for channel info: SLiveChannelInfo describes one channel, and
 * SLiveChannelCache groups such entries, keyed by string, under one source.
 */
using System;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    [Serializable]
    public class SLiveChannelInfo
    {
        public string ChannelName = null;
        public int Major = 0;
        public int Minor = 0;
        public string ServiceID = null;
        public string IconUrl = null;
    }

    [Serializable]
    public class SLiveChannelCache
    {
        public Tizen.TV.Service.CoBA.Core.Manager.SourceType MSOSource = Tizen.TV.Service.CoBA.Core.Manager.SourceType.Undefined;
        public Dictionary<string, SLiveChannelInfo> Entry = new Dictionary<string, SLiveChannelInfo>();
    }
}
