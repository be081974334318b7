/*
 * Builds the ordered list of child component IDs for a LiveTV component. GetItems first calls
 * CheckSetupTV, and a true result yields only the setup layer. Otherwise an unavailable HDMI port
 * yields an empty list, unless the component uses HTTP with the LiveTV preview database. In the
 * normal case GetItems adds at most one functional-layer ID and then the channel-layer IDs.
 * AddPreviewDBSections builds those from preview database sections, ordering them by each
 * section's "position" value when there is more than one.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class CompCacheLiveTV : ComponentCache
    {
        /// <summary>
        /// Chooses which component ID prefix AddPreviewDBSections uses for every section it adds.
        /// </summary>
        private enum PDBSectionType
        {
            LiveTV = 0,
            TVPlus,
            FSWebApp
        }

        public CompCacheLiveTV(CompLiveTV comp) : base(comp)
        {
        }

        /// <summary>
        /// Returns false with null items only when the component is not a CompLiveTV. Every other
        /// path returns true, possibly with an empty array. The order of checks matters: the setup
        /// check short-circuits everything, then HDMI availability, then the functional layer, then
        /// the channel layers.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            CompLiveTV cur_comp = m_component as CompLiveTV;

            if (cur_comp == null)
            {
                items = null;
                return false;
            }

            List<string> child_ids = new List<string>();

            //
            // Setup Layer
            //
            if (CheckSetupTV(cur_comp.Param.Source, cur_comp.Param.HdmiPort))
            {
                items = new String[] { Component.ComponentID("s/setup.layer", "SetupTV") };
                return true;
            }

            // An unavailable HDMI port normally gives an empty child list. The HTTP functional
            // service combined with the LiveTV preview database falls through instead, so its
            // layers are still built.
            if (cur_comp.Param.Source == ParamSource.HDMI)
            {
                // HDMI Check
                if (!MbrManager.GetInstance().IsAvailable(cur_comp.Param.HdmiPort))
                {
                    if (cur_comp.FuncService == FuncService.Http && cur_comp.ChannelService == ChannelService.PdbLiveTV)
                    {
                        // IP Control Preview 1 row
                        FSLogger.Info("Show STB Preview (IP Control MVPD)");
                    }
                    else
                    {
                        items = child_ids.ToArray();
                        return true;
                    }
                }
            }

            //
            // Functional Layer
            //
            switch (cur_comp.FuncService)
            {
                // TVApp plugin
                case FuncService.TvApp:
                    child_ids.Add(Component.ComponentID("s/livetv.func_layer.tv_app", cur_comp.InstanceID));
                    break;

                // TV Key Event
                case FuncService.TvKey:
                    child_ids.Add(Component.ComponentID("s/livetv.func_layer.tv_key", cur_comp.InstanceID));
                    break;

                // Mbr ctrl
                case FuncService.Mbr:
                    child_ids.Add(Component.ComponentID("s/livetv.func_layer.mbr", cur_comp.InstanceID));
                    break;

                // Retrieve dynamic preview info via HTTP
                case FuncService.Http:
                    child_ids.Add(Component.ComponentID("s/livetv.func_layer.http", cur_comp.InstanceID));
                    break;

                // A FuncService value not listed in this switch adds no functional layer, and
                // channel layers are still appended.
                case FuncService.Rvu:
                    child_ids.Add(Component.ComponentID("s/livetv.func_layer.rvu", cur_comp.InstanceID));
                    break;
            }

            //
            // Channel Layer
            //
            FSLogger.Debug(String.Format("ChannelService:{0}, PreviewDBAppID:{1}", cur_comp.ChannelService, cur_comp.PreviewDBAppID));
            // PdbTVPlus reads the fixed app ID "tvplus" rather than PreviewDBAppID.
            // WebAppAndPdbTVPlus appends the web app sections before the TV-Plus sections, so they
            // come first in the returned order.
            switch (cur_comp.ChannelService)
            {
                // PDB of LiveTV
                case ChannelService.PdbLiveTV:
                    AddPreviewDBSections(cur_comp.PreviewDBAppID, ref child_ids, PDBSectionType.LiveTV);
                    break;

                // Context Aware
                case ChannelService.ContextAware:
                    child_ids.Add(Component.ComponentID("s/livetv.ch_layer.context_aware", cur_comp.InstanceID));
                    break;

                // PDB of TV-Plus
                case ChannelService.PdbTVPlus:
                    AddPreviewDBSections("tvplus", ref child_ids, PDBSectionType.TVPlus);
                    break;

                // PDB of Webapp & TV-Plus
                case ChannelService.WebAppAndPdbTVPlus:
                    AddPreviewDBSections(cur_comp.PreviewDBAppID, ref child_ids, PDBSectionType.FSWebApp);
                    AddPreviewDBSections("tvplus", ref child_ids, PDBSectionType.TVPlus);
                    break;
            }

            // Channel services not handled above leave only the functional layer in the list,
            // which may itself be empty.
            items = child_ids.ToArray();

            FSLogger.Debug("Children [" + cur_comp.InstanceID + "] [Count " + items.Length + "]");

            foreach (string child in items)
            {
                FSLogger.Debug("Child: " + child);
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the source is not RVU and, on Tizen Lite, the MbrSupport config
        /// flag is set. The TV-Plus, RF and MBR STB counts must also all be zero. For example,
        /// counts of 0, 0 and 0 give true. A TV-Plus count of 3 returns false before the RF count
        /// is ever read.
        /// </summary>
        private bool CheckSetupTV(ParamSource source, int hdmiPort)
        {
            FSLogger.Debug(String.Format("Check SetupTV layer => {0}.{1}", source, hdmiPort));

            if (source == ParamSource.RVU)
            {
                return false;
            }

            if (FSSystemProperty.IsTizenLite)
            {
                bool isSupportMBR = false;
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.MbrSupport, out isSupportMBR);
                if (!isSupportMBR)
                {
                    return false;
                }
            }

            int tvplusCount = LiveTVUtil.GetTVPlusChannelCount();
            FSLogger.Debug(String.Format("[Current State] TVPlus {0}", tvplusCount));
            if (tvplusCount != 0)
            {
                return false;
            }

            int rfCount = LiveTVUtil.GetRFChannelCount();
            FSLogger.Debug(String.Format("[Current State] RF {0}", rfCount));
            if (rfCount != 0)
            {
                return false;
            }

            int mbrSTBCount = LiveTVUtil.GetMbrSTBCount();
            FSLogger.Debug(String.Format("[Current State] MbrSTB {0}", mbrSTBCount));
            if (mbrSTBCount == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Appends one ID per preview database section of appID to idList. Nothing is added when
        /// the component is not a CompLiveTV or when there are no sections.
        /// </summary>
        private void AddPreviewDBSections(string appID, ref List<string> idList, PDBSectionType sectionType)
        {
            CompLiveTV cur_comp = m_component as CompLiveTV;

            if (cur_comp == null)
            {
                return;
            }

            PreviewManager pdbManager = new PreviewManager();
            string[] sections = pdbManager.Childs(appID);
            if (sections == null || sections.Length == 0) // No section data
            {
                FSLogger.Debug("[Sections] " + appID + " Count 0");
                return;
            }

            FSLogger.Error(String.Format("[Sections] {0} Count {1}", appID, sections.Length));

            // With a single section no section data is fetched, so its position value plays no
            // part.
            if (sections.Length == 1) // Single section
            {
                string comp_id = null;
                switch (sectionType)
                {
                    case PDBSectionType.TVPlus:
                        comp_id = Component.ComponentID("s/livetv.ch_layer.pdb_tvplus",
                                                        cur_comp.InstanceID + "." + sections[0]);
                        break;
                    case PDBSectionType.FSWebApp:
                        // Web app IDs use the section name alone, without the instance ID prefix.
                        // A null name becomes an empty string.
                        comp_id = Component.ComponentID("d/webapp.layer",
                                                        sections[0] ?? "");
                        break;
                    case PDBSectionType.LiveTV:
                    default:
                        comp_id = Component.ComponentID("s/livetv.ch_layer.pdb_livetv",
                                                        cur_comp.InstanceID + "." + sections[0]);
                        break;
                }
                idList.Add(comp_id);
                FSLogger.Error("[Add Section] Position : 0, ID: " + comp_id);
            }
            else // Multi sections
            {
                // Keys are the position zero-padded to five digits plus the section name. This
                // makes string order follow numeric order for positions 0 to 99999, with the name
                // breaking ties. For example, positions 2 and 10 give "00002,a" and "00010,b", so
                // a comes first. Without the padding, "10" would sort before "2".
                SortedDictionary<string, string> sortedDic = new SortedDictionary<string, string>();
                foreach (string section in sections)
                {
                    try
                    {
                        string sectionData = pdbManager.Data(section);
                        FSLogger.Debug("[" + section + "] " + sectionData);
                        // A missing or unparsable position leaves position at 0, so such sections
                        // sort to the front.
                        Int32.TryParse(LiveTVUtil.GetJsonValue(sectionData, "position"), out int position);

                        string positioningKey = String.Format("{0:D5}", position) + "," + section;
                        // Add throws on a duplicate key, which only happens for the same section
                        // name at the same position. That exception, and any thrown by Data or
                        // GetJsonValue, is logged and skips just that section.
                        sortedDic.Add(positioningKey, section);
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error("Can't add preview section. " + e.Message);
                    }
                }

                // The loop runs in ascending key order, so the IDs are appended by position and
                // then by section name.
                foreach (KeyValuePair<string, string> item in sortedDic)
                {
                    string comp_id = null;
                    switch (sectionType)
                    {
                        case PDBSectionType.TVPlus:
                            comp_id = Component.ComponentID("s/livetv.ch_layer.pdb_tvplus",
                                                            cur_comp.InstanceID + "." + item.Value);
                            break;
                        case PDBSectionType.FSWebApp:
                            comp_id = Component.ComponentID("d/webapp.layer",
                                                            item.Value ?? "");
                            break;
                        case PDBSectionType.LiveTV:
                        default:
                            comp_id = Component.ComponentID("s/livetv.ch_layer.pdb_livetv",
                                                            cur_comp.InstanceID + "." + item.Value);
                            break;
                    }
                    idList.Add(comp_id);
                    FSLogger.Error("[Add Section] PositionKey : " + item.Key + ", ID: " + comp_id);
                }
            }
        }
    }
}
