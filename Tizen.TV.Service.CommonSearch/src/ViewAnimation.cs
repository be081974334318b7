/*
 * Plays fixed-length NUI animations for the search screen's entry view, result lists, scroll bar,
 * category titles and list opacity from one shared instance. Most methods stop the animation still
 * held in their field before creating and playing a new one, so a repeated call starts again from
 * the view's current value instead of running beside the old one. NormalAnimation returns its
 * animation to the caller instead of keeping it.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Service.CommonSearch
{
    class ViewAnimation
    {
        private static readonly ViewAnimation instance = new ViewAnimation();
        public static ViewAnimation Instance
        {
            get
            {
                return instance;
            }
        }

        Animation entryViewAnimation = null;
        Animation resultListsAnimation = null;
        Animation resultScrollBarHideAnimation = null;
        /// <summary>
        /// Created once and reused by ListOpacityAnimation, unlike the other fields, which get a
        /// new animation on each call.
        /// </summary>
        Animation listOpacityAnimation = new Animation();
        Animation CategoryUpAnimation = null;
        Animation CategoryDownAnimation = null;

        public ViewAnimation()
        {
        }

        /// <summary>
        /// Both the animation length and the AnimateTo span equal time in milliseconds. For
        /// example, 300 moves the property from its current value to destinationValue over 0 to 300
        /// ms.
        /// </summary>
        public Animation NormalAnimation(View source, string property, object destinationValue, int time)
        {
            Animation anim = new Animation(time);
            anim.AnimateTo(source, property, destinationValue, 0, time);
            anim.Play();
            return anim;
        }

        public void EntryViewSlide(View entryView, int entryY)
        {
            SearchLogger.Log("entry view slide to Y: [" + entryY + "]");
            if (entryViewAnimation != null)
            {
                entryViewAnimation.Stop();
                entryViewAnimation = null;
            }

            entryViewAnimation = new Animation(300);
            // Only Y changes, while X and Z are set to 0.
            entryViewAnimation.AnimateTo(entryView, "Position",
                new Position(0, entryY, 0),
                0, 300);
            entryViewAnimation.Play();
        }

        public void ResultListsUpDownAnimation(View source, object destinationValue)
        {
            SearchLogger.Log("source : " + source.Name + ", destinationValue : " + destinationValue);

            if (resultListsAnimation != null)
            {
                resultListsAnimation.Stop();
            }

            resultListsAnimation = new Animation(200);
            resultListsAnimation.AnimateTo(source, "PositionY", destinationValue,
                0, 200);
            resultListsAnimation.Play();
        }

        public void HideScrollBarAnimation(View source)
        {
            if (resultScrollBarHideAnimation != null)
            {
                resultScrollBarHideAnimation.Stop();
                // Opacity is reset to 1 after stopping, so a hide requested mid-fade still runs a
                // full 1.5 s fade from 1 to 0.
                source.Opacity = 1;
            }

            resultScrollBarHideAnimation = new Animation(1500);
            resultScrollBarHideAnimation.AnimateTo(source, "Opacity", 0, 0, 1500);
            resultScrollBarHideAnimation.Play();
        }

        public void CategoryTitleUpAnimation(View source)
        {
            if (CategoryUpAnimation != null)
            {
                CategoryUpAnimation.Stop();
            }

            CategoryUpAnimation = new Animation(220);
            CategoryUpAnimation.AnimateTo(source, "PositionY", 0, 0, 220);
            CategoryUpAnimation.Play();
        }

        public void CategoryTitleDownAnimation(View source)
        {
            if (CategoryDownAnimation != null)
            {
                CategoryDownAnimation.Stop();
            }

            CategoryDownAnimation = new Animation(220);
            // Up moves the title to Y 0 and down moves it to the result list area's Y, each over
            // 220 ms.
            CategoryDownAnimation.AnimateTo(source, "PositionY", CommonDefine.RESULT_LIST_AREA_Y, 0, 220);
            CategoryDownAnimation.Play();
        }

        public void ListOpacityAnimation(SAFLinearView source)
        {
            // The shared animation fades source to opacity 1 over 0 to 418 ms and is then played.
            listOpacityAnimation.AnimateTo(source, "Opacity", 1f, 0, 418);
            listOpacityAnimation.Play();
        }
    }
}
