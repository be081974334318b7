/*
 * View helpers: one works out a view's position relative to an ancestor by adding up each level's
 * offset in integer pixels, and the other moves focus to a view.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public static class ViewExtension
    {
        /// <summary>
        /// Walks up from self until it reaches parent or runs out of parents; if parent is not an
        /// ancestor, the sum is measured from the topmost View.
        /// </summary>
        public static Position2D GetRelativePosition(this View self, View parent)
        {
            int curX = 0;
            int curY = 0;

            for (View next = self;
                next != null && next != parent;
                next = next.GetParent() as View)
            {
                // ParentOrigin is a fraction of the parent's size: with origin 0.5 in a parent 400
                // wide, position 10, pivot 0.5 and width 100, X is 200 + 10 - 50 = 160.
                int parentOriginX = (int)(next.ParentOrigin.X * (next.GetParent() as View)?.SizeWidth ?? 0f);
                int parentOriginY = (int)(next.ParentOrigin.Y * (next.GetParent() as View)?.SizeHeight ?? 0f);

                // The pivot shift applies only when PositionUsesPivotPoint is set; each level is
                // truncated to int before being added.
                int pivotShiftX = next.PositionUsesPivotPoint ? (int)(next.PivotPoint.X * next.SizeWidth) : 0;
                int pivotShiftY = next.PositionUsesPivotPoint ? (int)(next.PivotPoint.Y * next.SizeHeight) : 0;

                int x = parentOriginX + next.Position2D.X - pivotShiftX;
                int y = parentOriginY + next.Position2D.Y - pivotShiftY;

                curX += x;
                curY += y;
            }

            return new Position2D(curX, curY);
        }
        /// <summary>
        /// Calls SetCurrentFocusView only when self is not already the current focus view.
        /// </summary>
        public static void FocusToSelf(this View self)
        {
            if (FocusManager.Instance.GetCurrentFocusView() != self)
            {
                FocusManager.Instance.SetCurrentFocusView(self);
            }
        }
    }
}
