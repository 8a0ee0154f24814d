/*
 * Turns service-mark text into a visibility flag: any non-empty string gives true, while null and
 * the empty string give false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Converters
{
    [Preserve(AllMembers = true)]
    public class ServiceMarkTextToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only null or a string is accepted, and any other type throws
            // NotImplementedException. Whitespace counts as text here, so " " gives true.
            if(value == null || value is string)
            {
                var strValue = value as string;
                if (strValue == null || strValue.Equals(String.Empty))
                {
                    return false;
                }
                return true;
            }
            else
                throw new NotImplementedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
