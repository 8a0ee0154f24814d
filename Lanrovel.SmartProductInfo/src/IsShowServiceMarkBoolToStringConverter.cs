/*
 * Turns a bool binding into the error line under the service mark field, with the text looked up
 * in the resources on every call.
 */
using System;
using System.Globalization;
using Lanrovel.SmartProductInfo.Resources;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo
{
    /// <summary>
    /// True gives the service mark's error text, false none.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class IsShowServiceMarkBoolToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // False gives an empty string rather than null, so the bound text is cleared. A null
            // or non-bool value throws on the cast.
            return (bool)value ? SmartProductInfoResource.InvalidServiceMarkText : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
