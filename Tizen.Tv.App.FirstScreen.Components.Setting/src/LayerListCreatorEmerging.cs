/*
 * Builds the Emerging list from nine fixed entries plus two conditional ones, so it holds 9 to 11
 * entries. PIP follows the shared display-count rule. Audio language is added only when the region
 * is none of Na, Kr or Br and the tuner counts are not ATV-only.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class LayerListCreatorEmerging : LayerListCreator
    {
        public override List<string> ComponentList()
        {
            List<string> componentList = new List<string>();

            componentList.Add(CompSettingPictureMode.CLASS_ID);
            componentList.Add(CompSettingSoundMode.CLASS_ID);
            componentList.Add(CompSettingSoundOutput.CLASS_ID);
            componentList.Add(CompSettingGameMode.CLASS_ID);
            AddAudioLanguage(componentList);
            componentList.Add(CompSettingSubtitle.CLASS_ID);
            componentList.Add(CompSettingCaption.CLASS_ID);
            AddPip(componentList);
            componentList.Add(CompSettingSleepTimer.CLASS_ID);
            componentList.Add(CompSettingNetwork.CLASS_ID);
            componentList.Add(CompSettingStoreDemo.CLASS_ID);

            return componentList;
        }

        /// <summary>
        /// The region check runs first, and either check returning true leaves audio language out.
        /// Otherwise audio language goes between game mode and subtitle.
        /// </summary>
        private void AddAudioLanguage(List<string> componentList)
        {
            if (FlagATSC())
            {
                Logger.Debug("ATSC region do not add audio language component");
                return;
            }

            if( FlagATVOnly() )
            {
                Logger.Debug("ATV Only do not add audio language component");
                return;
            }
            
            componentList.Add(CompSettingAudioLang.CLASS_ID);
        }

        /// <summary>
        /// Casts the raw RegionKind int to SystemInfoRegionE. It returns true for Na, Kr and Br,
        /// and false for any other value, including values the enum does not name.
        /// </summary>
        private bool FlagATSC()
        {
            int systemInfoRegionEValue;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.RegionKind, out systemInfoRegionEValue);
            SystemInfoRegionE systemInfoRegion = (SystemInfoRegionE)systemInfoRegionEValue;
            Logger.Debug("KEY_REGION_KIND: " + systemInfoRegionEValue + " /systemInfoRegion: " + systemInfoRegion);

            if (systemInfoRegion == SystemInfoRegionE.Na || systemInfoRegion == SystemInfoRegionE.Kr ||
                systemInfoRegion == SystemInfoRegionE.Br || systemInfoRegion == SystemInfoRegionE.Na)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when no DTV and at least one ATV are reported. DTV 0 with ATV 1 gives true,
        /// DTV 1 with ATV 1 gives false, and DTV 0 with ATV 0 gives false. The out argument
        /// replaces the -1 start value.
        /// </summary>
        private bool FlagATVOnly()
        {
            int num = -1;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NumberOfDtv, out num);

            int numOfAtv;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NumberOfAtv, out numOfAtv);
            Logger.Debug("KEY_NUM_OF_DTV: " + num + " /KEY_NUM_OF_ATV: " + numOfAtv);

            if (num == 0 && numOfAtv != 0)
            {
                return true;
            }
            return false;
        }
    }
}
