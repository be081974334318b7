/*
 * Holds the slider position and a loading value as bindable properties; both setters go through
 * SetProperty with the property name, so bound views receive change notifications from
 * ViewModelBase.
 */
using Tizen.NUI;
using Tizen.TV.Log;
using Tizen.System;
using Tizen.TV.Service.SAF;

namespace org.tizen.musicplayer
{
	class SliderViewModel : ViewModelBase
	{
        private int sliderCurValue;
		private int loadingValue;
        public int SliderCurValue {
			get {
			    return sliderCurValue;
			}
			set{
                SetProperty(ref this.sliderCurValue, value, "SliderCurValue");
			}
		}
        public int LoadingValue {
            get {
                return loadingValue;
            }
            set {
                Logger.E("LoadingValue, set");
                SetProperty(ref this.loadingValue, value, "LoadingValue");
            }
        }
        public SliderViewModel() : base(null) {
            Logger.E("[SliderViewModel.cs] SliderViewModel");
		}
	}
}
