/*
 * Builds the list of child component IDs for a context-aware channel layer. GetItems first
 * collects the channels that the context-aware manager reports. It labels them most-watched when
 * the viewing disclaimer is agreed and recent otherwise. If the default disclaimer is agreed, it
 * then tops the list up with default channels, taken from the TV service list for an RF source or
 * from the provider's channel list when the provider source matches. Every channel passes through
 * AddToChannelList, where the first label given to a key is kept, and each entry becomes an
 * "s/livetv.default_ch" component ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ContextAware = Tizen.TV.ContextAware;
using TVSerivce = Tizen.TV.Broadcast.TVService;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// CacheChLayerContextAware class returns the channel origin ID a,d instanace ID consist of 3 parts.
    /// EX: s/livetv.default_ch.instanceID.most_watched.(major.minor/serviceid)
    /// </summary>
    public class CacheChLayerContextAware : ComponentCache
    {
        /// <summary>
        /// This limit is checked only before each default channel is added, so context-aware
        /// channels alone can make the list longer than 13.
        /// </summary>
        private const int TV_MAX_CHANNEL_BAR_COUNT = 13;

        public CacheChLayerContextAware (CompChLayerContextAware component) : base (component)
        {
        }

        /// <summary>
        /// Get the component's children component information.
        /// It contain service key, major, minor and description.
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        override public bool GetItems (out string[] items)
        {
            // The source parameters and instance ID come from the owning CompChLayerContextAware;
            // any other component type yields null items and false.
            CompChLayerContextAware comp = m_component as CompChLayerContextAware;
            if (comp == null)
            {
                items = null;
                return false;
            }

            // Keys are the channel-number strings built by AddToChannelList and values are the
            // label that first added them, so the key also serves as the duplicate check.
            Dictionary<string, ParamDefChType> channelList = new Dictionary<string, ParamDefChType>();
            ParamDefChType chType = ParamDefChType.Recent;
            /// <summary>
            /// If disclaimer is agreed, channel list are filtered by most_watched.
            /// Otherwise, channel list are filtered by recent_ch
            /// </summary>
            if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeViewing())
                chType = ParamDefChType.MostWatched;
            else
                chType = ParamDefChType.Recent;

            /// filter channel by most_watched or recent_ch.
            var chList = Singleton<ContextAwareChManager>.GetInstance().GetContextAwareChannelList(comp.Param.SourceType);
            if (chList != null)
            {
                foreach (var iter in chList)
                {
                    /// Filters invalid channel
                    if (comp.Param.SourceType == SourceType.TV)
                    {
                        // For TV sources a channel is kept only while the TV service manager still
                        // returns data for its service ID.
                        var service = Singleton<TVServiceManager>.GetInstance().GetServiceData(iter.ServiceID);
                        if (service == null)
                        {
                            FSLogger.Error(string.Format("Skip {0} - {1} becase of NOT exist service ID", chType, iter.ServiceID));
                            continue;
                        }
                    }

                    AddToChannelList(ref channelList, chType, iter.ChMajor, iter.ChMinor, iter.ServiceID);
                }
            }

            /// Add default channel If tuner has no info about recent or most channel.
            if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                if (comp.Param.Source == ParamSource.RF)
                {
                    FSLogger.Debug("Add default channel by TVService");
                    var serviceList = Singleton<TVServiceManager>.GetInstance().GetAllServiceData();
                    foreach (var service in serviceList)
                    {
                        // The check runs before each add, so once 13 entries exist no further
                        // default is added; a default skipped as a duplicate does not raise the
                        // count, and the loop moves on to the next service.
                        if (channelList.Count >= TV_MAX_CHANNEL_BAR_COUNT)
                            break;
                        // Virtual channels are never added as defaults.
                        if (service.GetChannelType() != TVSerivce.Types.ChannelType.Virtual)
                            AddToChannelList(ref channelList, ParamDefChType.Default, service.GetMajor(), service.GetMinor(), service.GetServiceId().ToString());
                    }
                }
                else
                {
                    SourceType dataSourceType;
                    SourceManager.GetInstance().GetProviderSourceType(out dataSourceType);

                    FSLogger.Debug(string.Format("Check this source ({0}) is MSO Source ({1})", dataSourceType, comp.Param.SourceType));
                    // Provider channels are used only when the provider's source type equals this
                    // layer's source type; otherwise a non-RF layer gets no default channels.
                    if (dataSourceType == comp.Param.SourceType)
                    {
                        FSLogger.Debug("Add default channel by SLive-Provider");
                        var msoChannelList = Singleton<SLiveManager>.GetInstance().GetMsoChannelList(comp.Param.SourceType);
                        if (msoChannelList != null)
                        {
                            foreach (var mso in msoChannelList)
                            {
                                if (channelList.Count >= TV_MAX_CHANNEL_BAR_COUNT)
                                    break;
                                int major, minor;
                                // Provider entries are "major-minor" strings with no service ID,
                                // so AddToChannelList keys them by channel number.
                                DecodeChToMajorMinor(mso, out major, out minor);
                                AddToChannelList(ref channelList, ParamDefChType.Default, major, minor, null);
                            }
                        }
                    }
                }
            }

            List<string> childrenInfo = new List<string>();
            foreach (var channel in channelList)
            {
                // For example, instance ID "tv", label Recent and key "0-0.1234" give
                // "tv.Recent.0-0.1234".
                var channelInfo = string.Format("{0}.{1}.{2}", comp.InstanceID, channel.Value, channel.Key);
                childrenInfo.Add(Component.ComponentID("s/livetv.default_ch", channelInfo));
                FSLogger.Debug("[CA Child] " + channelInfo);
            }

            items = childrenInfo.ToArray();
            FSLogger.Debug(string.Format("Children [{0}] [Count {1}]", m_component.InstanceID, items.Length));
            foreach (var item in items)
                FSLogger.Debug("Child: " + item);

            return true;
        }

        /// <summary>
        /// Builds the key from the service ID when there is one, so "1234" gives "0-0.1234"
        /// whatever the numbers are. Without a service ID, major 7 and minor 1 give "7-1.", with a
        /// trailing dot left by the null or empty ID. The key is added with its label unless
        /// already present, and the method returns the list size afterwards.
        /// </summary>
        private int AddToChannelList(ref Dictionary<string, ParamDefChType> channelList, ParamDefChType chType, int major, int minor, string serviceID)
        {
            bool isValid = true;
            string channelNumber = null;
            if (string.IsNullOrEmpty(serviceID))
                channelNumber = string.Format("{0}-{1}.{2}", major, minor, serviceID);
            else
                channelNumber = "0-0." + serviceID;

            FSLogger.Debug("    [ID] " + channelNumber);

            /// Check duplicated service ID.
            if (channelList.ContainsKey(channelNumber))
                isValid = false;

            if (isValid)
            {
                channelList.Add(channelNumber, chType);
                FSLogger.Info(string.Format("    [Add Child]  {0}.{1}", chType, channelNumber));
            }
            else
            {
                FSLogger.Info(string.Format("    [Skip Child] {0}.{1}", chType, channelNumber));
            }

            return channelList.Count;
        }

        private void DecodeChToMajorMinor(string chNumber, out int major, out int minor)
        {
            // Splits at the first '-', so "7-1" gives 7 and 1 and "12" gives 12 and 0. Because the
            // dash must come after the first character, a string starting with '-' is parsed
            // whole. int.Parse throws on non-numeric text, and that exception propagates out of
            // GetItems.
            int pos = chNumber.IndexOf('-');
            if (pos > 0)
            {
                major = int.Parse(chNumber.Substring(0, pos));
                minor = int.Parse(chNumber.Substring(pos + 1));
            }
            else
            {
                major = int.Parse(chNumber);
                minor = 0;
            }
        }
    }
}
