namespace Tizen.Tv.App.CoBA.Text.Notification
{
    /// <summary>
    /// The texts of CoBA's notification tile, looked up by name.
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
                    resourceMan = new global::System.Resources.ResourceManager("Tizen.Tv.App.CoBA.Text.Notification.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
