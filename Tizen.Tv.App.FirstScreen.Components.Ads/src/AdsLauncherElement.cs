/*
 * Renders one launcher ad as a UI element: each Update rebuilds UIJson from the AdsData given at
 * construction plus a title read from configuration.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

using static Tizen.Tv.App.FirstScreen.Components.Ads.ResourceAds;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    sealed class AdsLauncherElement : Element
    {
        AdsData adsData = new AdsData();

        public AdsLauncherElement(Entity parent, AdsData data)
            : base(parent)
        {
            this.adsData = data;
        }

        public override void Update()
        {
            UIJson = UIData(adsData);
        }

        /// <summary>
        /// The title is the configured ads setting menu description, not the ad's own text. The
        /// null-conditional reads let a null AdsData give null image and video URLs instead of
        /// throwing.
        /// </summary>
        private string UIData(AdsData adsData)
        {
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.AdsSettingMenuDescriptionString,
                out string customTitle);

            InputData inputData = new InputData
            {
                type = EType.Launcher,
                title = customTitle,
                imageUrl = adsData?.imageUrl,
                playImageUrl = adsData?.playImageUrl,
                playVideoUrl = adsData?.playVideoUrl
            };
            Logger.Debug("inputData.title: " + inputData.title);
            Logger.Debug("inputData.imageUrl: " + inputData.imageUrl);
            Logger.Debug("inputData.playImageUrl: " + inputData.playImageUrl);
            Logger.Debug("inputData.playVideoUrl: " + inputData.playVideoUrl);

            return Data(inputData);
        }
    }
} // Tizen.Tv.App.FirstScreen.Components.Ads
