/*
 * A BoxView whose fill follows a selection flag. A change to any of the three bindable properties
 * calls one shared handler, which recomputes Color from the current values of all three, so the
 * order they are set in doesn't matter.
 */
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Controls
{
    /// <summary>
    /// A box whose colour is ColorSelected while IsSelected, else ColorNormal.
    /// </summary>
    public class CustomBoxView : BoxView
    {
        /// <summary>
        /// The handler runs only when a value actually changes, so a box with none of the three set
        /// keeps whatever Color it was given directly.
        /// </summary>
        public static readonly BindableProperty ColorNormalProperty =
            BindableProperty.Create(nameof(ColorNormal), typeof(Color), typeof(CustomBoxView), Color.Default, propertyChanged: OnColorChanged);

        public static readonly BindableProperty ColorSelectedProperty =
            BindableProperty.Create(nameof(ColorSelected), typeof(Color), typeof(CustomBoxView), Color.Default, propertyChanged: OnColorChanged);

        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(CustomBoxView), false, propertyChanged: OnColorChanged);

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
            var box = (CustomBoxView)bindable;
            // Reads both colours each time. For example, with IsSelected true and ColorSelected
            // red the box is red, even if ColorNormal was the last one changed.
            box.Color = box.IsSelected ? box.ColorSelected : box.ColorNormal;
        }
    }
}
