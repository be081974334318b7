namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// Used for record view navigate between back and forth
    /// </summary>
    public class ViewInfo
    {
        /// <summary>
        /// Both parts are created up front, so a new ViewInfo never has null current or navigate
        /// records.
        /// </summary>
        public CurrentViewInfo currentViewInfo = new CurrentViewInfo();
        public NavigateViewInfo navigateViewInfo = new NavigateViewInfo();
    }
}
