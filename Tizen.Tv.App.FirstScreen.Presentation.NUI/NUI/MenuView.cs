/*
 * Hosts a list of menu rows and their data, and shows or hides them as a group. A subclass fills
 * menu and focusIndex and supplies GetFirstFocusedView. ShowMenu plays each row's show animation
 * with focusIndex, reads the menu aloud and runs every item's Show handler; HideMenu undoes this
 * once. The Back key and focus landing on the menu itself both report MenuReturned, and
 * TrySetFocus does the same when no row can take focus.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// \ingroup FirstScreen
    /// \class MenuView
    /// \brief defines the view class of the menu
    internal abstract class MenuView : Tizen.NUI.BaseComponents.View
    {
        /// <summary>
        /// Row to focus when TrySetFocus runs; a null result makes TrySetFocus report MenuReturned
        /// instead.
        /// </summary>
        protected abstract MenuItemView GetFirstFocusedView();

        public Action Destroyed { get; set; }

        public Action MenuReturned { get; set; }

        protected List<MenuItemView> menu = null;

        protected List<MenuItemData> menuData = null;
        /// <summary>
        /// Index into menu of the row treated as focused by the show and hide animations and by
        /// TTS; HideMenu resets it to -1.
        /// </summary>
        protected int focusIndex = -1;

        public MenuView(List<MenuItemData> menuData)
        {
            this.menuData = menuData;
            menu = new List<MenuItemView>();
            Focusable = true;

            KeyEvent += OnKeyEvent;
            FocusGained += OnFocusGained;
        }

        private void OnFocusGained(object sender, EventArgs eventArgs)
        {
            Logger.Debug($"{sender.GetType().Name} is pressed gain focus");
            MenuReturned?.Invoke();
        }

        /// <summary>
        /// Consumes only a Back key press and reports it through MenuReturned; every other key is
        /// passed on.
        /// </summary>
        private bool OnKeyEvent(object source, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null || keyEventArgs.Key.State != Key.StateType.Down)
            {
                return false;
            }
            Logger.Debug($"On {source.GetType().Name} key pressed, key name is {keyEventArgs.Key.KeyPressedName}");
            if (keyEventArgs.Key.KeyPressedName == "XF86Back")
            {
                MenuReturned?.Invoke();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 用户按OK键时由Panel处理
        /// </summary>
        public void TrySetFocus()
        {
            MenuItemView focusView = GetFirstFocusedView();
            Logger.Debug("TrySetFocus to " + focusView?.Title);
            if (focusView != null)
            {
                focusView.FocusToSelf();
            }
            else
            {
                MenuReturned?.Invoke();
            }
        }

        /// <summary>
        /// On explicit disposal, each row is removed from this view and disposed before the list is
        /// dropped.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            Logger.Debug($"{GetType().Name} before dispose menu items");
            if (type == DisposeTypes.Explicit)
            {
                if (menu != null)
                {
                    foreach (MenuItemView view in menu)
                    {
                        Remove(view);
                        view.Dispose();
                    }
                }
                menu = null;
            }
            base.Dispose(type);
            Logger.Debug($"{GetType().Name} after dispose menu items");
        }

        /// <summary>
        /// 菜单是否显示
        /// </summary>
        public bool FlagShow { get; private set; } = false;

        /// <summary>
        /// Returns early unless the menu is shown. Otherwise it runs each item's Hide handler and
        /// stops running animations before the hide animation starts; without animation the view is
        /// simply unparented. Destroyed fires in both cases, before the state is reset.
        /// </summary>
        public virtual void HideMenu(bool animate)
        {
            Logger.Debug($"{GetType().Name}.HideMenu animate={animate}, FlagShow = {FlagShow}");
            if (!FlagShow)
            {
                return;
            }

            foreach (MenuItemData item in menuData)
            {
                item.Hide?.Invoke();
            }

            StopAnimation();
            if (animate)
            {
                PlayHideAnimation();
            }
            else
            {
                Unparent();
            }

            Destroyed?.Invoke();

            focusIndex = -1;
            FlagShow = false;
        }

        /// <summary>
        /// Passes the current focusIndex to every row, so a subclass has to set it before calling.
        /// </summary>
        public virtual void ShowMenu()
        {
            Logger.Debug($"{GetType().Name}.ShowMenu");
            PlayShowAnimation();
            PlayShowTts();
            FlagShow = true;

            foreach (MenuItemData item in menuData)
            {
                item.Show?.Invoke();
            }
        }

        /// <summary>
        /// Needs focusIndex within menu when TTS is on, because it reads that row's title. For
        /// three rows it speaks the menu label, the item-count text formatted with 3, and the
        /// focused title; with fewer than two rows it uses the last-item text instead of the count.
        /// </summary>
        protected void PlayShowTts()
        {
            if (!TtsWrapper.GetInstance().FlagEnable())
            {
                return;
            }

            string tipsContents = ResourceTts.Text(ResourceTts.ETextType.Menu) + " ";
            if (menu.Count > 1)
            {
                tipsContents += string.Format(ResourceTts.Text(ResourceTts.ETextType.MenuItemDescribe), menu.Count.ToString());
            }
            else
            {
                tipsContents += ResourceTts.Text(ResourceTts.ETextType.MenuItemLast);
            }
            tipsContents = tipsContents + " " + menu[focusIndex].Title;

            TtsWrapper.GetInstance().Play(tipsContents, TtsWrapper.ContentPosition.Total);
        }

        protected virtual void PlayShowAnimation()
        {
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

        /// <summary>
        /// 按键触发时，View网上抛事件，由Panel处理
        /// </summary>
        /// <param name="itemData">调用的菜单项数据模型</param>
        internal void OnItemClick(MenuItemData itemData)
        {
            Logger.Debug("Menu item Clicked");
            // A null item is ignored; otherwise its Selected handler runs, if set.
            if (itemData == null) return;

            itemData.Selected?.Invoke();
        }

        internal enum Direction
        {
            Up,
            Down,
        }
    }
}
