/*
 * Builds a context menu entry that, when chosen, asks its delegate for USB detail data, turns it
 * into display text, records a KPI event and opens a window with that text. The constructor calls
 * Update so the entry has its resource title from the start.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    /// <summary>
    /// Context menu entry that shows USB detail text in its own window.
    /// </summary>
    public sealed class ViewInformationMenuItem : CommonMenuItem
    {
        public DelegateGetDetailInformation Handler { get; set; }

        public ViewInformationMenuItem(DelegateGetDetailInformation handler)
        {
            VoiceType = VoiceMenuType.Information;

            Handler = handler;

            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // Fetched fresh on every selection, so the window shows the current details.
            string usb_detail_info = UpdateViewInformation();
            // Sent only after the text is built, so an exception from the handler skips both this
            // event and the window.
            KPIManager.SendSelectViewInfo();

            USBDetailInfoWindow usbDetailInfoWindow = new USBDetailInfoWindow(usb_detail_info);
            usbDetailInfoWindow.Show();
        }

        public string UpdateViewInformation()
        {
            // The delegate fills info through its out parameter and must be set before selection.
            Handler(out ResourceSource.UsbDetailInfo info);

            string usb_detail_info = ResourceSource.UsbDetailInfoResource(info);
            Logger.Debug(string.Format("USB Detail Info : {0}", usb_detail_info));

            return usb_detail_info;
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.EMenuItem.ViewInformation);
        }
    }
}
