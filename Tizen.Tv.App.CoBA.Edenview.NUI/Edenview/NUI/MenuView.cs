/*
 * Provides a base focusable container for a menu of item views built from a list of item data.
 * ShowMenu and HideMenu drive each item's show and hide animation using the current focus index,
 * and they fire the data items' Show and Hide callbacks. FlagShow gates HideMenu so that it acts
 * only after a show. Focus is either handed to the item chosen by the subclass or returned to the
 * previous menu through MenuReturned. Destroyed is raised when the menu hides.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal abstract class MenuView : Tizen.NUI.BaseComponents.View
    {
        /// <summary>
        /// menu holds the item views and menuData the matching data with its callbacks. A
        /// focusIndex of -1 means no item is focused, and HideMenu resets it to -1.
        /// </summary>
        protected List<MenuItemView> menu = null;
        protected List<MenuItemData> menuData = null;
        protected int focusIndex = -1;

        public MenuView(List<MenuItemData> menuData)
        {
            this.menuData = menuData;

            menu = new List<MenuItemView>();
            Focusable = true;

            // Focus landing on the container itself, rather than on an item, is reported as a
            // return to the previous menu.
            FocusGained += OnFocusGained;
        }

        private void OnFocusGained(object sender, EventArgs eventArgs)
        {
            FSLogger.Debug($"{sender.GetType().Name} is pressed gain focus");
            MenuReturned?.Invoke();
        }

        public System.Action Destroyed { get; set; }
        public System.Action MenuReturned { get; set; }

        protected abstract MenuItemView GetFirstFocusedView();
        public void TrySetFocus()
        {
            MenuItemView needFocusView = GetFirstFocusedView();
            FSLogger.Debug("TrySetFocus to " + needFocusView?.Title);

            // When the subclass finds no item to focus, the menu gives up focus by raising
            // MenuReturned instead.
            if(needFocusView != null)
            {
                needFocusView.FocusToSelf();
            }
            else
            {
                MenuReturned?.Invoke(); //Exit current MenuView and notify to previous MenuView to Focus It's self.
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            FSLogger.Debug($"{GetType().Name} before dispose menu items");
            // Only explicit disposal removes and disposes the child item views. Any other dispose
            // type goes straight to the base.
            if (type == DisposeTypes.Explicit)
            {
                if (menu != null)
                {
                    menu.ForEach(item =>
                    {
                        Remove(item);
                        item.Dispose();
                    });
                }
                menu = null;
            }

            base.Dispose(type);
            FSLogger.Debug($"{GetType().Name} after dispose menu items");
        }

        public bool FlagShow { get; private set; }
        public virtual void HideMenu(bool animate)
        {
            FSLogger.Debug($"{GetType().Name}.HideMenu animate={animate}, FlagShow = {FlagShow}");

            // Hiding a menu that is not shown is a no-op, so the Hide callbacks and Destroyed fire
            // once per ShowMenu.
            if (!FlagShow)
                return;

            menuData.ForEach(item => item.Hide?.Invoke());

            // With animation, the items play their hide animation and the view stays parented.
            // Without animation, the animations stop and the view is detached at once. Destroyed
            // fires in both cases.
            if (animate)
            {
                PlayHideAnimation();
            }
            else
            {
                StopAnimation();
                Unparent();
            }
            Destroyed?.Invoke();

            focusIndex = -1;
            FlagShow = false;
        }

        public virtual void ShowMenu()
        {
            FSLogger.Debug($"{GetType().Name}.ShowMenu");
            PlayShowAnimation();
            PlayShowTts();

            // Setting FlagShow here is what allows a later HideMenu to run.
            FlagShow = true;

            menuData.ForEach(item => item.Show?.Invoke());
        }

        protected void PlayShowTts()
        {
            // Nothing is spoken when TTS is disabled.
            if (TtsWrapper.GetInstance().FlagEnable() == false)
                return;

            string ttsMessage = $"{ResourceTts.Text(ResourceTts.TextType.MenuDetails_)} ";
            // For example, with 3 items the MenuOptions template is formatted with "3", while a
            // single item uses the singular MenuOption text. The title of the item at focusIndex
            // is appended in both cases.
            if (menu.Count > 1)
            {
                ttsMessage += $"{string.Format(ResourceTts.Text(ResourceTts.TextType.MenuOptions), menu.Count.ToString())}";
            }
            else
            {
                ttsMessage += $"{ResourceTts.Text(ResourceTts.TextType.MenuOption)}";
            }

            ttsMessage = $"{ttsMessage} {menu[focusIndex].Title}";
            TtsWrapper.GetInstance().Play(ttsMessage, TtsWrapper.ContentPosition.Total);
        }

        protected virtual void PlayShowAnimation()
        {
            // Each item receives the current focus index and uses it to drive its own animation.
            menu.ForEach(item => item.ShowItem(focusIndex));
        }

        protected virtual void PlayHideAnimation()
        {
            menu.ForEach(item => item.HideItem(focusIndex));
        }

        protected virtual void StopAnimation()
        {
            menu.ForEach(item => item.StopAnimation());
        }

        internal enum Direction
        {
            Up,
            Down
        }

        internal void OnItemClick(MenuItemData itemData)
        {
            FSLogger.Debug("Menu item Clicked");
            // Null data is ignored, and an item with no Selected handler does nothing when
            // clicked.
            if (itemData == null) return;
            itemData.Selected?.Invoke();
        }
    }
}
