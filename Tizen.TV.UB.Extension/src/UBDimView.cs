/*
 * Draws a translucent full-screen dimming layer over a parent view and removes it again, through a
 * shared static instance. RenderDim stores the JSON parameters and builds a 1920x1080 view at the
 * origin, replacing any layer already present. HideDim and ShowDim toggle that layer without
 * rebuilding it, and DestroyDim disposes it. A second path splits the dim into four strips around
 * an item position read from those parameters, kept as child views of the main layer.
 */
using LitJson;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.UB.Extension
{
    public class UBDimView
    {
        /// <summary>
        /// The layer is sized to this fixed 1920x1080 canvas whatever the parent's size is.
        /// </summary>
        private int BG_W = 1920, BG_H = 1080;
        private View dimView = null;
        /// <summary>
        /// Overwritten on every RenderDim call, even with null; Render4DimWgt reads itemIndex, X
        /// and Y from it.
        /// </summary>
        private JsonData dimParams = new JsonData();
        /// <summary>
        /// Strips built by Render4DimWgt as children of dimView; each starts as null and is set
        /// back to null when disposed.
        /// </summary>
        View topDim = null, leftDim = null, rightDim = null, bottomDim = null;
        private static UBDimView instance = new UBDimView();

        public View DimViewObj
        {
            get { return dimView; }
        }

        public static UBDimView Instance
        {
            get { return instance; }
        }

        public void RenderDim(View parentView, JsonData param = null)
        {
            UBFLogger.Log("");
            // Stored before rendering so the strip layout can read the same parameters later.
            dimParams = param;
            renderPopupDimView(BG_W, BG_H, parentView);
        }

        public void DestroyDim()
        {
            UBFLogger.Log("");
            Destory4DimWgt();
            // Strips are disposed before their parent, and every reference is nulled, so ShowDim
            // and HideDim do nothing afterwards and a later RenderDim starts from scratch.
            UBCommonFunctions.ComponentDispose(dimView);
            dimView = null;
        }

        void Destory4DimWgt()
        {
            UBFLogger.Log("");
            UBCommonFunctions.ComponentDispose(topDim);
            topDim = null;
            UBCommonFunctions.ComponentDispose(leftDim);
            leftDim = null;
            UBCommonFunctions.ComponentDispose(rightDim);
            rightDim = null;
            UBCommonFunctions.ComponentDispose(bottomDim);
            bottomDim = null;
        }

        public void HideDim()
        {
            UBFLogger.Log("");
            // The null check lets HideDim and ShowDim be called before RenderDim or after
            // DestroyDim with no effect.
            if (null != dimView)
            {
                dimView.Hide();
            }
        }

        public void ShowDim()
        {
            UBFLogger.Log("");
            if (null != dimView)
            {
                dimView.Show();
            }
        }

        void renderPopupDimView(int x, int y, View parentView)
        {
            UBFLogger.Log("");
            // An existing layer is destroyed first, so repeated RenderDim calls leave only one dim
            // layer attached.
            if (dimView != null)
            {
                DestroyDim();
            }
            dimView = new View();
            dimView.Size2D = new Size2D(x, y);
            // Alpha 0.4 tints the content beneath without hiding it; the strips use this same
            // color.
            dimView.BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f);
            dimView.Position = new Position(0.0f, 0.0f, 0.0f);
            // With a null parent the view is still created and kept, but it is attached to
            // nothing.
            if (parentView != null)
            {
                parentView.Add(dimView);
            }
        }

        /// <summary>
        /// Needs dimView to exist, since each strip is added to it, and needs dimParams to hold
        /// itemIndex, X and Y as integer text, or int.Parse throws. Example: Y = 300 gives a top
        /// strip of 1920x300 at the origin and puts the left strip's top edge at 300.
        /// </summary>
        void Render4DimWgt()
        {
            UBFLogger.Log("");
            int itemIndex = int.Parse(dimParams["itemIndex"].ToString());
            UBFLogger.Log("itemIndex: " + itemIndex);
            // The item's X is shifted 2 pixels to the left.
            int imgItemX = int.Parse(dimParams["X"].ToString()) - 2;
            int imgItemY = int.Parse(dimParams["Y"].ToString());
            topDim = new View();
            topDim.Size2D = new Size2D(BG_W, imgItemY);
            topDim.BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f);
            topDim.PivotPoint = PivotPoint.TopLeft;
            topDim.Position = new Position(0.0f, 0, 0.0f);
            dimView.Add(topDim);

            leftDim = new View();
            leftDim.BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f);
            leftDim.PivotPoint = PivotPoint.TopLeft;
            leftDim.Position = new Position(0.0f, imgItemY, 0.0f);
            dimView.Add(leftDim);

            rightDim = new View();
            rightDim.BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f);
            rightDim.PivotPoint = PivotPoint.TopLeft;
            dimView.Add(rightDim);

            bottomDim = new View();
            bottomDim.BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f);
            bottomDim.PivotPoint = PivotPoint.TopLeft;
            dimView.Add(bottomDim);
        }

        void ShowDimView(object obj)
        {
            UBFLogger.Log("");
        }

        void HideDimView(object obj)
        {
            UBFLogger.Log("");
            if (dimView)
            {
                DestroyDim();
            }
        }
    }
}
