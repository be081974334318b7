/*
 * Builds a vertical popup menu from the menu data of a tile's current element and anchors it by
 * its bottom center, so it extends upward from its position. Focus enters at the bottom item, and
 * that item's Down link leads back to the menu itself. Any focus change away from the accelerator
 * menu hides the menu.
 */
using System;
using System.Linq;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    class AcceleratorMenu : MenuView, IFocusActor
    {
        private static readonly int pad = 4;

        public AcceleratorMenu(TileViewModel menuTile, Tuple<int, int> width) : base(menuTile.CurrentElement.MenuData)
        {
            var menuData = menuTile.CurrentElement.MenuData;
            for (int i = 0; i < menuData.Count; i++)
            {
                menu.Add(new AcceleratorMenuItemView(menuData[i], i));
            }

            ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            PositionUsesPivotPoint = true;
            PivotPoint = Tizen.NUI.PivotPoint.BottomCenter;
            // Height is n rows plus n-1 gaps of pad, so three items need 3 × NormalHeight + 8.
            Size2D = new Tizen.NUI.Size2D(width.Item2, (pad * (menu.Count - 1)) + (MenuItemView.NormalHeight * menu.Count));

            for (int i = 0; i < menu.Count; i++)
            {
                menu[i].UpItem = menu.ElementAtOrDefault(i - 1);
                menu[i].DownItem = menu.ElementAtOrDefault(i + 1);
                menu[i].SetSize(width);
                menu[i].Position = new Tizen.NUI.Position(0, ((MenuItemView.NormalHeight + pad) * i) + (MenuItemView.NormalHeight * 0.5f), 0);
                menu[i].ItemClicked += OnItemClick;

                Add(menu[i]);
            }

            // ElementAtOrDefault gives null past either end, so this replaces the bottom item's
            // null Down link with the menu view itself.
            menu.Last().DownItem = this;
        }

        protected override MenuItemView GetFirstFocusedView()
        {
            return menu.Last();
        }

        public override void ShowMenu()
        {
            focusIndex = menu.Count - 1;
            base.ShowMenu();
        }

        public void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            if (newFocus.Type == FocusType.None)
            {
                // When focus is lost entirely, the menu hides at once and the animate flag is
                // ignored.
                HideMenu(animate: false);
            }
            else if(newFocus.Type != FocusType.AcceleratorMenu)
            {
                HideMenu(animate);
            }
        }
    }
}
