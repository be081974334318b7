/*
 * Keeps one shared translucent overlay that dims a whole window or just a module area behind a
 * popup. RenderDim stores the optional JSON parameters, then builds a dark, 40%-opaque view the
 * size of the background (CommonDefine.BG_W by BG_H) at the origin and attaches it to the given
 * parent. A second RenderDim tears down the earlier overlay first, so the instance tracks at most
 * one. HideDim and ShowDim only toggle visibility, while DestroyDim detaches and disposes the four
 * edge strips and then the overlay. All teardown goes through componentDispose, which detaches a
 * view from its parent before invoking its Dispose method by reflection.
 */
using System;
using System.Reflection;
using LitJson;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    // 弹出页面，灰色透明背景
    public class SAFDimView
    {
        /// <summary>
        /// dimview引用对象
        /// </summary>
        public View DimViewObj
        {
            // Null before the first RenderDim and again after DestroyDim, so callers must check
            // before using it.
            get { return dimView; }
        }

        /// <summary>
        /// DimView实例化
        /// </summary>
        public static SAFDimView Instance
        {
            // Created eagerly by a static field initializer, so every caller shares the same
            // overlay state.
            get { return instance; }
        }
        // ---------------------------------Public Functions-------------------------------------

        /// <summary>
        /// 显示Dim View
        /// </summary>
        /// <param name="parentView">父级对象（dim的父对象 部分dim是对整个窗口生效，部分是只对模块有效）</param>
        /// <param name="param">传递的参数（主要用于为dim新增的部分界面，传递的部分参数：X、Y）</param>
        public void RenderDim(View parentView, JsonData param = null)
        {
            SAFLogger.Log("");
            // The stored parameters are read only by Render4DimWgt, which expects the keys
            // itemIndex, X and Y; passing null replaces the initial empty JsonData.
            dimParams = param;
            renderPopupDimView(CommonDefine.BG_W, CommonDefine.BG_H, parentView);
        }

        /// <summary>
        /// 销毁Dim View
        /// </summary>
        public void DestroyDim()
        {
            SAFLogger.Log("");
            //销毁Dim View里面的组件
            Destory4DimWgt();
            //销毁dimview背景
            componentDispose(dimView);
            // Clearing the field turns HideDim and ShowDim into no-ops and lets the next RenderDim
            // skip its destroy step.
            dimView = null;
        }

        private void Destory4DimWgt()
        {
            SAFLogger.Log("");
            // Each strip is nulled after disposal, so a repeated DestroyDim passes null to
            // componentDispose, which ignores it.
            componentDispose(topDim);
            topDim = null;
            componentDispose(leftDim);
            leftDim = null;
            componentDispose(rightDim);
            rightDim = null;
            componentDispose(bottomDim);
            bottomDim = null;
        }

        /// <summary>
        /// 影藏Dim View
        /// </summary>
        public void HideDim()
        {
            SAFLogger.Log("");
            // Hiding keeps the overlay attached and allocated; only DestroyDim releases it.
            if (null != dimView)
            {
                dimView.Hide();
            }
        }

        /// <summary>
        /// 显示Dim View
        /// </summary>
        public void ShowDim()
        {
            SAFLogger.Log("");
            if (null != dimView)
            {
                dimView.Show();
            }
        }

        //---------------Private Functions-------------------
        /*
         * render dim window
         */

        private void renderPopupDimView(int x, int y, View parentView)
        {
            SAFLogger.Log("");
            if (dimView != null)
            {
                // Destroying first keeps the earlier overlay from staying behind on its old parent
                // when the dim is rendered again.
                DestroyDim();
            }
            // The x and y arguments become the overlay's width and height, not a position; the
            // view is always placed at (0,0) of its parent.
            dimView = new View()
            {
                Size2D = new Size2D(x, y),
                BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f),
                Position = new Position(0f, 0f, 0f),
            };

            // With a null parent the overlay is built but shown nowhere until a caller adds
            // DimViewObj itself.
            if (parentView != null)
            {
                parentView.Add(dimView);
            }
        }

        private void Render4DimWgt()
        {
            SAFLogger.Log("");
            // Each key must be present and hold integer text, otherwise parsing throws.
            int itemIndex = int.Parse(dimParams["itemIndex"].ToString());
            SAFLogger.Log("itemIndex: " + itemIndex);
            int X = int.Parse(dimParams["X"].ToString()) - 2; // Item有边框，故减去分隔符的距离2
            int Y = int.Parse(dimParams["Y"].ToString());

            // The top strip spans the full background width and runs from the top down to Y, so
            // with Y = 300 it is 300 pixels tall and the left strip begins at y = 300.
            topDim = new View()
            {
                Size2D = new Size2D(CommonDefine.BG_W, Y),
                BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f),
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(0f, 0f, 0f),
            };

            // The strips are children of dimView, so dimView must already exist from RenderDim,
            // and they are removed along with it.
            dimView.Add(topDim);

            leftDim = new View()
            {
                BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f),
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(0f, Y, 0f),
            };

            dimView.Add(leftDim);

            rightDim = new View()
            {
                BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f),
                PivotPoint = PivotPoint.TopLeft,
            };

            dimView.Add(rightDim);

            bottomDim = new View()
            {
                BackgroundColor = new Color(0.07f, 0.11f, 0.13f, 0.4f),
                PivotPoint = PivotPoint.TopLeft,
            };

            dimView.Add(bottomDim);
        }

        private void ShowDimView(object obj)
        {
            SAFLogger.Log("");
        }

        private void HideDimView(object obj)
        {
            SAFLogger.Log("");
            if (dimView)
            {
                DestroyDim();
            }
        }

        private void componentDispose(object obj)
        {
            SAFLogger.Log("");
            if (obj != null)
            {
                View v = obj as View;
                // Detaching before disposal keeps the parent from holding a child that has been
                // disposed.
                if (null != v && null != v.GetParent())
                {
                    v.GetParent().Remove(v);
                }

                Type t = obj.GetType();
                // Only a public method named Dispose is found and it is called with no arguments;
                // an object without one is just detached.
                MethodInfo method = t.GetMethod("Dispose");
                if (null != method)
                {
                    method.Invoke(obj, null);
                }
            }
        }

        private View dimView = null;
        /// <summary>
        /// Starts as an empty JsonData rather than null.
        /// </summary>
        private JsonData dimParams = new JsonData();

        //四条边的dim
        private View topDim = null;

        private View leftDim = null;
        private View rightDim = null;
        private View bottomDim = null;

        /// <summary>
        /// instance of SAFDimView
        /// </summary>
        private static SAFDimView instance = new SAFDimView();
    }
}
