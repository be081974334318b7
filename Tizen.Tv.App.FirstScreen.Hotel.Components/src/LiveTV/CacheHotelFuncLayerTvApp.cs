using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.LiveTV;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.LiveTV
{
    /// <summary>
    /// Lists the children of the hotel's live-TV function layer: the functions the hotel maps to an app
    /// (AppPackageName.FunctionList, set by CompHotelFuncLayerTvApp), the guide only where the base layer offers it.
    /// </summary>
    public class CacheHotelFuncLayerTvApp : ComponentCache
    {
        public CacheHotelFuncLayerTvApp(CompHotelFuncLayerTvApp component) : base(component)
        {
        }

        public override bool GetItems(out string[] items)
        {
            LiveTVParameter param = (m_component as CompHotelFuncLayerTvApp).Param;
            List<string> childs = new List<string>();

            foreach (EParamFunction function in AppPackageName.FunctionList.Keys)
            {
                if (function == EParamFunction.EPG)
                {
                    LiveTVUtil.AddEPGFunction(param, ref childs);
                }
                else
                {
                    childs.Add(Component.ComponentID("s/livetv.func.tv_app", $"{param.Source}.{function}"));
                }
            }

            items = childs.ToArray();
            Logger.Debug($"Children [{m_component.InstanceID}] [Count {items.Length}]");
            return items.Length > 0;
        }
    }
}
