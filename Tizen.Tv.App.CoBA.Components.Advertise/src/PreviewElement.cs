/*
 * Turns one advertisement into preview-tile UI JSON. The ad's own text becomes the title and its
 * image and video URLs are copied over. ResourceAdvertise.Data then renders the result with the
 * shared library path.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    internal sealed class PreviewElement : Element
    {
        AdvertiseData adsData = new AdvertiseData();
        public PreviewElement(Entity parent, AdvertiseData data) : base(parent)
        {
            this.adsData = data;
        }

        public override void Update()
        {
            UIJson = UIData();
        }

        private string UIData()
        {
            // A missing ad sets UIJson to null rather than throwing an exception.
            if (adsData == null)
            {
                FSLogger.Error("adsData is null");
                return null;
            }

            ResourceAdvertise.InputData inputData = new ResourceAdvertise.InputData();
            // The three listed types and every other type all map to the Preview layout; an
            // unlisted type is only logged.
            switch (adsData.type)
            {
                case AdvertiseType.Websdp:
                case AdvertiseType.AdsPreview:
                case AdvertiseType.AdsApp:
                    inputData.type = ResourceAdvertise.Type.Preview;
                    break;
                default:
                    FSLogger.Debug("Wrong Type!!! : " + adsData.type.ToString());
                    inputData.type = ResourceAdvertise.Type.Preview;
                    break;
            }

            // Unlike the launcher tile, the title here is the ad's own text.
            inputData.title = adsData.adText;
            inputData.imageUrl = adsData.imageUrl;
            inputData.playImageUrl = adsData.playImageUrl;
            inputData.playVideoUrl = adsData.playVideoUrl;

            FSLogger.Debug($"inputData.type: {inputData.type}");
            FSLogger.Debug("inputData.title: " + inputData.title);
            FSLogger.Debug("inputData.imageUrl: " + inputData.imageUrl);
            FSLogger.Debug("inputData.playImageUrl: " + inputData.playImageUrl);
            FSLogger.Debug("inputData.playVideoUrl: " + inputData.playVideoUrl);
            FSLogger.Debug("inputData.onHover: " + inputData.onHover);

            return ResourceAdvertise.Data(inputData, Globals.SHARED_LIB_PATH);
        }
    }
}
