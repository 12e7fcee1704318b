using System;
using System.Collections.Generic;
using Pt41Lib.Data;
using Pt41Lib.Views;
using SharedProjectQuamemex.LocalizationManager;
using Xamarin.Forms;

namespace Pt41Lib.AppSpecificConstants
{
    public static class DataConstants
    {
        /// <summary>
        /// The zone's name, or empty while no zone is selected.
        /// </summary>
        static string SelectedZoneName()
        {
            return Pt41SpecificData.GetInstance().AppData?.SelectedProgramForEditing?.Name ?? "";
        }

        /// <summary>
        /// View type to top-bar title. The texts are read at each call, so a language change or a
        /// zone rename shows at the next title refresh.
        /// </summary>
        public static Dictionary<Type, Func<string>> GetTitleDict = new Dictionary<Type, Func<string>>
        {
            { typeof(ZonesMainListScroll), () => ((App)Application.Current).AppName },
            { typeof(ZoneDetailView), SelectedZoneName },
            { typeof(ProgramDetailView), SelectedZoneName },
            { typeof(DayDetailView), SelectedZoneName },
            { typeof(SettingsView), () => Pt41Strings.SettingsHeader },
            { typeof(ConstSettingsView), () => Pt41Strings.ConstantsSettings },
            { typeof(AboutDeviceView), () => Pt41Strings.AboutDevice },
            { typeof(WifiEtherStack), () => Pt41Strings.NetworkConfiguration },
            { typeof(WifiOrEtherSelectOldProtocolView), () => Pt41Strings.NetworkConfiguration },
            { typeof(FindNetworksOldProtocolView), () => Pt41Strings.NetworkConfiguration },
            { typeof(WifiEtherOldProtocolPasswordView), () => Pt41Strings.NetworkConfiguration },
            { typeof(AdvancedWifiSettingsOldProtocolView), () => Pt41Strings.NetworkConfiguration },
        };
    }
}
