/*
 * Plays a staggered entry animation on an FSLinearView's launcher list. Each loaded item view and
 * divider is moved by minus PositionY and then animated back to its earlier Y. One static
 * AnimationExtension is shared, so starting a new animation stops and disposes the old one first.
 * Items are delayed by Interval times a distance counter that grows outward from the focused item.
 * The focused item and those above it in its group come first, then the previous group from its
 * last item. Items below the focused one count again from one.
 */
namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    class LinearViewAnimationParams
    {
        /// <summary>
        /// Offset each view starts from; the animation returns it by this amount.
        /// </summary>
        internal float PositionY { get; set; }
        internal int StartTime { get; set; }
        internal int EndTime { get; set; }
        /// <summary>
        /// Added per distance step to both StartTime and EndTime, giving each further item a later
        /// window.
        /// </summary>
        internal int Interval { get; set; }
    }

    internal static class LinearViewAnimationExtension
    {
        /// <summary>
        /// Holds the one running animation, shared by every list view that calls these methods.
        /// </summary>
        private static AnimationExtension linearViewAnimation = null;
        internal static void StopAllAnimation(this Tizen.TV.NUI.LinearView listView)
        {
            if (linearViewAnimation != null)
            {
                if (linearViewAnimation.State == Tizen.NUI.Animation.States.Playing)
                {
                    // StopFinal puts views at their target values, so an interrupted animation
                    // leaves items at final positions rather than part-way.
                    linearViewAnimation.Stop(Tizen.NUI.Animation.EndActions.StopFinal);
                }
                linearViewAnimation.Dispose();
                linearViewAnimation = null;
            }
        }

        // 거의 동작하지 않을 것으로 보이지만. 향후, FSPanel의 다양한 리스트에 대해 사용할 수 있도록 구조화 시키기 위해서 FSLinearView의 Extension으로 생성
        internal static void LauncherListPositionYAnimation(this FSLinearView listView, int focusGroupIndex, int focusItemIndex, LinearViewAnimationParams aniParams)
        {
            listView.StopAllAnimation();
            linearViewAnimation = new AnimationExtension(1500);
            linearViewAnimation.EndAction = Tizen.NUI.Animation.EndActions.StopFinal;
            linearViewAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;

            // Stagger step count: the focused item gets 0, each following animated view one more.
            int distance = 0;

            // If the focused item view is not loaded, nothing is animated and the new animation is
            // discarded.
            if (!SetItemAnimation(listView, focusGroupIndex, focusItemIndex, ref distance, aniParams))
            {
                Common.Logger.Debug($"there's no focused item view");
                linearViewAnimation.Dispose();
                linearViewAnimation = null;
                return;
            }

            // Example: focus on item 3 with items 0–3 loaded gives item 3 delay 0, item 2 one
            // Interval, item 1 two, item 0 three; the loop stops at the first unloaded item.
            for (int i = focusItemIndex - 1; i >= 0; i--)
            {
                if (!SetItemAnimation(listView, focusGroupIndex, i, ref distance, aniParams))
                {
                    break;
                }
            }

            var divider1 = listView.GetGroupDivider(0);
            if (divider1 != null)
            {
                // The group divider is set, not shifted, so it always ends at Y 0 whatever its
                // earlier position.
                divider1.PositionY = -aniParams.PositionY;
                linearViewAnimation.AnimationToExtension(divider1, "PositionY", divider1.PositionY + aniParams.PositionY, aniParams.StartTime, aniParams.EndTime);
            }
            // Item dividers of group 0 all share the base timing, with no stagger.
            for (int i = 0; i < listView.GetItemCount(0); i++)
            {
                var divider = listView.GetItemDivider(0, i);
                if (divider != null)
                {
                    divider.PositionY -= aniParams.PositionY;
                    linearViewAnimation.AnimationToExtension(divider, "PositionY", divider.PositionY + aniParams.PositionY, aniParams.StartTime, aniParams.EndTime);
                }
            }

            // The previous group continues the distance count left by the focused group, starting
            // from its last item.
            for (int i = listView.GetItemCount(focusGroupIndex - 1) - 1; i >= 0; i--)
            {
                if (!SetItemAnimation(listView, focusGroupIndex - 1, i, ref distance, aniParams))
                {
                    break;
                }
            }

            // Items below the focused one start at one Interval, running alongside the items above
            // it.
            distance = 1;
            for (int i = focusItemIndex + 1; i < listView.GetItemCount(focusGroupIndex); i++)
            {
                if (!SetItemAnimation(listView, focusGroupIndex, i, ref distance, aniParams))
                {
                    break;
                }
            }

            linearViewAnimation.Play();
        }

        /// <summary>
        /// Moves the view by minus PositionY and animates it back, delayed by distance steps;
        /// distance grows only on success, so callers stop at the first item without a loaded view.
        /// </summary>
        static bool SetItemAnimation(Tizen.TV.NUI.LinearView view, int groupIndex, int itemIndex, ref int distance, LinearViewAnimationParams aniParams)
        {
            if (view.GetLoadedItemView(groupIndex, itemIndex) is Tizen.NUI.BaseComponents.View itemView)
            {
                itemView.PositionY -= aniParams.PositionY;
                linearViewAnimation.AnimationToExtension(itemView, "PositionY", itemView.PositionY + aniParams.PositionY, aniParams.StartTime + aniParams.Interval * distance, aniParams.EndTime + aniParams.Interval * distance);
                distance++;
                return true;
            }
            return false;
        }
    }
}
