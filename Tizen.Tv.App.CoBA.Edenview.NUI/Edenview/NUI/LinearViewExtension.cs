/*
 * Extension methods that let other code drive a Tizen NUI LinearView: the remind timer and
 * animation, forced focus and select state, horizontal visibility tests for a loaded item, and
 * item opacity changes for menu and focus moves. Several of them reach non-public LinearView
 * methods and fields by reflection, so they rely on those members existing under the exact names
 * used here. The opacity helpers only touch items that GetLoadedItemView returns as a View, so
 * unloaded items keep their old opacity until a later pass. Dimming goes through
 * DimItemByDistance, which maps a distance from the focused item to an opacity level.
 */
using System;
using System.Reflection;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal static class LinearViewExtension
    {
        //call LinearView[1k1b] Private function: using reflection
        public static void StopRemindTimer(this LinearView linearView)
        {
            // Stops the remind timer first and then its animation, each through a non-public
            // instance method found by name.
            System.Reflection.MethodInfo methodInfo =
                typeof(LinearView).GetMethod("StopRemindTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            methodInfo.Invoke(linearView, null);
            System.Reflection.MethodInfo methodInfo2 =
                typeof(LinearView).GetMethod("StopRemindAni", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            methodInfo2.Invoke(linearView, null);
        }

        /// <summary>
        /// Restarts the reminder by calling the non-public ResetRemindTimer, which is the
        /// counterpart to StopRemindTimer above.
        /// </summary>
        public static void StartRemindTimer(this LinearView linearView)
        {
            System.Reflection.MethodInfo methodInfo =
                typeof(LinearView).GetMethod("ResetRemindTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            methodInfo.Invoke(linearView, null);
        }

        /// <summary>
        /// Sets focus and then reads it back; if the focus did not land on (groupIndex, itemIndex),
        /// it stops the appear animation and sets focus again without animation.
        /// </summary>
        public static void ForceSetFocusTo(this LinearView linearView, int groupIndex, int itemIndex, bool animate)
        {
            // The focus read here is used only in the log line below.
            linearView.GetFocusItemIndex(out int before_g, out int before_i);

            // Animation is dropped for fixed-area targets, that is group 0 when the view has a
            // fixed area, even if the caller asked for it.
            bool useAnimate = animate ? !linearView.IsFixedArea(groupIndex, itemIndex) : false;
            FSLogger.Debug($"LinearView has focus? ({linearView.HasFocus()}), set focus ({groupIndex}, {itemIndex}), current focus ({before_g}, {before_i}), animate={animate} useAnimate={useAnimate}");

            linearView.SetFocusTo(groupIndex, itemIndex, useAnimate);

            linearView.GetFocusItemIndex(out int after_g, out int after_i);

            if (!(after_g == groupIndex && after_i == itemIndex))
            {
                FSLogger.Debug($"Didn't set focus, seems like AppearAni problem. Retrying...");

                // The retry is always without animation, so the second SetFocusTo is expected to
                // take effect at once.
                linearView.StopAppearAni();
                linearView.SetFocusTo(groupIndex, itemIndex, false);
            }
        }

        /// <summary>
        /// Returns at once when StateSelectEnable already equals select; otherwise it moves focus
        /// to the view while a FocusHolder is in scope.
        /// </summary>
        public static void ForceSelectState(this LinearView linearView, bool select)
        {
            if (linearView.StateSelectEnable == select) return;
            using (new FocusHolder())
            {
                // When select is false, focus moves to the view but StateSelectEnable is not
                // assigned here.
                linearView.FocusToSelf();
                if (select)
                {
                    linearView.StateSelectEnable = true;
                }
            }
        }

        /// <summary>
        /// Tests only the horizontal axis. It returns false when the item is not loaded, and true
        /// for any loaded fixed-area item without measuring it.
        /// </summary>
        public static bool IsOnScreen(this LinearView linearView, int groupIndex, int itemIndex, bool needEntirely = false, float focusedWidth = 0f)
        {
            View itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
            if (itemView == null)
            {
                return false;
            }

            //Don't check fixed area
            if (linearView.IsFixedArea(groupIndex, itemIndex))
            {
                return true;
            }

            // Reads the non-public scrollArea field; positions below are measured against this
            // view rather than against the whole LinearView.
            View scrollArea = typeof(LinearView).GetTypeInfo().GetField("scrollArea",
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance).GetValue(linearView) as View;
            if (scrollArea == null)
            {
                FSLogger.Exception(new Exception("ScrollArea should be not null, please check for changes in NUI"));
            }

            // Both positions are relative to linearView, so subtracting their X values gives the
            // item's start measured from the left edge of the scroll area.
            Position2D itemViewPos = itemView.GetRelativePosition(linearView);
            Position2D scrollAreaPos = scrollArea.GetRelativePosition(linearView);

            bool isOnScreen = false;
            if (itemViewPos != null && scrollAreaPos != null)
            {
                //convert to start point of scroll_area.
                int start = itemViewPos.X - scrollAreaPos.X;
                float end = start + itemView.SizeWidth;

                if (!needEntirely)
                {
                    // A partial overlap counts. With a scroll width of 1920, an item starting at
                    // -100 with width 300 ends at 200, which is at least 0, so the result is true.
                    isOnScreen = start < scrollArea.SizeWidth && end >= 0;
                }
                else
                {
                    // While the LinearView has no focus, its items have their unfocused width, so
                    // the caller's focusedWidth is used to predict the item's extent once focused.
                    if (!linearView.HasFocus())
                        //If the item view is unfocused, we use focused width to check
                        end = start + focusedWidth;

                    // The item must fit inside the scroll area with FocusRangeWidth of margin on
                    // each side. With a range of 100, width 1920, start 150 and end 550, 150 >=
                    // 100 and 550 < 1820 give true.
                    isOnScreen = start >= linearView.FocusRangeWidth &&
                        end < scrollArea.SizeWidth - linearView.FocusRangeWidth;
                }
            }

            itemViewPos.Dispose();
            itemViewPos = null;
            scrollAreaPos.Dispose();
            scrollAreaPos = null;

            return isOnScreen;
        }

        /// <summary>
        /// Sets every loaded item in every group to opacity 0.4; when focused is true, the item at
        /// (focusGroupIndex, focusItemIndex) is skipped and keeps its opacity.
        /// </summary>
        public static void DimListOnShowMenu(this LinearView linearView, bool focused, int focusGroupIndex, int focusItemIndex)
        {
            for (int groupIndex = 0; groupIndex < linearView.GetGroupCount(); groupIndex++)
            {
                for (int itemIndex = 0; itemIndex < linearView.GetItemCount(groupIndex); itemIndex++)
                {
                    if (focused && groupIndex == focusGroupIndex && itemIndex == focusItemIndex)
                    {
                        continue;
                    }
                    View itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
                    if (itemView != null)
                    {
                        itemView.Opacity = 0.4f;
                    }
                }
            }
        }

        /// <summary>
        /// Dims items by how far they are from the focused item in the same group, and sets every
        /// loaded item in any other group to 0.1; the focused item itself is not changed.
        /// </summary>
        public static void DimListOnMove(this LinearView linearView, int focusGroupIndex, int focusItemIndex)
        {
            for (int groupIndex = 0; groupIndex < linearView.GetGroupCount(); groupIndex++)
            {
                if (groupIndex == focusGroupIndex)
                {
                    // Items before the focus get distance focusItemIndex - itemIndex; with focus
                    // at 4, item 2 gets distance 2 and opacity 0.6.
                    for (int itemIndex = 0; itemIndex < focusItemIndex; itemIndex++)
                    {
                        View itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
                        if (itemView != null)
                        {
                            DimItemByDistance(itemView, focusItemIndex - itemIndex);
                        }
                    }
                    //also dim the items after focused item by some distance
                    for (int itemIndex = focusItemIndex + 1; itemIndex < linearView.GetItemCount(groupIndex); itemIndex++)
                    {
                        View itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
                        if (itemView != null)
                        {
                            DimItemByDistance(itemView, itemIndex - focusItemIndex);
                        }
                    }
                }
                else
                {
                    for (int itemIndex = 0; itemIndex < linearView.GetItemCount(groupIndex); itemIndex++)
                    {
                        View itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
                        if (itemView != null)
                        {
                            itemView.Opacity = 0.1f;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-dims up to five items on each side of toItemIndex by distance, then sets the new
        /// focus to 0.8 and the previous focus to 1.0; items beyond five steps keep their old
        /// opacity.
        /// </summary>
        public static void UpdateItemOpacityOnMove(this LinearView linearView, int groupIndex, int fromItemIndex, int toItemIndex)
        {
            //Updates transparency for current view, left and right
            for (int edge = 1; edge <= 5; edge++)
            {
                // The bounds checks skip indices below 0 or at or past GetItemCount for the group.
                if (toItemIndex - edge >= 0)
                {
                    View itemView = linearView.GetLoadedItemView(groupIndex, toItemIndex - edge) as View;
                    if (itemView != null)
                    {
                        DimItemByDistance(itemView, edge);
                    }
                }

                if (toItemIndex + edge < linearView.GetItemCount(groupIndex))
                {
                    View itemView = linearView.GetLoadedItemView(groupIndex, toItemIndex + edge) as View;
                    if (itemView != null)
                    {
                        DimItemByDistance(itemView, edge);
                    }
                }
            }

            //the item that focus moves to.
            View toItemView = linearView.GetLoadedItemView(groupIndex, toItemIndex) as View;
            if (toItemView != null)
            {
                // These two assignments run after the loop, so they override the loop's values.
                // Moving from 3 to 4: the loop sets item 3 to 0.8, then item 4 becomes 0.8, then
                // item 3 becomes 1.0.
                DimItemByDistance(toItemView, 1);
            }

            //the item that previously focused
            View fromItemView = linearView.GetLoadedItemView(groupIndex, fromItemIndex) as View;
            if (fromItemView != null)
            {
                DimItemByDistance(fromItemView, 0);
            }
        }

        /// <summary>
        /// Restores full opacity on every loaded item in every group, undoing DimListOnShowMenu and
        /// DimListOnMove for the items loaded at this time.
        /// </summary>
        public static void UndimListOnHideMenu(this LinearView linearView)
        {
            for (int groupIndex = 0; groupIndex < linearView.GetGroupCount(); groupIndex++)
            {
                for (int itemIndex = 0; itemIndex < linearView.GetItemCount(groupIndex); itemIndex++)
                {
                    View itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
                    if (itemView != null)
                    {
                        itemView.Opacity = 1f;
                    }
                }
            }
        }

        /// <summary>
        /// True only when the non-public hasFixArea field is true and groupIndex is 0; itemIndex
        /// does not change the result.
        /// </summary>
        static bool IsFixedArea(this LinearView linearView, int groupIndex, int itemIndex)
        {
            return
                (bool)typeof(LinearView).GetTypeInfo().GetField("hasFixArea",
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Instance).GetValue(linearView) && groupIndex == 0;
        }

        /// <summary>
        /// Distance 0 gives 1.0, and each step down to distance 4 takes 0.2 away (0.8, 0.6, 0.4,
        /// 0.2); distance 5 or more, or a negative distance, gives 0.1.
        /// </summary>
        static void DimItemByDistance(View itemView, int distance)
        {
            switch (distance)
            {
                case 0: itemView.Opacity = 1.0f; break;
                case 1: itemView.Opacity = 0.8f; break;
                case 2: itemView.Opacity = 0.6f; break;
                case 3: itemView.Opacity = 0.4f; break;
                case 4: itemView.Opacity = 0.2f; break;
                default: itemView.Opacity = 0.1f; break;
            }
        }
    }
}
