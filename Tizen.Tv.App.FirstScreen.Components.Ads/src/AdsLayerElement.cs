/*
 * A layer element whose UIJson comes from the title fixed at construction; each Update rebuilds
 * the same output for that title.
 */
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Components.Ads.ResourceAds;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    sealed class AdsLayerElement : Element
    {
        string title;

        public AdsLayerElement(Entity parent, string title)
            : base(parent)
        {
            this.title = title;
        }

        public override void Update()
        {
            UIJson = Data(EType.Layer, title);
        }
    }
} // Tizen.Tv.App.FirstScreen.Components.Ads
