/*
 * Provides a fixed list of four language names, exposed as a public field, for a picker; the
 * constructor does no work.
 */
using Pt41Lib.AppSpecificClases;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.Helpers.NavigationHelpers;
using SharedProjectQuamemex.SharedConstants;
using SharedProjectQuamemex.ValueConverters;
using SharedProjectQuamemex.Views;
using System.Collections.Generic;

namespace Pt41Lib.ViewModels
{
    public class AboutDeviceViewModel: ViewModelBase
    {
        public AboutDeviceViewModel ()
        {
        }

        /// <summary>
        /// The order of the names is the order in which the picker shows them.
        /// </summary>
        public List<string> LanguagesPickerItems = new List<string>()
        {
            "English", "Česky", "Polski", "Deutsch"
        };
    }
}
