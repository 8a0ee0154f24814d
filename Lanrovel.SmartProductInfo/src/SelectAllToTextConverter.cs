/*
 * Switches one item's text between select all and deselect all from a bool binding. Both texts are
 * read from the resources on each call.
 */
using System;
using System.Globalization;
using Lanrovel.SmartProductInfo.Resources;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo
{
    /// <summary>
    /// The select-all item's text: Deselect all while all are selected.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SelectAllToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? SmartProductInfoResource.DeselectAll : SmartProductInfoResource.SelectAll;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One way only, so the item's text can't write a bool back.
            throw new NotImplementedException();
        }
    }
}
