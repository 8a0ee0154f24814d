/*
 * A BoxView carrying a corner radius and a detection rectangle as bindable properties, so
 * bindings, styles or XAML can set both and the Forms property system stores their values.
 */
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Barcode.Pcl
{
    public class BarcodeDetectionBox : BoxView
    {
        /// <summary>
        /// Unset, the radius reads as 0.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(BarcodeDetectionBox), default(double));

        /// <summary>
        /// Unset, the bounds read as a zero-size rectangle at the origin.
        /// </summary>
        public static readonly BindableProperty DetectionBoxBoundsProperty =
            BindableProperty.Create(nameof(DetectionBoxBounds), typeof(Rectangle), typeof(BarcodeDetectionBox), default(Rectangle));
        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Rectangle DetectionBoxBounds
        {
            get => (Rectangle)GetValue(DetectionBoxBoundsProperty);
            set => SetValue(DetectionBoxBoundsProperty, value);
        }
    }
}
