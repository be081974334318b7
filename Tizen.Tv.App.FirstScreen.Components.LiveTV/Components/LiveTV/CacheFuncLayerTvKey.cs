/*
 * Builds the child component IDs for the TV-key function layer, asking TVKeyManager which key apps
 * are supported. A Home entry appears only when the Home key app is supported. A supported Guide
 * key app gets a tv_key EPG entry instead of the shared EPG function. The channel list,
 * recording-or-SM and data service entries follow in every case.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using System.Collections.Generic;
    using Tizen.Tv.App.FirstScreen.Common.Util;
    using Tizen.Tv.App.FirstScreen.Manager.Source;

    public class CacheFuncLayerTvKey : Tizen.Tv.App.FirstScreen.Components.ComponentCache
    {
        public CacheFuncLayerTvKey(CompFuncLayerTvKey component) : base(component)
        {

        }

        public override bool GetItems(out string[] items)
        {
            CompFuncLayerTvKey funcLayerTvKey = m_component as CompFuncLayerTvKey;
            if(funcLayerTvKey == null)
            {
                items = null;
                return false;
            }
            List<string> childs = new List<string>();

            if(Singleton<TVKeyManager>.GetInstance().CheckTVKeyAppSupport(TVKeyManager.ETVKeyApp.Home))
            {
                // The tv_key entries are prefixed with this layer's own InstanceID, while the
                // channel list entry below is prefixed with Param.Source.
                childs.Add(Component.ComponentID("s/livetv.func.tv_key", string.Format("{0}.{1}", m_component.InstanceID, EParamFunction.Home)));
            }

            if(Singleton<TVKeyManager>.GetInstance().CheckTVKeyAppSupport(TVKeyManager.ETVKeyApp.Guide))
            {
                childs.Add(Component.ComponentID("s/livetv.func.tv_key", string.Format("{0}.{1}", m_component.InstanceID, EParamFunction.EPG)));
            }
            else
            {
                // Falls back to the same EPG helper the TV-app layer uses.
                LiveTVUtil.AddEPGFunction(funcLayerTvKey.Param, ref childs);
            }
            // This entry is added unconditionally, so once the cast succeeds the Count check below
            // always yields true.
            childs.Add(Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", funcLayerTvKey.Param.Source, EParamFunction.ChannelList)));
            LiveTVUtil.AddRecordingOrSM(funcLayerTvKey.Param, ref childs);
            LiveTVUtil.AddDataServiceList(funcLayerTvKey.Param, ref childs);
            items = childs.ToArray();
            return childs.Count == 0 ? false : true;
        }
    }
}
