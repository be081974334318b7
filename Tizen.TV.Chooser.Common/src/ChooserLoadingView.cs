/*
 * Shows and hides a single loading spinner on a view through one shared instance. Init records the
 * parent and builds the spinner the first time it is called. ShowLoading starts it, raises it
 * above its siblings and gives it SAF focus, and HideLoading stops and hides it. DestroyLoading
 * detaches and disposes it. Show and Hide do nothing until Init has run or after Destroy.
 */
using Tizen;
using Tizen.TV;
using Tizen.TV.NUI;

using Tizen.TV.Service;
using Tizen.TV.Service.SAF;
using Tizen.TV.Chooser.Common;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI.Component;

using LitJson;



namespace Tizen.TV.Chooser.Common
{
    internal class ChooserLoadingView
    {
        /// <summary>
        /// Created eagerly, and the constructor has no access modifier and so is private, which
        /// makes Instance the only way to reach this object.
        /// </summary>
        private static ChooserLoadingView instance = new ChooserLoadingView();
        private Loading              loading = null;
        private View                 parentView = null;

        ChooserLoadingView()
        {

        }

        public static ChooserLoadingView Instance
        {
            get
            {
                return instance;
            }
        }

        public void Init(View parent)
        {
            parentView  = parent;

            RenderLoading();
        }

        private void RenderLoading()
        {
            // The spinner is built only once. A later Init keeps the existing widget on its first
            // parent even though parentView is replaced.
            if (null == loading)
            {
                ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

                loading = new Loading("C_Loading_WhiteLarge");
                loading.Size                     = new Size(100, 100, 0);
                loading.ParentOrigin             = ParentOrigin.TopLeft;
                loading.AnchorPoint              = AnchorPoint.TopLeft;
                // Placed at fixed coordinates from the parent's top-left corner.
                loading.Position                 = new Position(910, 180, 0);
                parentView.Add(loading);
                loading.Focusable   = true;
            }
        }

        public void ShowLoading()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            if ( null != loading )
            {
                loading.Play();
                loading.Show();
                loading.RaiseToTop();
                // Focus moves to the spinner while it is visible.
                SAFFocusMgr.GetInstance().SetFocus(loading);
            }
        }

        public void HideLoading()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);

            if ( null != loading )
            {
                loading.Stop();
                loading.Hide();
            }
        }

        public void DestroyLoading()
        {
            ChooserLogger.Log("", ChooserLogger.LogLevel.LOG_ERROR);
            
            if ( null != loading )
            {
                HideLoading();
                if ( null != loading.Parent )
                {
                    loading.Parent.Remove(loading);
                }
                loading.Dispose();
                // Clearing the field lets the next Init build a fresh spinner, and until then Show
                // and Hide do nothing.
                loading = null;
            }
        }
    }
}
