using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    /// <summary>
    /// The window of a USB source's details (ResourceSource.UsbDetailInfoResource's JSON), shown by
    /// the back end as MessageBox shows its box.
    /// </summary>
    public class USBDetailInfoWindow
    {
        private readonly string uiJson;

        public USBDetailInfoWindow(string uiJson)
        {
            this.uiJson = uiJson;
        }

        public void Show()
        {
            BPI.GetInstance().ShowUSBDetailInfoWindow(uiJson);
        }
    }
}
