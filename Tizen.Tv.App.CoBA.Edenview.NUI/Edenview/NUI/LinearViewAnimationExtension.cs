/*
 * Plays a staggered slide-in of the launcher list around the focused item. Every loaded view
 * involved is first offset by -PositionY and then animated back to its original Y, with its start
 * delayed by Interval for each step of distance from the focus. A single static animation is
 * shared, so starting a new one on any list stops and disposes the previous one.
 */
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Interval is added to both start and end once for each step away from the focused item.
    /// </summary>
    internal class LinearViewAnimationParams
    {
        internal float PositionY { get; set; }
        internal int StartTime { get; set; }
        internal int EndTime { get; set; }
        internal int Interval { get; set; }
    }

    internal static class LinearViewAnimationExtension
    {
        /// <summary>
        /// Shared by all lists; StopAllAnimation must run before it is replaced.
        /// </summary>
        private static AnimationExtension linearViewAnimation = null;

        internal static void StopAllAnimation(this LinearView listView)
        {
            if (linearViewAnimation != null)
            {
                if (linearViewAnimation.State == Animation.States.Playing)
                {
                    // StopFinal leaves the animated views at their target values before the
                    // animation is disposed.
                    linearViewAnimation.Stop(Animation.EndActions.StopFinal);
                }
                linearViewAnimation.Dispose();
                linearViewAnimation = null;
            }
        }

        internal static void LauncherListPositionYAnimation(this FSLinearView listView, int focusGroupIndex, int focusItemIndex, LinearViewAnimationParams aniParams)
        {
            StopAllAnimation(listView);
            linearViewAnimation = new AnimationExtension(1500);
            linearViewAnimation.EndAction = Animation.EndActions.StopFinal;
            linearViewAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;

            int distance = 0;
            // The focused item takes distance 0 and leaves it at 1; if that item is not loaded,
            // nothing is animated.
            if (!SetItemAnimation(listView, focusGroupIndex, focusItemIndex, ref distance,aniParams))
            {
                FSLogger.Debug("there's no focused item view");
                linearViewAnimation.Dispose();
                linearViewAnimation = null;
                return;
            }

            // Walking upward stops at the first unloaded item, so only the contiguous loaded run
            // animates, and distance keeps counting into the previous group.
            for (int i = focusItemIndex - 1; i >= 0; --i)
            {
                if (!SetItemAnimation(listView, focusGroupIndex, i, ref distance, aniParams))
                {
                    break;
                }
            }

            // Group Divider
            View groupDivider = listView.GetGroupDivider(0);
            if (groupDivider != null)
            {
                // Set absolutely rather than offset, so the divider always animates from
                // -PositionY to 0.
                groupDivider.PositionY = -aniParams.PositionY;
                linearViewAnimation.AnimationToExtension(groupDivider, "PositionY"
                        , groupDivider.PositionY + aniParams.PositionY
                        , aniParams.StartTime, aniParams.EndTime);
            }

            // Item Divider
            for (int i = 0; i < listView.GetItemCount(0); ++i)
            {
                View itemDivider = listView.GetItemDivider(0, i);
                if (itemDivider != null)
                {
                    itemDivider.PositionY -= aniParams.PositionY;
                    linearViewAnimation.AnimationToExtension(itemDivider, "PositionY"
                        , itemDivider.PositionY + aniParams.PositionY
                        , aniParams.StartTime, aniParams.EndTime);
                }
            }

            // Continues from the last item of the previous group with the distance left by the
            // upward walk.
            for (int i = listView.GetItemCount(focusGroupIndex - 1) - 1; i >= 0; --i)
            {
                if (!SetItemAnimation(listView, focusGroupIndex - 1, i, ref distance, aniParams))
                {
                    break;
                }
            }

            // Items below restart at 1, so with Interval 50 the items directly above and below the
            // focus both start 50 after the focused one.
            distance = 1;
            for (int i = focusItemIndex + 1; i < listView.GetItemCount(focusGroupIndex); ++i)
            {
                if (!SetItemAnimation(listView, focusGroupIndex, i, ref distance, aniParams))
                {
                    break;
                }
            }

            linearViewAnimation.Play();
        }

        private static bool SetItemAnimation(LinearView view, int groupIndex, int itemIndex, ref int distance, LinearViewAnimationParams aniParams)
        {
            // The as-cast yields null for an item that is not loaded, which fails the handle check
            // and ends the caller's walk.
            View itemView = view.GetLoadedItemView(groupIndex, itemIndex) as View;
            if (itemView)
            {
                itemView.PositionY -= aniParams.PositionY;
                linearViewAnimation.AnimationToExtension(itemView, "PositionY"
                    , itemView.PositionY + aniParams.PositionY
                    , aniParams.StartTime + aniParams.Interval * distance
                    , aniParams.EndTime + aniParams.Interval * distance);
                ++distance;
                return true;
            }
            return false;
        }
    }
}
