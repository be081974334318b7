/*
 * Tracks initial setup and builds the home-row order used on reset. CheckInSetupProcessMode
 * rereads WizardMode and NoEnableAddToHome on each call, and its result gates
 * NotifySourceListChangedEvent and OnServiceListChanged. MakeAddToHomeList, used by OnReset,
 * splits component ids into a front list of live TV entries and a rear list of HDMI devices chosen
 * by GetAddToHomeSourceList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Manager.Source;


namespace Tizen.Tv.App.FirstScreen.Components
{
    public partial class AddToHomeHandler : IReset, IConfigIntListener, IConfigStrListener, IServiceListChangedListener
    {
        /// <summary>
        /// Primes inSetupProcess, whose return value is ignored here. The wizard keys subscribed
        /// next are delivered to the string OnChange.
        /// </summary>
        private void InitializeSetup()
        {
            CheckInSetupProcessMode();
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.WizardMode, this);
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.WizardDone, this);
        }

        private bool CheckInSetupProcessMode()
        {
            string setupValue;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.WizardMode, out setupValue);

            // Example: "INITIAL_SETUP" gives true whatever NoEnableAddToHome holds. Any other mode
            // gives true only when NoEnableAddToHome is exactly 1, so 0 or 2 give false.
            switch (setupValue)
            {
                case "PNP_SETUP":
                case "INITIAL_SETUP":
                    inSetupProcess = true;
                    break;

                default:
                    {
                        int noEnableAddToHome;
                        ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NoEnableAddToHome, out noEnableAddToHome);
                        inSetupProcess = noEnableAddToHome == 1;
                    }
                    break;
            }

            return inSetupProcess;
        }

        /// <summary>
        /// Only logs the new wizard value and changes no state.
        /// </summary>
        private void OnSetupEvent(EventManager.Object context)
        {
            Logger.Debug("OnSetupEvent for MAIN Thread");
            string value = (string)context.param[0];
            Logger.Debug(string.Format("OnSetupEvent: [{0}]", value));
        }

        /// <summary>
        /// Front order is cable boxes, then TV Plus if virtual services exist, then RF LiveTV if
        /// channels exist or as a fallback, then RVU. Rear holds HDMI devices not already in front.
        /// An exception is logged and returns whatever was added before it.
        /// </summary>
        private void MakeAddToHomeList(out List<string> frontSourceList, out List<string> rearSourceList)
        {
            using (new CheckTime("MakeAddToHomeList"))
            {
                frontSourceList = new List<string>();
                rearSourceList = new List<string>();

                try
                {
                    Dictionary<string, SourceInfo> currSrcList;
                    GetCurrentSourceList(out currSrcList);

                    if (currSrcList != null)
                    {
                        foreach (KeyValuePair<string, SourceInfo> pair in currSrcList)
                        {
                            if (SourceManager.GetInstance().IsLiveTVCableBox(pair.Value))
                            {
                                string newSourceID = SourceManager.GetInstance().GenerateSourceID(pair.Value);

                                ESourceType providerType;
                                SourceManager.GetInstance().GetProviderSourceType(out providerType);

                                // The provider's own input goes to index 0. With boxes B1 then the
                                // provider B2, the front becomes [B2, B1].
                                if (providerType == pair.Value.SourceType)
                                {
                                    Logger.Info(string.Format("Add [{0}] at the head", newSourceID));
                                    frontSourceList.Insert(0, Component.ComponentID(LIVETV_CLASSID, newSourceID));
                                }
                                else
                                {
                                    Logger.Info(string.Format("Add [{0}] at the front", newSourceID));
                                    frontSourceList.Add(Component.ComponentID(LIVETV_CLASSID, newSourceID));
                                }
                            }
                        }
                    }

                    int tvPlusConfigured;
                    ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NumOfVirtualService, out tvPlusConfigured);

                    if (tvPlusConfigured != 0)
                    {
                        frontSourceList.Add(LIVETV_TVPLUS_ID);
                    }

                    int rfChannelCount = Singleton<TVServiceManager>.GetInstance().GetRFChannelCount();

                    if (rfChannelCount != 0)
                    {
                        frontSourceList.Add(LIVETV_TV_ID);
                    }

                    // With no live source at all, the RF entry is still added so the launcher
                    // shows the Setup TV entry.
                    if (frontSourceList.Count == 0)
                    {
                        Logger.Info(string.Format("[No LiveTV Component] Add {0} to show Setup TV.", LIVETV_TV_ID));
                        frontSourceList.Add(LIVETV_TV_ID);
                    }

                    if (currSrcList != null)
                    {
                        // RVU is detected by the RVU type name appearing in a source key.
                        string findRVU = currSrcList.Keys.Where(item => item.Contains(ESourceType.RVU.ToString())).FirstOrDefault();

                        if (findRVU != null)
                        {
                            frontSourceList.Add(LIVETV_RVU_ID);
                        }

                        Dictionary<string, EAddToHomeMode> addToHomeSourceList;
                        foreach (string id in frontSourceList)
                        {
                            Logger.Info(string.Format("  1Front ID:[{0}]", id));
                        }

                        // Passing null treats every input as new, so each named HDMI device in an
                        // accepted category becomes a candidate.
                        GetAddToHomeSourceList(null, currSrcList, out addToHomeSourceList);

                        if (addToHomeSourceList != null)
                        {
                            List<string> suppresPrefixList = new List<string>();
                            foreach (var item in addToHomeSourceList)
                            {
                                // A front entry whose id contains the source key counts as already
                                // present.
                                string front = frontSourceList.Where(id => id.Contains(item.Key)).FirstOrDefault();
                                if (front != null)
                                {
                                    Logger.Info(string.Format("   [{0}] is exist on front... SKIP!", front));
                                }
                                else
                                {
                                    SourceInfo info;
                                    SourceManager.GetInstance().GetSourceInfo(item.Key, out info);
                                    string id = GenerateComponentID(info.SourceType, item.Key);
                                    suppresPrefixList.Add(id);
                                    Logger.Info(string.Format("  suppress prefix - [{0}]", id));
                                }
                            }

                            // Except drops ids already in front and also removes duplicates.
                            // suppresPrefixList is never null here, so diffList is non-null.
                            List<string> diffList = suppresPrefixList != null ? suppresPrefixList.Except(frontSourceList).ToList() : null;
                            foreach (string id in diffList)
                            {
                                string classId, compId;
                                Component.SeperateComponentID(id, out classId, out compId);
                                Logger.Info(string.Format("-----[{0}]", compId));

                                SourceInfo info;
                                SourceManager.GetInstance().GetSourceInfo(compId, out info);
                                ESourceCategory sourceCategory = SourceManager.GetInstance().SourceCategory(info);

                                // Devices whose category reads None on this fresh lookup are left
                                // off the launcher.
                                if (sourceCategory == ESourceCategory.None)
                                {
                                    Logger.Info(string.Format("SKIP adding [{0}] to launcher", id));
                                    SourceManager.PrintSourceInfo(info);
                                }
                                else
                                {
                                    rearSourceList.Add(id);
                                }
                            }
                        }
                    }

                    foreach (string id in frontSourceList)
                    {
                        Logger.Info(string.Format("  2Front ID:[{0}]", id));
                    }

                    foreach (string id in rearSourceList)
                    {
                        Logger.Info(string.Format("  Rear ID:[{0}]", id));
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(string.Format("Exception: {0}", e));
                }
            }
        }
    }
}
