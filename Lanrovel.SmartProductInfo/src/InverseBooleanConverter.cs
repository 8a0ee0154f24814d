/*
 * Gives true for false and false for true, one way only. ConvertBack throws, so a two-way binding
 * through this converter fails when the target writes back.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo
{
    /// <summary>
    /// Negates a bool.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
