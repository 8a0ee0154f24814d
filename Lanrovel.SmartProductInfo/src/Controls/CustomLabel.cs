/*
 * A Label whose text colour follows a selection flag. A change to any of the three bindable
 * properties calls one shared handler, which recomputes TextColor from their current values, so
 * the order they are set in doesn't matter.
 */
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Controls
{
    /// <summary>
    /// A label whose text colour is ColorSelected while IsSelected, else ColorNormal.
    /// </summary>
    public class CustomLabel : Label
    {
        /// <summary>
        /// The handler fires only on an actual change, so a label with none of the three set keeps
        /// the TextColor given to it directly or by a style.
        /// </summary>
        public static readonly BindableProperty ColorNormalProperty =
            BindableProperty.Create(nameof(ColorNormal), typeof(Color), typeof(CustomLabel), Color.Default, propertyChanged: OnColorChanged);

        public static readonly BindableProperty ColorSelectedProperty =
            BindableProperty.Create(nameof(ColorSelected), typeof(Color), typeof(CustomLabel), Color.Default, propertyChanged: OnColorChanged);

        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(CustomLabel), false, propertyChanged: OnColorChanged);

        public Color ColorNormal
        {
            get => (Color)GetValue(ColorNormalProperty);
            set => SetValue(ColorNormalProperty, value);
        }

        public Color ColorSelected
        {
            get => (Color)GetValue(ColorSelectedProperty);
            set => SetValue(ColorSelectedProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        private static void OnColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var label = (CustomLabel)bindable;
            // Overwrites any TextColor set elsewhere, for example from a style, whenever one of
            // the three properties changes.
            label.TextColor = label.IsSelected ? label.ColorSelected : label.ColorNormal;
        }
    }
}
