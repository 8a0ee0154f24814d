using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Controls
{
    public class UnderlineLabel : Label
    {
        /// <summary>
        /// Registered as "ShowUnderline", and named after it with "Property", because XAML
        /// bindings and style setters look the field up by the CLR property's name.
        /// </summary>
        public static readonly BindableProperty ShowUnderlineProperty =
            BindableProperty.Create("ShowUnderline", typeof(bool), typeof(UnderlineLabel), false);

        public bool ShowUnderline
        {
            get { return (bool)GetValue(ShowUnderlineProperty); }
            set { SetValue(ShowUnderlineProperty, value); }
        }
    }
}
