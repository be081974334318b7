/*
 * Builds the list of child component IDs for a context-aware channel layer. GetItems first takes
 * the context-aware channels for the component's source type and tags all of them as MostWatched
 * or Recent. It then adds default channels, either from every TVService service for an RF source
 * or from the provider's MSO list when the provider source type matches. AddToChannelList drops
 * repeats through a dictionary key, and each kept entry becomes a "s/livetv.default_ch" component
 * ID.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;

using Disclaimer = Tizen.Tv.App.FirstScreen.Common.Util.Singleton<Tizen.Tv.App.FirstScreen.Common.Util.Disclaimer>;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;
using TVService = Tizen.Tv.App.FirstScreen.Common.Util.Singleton<Tizen.Tv.App.FirstScreen.Manager.Source.TVServiceManager>;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CacheChLayerContextAware : ComponentCache
    {
        /// <summary>
        /// Services whose channel type equals this value are left out of the default channels added
        /// for an RF source.
        /// </summary>
        private const ChannelType SkippedChannelType = (ChannelType)9;

        public CacheChLayerContextAware(CompChLayerContextAware component) : base(component)
        {
        }

        /// <summary>
        /// Returns false with null items when the cached component is not a
        /// CompChLayerContextAware. Otherwise it returns true, with an empty array if no channel
        /// was found.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            CompChLayerContextAware comp = m_component as CompChLayerContextAware;
            if (null == comp)
            {
                items = null;
                return false;
            }

            Dictionary<string, EParamDefChType> channelList
                    = new Dictionary<string, EParamDefChType>();

            //
            // 1) ContextAware Recent / Most Watched
            // 
            EParamDefChType chType;

            // One category applies to every context-aware entry: MostWatched once the viewing
            // disclaimer is agreed, Recent otherwise.
            if (Disclaimer.GetInstance().IsDisclaimerAgreeViewing())
            {
                chType = EParamDefChType.MostWatched;
            }
            else
            {
                chType = EParamDefChType.Recent;
            }

            List<ContextAwareChannel> caList = Singleton<ContextAwareChManager>.GetInstance().GetContextAwareChannelList(comp.Param.SourceType);
            if (null != caList)
            {
                foreach (ContextAwareChannel ca in caList)
                {
                    // Only entries for the TV source type are checked against TVService; entries
                    // for other source types are added without this check.
                    if (ESourceType.TV == comp.Param.SourceType)
                    {
                        // If TVService don't have Service data, skip this channel
                        if (null == TVService.GetInstance().GetServiceData(ca.ServiceID))
                        {
                            Logger.Error(string.Format("Skip {0} - {1} becase of NOT exist service ID", chType, ca.ServiceID));
                            continue;
                        }
                    }
                    AddToChannelList(ref channelList, chType, ca.ChMajor, ca.ChMinor, ca.ServiceID);
                }
            }

            //
            // 2) Query Default Channel according to source.
            // 
            if (EParamSource.RF == comp.Param.Source)
            {
                Logger.Debug("Add default channel by TVService");
                var svclist = TVService.GetInstance().GetAllServiceData();
                foreach (var svc in svclist)
                {
                    // The cap is checked before each add, so defaults stop once the list holds 13
                    // entries. Context-aware entries are not capped, so if step 1 already produced
                    // 13 or more, no defaults are added.
                    if (12 < channelList.Count)
                    {
                        break;
                    }

                    if (SkippedChannelType != svc.GetChannelType() )
                    {
                        AddToChannelList(ref channelList, EParamDefChType.Default, svc.GetMajor(), svc.GetMinor(), svc.GetServiceId().ToString());
                    }
                }
            }
            else
            {
                ESourceType sourceType;
                SourceManager.GetInstance().GetProviderSourceType(out sourceType);
                Logger.Debug(string.Format("Check this source ({0}) is MSO Source ({1})", sourceType, comp.Param.SourceType));
                // MSO default channels are used only when the provider's source type equals this
                // component's source type; otherwise only the context-aware channels remain.
                if (sourceType == comp.Param.SourceType)
                {
                    Logger.Debug("Add default channel by SLive-Provider");
                    List<string> chList = Singleton<SLiveManager>.GetInstance().GetMsoChannelList(comp.Param.SourceType);
                    if (null != chList)
                    {
                        foreach (string ch in chList)
                        {
                            if (12 < channelList.Count)
                            {
                                break;
                            }

                            int major, minor;
                            DecodeChToMajorMinor(ch, out major, out minor);
                            // MSO channels pass no service ID, so their key is built from the
                            // channel numbers: "7-2" gives key "7-2.".
                            AddToChannelList(ref channelList, EParamDefChType.Default, major, minor, null);
                        }
                    }
                }
            }

            //
            // 3) Make UX-Component ID
            //
            List<string> uxComponentIdList = new List<string>();
            foreach (KeyValuePair<string, EParamDefChType> item in channelList)
            {
                // Example: instance "ca1", category Recent and key "0-0.1234" give param
                // "ca1.Recent.0-0.1234".
                string param = string.Format("{0}.{1}.{2}", comp.InstanceID, item.Value, item.Key);
                uxComponentIdList.Add(Component.ComponentID("s/livetv.default_ch", param));
                Logger.Debug(string.Format("[CA Child] {0}", param));
            }

            items = uxComponentIdList.ToArray();
            Logger.Debug(string.Format("Children [{0}] [Count {1}]", m_component.InstanceID, items.Length));
            foreach (string item in items)
            {
                Logger.Debug(string.Format("Child: {0}", item));
            }

            return true;
        }

        /// <summary>
        /// Adds the entry only when its key is not present yet, so the first category stored for a
        /// key wins and context-aware entries keep priority over later default ones. The returned
        /// count is ignored by the callers here.
        /// </summary>
        private int AddToChannelList(ref Dictionary<string, EParamDefChType> channelList,
                                     EParamDefChType chType,
                                     int major, int minor,
                                     string serviceID)
        {
            bool isDuplicated = true;

            var key = string.Empty;
            // Without a service ID the key is "{major}-{minor}.", because serviceID formats as
            // empty. With a service ID the numbers are dropped and the key is "0-0.{serviceID}",
            // so entries with the same service ID collide even if their numbers differ.
            if (string.IsNullOrEmpty(serviceID))
            {
                key = string.Format("{0}-{1}.{2}", major, minor, serviceID);
            }
            else
            {
                key = string.Format("0-0.{0}", serviceID);
            }

            Logger.Debug(string.Format("    [ID] {0}", key));
            if (channelList.ContainsKey(key))
            {
                isDuplicated = false;
            }

            if (isDuplicated)
            {
                channelList.Add(key, chType);
                Logger.Info(string.Format("    [Add Child]  {0}.{1}", chType, key));
            }
            else
            {
                Logger.Info(string.Format("    [Skip Child] {0}.{1}", chType, key));
            }

            return channelList.Count;
        }

        /// <summary>
        /// "7-2" gives major 7 and minor 2; "11" gives 11 and 0. A leading '-' is not taken as a
        /// separator, so "-5" parses as major -5. int.Parse throws FormatException on non-numeric
        /// parts.
        /// </summary>
        private void DecodeChToMajorMinor(string chNumber, out int major, out int minor)
        {
            int delimitorIndex = chNumber.IndexOf('-');
            if (delimitorIndex > 0)
            {
                major = int.Parse(chNumber.Substring(0, delimitorIndex));
                minor = int.Parse(chNumber.Substring(delimitorIndex + 1));
            }
            else
            {
                major = int.Parse(chNumber);
                minor = 0;
            }
        }
    }
}
