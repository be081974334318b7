/*
 * Offers A/V sources and a few fixed system entries as Bixby chooser candidates.
 * ChooserEntitySource is a ContentChooserEntity whose UI JSON shows the shared source icon.
 * BixbyHandlerSource registers itself with BixbyManager. Its AddBixbyChooser refines the spoken
 * name and first adds an entry from a fixed name-to-id map. It then scans the current source list
 * for a device whose detected name, edited name or type name matches, and turns that SourceInfo
 * into a CSFS component id.
 */
using System;
using System.Collections.Generic;
using TDataSourceManager = Tizen.Tv.App.FirstScreen.Manager.Source.SourceManager;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class ChooserEntitySource : ContentChooserEntity
    {
        public ChooserEntitySource(EBixbyAction action, EBixbyCompType type, string name, string id)
            : base(action, type, name, id)
        {
        }

        //--------------------------------
        public override void GenerateUIJson()
        {
            // The focused paths from GetSourceIconPath are used for both the focused and unfocused
            // icon pairs, so the entry looks the same in either state.
            UIJsonNoExtension tUIItem = new UIJsonNoExtension("ContentChooser");

            ResourceBaseComponent.GetSourceIconPath(out string focusedIcon, out string focusedBgIcon);

            tUIItem.title = compName;

            tUIItem.focused_icon = focusedIcon;
            tUIItem.unfocused_icon = focusedIcon;
            tUIItem.focused_bg_icon = focusedBgIcon;
            tUIItem.unfocused_bg_icon = focusedBgIcon;
            UIJson = tUIItem.ToJson();
            Logger.Debug(string.Format("{0}", this.UIJson));
        }
    }

    public class BixbyHandlerSource : Common.Util.Singleton<BixbyHandlerSource>, IBixbyHandler
    {
        private Dictionary<string, string> systemIdMap = null;

        private BixbyHandlerSource()
        {
            // Map lookups use the dictionary's default exact, case-sensitive comparison, unlike
            // the device matching. For example, "Internet" and "web browser" both give
            // "org.tizen.browser", but "internet" gives nothing.
            systemIdMap = new Dictionary<string, string>();
            systemIdMap["Live TV"] = "s/livetv@RF";
            systemIdMap["TV Plus"] = "s/livetv@TVPLUS";
            systemIdMap["Internet"] = "org.tizen.browser";
            systemIdMap["web browser"] = "org.tizen.browser";

            Common.Util.Singleton<BixbyManager>.GetInstance().RegisterHandler(this);
        }

        ~BixbyHandlerSource()
        {
            Common.Util.Singleton<BixbyManager>.GetInstance().UnregisterHandler(this);
            systemIdMap = null;
        }

        //--------------------------------
        public void AddBixbyChooser(Tizen.Uix.Bixby.State state, List<BixbyChooserEntity> actionList)
        {
            BixbyManager.GetCompNameFromParam(state.Parameters, out EBixbyCompType type, out string name);
            BixbyManager.GetBixbyCompAction(state.PathRuleId, out EBixbyAction action);
            name = BixbyParameter.RefineParameter( name );
            Logger.Info(string.Format("{0} / {1} / {2}", type, name, action));

            // A null name would make ContainsKey throw, so no chooser is added.
            if (name == null)
                return;

            // A map hit does not end the search. Device matching still runs, so one name can add
            // both a map entry and a device entry.
            if (systemIdMap.ContainsKey(name))
            {
                string sID = systemIdMap[name];
                actionList.Add(new ChooserEntitySource(action, type, name, sID));
                Logger.Info(string.Format("Match: systemIdMap {0}, {1}", name, sID));
            }

            // Exact matching is requested here, so at most one device entry is added.
            if (MatchSourceDeviceName(action, type, name, actionList, true))
            {
                return;
            }
        }

        // This is NOT Component ID in SPACE
        // This is ID for CSFS
        private bool GetSourceComponentID(SourceInfo sourceInfo, out string id)
        {
            // Cable-box sources get the "s/livetv" class, so they map to live TV. Every other
            // source gets the class for its source type. Both paths return true.
            TDataSourceManager sm = TDataSourceManager.GetInstance();
            string sourceId = sm.GenerateSourceID(sourceInfo);

            if(sm.IsLiveTVCableBox(sourceInfo))
            {
                id = Component.ComponentID("s/livetv", sourceId);
                return true;
            }

            id = Component.ComponentID(SourceIDConverter.SourceClassID(sourceInfo.SourceType), sourceId);
            return true;
        }

        private bool MatchSourceDeviceName(EBixbyAction action, EBixbyCompType type, string name, List<BixbyChooserEntity> actionList, bool matchExact)
        {
            string id = null;

            TDataSourceManager sm = TDataSourceManager.GetInstance();
            List<string> sourceIdList;
            sm.GetCurrentList(out sourceIdList);
            // Each source is looked up by id. A null SourceInfo is skipped, and so is a source of
            // type TV.
            foreach (var sourceId in sourceIdList)
            {
                try
                {
                    sm.GetSourceInfo(sourceId, out SourceInfo sourceInfo);
                    if (sourceInfo != null)
                    {
                        if (sourceInfo.SourceType == ESourceType.TV)
                            continue;
                        Logger.Info(string.Format("SourceDevice [{0}][{1},{2}]", sourceInfo.SourceType, sourceInfo.DetectedName, sourceInfo.EditName));
                        bool match = false;
                        // In exact mode, each of the three names is compared ignoring case and
                        // spaces. Otherwise the contain check is used. Any one hit counts as a
                        // match.
                        if (matchExact)
                        {
                            match |= BixbyParameter.MatchStrNoCaseSpace(name,sourceInfo.DetectedName);
                            match |= BixbyParameter.MatchStrNoCaseSpace(name, sourceInfo.EditName);
                            match |= BixbyParameter.MatchStrNoCaseSpace(name, sourceInfo.SourceType.ToString());
                        }
                        else
                        {
                            match |= BixbyParameter.ContainStrNoCaseSpace(name, sourceInfo.DetectedName);
                            match |= BixbyParameter.ContainStrNoCaseSpace(name, sourceInfo.EditName);
                            match |= BixbyParameter.ContainStrNoCaseSpace(name, sourceInfo.SourceType.ToString());
                        }
                        if (match)
                        {
                            if (GetSourceComponentID(sourceInfo, out id))
                            {
                                actionList.Add(new ChooserEntitySource(action, type, name, id));
                                Logger.Info(string.Format("Match: SourceDeviceName {0}, {1}", name, id));
                                // In exact mode the scan stops at the first added entry and
                                // returns true. In contain mode every matching source is added,
                                // and the method returns false.
                                if (matchExact)
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                Logger.Error(string.Format("Can't generate source id {0}", sourceInfo.SourceType));
                            }
                        }
                    }
                }
                catch(Exception e)
                {
                    // A failure on one source is logged, and the loop goes on with the next
                    // source.
                    Logger.Error(string.Format("Can't retrieve source info {0}", e.Message));
                }
            }

            return false;
        }
    }
}
