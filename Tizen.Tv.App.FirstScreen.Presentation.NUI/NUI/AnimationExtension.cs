/*
 * Wraps the NUI Animation so that, when GUIDef.TIZEN_LITE_FLAG is set, animations collapse. The
 * constructor then takes its duration from GUIDef instead of the argument, and each animated
 * property jumps to its value at its start time instead of easing to its end time.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class AnimationExtension:Animation
    {
        public AnimationExtension(int duration = 16)
        {
            if(GUIDef.TIZEN_LITE_FLAG)
            {
                Duration = GUIDef.TIZEN_LITE_ANIMATION_DURATION;
            }
            else
            {
                Duration = duration;
            }
        }
        /// <summary>
        /// Animates over the whole duration of the animation.
        /// </summary>
        public void AnimationToExtension(View target, string property, object destinationValue, AlphaFunction alphaFunction = null)
        {
            AnimationToExtension(target, property, destinationValue, 0, Duration, alphaFunction);
        }
        public void AnimationToExtension(View target, string property, object destinationValue, int startTime, int endTime, AlphaFunction alphaFunction = null)
        {
            // With the flag set, endTime is replaced by startTime, so a 100 to 400 segment becomes
            // a zero-length change at 100.
            if(GUIDef.TIZEN_LITE_FLAG)
            {
                AnimateTo(target,property,destinationValue,startTime,startTime,alphaFunction);
            }
            else
            {
                AnimateTo(target,property,destinationValue,startTime,endTime,alphaFunction);
            }
        }
    }
}
