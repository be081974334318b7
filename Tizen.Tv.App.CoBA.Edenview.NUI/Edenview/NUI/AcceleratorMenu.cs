/*
 * Builds a vertical pop-up menu from the menu data of a tile's current element. It creates one
 * item view per entry, stacks them top to bottom with a fixed gap, and links neighbours for up and
 * down navigation. Showing the menu starts focus on the bottom item, and Up and Down keys move a
 * focus index within the stack. The back key raises MenuReturned, and a focus change to any other
 * focus type hides the menu.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class AcceleratorMenu : MenuView, IFocusActor
    {
        static readonly int pad = 4;
        public AcceleratorMenu(TileViewModel menuTile, Tuple<int, int> width) :
            base(menuTile.CurrentElement.MenuData)
        {
            var data = menuTile.CurrentElement.MenuData;
            for (int i = 0; i < data.Count; i++)
            {
                menu.Add(new AcceleratorMenuItemView(data[i], i));
            }

            this.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            this.PositionUsesPivotPoint = true;
            this.PivotPoint = Tizen.NUI.PivotPoint.BottomCenter;
            // Height covers every item plus the gaps between them: with 3 items this is 4 * 2 + 3
            // * NormalHeight.
            this.Size2D = new Tizen.NUI.Size2D(width.Item2,
                pad * (menu.Count - 1) + MenuItemView.NormalHeight * menu.Count);

            KeyEvent += OnKeyEvent;

            for (int i = 0; i < menu.Count; i++)
            {
                // ElementAtOrDefault yields null past either end, so the top item has no UpItem
                // and the bottom item has no DownItem until after the loop.
                menu[i].UpItem = menu.ElementAtOrDefault(i - 1);
                menu[i].DownItem = menu.ElementAtOrDefault(i + 1);
                menu[i].SetSize(width);

                menu[i].Position = new Position(0, (MenuItemView.NormalHeight + pad) * i + MenuItemView.NormalHeight * 0.5f, 0);
                menu[i].ItemClicked += OnItemClick;
                Add(menu[i]);
            }

            // This needs at least one menu entry, because Last throws on an empty sequence.
            menu.Last().DownItem = this;
        }

        private bool OnKeyEvent(object source, View.KeyEventArgs keyEventArgs)
        {
            // Only key-down events are handled; key-up and a null argument return false, so the
            // key is not consumed.
            if (keyEventArgs?.Key.State != Key.StateType.Down)
                return false;

            FSLogger.Debug($"AcceleratorMenu On {source.GetType().Name} key pressed, key name is {keyEventArgs.Key.KeyPressedName}");
            bool eventProcessed = false;

            switch (keyEventArgs.Key.KeyPressedName)
            {
                // Key code Issue : Return key.KeyPressedName differ from FocusChanged keycode
                case "XF86Back":
                    MenuReturned?.Invoke();
                    eventProcessed = true;
                    break;
                // Up and Down only move focusIndex and leave eventProcessed false, so the key is
                // still reported as unconsumed. The index bounds stop Down at the last item even
                // though its DownItem is the menu.
                case "Down":
                    if ((focusIndex >= 0) && (focusIndex < menu.Count - 1))
                    {
                        if (menu[focusIndex]?.DownItem != null)
                        {
                            focusIndex++;
                            FSLogger.Debug(string.Format("Down Key Pressed. focusIndex changed : {0}", focusIndex));
                        }
                    }
                    break;
                case "Up":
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
            return menu.Last();
        }

        public override void ShowMenu()
        {
            // This is set before base.ShowMenu so the index matches the bottom item that
            // GetFirstFocusedView returns.
            focusIndex = menu.Count - 1;
            base.ShowMenu();
        }

        public void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            // Losing focus entirely hides the menu without animation, and moving to another focus
            // type uses the caller's animate flag. Staying on AcceleratorMenu keeps the menu open.
            if (newFocus.Type == FocusType.None)
            {
                HideMenu(false);
            }
            else if (newFocus.Type != FocusType.AcceleratorMenu)
            {
                /* HideMenu(animate:false) ==> Focus type AcceleratorMenu HideMenu execute Menu Hide */
                HideMenu(animate);
            }
        }
    }
}
