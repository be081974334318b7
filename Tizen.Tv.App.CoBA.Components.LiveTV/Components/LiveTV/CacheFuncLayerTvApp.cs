/*
 * Builds the child list for a TV-app function layer, choosing entries by the layer's source.
 * TVPlus and RF each get an EPG entry, a channel list entry and their own extras, which the
 * LiveTVUtil helpers append to the shared list.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
	public class CacheFuncLayerTvApp: ComponentCache
	{
		public CacheFuncLayerTvApp(CompFuncLayerTvApp component) : base(component)
		{
		}

		public override bool GetItems(out string[] items)
		{
			CompFuncLayerTvApp c = m_component as CompFuncLayerTvApp;
			if (c == null) {
				items = null;
				return false;
			}

			List<string> listItems = new List<string>();
			// Any source other than TVPlus or RF leaves the list empty, so GetItems reports false.
			switch (c.Param.Source) {
				case ParamSource.TVPlus:
					LiveTVUtil.AddEPGFunction(c.Param, ref listItems);
					// The channel list ID is built here directly, and it lands after whatever
					// AddEPGFunction appended.
					listItems.Add(Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", c.Param.Source, ParamFunction.ChannelList)));
					LiveTVUtil.AddMyTVPlus(c.Param, ref listItems);
					LiveTVUtil.AddTVPlusStore(c.Param, ref listItems);
					break;
				case ParamSource.RF:
					LiveTVUtil.AddEPGFunction(c.Param, ref listItems);
					listItems.Add(Component.ComponentID("s/livetv.func.tv_app", string.Format("{0}.{1}", c.Param.Source, ParamFunction.ChannelList)));
					LiveTVUtil.AddAntennaType(c.Param, ref listItems);
					LiveTVUtil.AddRecordingOrSM(c.Param, ref listItems);
					LiveTVUtil.AddDataServiceList(c.Param, ref listItems);
					break;
			}

			items = listItems.ToArray();
			FSLogger.Debug($"Children [{m_component.InstanceID}] [Count {items.Length}]");
			foreach (string child in items) {
				FSLogger.Debug("Child: " + child);
			}
			// True only when at least one child ID was produced.
			return items.Length > 0;
		}
	}
}
