/*
 * Builds the ordered list of child component IDs that a live TV component shows. GetItems first
 * checks whether a setup layer should replace all other children. For an HDMI source with no
 * available device it stops with an empty list, unless the Http function service is paired with
 * the PdbLiveTV channel service. Otherwise it appends one function layer chosen by FuncService,
 * then channel layers chosen by ChannelService. For the preview DB channel services,
 * AddPreviewDBSections asks a PreviewManager for section IDs and orders them by a position value
 * read from each section's data.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CompCacheLiveTV : ComponentCache
    {
        public CompCacheLiveTV(CompLiveTV comp) : base(comp) {}

        /// <summary>
        /// Returns false with null items only when the cached component is not a CompLiveTV. Every
        /// other path returns true, possibly with an empty array.
        /// </summary>
        public override bool GetItems(out String[] items)
        {
            CompLiveTV comp = this.m_component as CompLiveTV;
            if (comp == null)
            {
                items = null;
                return false;
            }            

            List<string> idList = new List<string> ();

            // A setup result short-circuits the rest: only the single setup layer ID is returned,
            // with no function or channel layers.
            if (CheckSetupTV(comp.Param.Source, comp.Param.HdmiPort))
            {
                items = new string[] {Component.ComponentID("s/setup.layer", "SetupTV")};
                return true;
            }

            if (comp.Param.Source == EParamSource.HDMI)
            {
                // With no available device on the HDMI port, only the Http plus PdbLiveTV
                // combination goes on to build the list. Any other combination returns the still
                // empty list.
                if (!Singleton<MbrManager>.GetInstance().IsAvailable(comp.Param.HdmiPort))
                {
                    if (comp.FuncService == EFuncService.Http && comp.ChannelService == EChannelService.PdbLiveTV)
                    {
                        Logger.Info("Show STB Preview (IP Control MVPD)");
                    }
                    else
                    {
                        items = idList.ToArray();
                        return true;
                    }
                }
            }

            // A FuncService value outside these five cases adds no function layer, so the list may
            // start directly with channel layers.
            switch (comp.FuncService)
            {
                case EFuncService.TvApp:
                    idList.Add(Component.ComponentID("s/livetv.func_layer.tv_app", comp.InstanceID));
                    break;
                case EFuncService.TvKey:
                    idList.Add(Component.ComponentID("s/livetv.func_layer.tv_key", comp.InstanceID));
                    break;
                case EFuncService.Mbr:
                    idList.Add(Component.ComponentID("s/livetv.func_layer.mbr", comp.InstanceID));
                    break;
                case EFuncService.Http:
                    idList.Add(Component.ComponentID("s/livetv.func_layer.http", comp.InstanceID));
                    break;
                case EFuncService.Rvu:
                    idList.Add(Component.ComponentID("s/livetv.func_layer.rvu", comp.InstanceID));
                    break;
            }

            Logger.Debug (string.Format ("ChannelService:{0}, PreviewDBAppID:{1}", comp.ChannelService, comp.PreviewDBAppID));

            // For WebAppAndPdbTVPlus, the web app sections come before the tvplus sections,
            // because both calls append to the same list in call order.
            switch (comp.ChannelService)
            {                
                case EChannelService.PdbLiveTV:
                    AddPreviewDBSections (comp.PreviewDBAppID, ref idList, EPDBSectionType.LiveTV);
                    break;
                case EChannelService.ContextAware:
                    idList.Add(Component.ComponentID("s/livetv.ch_layer.context_aware", comp.InstanceID));
                    break;
                case EChannelService.PdbTVPlus:
                    AddPreviewDBSections ("tvplus", ref idList, EPDBSectionType.TVPlus);
                    break;
                case EChannelService.WebAppAndPdbTVPlus:
                    AddPreviewDBSections (comp.PreviewDBAppID, ref idList, EPDBSectionType.WebApp);
                    AddPreviewDBSections ("tvplus", ref idList, EPDBSectionType.TVPlus);
                    break;
            }

            items = idList.ToArray();

            Logger.Debug(string.Format("Children [{0}] [Count {1}]", m_component.InstanceID, items.Length));
            foreach (string item in items)
            {
                Logger.Debug(string.Format("Child: {0}", item));
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the TV Plus channel, RF channel and Mbr STB counts are all zero.
        /// RVU sources and Tizen Lite systems are excluded before the counts are checked.
        /// </summary>
        private bool CheckSetupTV(EParamSource source, int hdmiPort)
        {
            // These counts are fetched here only for the log, and fetched again by the check
            // below.
            Logger.Debug(string.Format("Check SetupTV layer {0}.{1} =>[Current State] TVPlus {2}, RF {3}, MbrSTB {4}",
                source, hdmiPort,
                LiveTVUtil.GetTVPlusChannelCount(),
                LiveTVUtil.GetRFChannelCount(),
                LiveTVUtil.GetMbrSTBCount()));

            // In RVU case, SetupTV never happen.
            if (source == EParamSource.RVU)
            {
                return false;
            }

            if (SystemProperty.IsTizenLite)
            {
                return false;
            }

            if (LiveTVUtil.GetTVPlusChannelCount() == 0 &&
                LiveTVUtil.GetRFChannelCount() == 0 &&
                LiveTVUtil.GetMbrSTBCount() == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Selects which layer ID prefix each preview section gets.
        /// </summary>
        private enum EPDBSectionType
        {
            LiveTV,
            TVPlus,
            WebApp,
        }

        /// <summary>
        /// Appends section IDs to the caller's list in place. Nothing is appended if the component
        /// is not a CompLiveTV, or if the preview manager returns null or no children for appID.
        /// </summary>
        private void AddPreviewDBSections(String appID, ref List<string> idList, EPDBSectionType sectionType)
        {
            // Add Children
            CompLiveTV comp = this.m_component as CompLiveTV;
            if (comp == null)
            {
                return;
            }

            //Add preview DB section list to Comp
            PreviewManager previewManager = new PreviewManager();
            string[] childs = previewManager.Childs(appID);
            if (childs == null || childs.Length == 0)
            {
                Logger.Debug(string.Format("[Sections] {0} Count 0", appID));
            }
            else
            {
                Logger.Error(string.Format("[Sections] {0} Count {1}", appID, childs.Length));

                // With a single section there is nothing to order, so its data is never read and
                // its position never parsed.
                if (childs.Length == 1) // don't need position key. Only one section.
                {
                    string sectionId = null;
                    switch (sectionType)
                    {
                        case EPDBSectionType.TVPlus:
                            sectionId = Component.ComponentID("s/livetv.ch_layer.pdb_tvplus", string.Format("{0}.{1}", comp.InstanceID, childs[0]));
                            break;
                        case EPDBSectionType.WebApp:
                            // Web app sections use the child ID alone as the instance part,
                            // without the component's InstanceID prefix.
                            sectionId = Component.ComponentID("d/webapp.layer", string.Format("{0}", childs[0]));
                            break;
                        case EPDBSectionType.LiveTV:
                        default:
                            sectionId = Component.ComponentID("s/livetv.ch_layer.pdb_livetv", string.Format("{0}.{1}", comp.InstanceID, childs[0]));
                            break;
                    }
                    idList.Add(sectionId);
                    Logger.Error(string.Format("[Add Section] Position : 0, ID: {0}", sectionId));
                }
                else
                {
                    //Sort by position
                    SortedDictionary<string, string> sortedSections = new SortedDictionary<string, string>();

                    // Each child is handled inside its own try, so a failure reading or keying one
                    // section skips only that section and the rest are still added.
                    foreach (string childId in childs)
                    {
                        try
                        {
                            string dataStr = previewManager.Data(childId);
                            Logger.Debug(string.Format("[{0}] {1}", childId, dataStr));

                            int position = 0;
                            // If the value is missing or is not an integer, TryParse leaves
                            // position at 0, so such sections sort first.
                            int.TryParse(LiveTVUtil.GetJsonValue(dataStr, ("position")), out position);
                            // The key is the position zero-padded to five digits, then a comma and
                            // the child ID. The padding makes string order follow numeric order
                            // for nonnegative positions below 100000, and equal positions are
                            // ordered by child ID. For example, position 3 with child "a" gives
                            // "00003,a", which sorts before "00012,a".
                            string key = string.Format("{0:D5}", position) + string.Format(",{0}", childId);
                            // Add throws on a duplicate key. Because the key contains the child
                            // ID, a repeated child ID is caught below and only its first
                            // occurrence is kept.
                            sortedSections.Add(key, childId);
                        }
                        catch (Exception e)
                        {
                            Logger.Error(string.Format("Can't add preview section. {0}", e.Message));
                        }
                    }
                    // The SortedDictionary yields entries in key order, so sections are appended
                    // by position.
                    foreach (KeyValuePair<String, String> item in sortedSections)
                    {
                        string sectionId = null;
                        switch (sectionType)
                        {
                            case EPDBSectionType.TVPlus:
                                sectionId = Component.ComponentID("s/livetv.ch_layer.pdb_tvplus", string.Format("{0}.{1}", comp.InstanceID, item.Value));
                                break;
                            case EPDBSectionType.WebApp:
                                sectionId = Component.ComponentID("d/webapp.layer", string.Format("{0}", item.Value));
                                break;
                            case EPDBSectionType.LiveTV:
                            default:
                                sectionId = Component.ComponentID("s/livetv.ch_layer.pdb_livetv", string.Format("{0}.{1}", comp.InstanceID, item.Value));
                                break;
                        }
                        idList.Add(sectionId);
                        Logger.Error(string.Format("[Add Section] PositionKey : {0}, ID: {1}", item.Key, sectionId));
                    }
                }
            }
        }
    }
}
