/*
 * Converts a bool into the image for the select-all button: true gives the deselect-all icon and
 * false the select-all icon. Converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Lanrovel.SmartProductInfo;

namespace Lanrovel.SmartProductInfo.Converters
{
    [Preserve(AllMembers = true)]
    public class SelectAllImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed directly, so a null or non-bool binding value throws instead of
            // choosing an icon.
            if ((bool)value)
            {
                return ImageSource.FromFile("ic_deselect_all.png");
            }
            else
            {
                return ImageSource.FromFile("ic_select_all.png");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
