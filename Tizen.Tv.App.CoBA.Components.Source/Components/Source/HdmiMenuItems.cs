/*
 * Defines the context-menu entries for a source tile, each tied to one
 * SourceMenuCreator.MenuItemType and an ID string. Each constructor sets its identity fields and
 * then calls Update, so Title is filled from ResourceSource before the item is ever shown. On
 * selection, each item first runs the base OnSelected, then launches an app through AppLauncher,
 * invokes a ServiceManager popup service with a "uiJson" payload, or calls a delegate supplied by
 * the owning component. Items that depend on a delegate read their data only when selected, not
 * when built.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    /// <summary>
    /// Menu item that hands Add to Home to the owning component's delegate.
    /// </summary>
    public sealed class AddToHomMenuItem : SourceMenuItemBase
    {
        /// <summary>
        /// Settable after construction, so the delegate called on selection is whichever one is
        /// assigned last.
        /// </summary>
        public DelegateAddToHome Handler { get; set; } = null;

        public AddToHomMenuItem(DelegateAddToHome handler)
        {
            ID = "AddToHome";
            VoiceType = VoiceMenuType.AddToHome;
            this.Handler = handler;
            this.SourceMenuType = SourceMenuCreator.MenuItemType.AddToHome;

            // Update only reads a resource title, so calling it again later re-reads Title without
            // other side effects.
            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // Handler is not checked; a null delegate throws on selection.
            this.Handler.Invoke();
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.AddToHome);
        }
    }

    /// <summary>
    /// Takes no delegate and sets no VoiceType, so its selection does not depend on the owning
    /// component.
    /// </summary>
    public sealed class AnynetPlusMenuItem : SourceMenuItemBase
    {
        public AnynetPlusMenuItem()
        {
            ID = "AnynetPlus";
            this.SourceMenuType = SourceMenuCreator.MenuItemType.AnynetPlus;

            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();

            Dictionary<string, string> payload = new Dictionary<string, string>
            {
                { "wnd", "homemenu" }
            };
            // The HDMI-CEC app is opened straight on its home menu window.
            AppLauncher.LaunchApp("org.tizen.hdmicec", payload, false);
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.AnynetPlus);
        }
    }

    public sealed class EditMenuItem : SourceMenuItemBase
    {
        public DelegateGetPayloadForEditMenu Handler { get; set; } = null;
        /// <summary>
        /// Kept for the edit KPI report only.
        /// </summary>
        private Component parent = null;
        /// <summary>
        /// Holds the edit payload between UpdateEditInfomation and OnOk, which needs it to apply
        /// the result.
        /// </summary>
        Dictionary<string, string> payload = null;

        /// <summary>
        /// The component is used only for the KPI call in OnSelected.
        /// </summary>
        public EditMenuItem(Component component, DelegateGetPayloadForEditMenu handler)
        {
            ID = "Edit";
            this.parent = component;
            this.Handler = handler;
            this.SourceMenuType = SourceMenuCreator.MenuItemType.Edit;

            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();
            // The KPI report is sent before the service check, so it is counted even when the
            // popup cannot be shown.
            KPIManager.SendEditAccelerator(parent);

            // Fills this.payload, so it must run before the popup is invoked.
            string uiJson = UpdateEditInfomation();
            // This local dictionary hides the field of the same name; it carries only the rendered
            // uiJson, while the field keeps the raw data from Handler.
            Dictionary<string, string> payload = new Dictionary<string, string>
            {
                { "uiJson", uiJson }
            };
            // When the service is not ready, OnOk is never called, so this.payload stays set until
            // the next selection overwrites it through Handler.
            if (Singleton<ServiceManager>.GetInstance().IsServiceReady("launch_edit_source_popup"))
            {
                Singleton<ServiceManager>.GetInstance().InvokeService("launch_edit_source_popup", payload, OnOk);
            }
            else
            {
                FSLogger.Error("launch_edit_source_popup service is not ready");
            }
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.Edit);
        }

        public string UpdateEditInfomation()
        {
            // The delegate writes straight into the field through its out parameter, replacing any
            // payload left from an earlier selection.
            Handler(out this.payload);
            return ResourceSource.EditMenu(this.payload);
        }

        /// <summary>
        /// Callback of the edit popup; clears the payload so a later OK cannot reuse it.
        /// </summary>
        public void OnOk(object result)
        {
            // Calls ToString on the popup result and passes that string together with the saved
            // payload, which needs a non-null result.
            CompSourceCommon.SetEditInfo(this.payload, result.ToString());
            this.payload = null;
        }
    }

    public sealed class SetUpTVMenuItem : SourceMenuItemBase
    {
        /// <summary>
        /// The delegate supplies the launch payload for the setup wizard and is called only when no
        /// popup is shown.
        /// </summary>
        public DelegateGetPayloadForSetUpTVMenu Handler { get; set; } = null;

        public SetUpTVMenuItem(DelegateGetPayloadForSetUpTVMenu handler)
        {
            ID = "SetUpTV";
            this.Handler = handler;
            this.SourceMenuType = SourceMenuCreator.MenuItemType.SetUpTV;

            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // When ShowPopup returns true its popup takes over and the wizard is not launched.
            bool valsalinSoftware = Valsalin.ShowPopup();
            if (valsalinSoftware)
            {
                // Nothing to do.
            }
            else
            {
                // The payload is requested on each selection, so it reflects the component's state
                // at that moment.
                Handler(out Dictionary<string, string> payloadLaunchApp);
                AppLauncher.LaunchApp("org.tizen.wizard", payloadLaunchApp, false);
            }
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.SetUpTV);
        }
    }

    public sealed class UniversalRemotMenuItemMenuItem : SourceMenuItemBase
    {
        public UniversalRemotMenuItemMenuItem()
        {
            ID = "UniversalRemote";
            this.SourceMenuType = SourceMenuCreator.MenuItemType.UniversalRemote;
            Update();
        }
        public override void OnSelected()
        {
            base.OnSelected();

            // As with TV setup, a true ShowPopup result stops the remote app launch.
            bool valsalinSoftware = Valsalin.ShowPopup();
            if (valsalinSoftware)
            {
                // Nothing to do.
            }
            else
            {
                // Launches without extra launch data, unlike the wizard and the HDMI-CEC app.
                AppLauncher.LaunchApp("org.tizen.mbr-app", null, false);
            }
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.UniversalRemote);
        }
    }

    public sealed class ViewInformationMenuItem : SourceMenuItemBase
    {
        /// <summary>
        /// Supplies the USB detail data that UpdateViewInformation turns into uiJson.
        /// </summary>
        public DelegateGetDetailInformation Handler { get; set; } = null;

        public ViewInformationMenuItem(DelegateGetDetailInformation handler)
        {
            ID = "ViewInformation";
            VoiceType = VoiceMenuType.Information;
            this.Handler = handler;
            this.SourceMenuType = SourceMenuCreator.MenuItemType.ViewInformation;

            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // Like the edit item, the KPI report is sent even when the detail service is not
            // ready.
            KPIManager.SendSelectViewInfo();

            string uiJson = UpdateViewInformation();
            Dictionary<string, string> payload = new Dictionary<string, string>
            {
                { "uiJson", uiJson }
            };
            if (Singleton<ServiceManager>.GetInstance().IsServiceReady("launch_usb_detail_info"))
            {
                // No callback; the detail popup reports nothing back.
                Singleton<ServiceManager>.GetInstance().InvokeService("launch_usb_detail_info", payload, null);
            }
            else
            {
                // On this branch the uiJson built above is discarded and nothing is shown.
                FSLogger.Error("launch_usb_detail_info service is not ready");
            }
        }

        /// <summary>
        /// Calls the delegate, converts its out value to a JSON string through ResourceSource, and
        /// logs that string before returning it, so each selection builds fresh data.
        /// </summary>
        public string UpdateViewInformation()
        {
            Handler(out ResourceSource.UsbDetailInfo usbDetailInfo);
            string uiJson = ResourceSource.UsbDetailInfoResource(usbDetailInfo);
            FSLogger.Debug("USB Detail Info : " + uiJson);
            return uiJson;
        }

        /// <summary>
        /// The title is fixed per item type and does not depend on the USB data.
        /// </summary>
        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.ViewInformation);
        }
    }
}
