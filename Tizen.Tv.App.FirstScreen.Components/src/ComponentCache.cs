/*
 * Default cache that reports no items: GetItems sets items to null and returns false unless
 * overridden, as CompAppLayerCache does, and SetItems always returns false.
 */
namespace Tizen.Tv.App.FirstScreen.Components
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
                
        virtual public bool GetItems(out string[] items)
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
