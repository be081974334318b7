/*
 * Exposes two bindable integers for the player's slider, the current position and a loading value.
 * Each setter raises a property change through ViewModelBase.SetProperty under its own name, and
 * the base is constructed with null.
 */
using MyContents.Common;
using Tizen.TV.Service.SAF;

namespace MyContents.Musicplayer
{
    class SliderViewModel : ViewModelBase
    {
        private int sliderCurValue;
        private int loadingValue;

        public int SliderCurValue
        {
            get { return sliderCurValue; }
            set
            {
                SetProperty(ref sliderCurValue, value, "SliderCurValue");
            }
        }

        public int LoadingValue
        {
            get { return loadingValue; }
            set
            {
                Logger.E("LoadingValue, set");
                SetProperty(ref loadingValue, value, "LoadingValue");
            }
        }

        public SliderViewModel() : base(null)
        {
            Logger.E("[SliderViewModel.cs] SliderViewModel");
        }
    }
}
