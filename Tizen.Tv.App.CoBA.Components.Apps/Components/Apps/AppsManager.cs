/*
 * Declares two enums: the kinds of apps-data update notification, such as the value passed to
 * NotifiyUpdate, and the apps layer categories, numbered from zero in declaration order.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public enum AppsType
    {
        AppsLayerUpdate = 0,
        RecentDataUpdate,
        RecommendDataUpdate
    }

    public enum AppsLayerType
    {
        Recent = 0,
        AD,
        Recommend,
        MakeYourSmarthub,
        All
    }
}
