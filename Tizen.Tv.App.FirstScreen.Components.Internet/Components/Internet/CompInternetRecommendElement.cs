/*
 * Turns one recommended-site record into preview tile JSON, taking the title from the record and
 * the focused icon from its srcUrl.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using System;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    class CompInternetRecommendElement : Element
    {
        /// <summary>
        /// This default instance is always replaced by the constructor argument, which may be null.
        /// </summary>
        private InternetRecommendData internetRecommendData = new InternetRecommendData();

        public CompInternetRecommendElement(Entity parent, InternetRecommendData data) : base(parent)
        {
            internetRecommendData = data;
        }

        public override void Update()
        {
            this.UIJson = UIData(internetRecommendData);
            // A null record makes UIData return null, and this check keeps that null out of the
            // log.
            if (!String.IsNullOrEmpty(this.UIJson))
            {
                Logger.Debug(this.UIJson);
            }
        }

        string UIData(InternetRecommendData internetRecommendData)
        {
            if (internetRecommendData == null)
            {
                Logger.Debug("null");
                return null;
            }

            ResourceInternet.InputData inputData = new ResourceInternet.InputData();
            {
                inputData.title = internetRecommendData.title;
                // InternetRecommendManager sets srcUrl to the icon URL with its size filled in, or
                // leaves it null when the response had no icon.
                inputData.focused_icon = internetRecommendData.srcUrl;
            }
            Logger.Debug("Recommend:" + inputData.title);
            Logger.Debug("Recommend:" + inputData.focused_icon);
            return ResourceInternet.Data(ResourceInternet.EUIType.PREVIEW, inputData);
        }
    }
}
