/*
 * Base for setting accelerator elements. ChangeMenuVisibility hides every item of the element's
 * menu on Wall products and leaves it unchanged elsewhere.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public abstract class SettingAcceleratorElementBase : Element
    {
        public SettingAcceleratorElementBase(Entity parent) : base(parent, null)
        {

        }

        /// <summary>
        /// Does nothing by default; subclasses override it to react to enable changes.
        /// </summary>
        public virtual void UpdateEnable(bool enable)
        {

        }

        internal void ChangeMenuVisibility()
        {
            // Items are only ever set hidden here; on other products Visible is left as it was,
            // and a null menu is just logged.
            if (FSSystemProperty.IsTheWall == true)
            {
                FSLogger.Debug("Wall product do not show menu");
                var menu = this.Menu;
                if (null == menu)
                {
                    FSLogger.Debug("Menu is null");
                }
                else
                {
                    foreach (MenuItem item in menu)
                    {
                        item.Visible = false;
                    }
                }
            }
        }
    }
}
