/*
 * Builds a context menu for each component as it is added, based on its menu option, and hands the
 * same menu list to every element of that component.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class CompAppLayerControl : ComponentControl
    {
        public CompAppLayerControl(Component comp, ComponentCache list)
            : base(comp, list)
        {
        }

        /// <summary>
        /// Runs the base add handling first, then attaches the menu; the true/false result of
        /// AttachMenu is not used here.
        /// </summary>
        public override void OnAddComponent(Component comp)
        {
            base.OnAddComponent(comp);
            AttachMenu(comp);
        }

        /// <summary>
        /// Returns false only for a null component or a null element list; with option None each
        /// element still gets an empty list and the result is true.
        /// </summary>
        public static bool AttachMenu(Component comp)
        {
            if (comp == null)
            {
                return false;
            }

            var l = comp.Elements;
            if (l == null)
            {
                return false;
            }

            var menu = new List<MenuItem>();
            switch (comp.MenuOption)
            {
                case Component.SubMenu.Move:
                    menu.Add(new LauncherMenuMove(comp));
                    break;
                case Component.SubMenu.Remove:
                    menu.Add(new LauncherMenuRemove(comp));
                    break;
                case Component.SubMenu.MoveAndRemove:
                    // Move is added before Remove, so the menu shows them in that order.
                    menu.Add(new LauncherMenuMove(comp));
                    menu.Add(new LauncherMenuRemove(comp));
                    break;
                case Component.SubMenu.None:
                default:
                    break;
            }
            // Every element receives the same list instance, so a change made through one
            // element's Menu shows up in all of them.
            foreach (var e in l)
            {
                e.Menu = menu;
            }

            return true;
        }
    }
}
