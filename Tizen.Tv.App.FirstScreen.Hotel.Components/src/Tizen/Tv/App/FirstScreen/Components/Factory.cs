using Tizen.Tv.App.FirstScreen.Components.Apps;
using Tizen.Tv.App.FirstScreen.Components.LiveTV;
using Tizen.Tv.App.FirstScreen.Components.Search;
using Tizen.Tv.App.FirstScreen.Components.Setting;
using Tizen.Tv.App.FirstScreen.Components.Source;
using Tizen.Tv.App.FirstScreen.Components.Web;
using HotelComp = Tizen.Tv.App.FirstScreen.Hotel.Components;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /// <summary>
    /// Registers the hotel components. The component manager's second pass loads this plug-in after the base ones,
    /// so each hotel class takes its base class's id at a higher version, which replaces the base registration.
    /// </summary>
    public sealed class Factory : IComponentFactory
    {
        private const int HOTEL_VERSION = 2;

        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            cvm.Add(ComponentAppLayer.CLASS_ID, new ComponentAgent(HotelComp.AppLayer.CompHotelAppLayer.Alloc, HOTEL_VERSION));
            cvm.Add(CompWebApp.CLASS_ID, new ComponentAgent(HotelComp.Home.CompHotelHome.Alloc, HOTEL_VERSION));
            cvm.Add(CompWebAppTile.CLASS_ID, new ComponentAgent(HotelComp.Home.CompHotelHomeTile.Alloc, HOTEL_VERSION));
            cvm.Add(CompApps.CLASS_ID, new ComponentAgent(HotelComp.Apps.CompHotelApps.Alloc, HOTEL_VERSION));
            cvm.Add(CompSearch.CLASS_ID, new ComponentAgent(HotelComp.Search.CompHotelSearch.Alloc, HOTEL_VERSION));
            cvm.Add(CompFuncLayerTvApp.CLASS_ID, new ComponentAgent(HotelComp.LiveTV.CompHotelFuncLayerTvApp.Alloc, HOTEL_VERSION));
            cvm.Add(CompSourceUsb.CLASS_ID, new ComponentAgent(HotelComp.Source.CompHotelSourceUsb.Alloc, HOTEL_VERSION));
            cvm.Add(CompSetting.CLASS_ID, new ComponentAgent(HotelComp.Setting.CompHotelSetting.Alloc, HOTEL_VERSION));
            cvm.Add(CompSettingLayer.CLASS_ID, new ComponentAgent(HotelComp.Setting.CompHotelSettingLayer.Alloc, HOTEL_VERSION));
            cvm.Add(HotelComp.Setting.CompHotelSettingLanguage.CLASS_ID, new ComponentAgent(HotelComp.Setting.CompHotelSettingLanguage.Alloc, HOTEL_VERSION));
            return true;
        }
    }
}
