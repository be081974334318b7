using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// \ingroup FirstScreen
    /// \class MenuItemData
    /// \brief define the data of the menu item
    internal class MenuItemData
    {
        /// <summary>
        /// 通用的菜单回调，返回类型void，无参数
        /// </summary>
        public delegate void DelegateMenuNoParam();

        /// <summary>
        /// Carries an element's menu item to the menu view: its title and state, and its handlers.
        /// </summary>
        public MenuItemData(MenuItem item)
        {
            Title = item.Title;
            Enable = item.Enable;
            Selected = item.OnSelected;
            Show = item.OnShow;
            Hide = item.OnHide;
        }

        /// <summary>
        /// 菜单内容
        /// </summary>
        public string Title { get; set; }

        // 点击事件
        public DelegateMenuNoParam Selected;

        /// <summary>
        /// 项目是否可用
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// 立即显示菜单
        /// </summary>
        public DelegateMenuNoParam Show;

        // 立即隐藏菜单
        public DelegateMenuNoParam Hide;
    }
}
