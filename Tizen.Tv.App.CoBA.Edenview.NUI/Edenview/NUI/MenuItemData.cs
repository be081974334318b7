/*
 * Holds a copy of a service-side menu item: its title, its enable and visibility flags, and its
 * select, show and hide callbacks as parameterless delegates for the view layer.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class MenuItemData
    {
        /// <summary>
        /// Signature shared by the three callbacks and by MenuItemView.Selected.
        /// </summary>
        public delegate void DelegateMenuNoParam();

        public MenuItemData(Tizen.TV.Service.CoBA.BPI.MenuItem item)
        {
            Title = item.Title;
            Enable = item.Enable;
            Visible = item.Visible;
            Selected = item.OnSelected;
            Show = item.OnShow;
            Hide = item.OnHide;
        }

        public DelegateMenuNoParam Selected;
        public DelegateMenuNoParam Show;
        public DelegateMenuNoParam Hide;
        public string Title { get; set; }
        public bool Enable { get; set; }
        public bool Visible { get; set; }
    }
}
