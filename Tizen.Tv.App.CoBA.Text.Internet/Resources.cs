namespace Tizen.Tv.App.CoBA.Text.Internet
{
    /// <summary>
    /// The texts of CoBA's internet tile (its menus, message boxes and row titles), looked up by name.
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Tizen.Tv.App.CoBA.Text.Internet.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
