namespace Tizen.TV.Service.CoBA.Core.Text
{
    /// <summary>
    /// The texts of CoBA's core (message boxes, toasts, the setup tile, picture modes), looked up by name.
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
                    resourceMan = new global::System.Resources.ResourceManager("Tizen.TV.Service.CoBA.Core.Text.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
