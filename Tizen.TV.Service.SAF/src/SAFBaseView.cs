namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// Every lifecycle method takes an optional ViewInfo, so implementations must handle a null
    /// argument.
    /// </summary>
    public abstract class SAFBaseView : IBaseView
    {
        /// <summary>
        /// Render view
        /// </summary>
        abstract public void RenderView(ViewInfo viewInfo = null);

        /// <summary>
        /// Show view
        /// </summary>
        abstract public void ShowView(ViewInfo viewInfo = null);

        /// <summary>
        /// Hide view
        /// </summary>
        abstract public void HideView(ViewInfo viewInfo = null);

        /// <summary>
        /// Destroy view
        /// </summary>
        abstract public void DestroyView(ViewInfo viewInfo = null);

        /// <summary>
        /// Resume view
        /// </summary>
        abstract public void ResumeView(ViewInfo viewInfo = null);

        /// <summary>
        /// Pause view
        /// </summary>
        abstract public void PauseView(ViewInfo viewInfo = null);

        /// <summary>
        /// WinFocusChange
        /// </summary>
        /// <param name="isFocusIn"></param>
        abstract public void WinFocusChange(bool isFocusIn);

        /// <summary>
        /// 设置焦点
        /// </summary>
        public void SetFocus()
        {
        }
    }
}
