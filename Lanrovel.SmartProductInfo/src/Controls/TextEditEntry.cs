using Xamarin.Forms;
using Lanrovel.SmartProductInfo.Resources;
using System;

namespace Lanrovel.SmartProductInfo.Controls
{
    /// <summary>
    /// Exposes entry options as bindable properties so XAML styles and bindings can set them. Each
    /// registered name must match its CLR property for bindings to resolve.
    /// </summary>
    public class TextEditEntry : Entry
    {
        public TextEditEntry()
        {
        }

        /// <summary>
        /// Defaults to Int32.MaxValue, so the length is effectively unlimited until MaxLength is
        /// set.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
         BindableProperty.Create("MaxLength", typeof(int), typeof(TextEditEntry), Int32.MaxValue);

        /// <summary>
        /// AllowNumberOnly and RestrictFullStop both default to false.
        /// </summary>
        public static readonly BindableProperty AllowNumberOnlyProperty =
         BindableProperty.Create("AllowNumberOnly", typeof(bool), typeof(TextEditEntry), false);

        public static readonly BindableProperty RestrictFullStopProperty =
         BindableProperty.Create("RestrictFullStop", typeof(bool), typeof(TextEditEntry), false);

        /// <summary>
        /// The default Thickness is zero on every side, so there is no inset unless one is set.
        /// </summary>
        public static readonly BindableProperty TextPaddingProperty =
         BindableProperty.Create("TextPadding", typeof(Thickness), typeof(TextEditEntry), new Thickness());

        /// <summary>
        /// The maximum text length for the string.
        /// </summary>
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// Allow only numbers in the string.
        /// </summary>
        public bool AllowNumberOnly
        {
            get { return (bool)GetValue(AllowNumberOnlyProperty); }
            set { SetValue(AllowNumberOnlyProperty, value); }
        }

        /// <summary>
        /// Restrict the ability of string to have a '.'
        /// </summary>
        public bool RestrictFullStop
        {
            get { return (bool)GetValue(RestrictFullStopProperty); }
            set { SetValue(RestrictFullStopProperty, value); }
        }

        /// <summary>
        /// Text in the Entry will be inset by this Thickness.
        /// </summary>
        public Thickness TextPadding
        {
            get { return (Thickness)GetValue(TextPaddingProperty); }
            set { SetValue(TextPaddingProperty, value); }
        }
    }
}
