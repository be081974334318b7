/*
 * Builds a drop-down menu from a list of item data, anchored by its top center so it extends
 * downward, and focuses the first item when shown. The first item's Up link leads back to the menu
 * itself. The menu hides whenever focus moves to anything other than the launcher menu.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    class LauncherMenu : MenuView, IFocusActor
    {
        private static readonly int pad = 4;

        public LauncherMenu(List<MenuItemData> items, Tuple<int, int> width) : base(items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                menu.Add(new LauncherMenuItemView(items[i], i));
            }

            PositionUsesPivotPoint = true;
            PivotPoint = Tizen.NUI.Position.PivotPointTopCenter;
            // Height fits two rows and one pad gap whatever the item count: 2 × NormalHeight + 4.
            Size2D = new Tizen.NUI.Size2D(width.Item2, pad + (MenuItemView.NormalHeight * 2));

            for (int i = 0; i < menu.Count; i++)
            {
                menu[i].UpItem = menu.ElementAtOrDefault(i - 1);
                menu[i].DownItem = menu.ElementAtOrDefault(i + 1);
                menu[i].SetSize(width);
                // Row i sits (NormalHeight + pad) × i down, plus half a row, so item 1 is at
                // NormalHeight × 1.5 + 4.
                menu[i].Position = new Tizen.NUI.Position(0, (i * (MenuItemView.NormalHeight + pad)) + (MenuItemView.NormalHeight * 0.5f), 0);
                menu[i].ItemClicked += OnItemClick;

                Add(menu[i]);
            }

            menu.First().UpItem = this;
        }

        protected override MenuItemView GetFirstFocusedView()
        {
            return menu.First();
        }

        public override void ShowMenu()
        {
            focusIndex = 0;
            base.ShowMenu();
        }

        public void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            if (newFocus.Type != FocusType.LauncherMenu)
            {
                HideMenu(animate);
            }
        }

    }
}
