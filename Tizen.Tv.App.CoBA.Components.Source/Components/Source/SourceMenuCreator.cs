/*
 * Decides which context-menu items a source component gets, and reuses or rebuilds its list.
 * CreateSubMenuList turns the item types already in the list into flags, and turns the component's
 * IMenuEnabler answers into flags through menuMappingTable. Equal flags keep the existing list;
 * otherwise a new list is built in a fixed order. Both paths then set each item's visibility from
 * VisibleOffFlag and the wall property. The component must implement IMenuEnabler and
 * IMenuDelegator, and every item must derive from SourceMenuItemBase, or the casts throw.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class SourceMenuCreator
    {
        /// <summary>
        /// Each item owns one bit, so a set of items compares as a single value in
        /// CreateSubMenuList.
        /// </summary>
        [Flags]
        public enum MenuItemType
        {
            None = 0,
            AddToHome = (1 << 0),
            AnynetPlus = (1 << 1),
            Edit = (1 << 2),
            SetUpTV = (1 << 3),
            UniversalRemote = (1 << 4),
            ViewInformation = (1 << 5),
        };

        /// <summary>
        /// Static mask shared by all components; items whose bit is set are hidden, but only when
        /// the next CreateSubMenuList call reapplies visibility.
        /// </summary>
        public static MenuItemType VisibleOffFlag { get; set; } = MenuItemType.None;

        /* Table for menu dependency */
        private static readonly Dictionary<MenuEnablerType, MenuItemType> menuMappingTable = new Dictionary<MenuEnablerType, MenuItemType>
        {
            { MenuEnablerType.MbrAbility, MenuItemType.UniversalRemote },
            { MenuEnablerType.NotDuplicated, MenuItemType.AddToHome },
            { MenuEnablerType.Editable, MenuItemType.Edit },
            { MenuEnablerType.Receiver, MenuItemType.AnynetPlus },
            { MenuEnablerType.Usb, MenuItemType.ViewInformation },
            { MenuEnablerType.SetUpTVAvailable, MenuItemType.SetUpTV },
        };

        /* Creator */
        public static List<MenuItem> CreateSubMenuList(Component component, List<MenuItem> menu)
        {
            // Example: the list holds Edit and AddToHome (4|1 = 5) and the enablers also yield 5,
            // so the same instances are returned with visibility refreshed.
            GetCurrentMenuItems(menu, out MenuItemType currentMenuFlags);
            GetNewMenuItems(component, out MenuItemType newMenuFlags);

            if (currentMenuFlags == newMenuFlags)
            {
                ApplyMenuVisiblity(ref menu);
                return menu;
            }

            FSLogger.Debug("Create NEW Menu Items!!!");
            IMenuDelegator delegator = (IMenuDelegator)component;
            List<MenuItem> newMenu = new List<MenuItem>();
            // The order of these checks fixes display order: SetUpTV, UniversalRemote, AnynetPlus,
            // Edit, ViewInformation, AddToHome, which differs from bit order.
            if ((newMenuFlags & MenuItemType.SetUpTV) == MenuItemType.SetUpTV)
            {
                newMenu.Add(new SetUpTVMenuItem(delegator.DelegateGetPayloadForSetUpTVMenu));
            }
            if ((newMenuFlags & MenuItemType.UniversalRemote) == MenuItemType.UniversalRemote)
            {
                newMenu.Add(new UniversalRemotMenuItemMenuItem());
            }
            if ((newMenuFlags & MenuItemType.AnynetPlus) == MenuItemType.AnynetPlus)
            {
                newMenu.Add(new AnynetPlusMenuItem());
            }
            if ((newMenuFlags & MenuItemType.Edit) == MenuItemType.Edit)
            {
                newMenu.Add(new EditMenuItem(component, delegator.DelegateGetPayloadForEditMenu));
            }
            if ((newMenuFlags & MenuItemType.ViewInformation) == MenuItemType.ViewInformation)
            {
                newMenu.Add(new ViewInformationMenuItem(delegator.DelegateGetDetailInformation));
            }
            if ((newMenuFlags & MenuItemType.AddToHome) == MenuItemType.AddToHome)
            {
                newMenu.Add(new AddToHomMenuItem(delegator.DelegateAddToHome));
            }

            ApplyMenuVisiblity(ref newMenu);
            return newMenu;
        }

        private static void GetCurrentMenuItems(List<MenuItem> menu, out MenuItemType flags)
        {
            // A null list yields None; unrecognised item types add nothing, and duplicates set the
            // same bit again.
            flags = MenuItemType.None;
            if (menu == null)
            {
                return;
            }

            foreach (var menuItem in menu)
            {
                if (menuItem is AddToHomMenuItem)
                {
                    flags |= MenuItemType.AddToHome;
                }
                else if (menuItem is AnynetPlusMenuItem)
                {
                    flags |= MenuItemType.AnynetPlus;
                }
                else if (menuItem is EditMenuItem)
                {
                    flags |= MenuItemType.Edit;
                }
                else if (menuItem is SetUpTVMenuItem)
                {
                    flags |= MenuItemType.SetUpTV;
                }
                else if (menuItem is UniversalRemotMenuItemMenuItem)
                {
                    flags |= MenuItemType.UniversalRemote;
                }
                else if (menuItem is ViewInformationMenuItem)
                {
                    flags |= MenuItemType.ViewInformation;
                }
            }
            FSLogger.Debug($"   Current MentItem Flags : {flags}");
        }

        private static void GetNewMenuItems(Component component, out MenuItemType flags)
        {
            flags = MenuItemType.None;
            // Every mapped enabler is queried and its item bit ORed in, so the table's order does
            // not matter.
            foreach (var item in menuMappingTable)
            {
                if (((IMenuEnabler)component).CheckMenuEnabler(item.Key))
                {
                    flags |= item.Value;
                }
            }
            FSLogger.Debug($"   New MenuItem Flags : {flags}");
        }

        private static void ApplyMenuVisiblity(ref List<MenuItem> menuList)
        {
            if (menuList == null)
            {
                return;
            }

            foreach (var menu in menuList)
            {
                // Items are always hidden on The Wall; elsewhere visibility depends on
                // VisibleOffFlag. The list is changed in place.
                menu.Visible = !FSSystemProperty.IsTheWall && !VisibleOffFlag.HasFlag(((SourceMenuItemBase)menu).SourceMenuType);
                FSLogger.Debug($"        Menu:[{((SourceMenuItemBase)menu).SourceMenuType}] Visible:[{menu.Visible}]");
            }
        }
    }
}
