using System.Collections.Generic;
using Pt41Lib.ViewModels;
using Pt41Lib.Views;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.SharedConstants;
using SharedProjectQuamemex.VisualElementsNoSkiaEfModels;

namespace Pt41Lib.Helpers
{
    public static class TopStackItems
    {
        /// <summary>
        /// The top-bar buttons, each with the views it belongs to: settings and connect on the zone
        /// list, rename and copy program on the zone, copy program on its week, copy day on a day.
        /// </summary>
        public static List<TopStackNavigationView> GetTopStackImages(MainPageViewModel vm)
        {
            var copyImage = SharedVisualConstants.GetImageSource("copy", "png");
            return new List<TopStackNavigationView>
            {
                new TopStackNavigationView(Pt41Strings.SettingsHeader, SharedVisualConstants.SetConstsImageSource, vm.GoToSettingsCommand, typeof(ZonesMainListScroll)),
                new TopStackNavigationView(Pt41Strings.Connect, SharedVisualConstants.NetworkImageSource, vm.ConnectCommand, typeof(ZonesMainListScroll)),
                new TopStackNavigationView(Pt41Strings.Rename, SharedVisualConstants.EditImageSource, vm.RenameZoneCommand, typeof(ZoneDetailView)),
                new TopStackNavigationView(Pt41Strings.CopyProgramTitle, copyImage, vm.CopyZoneCommand, typeof(ZoneDetailView), typeof(ProgramDetailView)),
                new TopStackNavigationView(Pt41Strings.CopyDayToTitle, copyImage, vm.CopyDayCommand, typeof(DayDetailView)),
            };
        }
    }
}
