using System;
using System.Globalization;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo
{
    /// <summary>
    /// The Reset icon while a setting differs from its default (false), none otherwise.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BoolToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? null : ImageSource.FromFile("ic_reset.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
