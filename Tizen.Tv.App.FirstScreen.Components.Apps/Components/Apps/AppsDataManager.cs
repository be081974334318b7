/*
 * Declares the shared contracts of the apps components: IAppUpdate is the callback that
 * AppsRecommendManager calls on registered listeners, and the enums name layer kinds, icon
 * variants and update kinds.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public interface IAppUpdate
    {
        void OnUpdateApp();
    }

    public enum EAppsLayerType
    {
        Recent,
        AD,
        Recommend,
        MakeYourSmarthub,
        All
    }

    public enum EIconType
    {
        Normal,
        Focused,
        Accelerator
    }

    public enum EAppsType
    {
        AppsLayerUpdate = 0,
        RecentDataUpdate,
        RecommendDataUpdate
    }
}
