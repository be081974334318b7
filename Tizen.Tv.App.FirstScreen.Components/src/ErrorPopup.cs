/*
 * Shows a dimmed-background message box with an error title, an error message and a single OK
 * button. All three texts come from ResourceBaseComponent lookups.
 */
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

using static Tizen.Tv.App.FirstScreen.Components.ResourceBaseComponent;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class ErrorPopup
    {
        public static void ShowErrorMessageBox()
        {
            // The texts are fetched on each call, so every popup shows whatever
            // ResourceBaseComponent returns at that moment.
            var okText =  ResourceBaseComponent.Text(ETextType.OK);
            var listButton = new System.Collections.Generic.List<Presentation.MessageBox.Button>()
            {
                new Presentation.MessageBox.Button(okText, null)
            };

            string title =  ResourceBaseComponent.Text(ETextType.ErrorTitle);
            string content =  ResourceBaseComponent.Text(ETextType.ErrorMessage);
            var popup = new Presentation.MessageBox(title, content, listButton, 0, DimType.Dim);
            popup.Show();
        }
    }
}
