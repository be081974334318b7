/*
 * Supplies a component's child item ids; the base GetItems reports failure with no items, so
 * subclasses override it to give a real list.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	public class ComponentCache
	{
		protected Component m_component = null;

		public ComponentCache()
		{
		}
		public ComponentCache(Component component)
		{
			m_component = component;
		}

		public virtual bool GetItems(out string[] items)
		{
			items = null;
			return false;
		}

		public bool SetItems(string[] items)
		{
			return false;
		}
	}
}
