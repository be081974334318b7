/*
 * Base for source menu items, carrying the flag bit SourceMenuCreator uses for visibility.
 */
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public abstract class SourceMenuItemBase : CommonMenuItem
    {
        public SourceMenuCreator.MenuItemType SourceMenuType { get; protected set; } = SourceMenuCreator.MenuItemType.None;
    }
}
