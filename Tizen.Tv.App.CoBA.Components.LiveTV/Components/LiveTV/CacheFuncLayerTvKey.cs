/*
 * Builds the child list for a TV-key function layer. For Home, Guide and ChannelList it asks the
 * TVKeyManager singleton whether the TV key app supports each one, and a supported function gets a
 * "s/livetv.func.tv_key" ID keyed by this component's instance ID. An unsupported Guide or channel
 * list falls back to the TV-app style entry, while an unsupported Home is dropped. Antenna type,
 * recording and data service entries are then appended in every case.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
	public class CacheFuncLayerTvKey: ComponentCache
	{
		public CacheFuncLayerTvKey(CompFuncLayerTvKey component) : base(component)
		{
		}

		public override bool GetItems(out string[] items)
		{
			CompFuncLayerTvKey c = m_component as CompFuncLayerTvKey;
			if (c == null) {
				items = null;
				return false;
			}

			List<string> listItems = new List<string>();

			// Home has no fallback, so the list starts with the EPG or channel list entries when
			// the TV key app lacks Home.
			if (Singleton<TVKeyManager>.GetInstance().CheckTVKeyAppSupport(TVKeyManager.TVKeyApp.Home)) {
				listItems.Add(Component.ComponentID("s/livetv.func.tv_key", string.Format("{0}.{1}", m_component.InstanceID, ParamFunction.Home)));
			}

			if (Singleton<TVKeyManager>.GetInstance().CheckTVKeyAppSupport(TVKeyManager.TVKeyApp.Guide)) {
				listItems.Add(Component.ComponentID("s/livetv.func.tv_key", string.Format("{0}.{1}", m_component.InstanceID, ParamFunction.EPG)));
			} else {
				LiveTVUtil.AddEPGFunction(c.Param, ref listItems);
			}

			if (Singleton<TVKeyManager>.GetInstance().CheckTVKeyAppSupport(TVKeyManager.TVKeyApp.ChannelList)) {
				listItems.Add(Component.ComponentID("s/livetv.func.tv_key", string.Format("{0}.{1}", m_component.InstanceID, ParamFunction.ChannelList)));
			} else {
				// The fallback is keyed by the source name rather than the instance ID, which
				// matches the channel list ID format that CacheFuncLayerTvApp uses.
				listItems.Add(Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", c.Param.Source, ParamFunction.ChannelList)));
			}

			LiveTVUtil.AddAntennaType(c.Param, ref listItems);
			LiveTVUtil.AddRecordingOrSM(c.Param, ref listItems);
			LiveTVUtil.AddDataServiceList(c.Param, ref listItems);

			items = listItems.ToArray();
			// Unlike the other caches, this one does not log the children it produces.
			return items.Length > 0;
		}
	}
}
