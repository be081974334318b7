/*
 * Builds the sub menu for a source component by comparing two flag sets. One comes from the item
 * types already in the list; the other comes from asking the component, through IMenuEnabler,
 * which enabler types hold and mapping them via menuMappingTable. When the sets match, the given
 * list is returned as is. Otherwise a fresh list is built in a fixed order, each item wired to the
 * matching IMenuDelegator delegate. The component must implement IMenuEnabler, and also
 * IMenuDelegator whenever the list changes, or the casts throw InvalidCastException.
 */
using System;
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class SourceMenuCreator
    {
        /// <summary>
        /// One bit per item type, so a menu's content compares as a single value regardless of
        /// order.
        /// </summary>
        [Flags]
        public enum EMenuItem
        {
            None = 0,
            AddToHome = 1,
            AnynetPlus = 2,
            Edit = 4,
            SetUpTV = 8,
            UniversalRemote = 16,
            ViewInformation = 32,
        }

        /// <summary>
        /// GetNewMenuItems reads only these six pairs, so an item appears only when its own enabler
        /// check holds.
        /// </summary>
        private static readonly Dictionary<EMenuEnablerType, EMenuItem> menuMappingTable = new Dictionary<EMenuEnablerType, EMenuItem>()
        {
            { EMenuEnablerType.MbrAbility,  EMenuItem.UniversalRemote },
            { EMenuEnablerType.NotDuplicated,  EMenuItem.AddToHome },
            { EMenuEnablerType.Editable, EMenuItem.Edit },
            { EMenuEnablerType.Receiver, EMenuItem.AnynetPlus },
            { EMenuEnablerType.Usb, EMenuItem.ViewInformation },
            { EMenuEnablerType.SetUpTVAvailable, EMenuItem.SetUpTV },
        };

        public static List<MenuItem> CreateSubMenuList(Component component, List<MenuItem> menu)
        {
            GetCurrentMenuItems(menu, out EMenuItem currentMenuItem);

            GetNewMenuItems(component, out EMenuItem newMenuItem);

            // Comparing flags rather than lists keeps the existing item instances, and their
            // handlers, when nothing changed. Example: a list with Edit and AddToHome gives 4|1 =
            // 5, matching new flags of 5, so the same list returns. Duplicate items set no extra
            // bits, so two Edit items still equal Edit alone.
            if (currentMenuItem == newMenuItem)
            {
                return menu;
            }

            Logger.Debug("Create NEW Menu Items!!!");

            List<MenuItem> newMenu = new List<MenuItem>();
            IMenuDelegator delegator = (IMenuDelegator)component;

            // Items are added in this fixed order, SetUpTV first and AddToHome last, independent
            // of flag values or table order.
            if ((newMenuItem & EMenuItem.SetUpTV) == EMenuItem.SetUpTV)
            {
                newMenu.Add(new SetUpTVMenuItem(delegator.DelegateGetPayloadForSetUpTVMenu));
            }
            if ((newMenuItem & EMenuItem.UniversalRemote) == EMenuItem.UniversalRemote)
            {
                newMenu.Add(new UniversalRemoteMenuItemMenuItem());
            }
            if ((newMenuItem & EMenuItem.AnynetPlus) == EMenuItem.AnynetPlus)
            {
                newMenu.Add(new AnynetPlusMenuItem());
            }
            if ((newMenuItem & EMenuItem.Edit) == EMenuItem.Edit)
            {
                newMenu.Add(new EditMenuItem(component, delegator.DelegateGetPayloadForEditMenu));
            }
            if ((newMenuItem & EMenuItem.ViewInformation) == EMenuItem.ViewInformation)
            {
                newMenu.Add(new ViewInformationMenuItem(delegator.DelegateGetDetailInformation));
            }
            if ((newMenuItem & EMenuItem.AddToHome) == EMenuItem.AddToHome)
            {
                newMenu.Add(new AddToHomeMenuItem(delegator.DelegateAddToHome));
            }

            return newMenu;
        }

        static private void GetCurrentMenuItems(List<MenuItem> menu, out EMenuItem flags)
        {
            flags = EMenuItem.None;

            // A null list yields None. The first call therefore builds a list unless no enabler
            // holds, in which case the null list itself is returned.
            if (menu == null)
            {
                return;
            }

            // Items of any other type add no flag and are dropped whenever the list is rebuilt.
            foreach (MenuItem eachMenu in menu)
            {
                if (eachMenu is AddToHomeMenuItem)
                {
                    flags |= EMenuItem.AddToHome;
                }
                else if (eachMenu is AnynetPlusMenuItem)
                {
                    flags |= EMenuItem.AnynetPlus;
                }
                else if (eachMenu is EditMenuItem)
                {
                    flags |= EMenuItem.Edit;
                }
                else if (eachMenu is SetUpTVMenuItem)
                {
                    flags |= EMenuItem.SetUpTV;
                }
                else if (eachMenu is UniversalRemoteMenuItemMenuItem)
                {
                    flags |= EMenuItem.UniversalRemote;
                }
                else if (eachMenu is ViewInformationMenuItem)
                {
                    flags |= EMenuItem.ViewInformation;
                }
            }

            Logger.Debug(string.Format("   Current MentItem Flags : {0}", flags));
        }

        static private void GetNewMenuItems(Component component, out EMenuItem flags)
        {
            flags = EMenuItem.None;

            foreach (var each in menuMappingTable)
            {
                if (((IMenuEnabler)component).CheckMenuEnabler(each.Key))
                {
                    flags |= each.Value;
                }
            }

            Logger.Debug(string.Format("   New MenuItem Flags : {0}", flags));
        }
    }
}
