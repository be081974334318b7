/*
 * Holds the text for a popup: a detail string, a title, a description and three button labels.
 */
namespace com.quavilor.tv.safLaunchBridge
{
    public class LaunchBridgeModel
    {
        /// <summary>
        /// Every property starts as an empty string rather than null, so the text can be read
        /// before any of it is set.
        /// </summary>
        public LaunchBridgeModel()
        {
            this.popupDetail = "";

            this.titleText = "";

            this.descText = "";

            this.button1Text = "";

            this.button2Text = "";

            this.button3Text = "";
        }

        public string popupDetail { get; set; }

        public string titleText { get; set; }

        public string descText { get; set; }

        public string button1Text { get; set; }

        public string button2Text { get; set; }

        public string button3Text { get; set; }
    }
}
