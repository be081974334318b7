namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    /// <summary>
    /// Class IDs pushed to open other layers.
    /// </summary>
    public static class CompID
    {
        /**
         * @brief : class id for pushing
         * @see setup layer
         */
        public const string SETUP_LAYER_CLASS_ID = "s/setup.layer";

        /**
         * @brief : class id for pusing
         * @see webapp layer
         */
        public const string WEBAPP_LAYER_CLASS_ID = "d/webapp.layer";
    }
}
