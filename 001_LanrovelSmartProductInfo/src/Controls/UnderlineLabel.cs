using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Controls
{
    public class UnderlineLabel : Label
    {
        /// <summary>
        /// Registered as "ShowUnderline", not "Underline", because the name must match the CLR
        /// property below.
        /// </summary>
        public static readonly BindableProperty UnderlineProperty =
            BindableProperty.Create("ShowUnderline", typeof(bool), typeof(UnderlineLabel), false);

        public bool ShowUnderline
        {
            get { return (bool)GetValue(UnderlineProperty); }
            set { SetValue(UnderlineProperty, value); }
        }
    }
}
