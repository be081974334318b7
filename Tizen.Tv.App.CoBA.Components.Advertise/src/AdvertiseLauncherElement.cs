/*
 * Builds the UI JSON for the launcher advertising tile. On every Update it rebuilds the JSON from
 * a configured default title and from the image, preview-image and video URLs of the advertisement
 * given to the constructor. The filled input goes to ResourceAdvertise.Data along with the shared
 * library path.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    internal sealed class AdvertiseLauncherElement : Element
    {
        AdvertiseData adsData = new AdvertiseData();

        public AdvertiseLauncherElement(Entity parent, AdvertiseData data) : base(parent)
        {
            adsData = data;
        }

        public override void Update()
        {
            UIJson = UIData(adsData);
        }

        private string UIData(AdvertiseData adsData)
        {
            string title;
            // The title comes from configuration, not from the advertisement's own text, so
            // launcher tiles share one title.
            FSConfigAdapter.GetInstance().GetConfigStr(
                FSConfigAdapter.StrKey.ADS_DEFAULT_TITLE_CATEGORY_LAUNCHER,
                out title
            );

            ResourceAdvertise.InputData inputData = new ResourceAdvertise.InputData();
            inputData.type = ResourceAdvertise.Type.Launcher;

            inputData.title = title;
            // With a null advertisement, the null-conditional reads leave all three URLs null
            // instead of throwing.
            inputData.imageUrl = adsData?.imageUrl;
            inputData.playImageUrl = adsData?.playImageUrl;
            inputData.playVideoUrl = adsData?.playVideoUrl;

            FSLogger.Debug("inputData.title: " + inputData.title);
            FSLogger.Debug("inputData.imageUrl: " + inputData.imageUrl);
            FSLogger.Debug("inputData.playImageUrl: " + inputData.playImageUrl);
            FSLogger.Debug("inputData.playVideoUrl: " + inputData.playVideoUrl);

            return ResourceAdvertise.Data(inputData, Globals.SHARED_LIB_PATH);
        }
    }
}
