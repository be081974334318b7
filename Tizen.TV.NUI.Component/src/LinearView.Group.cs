using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>
        /// The rest of Group: item access, its title, and the positions of its items, divider and
        /// title, laid out as Item lays out its own view (RTL from the parent's right side).
        /// </summary>
        protected partial class Group
        {
            /// <summary>
            /// The group's title view; null for a group without one.
            /// </summary>
            public View Title
            {
                get { return title; }
                set { title = value; }
            }

            public int ItemCount
            {
                get { return itemList == null ? 0 : itemList.Count; }
            }

            /// <summary>
            /// The index of the last item; -1 for an empty group.
            /// </summary>
            public int LastItemIndex
            {
                get { return ItemCount - 1; }
            }

            /// <summary>
            /// Where the group ends on the X axis.
            /// </summary>
            public float EndPos
            {
                get { return rect.X + rect.W; }
            }

            /// <summary>
            /// The item at index; null out of range.
            /// </summary>
            public Item GetItem(int index)
            {
                if (itemList == null || index < 0 || index >= itemList.Count)
                {
                    return null;
                }
                return itemList[index];
            }

            /// <summary>
            /// Whether posX lies in the group, both ends included.
            /// </summary>
            public bool IsPosXCrossGroup(float posX)
            {
                return posX >= rect.X && posX <= EndPos;
            }

            /// <summary>
            /// Moves the items after fromItemIndex by offset (all items for -1).
            /// </summary>
            public void ResetItemsPosition(float offset, bool bAni, int fromItemIndex, bool bRTL = false, bool bCheckOffset = false)
            {
                foreach (Item item in itemList)
                {
                    if (item.index > fromItemIndex)
                    {
                        item.ResetItemPosition(offset, bAni, bRTL, bCheckOffset);
                    }
                }
            }

            /// <summary>
            /// Puts the group divider at the group's far edge plus offset.
            /// </summary>
            public void ResetDividerPosition(float offset, bool bAni, bool bRTL = false, bool bCheckOffset = false)
            {
                if (divider == null)
                {
                    return;
                }

                if (bCheckOffset && Math.Abs(posOffset - offset) <= EPSINON)
                {
                    return;
                }

                divider.ParentOrigin = bRTL ? Tizen.NUI.ParentOrigin.TopRight : Tizen.NUI.ParentOrigin.TopLeft;
                float destX = bRTL ? (-divider.SizeWidth - (rect.X + rect.W + offset)) : (rect.X + rect.W + offset);
                MoveX(divider, dividerPosXAni, destX, bAni);
                posOffset = offset;
            }

            /// <summary>
            /// Puts the title at the group's start plus offset.
            /// </summary>
            public void ResetTitlePosition(float offset, bool bAni, bool bRTL = false)
            {
                if (title == null)
                {
                    return;
                }

                title.ParentOrigin = bRTL ? Tizen.NUI.ParentOrigin.TopRight : Tizen.NUI.ParentOrigin.TopLeft;
                float destX = bRTL ? (-title.SizeWidth - (rect.X + offset)) : (rect.X + offset);
                MoveX(title, titlePosXAni, destX, bAni);
            }

            /// <summary>
            /// Moves the item at fromItemIndex to toItemIndex: the two swap places (index and
            /// rect), and the moving indicator follows the moved item to its place, as
            /// CreateMovingIndicator puts it (indicatorOffset, read from the item passed, is not needed).
            /// </summary>
            public void MoveItem(int fromItemIndex, int toItemIndex, Animation ani, float indicatorOffset, View movingIndicator, bool bRTL = false)
            {
                Item from = GetItem(fromItemIndex);
                Item to = GetItem(toItemIndex);
                if (from == null || to == null || from == to)
                {
                    return;
                }

                float fromX = from.rect.X;
                float toX = to.rect.X;
                // The two items keep their widths: the one moved first takes the left place.
                if (fromItemIndex < toItemIndex)
                {
                    to.rect.X = fromX;
                    from.rect.X = fromX + to.rect.W + (toX - (fromX + from.rect.W));
                }
                else
                {
                    from.rect.X = toX;
                    to.rect.X = toX + from.rect.W + (fromX - (toX + to.rect.W));
                }

                itemList[fromItemIndex] = to;
                itemList[toItemIndex] = from;
                to.index = fromItemIndex;
                from.index = toItemIndex;

                ani?.Stop();
                ani?.Clear();
                foreach (Item item in new Item[] { from, to })
                {
                    if (item.itemView == null)
                    {
                        continue;
                    }
                    // At its new place with no offset, which it records; the list then lays out the
                    // moved item and the items right of it for the focus.
                    item.ResetItemPosition(0, ani != null, bRTL);
                }

                if (movingIndicator != null)
                {
                    movingIndicator.PositionX = bRTL ? -from.rect.X : from.rect.X;
                }
                ani?.Play();
            }

            public void StopAllAni(Animation.EndActions action = Animation.EndActions.Cancel)
            {
                dividerPosXAni?.Stop(action);
                titlePosXAni?.Stop(action);
                titleFocusAni?.Stop(action);
            }

            /// <summary>
            /// Stops and lets go of the group's animations; views belong to the list.
            /// </summary>
            public void Dispose()
            {
                StopAllAni();
                dividerPosXAni?.Dispose();
                dividerPosXAni = null;
                titlePosXAni?.Dispose();
                titlePosXAni = null;
                titleFocusAni?.Dispose();
                titleFocusAni = null;
            }

            private static void MoveX(View view, Animation ani, float destX, bool bAni)
            {
                LinearView.StopAnimation(ani);
                if (bAni && ani != null)
                {
                    ani.Clear();
                    ani.AnimateTo(view, "PositionX", destX);
                    ani.Play();
                }
                else
                {
                    view.PositionX = destX;
                }
            }
        }
    }
}
