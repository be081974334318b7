/*
 * Supplies the recommend layer's child ids: GetItems refreshes AppsRecommendManager with UpdateAll
 * first, then returns its ids and always reports success.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
	public class CompAppsRecommendLayerList : ComponentCache
	{
		public override bool GetItems(out string[] items)
		{
			FSLogger.Debug("GetAppsRecommendID Start");

			// 최신 내용으로 업데이트한다.
			Singleton<AppsRecommendManager>.GetInstance().UpdateAll();

			items = Singleton<AppsRecommendManager>.GetInstance().GetAppsRecommendID();
			return true;
		}
	}
}
