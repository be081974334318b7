/*
 * Builds the list of child component IDs for the TV-app function layer. It chooses the entries by
 * the owning layer's parameter source. A TVPlus source gets the EPG function, the channel list,
 * MyTVPlus and the TVPlus store. An RF source gets the EPG function, the channel list,
 * recording-or-SM and the data service list. Each ID it produces is also logged.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using System.Collections.Generic;
    using Tizen.Tv.App.FirstScreen.Common;

    public class CacheFuncLayerTvApp : Tizen.Tv.App.FirstScreen.Components.ComponentCache
    {
        public CacheFuncLayerTvApp(CompFuncLayerTvApp component) : base(component)
        {

        }

        public override bool GetItems(out string[] items)
        {
            // The cast yields null if the cache was built for a different component type; the
            // caller then gets null items and false.
            CompFuncLayerTvApp funcLayerTvApp = m_component as CompFuncLayerTvApp;
            if(funcLayerTvApp == null)
            {
                items = null;
                return false;
            }
            List<string> childs = new List<string>();

            // Any source other than TVPlus or RF adds nothing, so the result is an empty array and
            // false, not null.
            switch(funcLayerTvApp.Param.Source)
            {
            case EParamSource.TVPlus:
                LiveTVUtil.AddEPGFunction(funcLayerTvApp.Param, ref childs);
                // The channel list instance ID is "Source.ChannelList" from the enum names, e.g.
                // an RF layer gets "RF.ChannelList".
                childs.Add(Components.Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", funcLayerTvApp.Param.Source, EParamFunction.ChannelList)));
                LiveTVUtil.AddMyTVPlus(funcLayerTvApp.Param, ref childs);
                LiveTVUtil.AddTVPlusStore(funcLayerTvApp.Param, ref childs);
                break;
            case EParamSource.RF:
                LiveTVUtil.AddEPGFunction(funcLayerTvApp.Param, ref childs);
                childs.Add(Components.Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", funcLayerTvApp.Param.Source, EParamFunction.ChannelList)));
                LiveTVUtil.AddRecordingOrSM(funcLayerTvApp.Param, ref childs);
                LiveTVUtil.AddDataServiceList(funcLayerTvApp.Param, ref childs);
                break;
            }

            items = childs.ToArray();
            Logger.Debug(string.Format("Children [{0}] [Count {1}]", m_component.InstanceID, items.Length));
            foreach (var item in items)
            {
                Logger.Debug(string.Format("Child: {0}", item));
            }
            // False only when no helper and no case added an entry.
            return childs.Count == 0 ? false : true;
        }
    }
}
