/*
 * XAML markup extension that looks up Text as a key in SmartProductInfoResource for the current
 * culture; a null Text yields null.
 */
using System;
using Xamarin.Forms.Xaml;

namespace Lanrovel.SmartProductInfo.Resources
{
    [Xamarin.Forms.ContentProperty("Text")]
    [Preserve(AllMembers = true)]
    public class TranslateExtension : IMarkupExtension
    {
        public TranslateExtension() { }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return null;
            // A key missing from the resources gives null.
            return SmartProductInfoResource.ResourceManager.GetString(Text, System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
