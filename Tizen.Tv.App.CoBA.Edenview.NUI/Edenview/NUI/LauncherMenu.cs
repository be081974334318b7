/*
 * Builds the launcher's vertical menu of LauncherMenuItemView rows, links each row to its
 * neighbours for Up/Down focus moves and lays them out top-down under a top-centre pivot. Its own
 * key handler only mirrors arrow moves into focusIndex and reports Back through MenuReturned,
 * while the rows perform the actual focus changes. ShowMenu resets the tracked index to zero, and
 * a focus transition away from the launcher hides the menu.
 */
using Tizen.TV.NUI;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class LauncherMenu : MenuView, IFocusActor
    {
        /// <summary>
        /// Vertical gap in pixels between rows.
        /// </summary>
        static readonly int pad = 4;

        public LauncherMenu(List<MenuItemData> items, System.Tuple<int, int> width) : base(items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                menu.Add(new LauncherMenuItemView(items[i], i));
            }

            this.PositionUsesPivotPoint = true;
            PivotPoint = Position.PivotPointTopCenter;

            // Height is fixed at two normal rows plus one gap (4 + 74 * 2 = 152) whatever the item
            // count, and the width uses the focused width.
            Size2D = new Size2D(width.Item2, pad + MenuItemView.NormalHeight * 2);
            KeyEvent += OnKeyEvent;

            for(int i = 0; i < menu.Count; i++)
            {
                // ElementAtOrDefault yields null past either end, so the last row has no DownItem,
                // and the first row's null UpItem is replaced below.
                menu[i].UpItem = menu.ElementAtOrDefault(i - 1);
                menu[i].DownItem = menu.ElementAtOrDefault(i + 1);
                menu[i].SetSize(width);
                // Rows are centre-pivoted, so the half-height offset puts row 0's top at 0, and
                // the centres fall at 37, 115 and 193 for rows 0, 1 and 2.
                menu[i].Position = new Position(0.0f, i * (MenuItemView.NormalHeight + pad) + MenuItemView.NormalHeight * 0.5f, 0);
                menu[i].ItemClicked += OnItemClick;
                Add(menu[i]);
            }

            // Up from the first row moves focus to the menu itself, and First throws if items is
            // empty.
            menu.First().UpItem = this;
        }

        private bool OnKeyEvent(object source, Tizen.NUI.BaseComponents.View.KeyEventArgs keyEventArgs)
        {
            // Key releases and null arguments are ignored.
            if (keyEventArgs?.Key.State != Key.StateType.Down) return false;

            FSLogger.Debug("LauncherMenu On " + source.GetType().Name + " key pressed, key name is " + keyEventArgs.Key.KeyPressedName);

            bool eventProcessed = false;

            switch (keyEventArgs.Key.KeyPressedName)
            {
                case ("XF86Back"):
                    MenuReturned?.Invoke();
                    eventProcessed = true;
                    break;
                // Arrow key moving will work differently with cursor status.
                // If cursor is on the GUI, we don't need to focus it on OnKeyEvent because GUI will handle it.
                // OnKeyEvent is a just helper when cursor is not on the GUI.
                case ("Down"):
                    // The index moves only within 0..Count-1 and only when the current row has a
                    // neighbour in that direction. Arrow keys still return false, so the rows
                    // handle them too.
                    if (focusIndex >= 0 && focusIndex < menu.Count - 1)
                    {
                        if (menu[focusIndex]?.DownItem != null)
                        {
                            focusIndex++;
                            FSLogger.Debug(string.Format("Down Key Pressed. focusIndex changed : {0}", focusIndex));
                        }
                    }
                    break;
                case ("Up"):
                    // The lower bound keeps the index at 0 even though row 0's UpItem is the menu.
                    if (focusIndex > 0 && focusIndex < menu.Count)
                    {
                        if (menu[focusIndex]?.UpItem != null)
                        {
                            focusIndex--;
                            FSLogger.Debug(string.Format("Up Key Pressed. focusIndex changed : {0}", focusIndex));
                        }
                    }
                    break;
            }

            return eventProcessed;
        }

        protected override MenuItemView GetFirstFocusedView()
        {
            return this.menu.First<MenuItemView>();
        }

        public override void ShowMenu()
        {
            // Set focus.
            focusIndex = 0;
            base.ShowMenu();
        }

        public void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            if (newFocus.Type != FocusType.LauncherMenu)
            {
                // Focus is out of launcher
                this.HideMenu(animate);
            }
        }
    }
}
