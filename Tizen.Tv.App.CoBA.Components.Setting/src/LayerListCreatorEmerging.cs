/*
 * Builds the Emerging-region TV list, where the audio language entry depends on region kind and
 * tuner counts and PIP depends on AddPip. All other ids are added unconditionally in a fixed
 * order, so the optional entries can appear or be missing but never move.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class LayerListCreatorEmerging : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            var componentList = new List<string>();
            
            componentList.Add(CompSettingEManual.CLASS_ID);
            componentList.Add(AITECH_CLASS_ID);
            componentList.Add(CompSettingPictureMode.CLASS_ID);
            componentList.Add(CompSettingSoundMode.CLASS_ID);
            componentList.Add(CompSettingSoundOutput.CLASS_ID);
            componentList.Add(CompSettingGameMode.CLASS_ID);
            componentList.Add(CompSettingSubtitle.CLASS_ID);
            // Audio language, when present, sits between subtitle and caption.
            AddAudioLanguage(componentList);
            componentList.Add(CompSettingCaption.CLASS_ID);
            // PIP is appended here only when KEY_MAX_PIP_NUM is not 1; otherwise sleep timer
            // follows caption directly.
            AddPip(componentList);
            componentList.Add(CompSettingSleepTimer.CLASS_ID);
            componentList.Add(CompSettingNetwork.CLASS_ID);
            componentList.Add(DEVICE_MANAGER_CLASS_ID);
            componentList.Add(CompSettingStoreDemo.CLASS_ID);

            return componentList;
        }
        
        /// <summary>
        /// Either check returning true ends the method before the add, so audio language appears
        /// only outside the three ATSC regions and when the device is not ATV-only, meaning its DTV
        /// count is nonzero or its ATV count is zero.
        /// </summary>
        private void AddAudioLanguage(List<string> componentList)
        {
            /* Region: [USA] !Main[ATV or ATV+ASTC] = HIDE */
            if (FlagATSC())
            {
                FSLogger.Debug("ATSC region do not add audio language component");
                return;
            }

            /* Region: !Main[DTV or DTV+ATV] = HIDE  */
            if (FlagATVOnly())
            {
                FSLogger.Debug("ATV Only do not add audio language component");
                return;
            }

            componentList.Add(CompSettingAudioLang.CLASS_ID);
        }

        /* Region: [USA] */
        private bool FlagATSC()
        {
            // RegionKind is cast straight to SystemInfoRegionE; only REGION_US, REGION_US_VC2 and
            // REGION_NA count as ATSC, and any other value, named or not, gives false.
            int regionType;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.RegionKind, out regionType);
            SystemInfoRegionE systemInfoRegion = (SystemInfoRegionE)regionType;
            FSLogger.Debug("KEY_REGION_KIND: " + regionType + " /systemInfoRegion: " + systemInfoRegion);
            switch (systemInfoRegion) {
                case SystemInfoRegionE.REGION_US :
                case SystemInfoRegionE.REGION_US_VC2 :
                case SystemInfoRegionE.REGION_NA :
                    return true;
                default :
                    return false;
            }
        }

        /* Region: Main[ATV] */
        private bool FlagATVOnly()
        {
            int dtvNumber = -1;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumberOfDtv, out dtvNumber);
            int atvNumber;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumberOfAtv, out atvNumber);
            FSLogger.Debug("KEY_NUM_OF_DTV: " + dtvNumber + " /KEY_NUM_OF_ATV: " + atvNumber);

            // ATV-only means no DTV but some ATV: DTV 0 with ATV 1 gives true, DTV 1 with ATV 1
            // gives false, and DTV 0 with ATV 0 gives false.
            if (dtvNumber == 0 && atvNumber != 0)
                return true;
            else 
                return false;
        }
    }
}
