/*
 * Plain data holders: one channel's name, major and minor numbers, service ID and icon URL, and a
 * cache grouping such entries under string keys for one MSO source.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using static Tizen.Tv.App.FirstScreen.Common.DB;
using static Tizen.Tv.App.FirstScreen.Manager.Source.SourceManager;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class SLiveChannelInfo
    {
        public string ChannelName = null;
        public Int32 Major = 0;
        public Int32 Minor = 0;
        public string ServiceID = null;
        public string IconUrl = null;
    }

    public class SLiveChannelCache
    {
        public ESourceType MSOSource = ESourceType.Undefined;
        /// <summary>
        /// Starts empty rather than null, so entries can be added at once; nothing here constrains
        /// the keys.
        /// </summary>
        public Dictionary<string, SLiveChannelInfo> Entry = new Dictionary<string, SLiveChannelInfo>();
    }
}
