using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

using static ResourceBaseComponent.ResourceBaseComponent;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /// <summary>
    /// Shows the network error notification with a single OK button. The button's null callback
    /// means pressing it only closes the popup.
    /// </summary>
    public class ErrorPopup
    {
        public static void ShowErrorMessageBox()
        {
            var okText =  Text(ETextType.OK);
            var listButton = new System.Collections.Generic.List<Presentation.MessageBox.Button>()
            {
                new Presentation.MessageBox.Button(okText, null)
            };

            string title =  Text(ETextType.NOTIFICATION);
            string content =  Text(ETextType.NETWORK_ERROR);
            var popup = new Presentation.MessageBox(title, content, listButton, 0, DimType.DIM_28);
            popup.Show();
        }
    }
}
