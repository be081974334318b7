/*
 * Draws a translucent full-screen layer over a caller's view, so content beneath looks dimmed
 * while a popup sits on top. One shared instance holds the current layer. RenderDim replaces any
 * existing layer with a new one added to the given parent, and ShowDim and HideDim only toggle its
 * visibility. DestroyDim detaches and disposes the layer and any child dims. Show and hide do
 * nothing until a layer is rendered, and UBPinPopupEx destroys the layer from its hide path.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using LitJson;

namespace com.quavilor.tv.safLaunchBridge
{
    public class UBDimView
    {
        /// <summary>
        /// Size of the dim layer, which RenderDim passes as its width and height to match a 1920 by
        /// 1080 screen.
        /// </summary>
        private int BG_W = 1920;
        private int BG_H = 1080;
        private View dimView = null;
        private JsonData dimParams = new JsonData();

        //use for 4 dims
        private View topDim = null;
        private View leftDim = null;
        private View rightDim = null;
        private View bottomDim = null;

        /// <summary>
        /// Eagerly created shared instance; the public constructor still allows separate instances
        /// with their own layer.
        /// </summary>
        private static UBDimView instance = new UBDimView();
        /// <summary>
        /// Null until RenderDim runs, and null again after DestroyDim.
        /// </summary>
        public View DimViewObj
        {
            get { return dimView; }
        }
        public static UBDimView Instance
        {
            get { return instance; }
        }

        public UBDimView()
        {
        }

        //@brief create dim views
        //parentView it the view to be added
        public void RenderDim(View parentView, JsonData param = null)
        {
            LaunchBridgeLogger.Log();
            // param may be null; it is kept in dimParams and is not used to size the full-screen
            // layer.
            this.dimParams = param;
            renderPopupDimView( BG_W, BG_H, parentView);
        }

        //@brief release the background if not display
        public void DestroyDim()
        {
            LaunchBridgeLogger.Log();
            // Each child dim is detached and disposed on its own, then the main layer. Every field
            // is nulled, so a later RenderDim starts clean and a second DestroyDim only logs.
            Destory4DimWgt();
            componentDispose(dimView);
            dimView = null;
        }

        private void Destory4DimWgt()
        {
            LaunchBridgeLogger.Log();
            componentDispose(topDim);
            topDim = null;
            componentDispose(leftDim);
            leftDim = null;
            componentDispose(rightDim);
            rightDim = null;
            componentDispose(bottomDim);
            bottomDim = null;
        }
        //@brief hide view
        public void HideDim()
        {
            LaunchBridgeLogger.Log();
            // Without a rendered layer this does nothing; it never creates one.
            if (null != dimView)
            {
                dimView.Hide();
            }
        }

        //@brief show view
        public void ShowDim()
        {
            LaunchBridgeLogger.Log();
            if (null != dimView)
            {
                dimView.Show();
            }
        }

        //@brief  create a BG with x, y Size
        private void renderPopupDimView(int x, int y, View parentView)
        {
            LaunchBridgeLogger.Log();
            // Re-rendering tears down the previous layer first, so repeated popups do not stack
            // dims from this instance.
            if (dimView != null)
            {
                DestroyDim();
            }
            dimView = new View();
            dimView.Size2D = new Size2D(x, y);
            // RGBA with alpha 0.4, so the parent's content stays visible through a dark tint.
            dimView.BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f);
            dimView.Position = new Position(0, 0, 0);
            // With a null parent the layer is created but never attached, so it is not drawn.
            if (null != parentView)
            {
                parentView.Add(dimView);
            }
        }

        //@brief  create 4 dim views
        private void Render4DimWgt()
        {
            LaunchBridgeLogger.Log();
            int itemIndex = int.Parse(dimParams["itemIndex"].ToString());
            LaunchBridgeLogger.Log("itemIndex: " + itemIndex);
            // IF NAV_W is 102 need to X-2  refer to framework, save code for after
            int xX = int.Parse(dimParams["X"].ToString()) - 2;

            if (itemIndex == 0)
            {

            }
            int X0 = int.Parse(dimParams["Y"].ToString());
            //创建 topDim
            topDim = new View();
            topDim.Size2D = new Size2D(BG_W, X0);
            topDim.BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f);
            topDim.PivotPoint = PivotPoint.TopLeft;
            topDim.Position = new Position(0, 0, 0);
            dimView.Add(topDim);
            //leftDim : width =  BG_W -X
            leftDim = new View();
            leftDim.BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f);
            leftDim.PivotPoint = PivotPoint.TopLeft;
            leftDim.Position = new Position(0, X0, 0);
            dimView.Add(leftDim);
            //rightDim
            rightDim = new View();
            rightDim.BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f);
            rightDim.PivotPoint = PivotPoint.TopLeft;
            dimView.Add(rightDim);
            //bottomDim
            bottomDim = new View();
            bottomDim.BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f);
            bottomDim.PivotPoint = PivotPoint.TopLeft;
            dimView.Add(bottomDim);
        }

        //@brief show dim
        private void ShowDimView(object obj)
        {
            LaunchBridgeLogger.Log();
        }
        //@brief hide Dim
        private void HideDimView(object obj)
        {
            LaunchBridgeLogger.Log();
            bool isExist = dimView ? true : false;
            if (isExist)
            {
                DestroyDim();
            }
        }
        /// <summary>
        /// Takes any object but acts only on Views. If the view has a parent it is removed from it,
        /// then a public method named Dispose is found by reflection and invoked with no arguments.
        /// Null or non-View input only logs.
        /// </summary>
        private void componentDispose(System.Object obj)
        {
            LaunchBridgeLogger.Log();
            if (obj != null)
            {
                View destroyView = obj as View;
                if (null != destroyView)
                {
                    if (null != destroyView.GetParent())
                    {
                        destroyView.GetParent().Remove(destroyView);
                    }
                    System.Type type = obj.GetType();
                    var method = type.GetMethod("Dispose");
                    if (null != method)
                    {
                        method.Invoke(obj, null);
                    }
                }
            }
        }
    }
}
