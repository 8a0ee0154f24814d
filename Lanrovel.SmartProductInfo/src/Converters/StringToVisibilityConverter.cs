/*
 * Turns a string into a visibility flag that hides null, empty and whitespace-only text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Converters
{
    [Preserve(AllMembers = true)]
    public class StringToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast lets null through and IsNullOrWhiteSpace treats it as blank, so null gives
            // false. " abc " gives true and "   " gives false.
            if(string.IsNullOrWhiteSpace((string)value))
            {
                return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
