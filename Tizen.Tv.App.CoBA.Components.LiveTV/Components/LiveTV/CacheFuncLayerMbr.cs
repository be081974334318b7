/*
 * Supplies the child component IDs for a set-top box function layer controlled through MBR.
 * GetItems takes the owning CompFuncLayerMbr's source (AV, component or an HDMI port) and fetches
 * the STB supported-key map for it from MbrManager. It then chooses one of four key lists by the
 * configured country and DTV type. Each listed key whose map entry is true becomes an
 * "s/livetv.func.mbr" child ID under the owner's InstanceID, kept in list order.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System.Mbr;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// The four key arrays below fix both which keys may appear and the order of the children. Only
    /// the EU list has ZOOM, and the list for other regions has neither ZOOM nor ASPECT_RATIO. Each
    /// entry's enum value indexes the key map, so the map must cover every value listed.
    /// </summary>
    public class CacheFuncLayerMbr : ComponentCache
    {
        //Default Preview List
        MbrKeyIndex[] supportedKeyListForUS = new MbrKeyIndex[] {
            MbrKeyIndex.HOME
            , MbrKeyIndex.GUIDE
            , MbrKeyIndex.RECORD
            , MbrKeyIndex.MENU
            , MbrKeyIndex.INFO
            , MbrKeyIndex.SOURCE
            , MbrKeyIndex.MTS
            , MbrKeyIndex.CAPTION
            , MbrKeyIndex.ASPECT_RATIO
        };

        //Default Preview List
        MbrKeyIndex[] supportedKeyListForKOR = new MbrKeyIndex[] {
            MbrKeyIndex.HOME
            , MbrKeyIndex.GUIDE
            , MbrKeyIndex.RECORD
            , MbrKeyIndex.MENU
            , MbrKeyIndex.INFO
            , MbrKeyIndex.SOURCE
            , MbrKeyIndex.MTS
            , MbrKeyIndex.CAPTION
            , MbrKeyIndex.ASPECT_RATIO
        };

        //Default Preview List
        MbrKeyIndex[] supportedKeyListForEU = new MbrKeyIndex[] {
            MbrKeyIndex.HOME
            , MbrKeyIndex.GUIDE
            , MbrKeyIndex.RECORD
            , MbrKeyIndex.MENU
            , MbrKeyIndex.CAPTION
            , MbrKeyIndex.MTS
            , MbrKeyIndex.SOURCE
            , MbrKeyIndex.INFO
            , MbrKeyIndex.ZOOM
            , MbrKeyIndex.ASPECT_RATIO
        };

        //Default Preview List
        MbrKeyIndex[] supportedKeyListForOther = new MbrKeyIndex[] {
            MbrKeyIndex.HOME
            , MbrKeyIndex.GUIDE
            , MbrKeyIndex.RECORD
            , MbrKeyIndex.MENU
            , MbrKeyIndex.INFO
            , MbrKeyIndex.SOURCE
            , MbrKeyIndex.MTS
            , MbrKeyIndex.CAPTION
        };

        public CacheFuncLayerMbr(CompFuncLayerMbr component) : base(component)
        {
        }

        public override bool GetItems(out string[] items)
        {
            CompFuncLayerMbr component = m_component as CompFuncLayerMbr;
            items = null;
            if (component == null)
                return false;

            bool[] mbrMap = null;
            // AV and component inputs are looked up by their first source (AV1, COMP1) and HDMI by
            // its port; any other source leaves mbrMap null, and GetItems returns false with items
            // null.
            if (component.Param.Source == ParamSource.AV)
            {
                mbrMap = Singleton<MbrManager>.GetInstance().GetSTBSupportedKeyMap(SourceType.AV1);
            }
            else if (component.Param.Source == ParamSource.COMP)
            {
                mbrMap = Singleton<MbrManager>.GetInstance().GetSTBSupportedKeyMap(SourceType.COMP1);
            }
            else if (component.Param.Source == ParamSource.HDMI)
            {
                mbrMap = Singleton<MbrManager>.GetInstance().GetSTBSupportedKeyMap(component.Param.HdmiPort);
            }
            if (mbrMap == null)
            {
                return false;
            }

            List<string> childList = new List<string>();

            // Country and DTV type are read as raw config integers and cast to their enums for the
            // branch below.
            int digitalCountry;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.Country, out digitalCountry);
            SystemInfoCountryE eSystemInfoCountry = (SystemInfoCountryE)digitalCountry;

            int dtvType;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DtvType, out dtvType);
            SystemInfoDtvTypeE eDtvType = (SystemInfoDtvTypeE)dtvType;

            // Country is tested before DTV type: a US or Korean country picks its own list even if
            // the DTV type is EU. The EU list is chosen only for other countries whose DTV type is
            // EU, and everything else uses the list for other regions.
            if (eSystemInfoCountry == SystemInfoCountryE.Us)
            {
                foreach (MbrKeyIndex kIndex in supportedKeyListForUS)
                {
                    if (mbrMap[(int)kIndex])
                    {
                        // For example, with InstanceID "X" and a key whose MbrFunctionKeyList name
                        // is N, the ID is built from "s/livetv.func.mbr" and "X.N"; the same
                        // pattern is used in every branch.
                        childList.Add(Component.ComponentID("s/livetv.func.mbr", component.InstanceID + "." + LiveTVFunctions.MbrFunctionKeyList[kIndex]));
                        FSLogger.Debug("[Child ID] " + LiveTVFunctions.MbrFunctionKeyList[kIndex]);
                    }
                }
            }
            else if (eSystemInfoCountry == SystemInfoCountryE.Kr)
            {
                foreach (MbrKeyIndex kIndex in supportedKeyListForKOR)
                {
                    if (mbrMap[(int)kIndex])
                    {
                        childList.Add(Component.ComponentID("s/livetv.func.mbr", component.InstanceID + "." + LiveTVFunctions.MbrFunctionKeyList[kIndex]));
                        FSLogger.Debug("[Child ID] " + LiveTVFunctions.MbrFunctionKeyList[kIndex]);
                    }
                }
            }
            else if (eDtvType == SystemInfoDtvTypeE.EU)
            {
                foreach (MbrKeyIndex kIndex in supportedKeyListForEU)
                {
                    if (mbrMap[(int)kIndex])
                    {
                        childList.Add(Component.ComponentID("s/livetv.func.mbr", component.InstanceID + "." + LiveTVFunctions.MbrFunctionKeyList[kIndex]));
                        FSLogger.Debug("[Child ID] " + LiveTVFunctions.MbrFunctionKeyList[kIndex]);
                    }
                }
            }
            else
            {
                foreach (MbrKeyIndex kIndex in supportedKeyListForOther)
                {
                    if (mbrMap[(int)kIndex])
                    {
                        childList.Add(Component.ComponentID("s/livetv.func.mbr", component.InstanceID + "." + LiveTVFunctions.MbrFunctionKeyList[kIndex]));
                        FSLogger.Debug("[Child ID] " + LiveTVFunctions.MbrFunctionKeyList[kIndex]);
                    }
                }
            }

            //1. Child Creation................................
            items = childList.ToArray();
            FSLogger.Debug(string.Format("Children [{0}] [Count {1}]", m_component.InstanceID, items.Length));

            foreach (string childID in items)
                FSLogger.Debug("Child: " + childID);

            // Unlike the HTTP cache, an empty list still counts as success: items becomes an empty
            // array and true is returned.
            return true;
        }

    }
}
