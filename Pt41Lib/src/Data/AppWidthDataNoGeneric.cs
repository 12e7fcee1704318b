/*
 * Creates the non-generic app data: the title lookup dictionary goes to the base constructor, and
 * the selected device starts with the given default device type.
 */
using System;
using System.Collections.Generic;
using SharedProjectQuamemex.Helpers.NavigationHelpers;
using SharedProjectQuamemex.LocalizationManager;
using WebModels;
using SharedProjectQuamemex.Data;

namespace Pt41Lib.Data
{
    public class AppWidthDataNoGeneric : AppWidthDataBaseNotGeneric
    {
        public AppWidthDataNoGeneric(Dictionary<Type, Func<string>> getTitleDict, Func<NavigationItem> getViewItemFunc, DeviceType defaultDeviceType) : base(getTitleDict)
        {
            SelectedDevice.DeviceType = defaultDeviceType;
        }
    }
}
