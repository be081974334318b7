/*
 * Extension methods for the NUI LinearView that reach its private members by reflection and steer
 * focus, selection, on-screen checks and item opacity. The reminder methods call private
 * LinearView methods by name. IsOnScreen reads the private scrollArea field, and both it and
 * ForceSetFocusTo consult IsFixedArea, which reads the private hasFixArea field. The dimming
 * methods change Opacity only on item views that GetLoadedItemView returns, so unloaded items are
 * left as they are. UndimListOnHideMenu sets loaded items back to 1.0.
 */
using System.Reflection;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal static class LinearViewExtension
    {
        /// <summary>
        /// Stops the private reminder timer first, then its animation.
        /// </summary>
        public static void StopRemindTimer(this LinearView linearView)
        {
            // GetMethod returns null if NUI renames these private methods, and Invoke below then
            // throws a NullReferenceException.
            var StopTimerMethod = typeof(LinearView).GetMethod("StopRemindTimer", BindingFlags.NonPublic | BindingFlags.Instance);
            var StopAniMethod = typeof(LinearView).GetMethod("StopRemindAni", BindingFlags.NonPublic | BindingFlags.Instance);
            StopTimerMethod.Invoke(linearView, null);
            StopAniMethod.Invoke(linearView, null);
        }

        /// <summary>
        /// Restarts the reminder through the private ResetRemindTimer rather than through a
        /// separate start method.
        /// </summary>
        public static void StartRemindTimer(this LinearView linearView)
        {
            var ResetTimerMethod = typeof(LinearView).GetMethod("ResetRemindTimer", BindingFlags.NonPublic | BindingFlags.Instance);
            ResetTimerMethod.Invoke(linearView, null);
        }

        // NOTE
        // LinearView.SetFocusTo with animate=false will mis-select!
        // During appear animation playing, SetFocusTo(m,n,false) have no effect.
        public static void ForceSetFocusTo(this LinearView linearView, int groupIndex, int itemIndex, bool animate)
        {
            linearView.GetFocusItemIndex(out var oldGroupIndex, out var oldItemIndex);
            // Animation is dropped for group 0 when the view has a fixed area, because IsFixedArea
            // is true there.
            var suppliedAnimate = animate && !linearView.IsFixedArea(groupIndex, itemIndex);
            Logger.Debug($"LinearView has focus? ({linearView.HasFocus()}), " +
                $"set focus ({groupIndex}, {itemIndex}), current focus ({oldGroupIndex}, {oldItemIndex}), animate={animate} useAnimate={suppliedAnimate}");
            linearView.SetFocusTo(groupIndex, itemIndex, suppliedAnimate);
            // Reads the focus back so that the result of SetFocusTo can be checked.
            linearView.GetFocusItemIndex(out var currentSelectedGroupIndex, out var currentSelectedItemIndex);

            // Retries only when the focused group or item differs from the requested one. The
            // second attempt stops the appear animation first and never animates.
            if (currentSelectedGroupIndex != groupIndex || currentSelectedItemIndex != itemIndex)
            {
                Logger.Debug("Didn't set focus, seems like AppearAni problem. Retrying...");
                linearView.StopAppearAni();
                linearView.SetFocusTo(groupIndex, itemIndex, false);
            }
        }

        /// <summary>
        /// Does nothing when StateSelectEnable already equals select. Otherwise the view takes
        /// focus itself inside a FocusHolder scope, and StateSelectEnable is written only when
        /// select is true.
        /// </summary>
        public static void ForceSelectState(this LinearView linearView, bool select)
        {
            if (linearView.StateSelectEnable != select)
            {
                using (new FocusHolder())
                {
                    linearView.FocusToSelf();
                    if (select)
                    {
                        linearView.StateSelectEnable = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the item view is not loaded and true for any item in the fixed area.
        /// Otherwise it compares the item's left edge relativeX, measured from the scroll area's
        /// left edge, with the scroll area's width.
        /// </summary>
        public static bool IsOnScreen(this LinearView linearView, int groupIndex, int itemIndex, bool needEntirely = false, float focusedWidth = 0)
        {
            var itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
            if (itemView == null)
            {
                return false;
            }

            // CSFS using fixedArea for is applications row.
            // but there is a NUI bug, the scrollArea is (0,0,0x0) when fixedArea is 0
            // It makes below method return wrong value.
            // we need not call below method
            if (linearView.IsFixedArea(groupIndex, itemIndex))
            {
                return true;
            }

            var typeInfo = typeof(LinearView).GetTypeInfo();
            // scrollArea is a private LinearView field read by name.
            var scrollAreaField = typeInfo.GetField("scrollArea", BindingFlags.NonPublic | BindingFlags.Instance);
            var scrollArea = scrollAreaField.GetValue(linearView) as View;

            Logger.Assert(scrollArea != null, "ScrollArea should be not null, please check for changes in NUI");
            // Both positions are taken relative to the LinearView, so their difference is the
            // item's offset inside the scroll area.
            Position2D itemPosition = itemView.GetRelativePosition(linearView);
            Position2D scrollPosition = scrollArea.GetRelativePosition(linearView);

            bool result = false;
            if(itemPosition != null && scrollPosition != null)
            {
                // tailing item checking
                // we need check that the position of edge and position of inner frame
                int relativeX = itemPosition.X - scrollPosition.X;
                float margin = relativeX + itemView.SizeWidth;
                if (needEntirely == false)
                {
                    // Partial visibility means some part of the item lies between 0 and the scroll
                    // area's width. Example: width 1000, relativeX -50 and item width 200 give
                    // margin 150, so the item counts as on screen.
                    result = relativeX < scrollArea.SizeWidth && margin >= 0;
                } 
                else
                {
                    // When the list is not focused, the caller's focusedWidth stands in for the
                    // item's width, so the test uses the width passed for the focused state.
                    if (linearView.HasFocus())
                    {
                        margin = relativeX + itemView.SizeWidth;
                    } 
                    else
                    {
                        margin = relativeX + focusedWidth;
                    }
                    // Entire visibility keeps FocusRangeWidth clear at both ends. Example:
                    // FocusRangeWidth 100, scroll width 1000, relativeX 120 and focusedWidth 300
                    // give margin 420, which is below 900, so the result is true; relativeX 80
                    // gives false.
                    result = relativeX >= linearView.FocusRangeWidth && margin < scrollArea.SizeWidth - linearView.FocusRangeWidth;
                }
            }

            itemPosition.Dispose();
            itemPosition = null;
            scrollPosition.Dispose();
            scrollPosition = null;

            return result;
        }

        /// <summary>
        /// True only for group 0, and only when the private hasFixArea field is set; any other
        /// group is never fixed.
        /// </summary>
        private static bool IsFixedArea(this LinearView linearView, int groupIndex, int itemIndex)
        {
            FieldInfo hasFixAreaField = typeof(LinearView).GetTypeInfo().GetField("hasFixArea", BindingFlags.Instance | BindingFlags.NonPublic);
            return (bool)hasFixAreaField.GetValue(linearView) && groupIndex == 0;
        }

        /// <summary>
        /// Sets every loaded item to 0.4 opacity. When focused is true, the item at
        /// (focusGroupIndex, focusItemIndex) keeps its current opacity.
        /// </summary>
        public static void DimListOnShowMenu(this LinearView linearView, bool focused, int focusGroupIndex, int focusItemIndex)
        {
            for (int groupIndex = 0; groupIndex < linearView.GetGroupCount(); groupIndex++)
            {
                for (int itemIndex = 0; itemIndex < linearView.GetItemCount(groupIndex); itemIndex++)
                {
                    if (focusGroupIndex == groupIndex && focusItemIndex == itemIndex && focused == true)
                    {
                        continue;
                    }
                    
                    var itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
                    if (itemView != null)
                    {
                        itemView.Opacity = 0.4f;
                    }
                }
            }
        }

        /// <summary>
        /// Rows other than the focused one drop to 0.1. In the focused row, opacity fades with
        /// distance from focusItemIndex, and the focused item itself is left untouched.
        /// </summary>
        public static void DimListOnMove(this LinearView linearView, int focusGroupIndex, int focusItemIndex)
        {
            for (int groupIndex = 0; groupIndex < linearView.GetGroupCount(); groupIndex++)
            {
                if (groupIndex != focusGroupIndex)
                {
                    int itemCount = linearView.GetItemCount(groupIndex);
                    for (int itemIndex = 0; itemIndex < itemCount; itemIndex++)
                    {
                        var itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
                        if (itemView != null)
                        {
                            itemView.Opacity = 0.1f;
                        }
                    }
                }
                else
                {
                    for (int itemIndex = 0; itemIndex < focusItemIndex; itemIndex++)
                    {
                        var itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
                        if (itemView != null)
                        {
                            // Example: focusItemIndex 3 gives item 0 distance 3 and opacity 0.4,
                            // and item 2 distance 1 and opacity 0.8.
                            itemView.DimItemByDistance(focusItemIndex - itemIndex);
                        }
                    }
                    for (int itemIndex = focusItemIndex + 1; itemIndex < linearView.GetItemCount(groupIndex); itemIndex++)
                    {
                        var itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
                        if (itemView != null)
                        {
                            itemView.DimItemByDistance(itemIndex - focusItemIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restyles up to five neighbours on each side of the target item in its own row. The
        /// target item and all other rows are not changed.
        /// </summary>
        public static void UpdateItemOpacityOnMove(this LinearView linearView, int toGroupIndex, int toItemIndex)
        {
            for (int ii=1;ii<6;++ii)
            {
                // The bounds checks keep toItemIndex ± ii between 0 and item count minus 1, so
                // near either end fewer neighbours are touched.
                if (toItemIndex - ii >= 0)
                {
                    var itemView = linearView.GetLoadedItemView(toGroupIndex, toItemIndex - ii) as View;
                    if (itemView != null)
                    {
                        itemView.DimItemByDistance(ii);
                    }
                }
                if (toItemIndex + ii < linearView.GetItemCount(toGroupIndex))
                {
                    var itemView = linearView.GetLoadedItemView(toGroupIndex, toItemIndex + ii) as View;
                    if (itemView != null)
                    {
                        itemView.DimItemByDistance(ii);
                    }
                }
            }
        }

        public static void UndimListOnHideMenu(this LinearView linearView)
        {
            for (int groupIndex = 0; groupIndex < linearView.GetGroupCount(); groupIndex++)
            {
                for (int itemIndex = 0; itemIndex < linearView.GetItemCount(groupIndex); itemIndex++)
                {
                    var itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
                    if (itemView != null)
                    {
                        itemView.Opacity = 1.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Maps distance 1 to 0.8, 2 to 0.6, 3 to 0.4 and 4 to 0.2. Distance 5 and any other value,
        /// including zero or negative, give 0.1.
        /// </summary>
        private static void DimItemByDistance(this View itemView, int distance)
        {
            switch (distance)
            {
                case 1:
                    itemView.Opacity = 0.8f;
                    break;
                case 2:
                    itemView.Opacity = 0.6f;
                    break;
                case 3:
                    itemView.Opacity = 0.4f;
                    break;
                case 4:
                    itemView.Opacity = 0.2f;
                    break;
                case 5:
                    itemView.Opacity = 0.1f;
                    break;
                default:
                    itemView.Opacity = 0.1f;
                    break;
            }
        }
    }
}
