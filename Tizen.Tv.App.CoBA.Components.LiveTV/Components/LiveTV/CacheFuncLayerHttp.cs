/*
 * Builds the list of child component IDs for the HTTP (IP control) function preview layer of an
 * HDMI-connected set-top box. GetItems reads the owning CompFuncLayerHttp's parsed Param. It then
 * picks function names, either from a fixed list on TizenLite or by filtering supportedKeyList
 * through the STB key map from MbrManager. Each name becomes an "s/livetv.func.http" component ID
 * scoped under the owner's InstanceID.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System.Mbr;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class CacheFuncLayerHttp : ComponentCache
    {
        //All functions should be displayed in case of MVPD supporting IP control
        MbrKeyIndex[] supportedKeyList = new MbrKeyIndex[] {
            MbrKeyIndex.HOME,
            MbrKeyIndex.GUIDE,
            MbrKeyIndex.RECORD
        };

        public CacheFuncLayerHttp(CompFuncLayerHttp component) : base(component)
        {
        }

        public override bool GetItems(out string[] items)
        {
            CompFuncLayerHttp component = m_component as CompFuncLayerHttp;
            items = null;
            if (component == null)
                return false;

            //Http control should be supported only in case of hdmi source
            if (component.Param.Source != ParamSource.HDMI)
                return false;

            string[] childIds = null;
            bool[] mbrMap = null;

            // On TizenLite the key map is not consulted, and all three functions are offered
            // unconditionally.
            if (FSSystemProperty.IsTizenLite)
            {
                FSLogger.Info("(TizenLite Case), But Show STB Function Preview (HTTP, IP Control MVPD)");

                childIds = new string[] {
                    "Home"
                    , "EPG"
                    , "Recording"
                };
            }
            else
            {
                FSLogger.Info("(Normal Case) Show STB Function Preview (HTTP, IP Control MVPD)");

                // A null map makes GetItems return false with items left null, rather than an
                // empty list.
                mbrMap = Singleton<MbrManager>.GetInstance().GetSTBSupportedKeyMap(component.Param.HdmiPort);
                if (mbrMap == null)
                {
                    return false;
                }

                List<string> childList = new List<string>();
                foreach (MbrKeyIndex kIndex in supportedKeyList)
                {
                    if (mbrMap[(int)kIndex])
                    {
                        childList.Add(LiveTVFunctions.MbrFunctionKeyList[kIndex]);
                        FSLogger.Debug("[Child ID] " + LiveTVFunctions.MbrFunctionKeyList[kIndex]);
                    }
                }
                childIds = childList.ToArray();
            }
            //1. Child Creation................................
            if (childIds == null || childIds.Length == 0)
                return false;

            // Each name is rewritten in place; for example, InstanceID "X" and name "Home" pass
            // "X.Home" to ComponentID.
            for (int cc = 0; cc < childIds.Length; cc++)
            {
                childIds[cc] = Component.ComponentID("s/livetv.func.http", component.InstanceID + "." + childIds[cc]);
                FSLogger.Debug("[Child ID] " + childIds[cc]);
            }

            items = childIds;
            FSLogger.Debug(string.Format("Children [{0}] [Count {1}]", m_component.InstanceID, items.Length));

            foreach (string childID in items)
                FSLogger.Debug("Child: " + childID);

            return true;
        }
    }
}
