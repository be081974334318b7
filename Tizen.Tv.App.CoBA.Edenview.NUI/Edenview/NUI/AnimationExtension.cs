/*
 * Wraps a NUI Animation so that, when GUIDef.TIZEN_LITE_FLAG is set, the constructor ignores its
 * duration argument and uses GUIDef.TIZEN_LITE_ANIMATION_DURATION, and AnimationToExtension gives
 * every segment zero length.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI {
    class AnimationExtension : Animation {

        public AnimationExtension(int duration = 16) {
            if (GUIDef.TIZEN_LITE_FLAG) {
                Duration = GUIDef.TIZEN_LITE_ANIMATION_DURATION;
            } else {
                Duration = duration;
            }
        }

        public void AnimationToExtension(View target, string property, object destinationValue,
            int startTime, int endTime,
                AlphaFunction alphaFunction = null) {
            if (GUIDef.TIZEN_LITE_FLAG) {
                // Passing startTime as the end time too makes the segment start and finish at the
                // same moment.
                AnimateTo(target, property, destinationValue, startTime, startTime, alphaFunction);
            } else {
                AnimateTo(target, property, destinationValue, startTime, endTime, alphaFunction);
            }
        }
    }
}
