/*
 * Setup part of the launcher-source logic: it decides whether initial setup or a channel search is
 * under way, and builds the component order applied on reset. Setup mode is read fresh from config
 * on each check and cached in inSetupProcess. MakeAddToHomeList builds front entries and rear
 * entries. Front holds live-TV cable boxes with the provider's source first, TV Plus, RF live TV
 * and RVU. Rear holds HDMI sources that qualify for the launcher and are not already covered.
 * OnReset in the main part splices those two lists around the existing order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class AddToHomeHandler
    {
        /// <summary>
        /// Result of the last CheckInSetupProcessMode call. Each call recomputes it from config.
        /// </summary>
        private bool inSetupProcess = false;
        private void InitializeSetup()
        {
            // Called for its effect on inSetupProcess. The returned value is not used here.
            CheckInSetupProcessMode();
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged (FSConfigAdapter.StrKey.INIT_READONLY_RUNMODE, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.RUNMODE, this);
        }

        /// <summary>
        /// PNP_SETUP or INITIAL_SETUP in the read-only initial run mode means setup. Any other
        /// value, including null, falls back to the channel-search flag, where only the value 1
        /// counts as in progress.
        /// </summary>
        private bool CheckInSetupProcessMode()
        {
            string runMode;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.INIT_READONLY_RUNMODE, out runMode);
            switch (runMode)
            {
                case "PNP_SETUP":
                case "INITIAL_SETUP":
                    {
                        inSetupProcess = true;
                        break;
                    }
                default:
                    {
                        int isProcessing;
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TVSERVICE_IS_CHANNEL_SEARCH_RUNNING, out isProcessing);
                        inSetupProcess = isProcessing == 1;
                        break;
                    }
            }
            return inSetupProcess;
        }

        private void OnSetupEvent(FSEventManager.Object context)
        {
            FSLogger.Debug(@"OnSetupEvent for MAIN Thread");
            string runMode = (string)context.param[0];
            FSLogger.Debug(@"OnSetupEvent: [" + runMode + "]");
            switch(runMode)
            {
                case "PNP_SETUP":
                case "PNP_DONE":
                case "savefile":
                    break;

                case "OFF":
                case "done":
                    break;
            }
        }

        /// <summary>
        /// Front: live-TV cable boxes (the provider's source type first), then TV Plus if virtual
        /// services exist, then RF live TV. RF live TV is added when the device has tuners and RF
        /// channels exist, or when tuners exist and front is still empty. RVU is added when any
        /// current source ID contains "RVU". Rear: HDMI sources from GetAddToHomeSourceList that
        /// are not covered by front, with cable boxes left out. An exception is logged, and both
        /// lists keep what was built up to that point.
        /// </summary>
        private void MakeAddToHomeList(out List<string> frontSourceList, out List<string> rearSourceList)
        {
            using (CheckTime ct = new CheckTime("MakeAddToHomeList"))
            {
                frontSourceList = new List<string>();
                rearSourceList = new List<string>();

                try
                {
                    Dictionary<string, SourceInfo> currentSourceList;
                    GetCurrentSourceList(out currentSourceList);
                    if (currentSourceList != null)
                    {
                        foreach (KeyValuePair<string, SourceInfo> pair in currentSourceList)
                        {
                            if (SourceManager.GetInstance().IsLiveTVCableBox(pair.Value))
                            {
                                string sourceID = SourceManager.GetInstance().GenerateSourceID(pair.Value);
                                SourceType providerSource;
                                SourceManager.GetInstance().GetProviderSourceType(out providerSource);
                                if (providerSource == pair.Value.SourceType)
                                {
                                    FSLogger.Info("Add [" + sourceID + "] at the head");
                                    // Putting it at index 0 keeps the provider's source first. If
                                    // more than one source matches, the last one found ends up
                                    // first.
                                    frontSourceList.Insert(0, Component.ComponentID(LIVETV_CLASSID, sourceID));
                                }
                                else
                                {
                                    FSLogger.Info("Add [" + sourceID + "] at the front");
                                    frontSourceList.Add(Component.ComponentID(LIVETV_CLASSID, sourceID));
                                }
                            }
                        }
                    }

                    int virtualServiceCount;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.MSOCONFIG, out virtualServiceCount);
                    if (virtualServiceCount != 0)
                    {
                        frontSourceList.Add(LIVETV_TVPLUS_ID);
                    }

                    if (FSSystemProperty.NumberOfTuner != 0)
                    {
                        // Check Valid RF Channel
                        if (Singleton<TVServiceManager>.GetInstance().GetRFChannelCount() != 0)
                        {
                            frontSourceList.Add(LIVETV_TV_ID);
                        }

                        // Insert RF when frontSourceList has no LiveTV component.
                        if (frontSourceList.Count() == 0)
                        {
                            FSLogger.Info(@"[No LiveTV Component] Add " + LIVETV_TV_ID + " to show Setup TV.");
                            frontSourceList.Add(LIVETV_TV_ID);
                        }
                    }

                    if (currentSourceList != null)
                    {
                        string rvuExist = currentSourceList.Keys.Where(item => item.Contains(SourceType.RVU.ToString())).FirstOrDefault();
                        if (rvuExist != null)
                        {
                            frontSourceList.Add(LIVETV_RVU_ID);
                        }

                        foreach (var item in frontSourceList)
                        {
                            FSLogger.Info(@"  1Front ID:[" + item + @"]");
                        }

                        Dictionary<string, AddToHomeMode> addToHomeSourceList;
                        // A null earlier list makes every HDMI source with a detected name count
                        // as new.
                        GetAddToHomeSourceList(null, currentSourceList, out addToHomeSourceList);
                        if (addToHomeSourceList != null)
                        {
                            var dups = new List<string>();
                            foreach (var item in addToHomeSourceList)
                            {
                                // A plain substring test of the source ID against each front
                                // component ID.
                                var frontComp = frontSourceList.Where(front => front.Contains(item.Key)).FirstOrDefault();
                                if (frontComp != null)
                                {
                                    FSLogger.Info(@"   [" + frontComp + @"] is exist on front... SKIP!");
                                    continue;
                                }

                                SourceInfo info;
                                SourceManager.GetInstance().GetSourceInfo(item.Key, out info);
                                // Null when the class ID cannot be derived.
                                string generatedComponentID = GenerateComponentID(info.SourceType, item.Key);

                                dups.Add(generatedComponentID);
                                FSLogger.Info(@"  suppress prefix - [" + generatedComponentID + @"]");
                            }

                            // Except gives the set difference with duplicates removed, so an ID
                            // already in front, or listed twice, lands in rear at most once.
                            var duplication = dups != null ? dups.Except(frontSourceList).ToList() : null;
                            foreach (var dup in duplication)
                            {
                                string classID;
                                string instanceID;
                                // The instance part is the source ID again, which is used to look
                                // up the SourceInfo and its category.
                                Component.SeperateComponentID(dup, out classID, out instanceID);
                                FSLogger.Info(@"-----[" + instanceID +"]");

                                SourceInfo info;
                                SourceManager.GetInstance().GetSourceInfo(instanceID, out info);
                                SourceCategory sourceCategory = SourceManager.GetInstance().SourceCategory(info);
                                // Cable boxes stay out of rear even though GetAddToHomeSourceList
                                // marked them Instant.
                                if (sourceCategory == SourceCategory.CABLE_BOX)
                                {
                                    FSLogger.Info(@"SKIP adding [" + dup + @"] to launcher");
                                    SourceManager.PrintSourceInfo(info);
                                    continue;
                                }
                                rearSourceList.Add(dup);
                            }
                        }
                    }

                    foreach (var item in frontSourceList)
                    {
                        FSLogger.Info(@"  2Front ID:[" + item + @"]");
                    }

                    foreach (var item in rearSourceList)
                    {
                        FSLogger.Info(@"  Rear ID:[" + item + @"]");
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(string.Format(@"Exception: {0}", e));
                }
            }
        }
    }
}
