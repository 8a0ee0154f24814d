/*
 * Draws a BarcodeDetectionBox on Android as a yellow, anti-aliased, 5-pixel outlined rounded
 * rectangle 400 pixels tall and as wide as the view. OnElementChanged sets up the paint and
 * enables drawing. OnLayout computes the rectangle and writes it back to the element's
 * DetectionBoxBounds. Draw then strokes that stored rectangle, so it depends on both earlier steps
 * having run.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Lanrovel.SmartProductInfo.Barcode.Pcl;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(BarcodeDetectionBox), typeof(Lanrovel.SmartProductInfo.Barcode.Droid.BarcodeDetectionBoxRenderer))]

namespace Lanrovel.SmartProductInfo.Barcode.Droid
{
    public class BarcodeDetectionBoxRenderer : BoxRenderer
    {
        private Rect detectionBoxRectangle;

        private Paint detectionBoxPaint;


        public BarcodeDetectionBoxRenderer(Context context) : base(context)
        {
        }


        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            // Without this, Android skips this view's own drawing, and the overridden Draw would
            // not show the box.
            SetWillNotDraw(false);

            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

            detectionBoxPaint = new Paint
            {
                Color = global::Android.Graphics.Color.Yellow,
                AntiAlias = true
            };
            
            detectionBoxPaint.SetStyle(Paint.Style.Stroke);
            detectionBoxPaint.StrokeWidth = 5;

            Invalidate();
        }


        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            
            // Only corner-radius changes force a redraw, because the rectangle itself is
            // recomputed on layout.
            if (e.PropertyName == BarcodeDetectionBox.CornerRadiusProperty.PropertyName)
            {
                Invalidate();
            }
        }


        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }


        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            detectionBoxRectangle = GetDetectionBoxRect();

            var barcodeBox = Element as BarcodeDetectionBox;
            // Assigning an empty rectangle first makes the next assignment differ from the current
            // value, so listeners are notified even when the bounds are unchanged.
            barcodeBox.DetectionBoxBounds = new global::Xamarin.Forms.Rectangle(0, 0, 0, 0);
            barcodeBox.DetectionBoxBounds = new global::Xamarin.Forms.Rectangle(
                detectionBoxRectangle.Left,
                detectionBoxRectangle.Top,
                detectionBoxRectangle.Width(),
                detectionBoxRectangle.Height());
        }


        private Rect GetDetectionBoxRect()
        {
            var box = new Rect();

            GetDrawingRect(box);

            var boxHeight = 400d;

            // The box is centred on half of the drawing rectangle's bottom edge. For example,
            // Bottom 1000 gives 500 - 200 = 300, so the box spans pixels 300 to 700.
            var padding = (box.Bottom / 2) - boxHeight / 2;

            return new Rect(box.Left, (int)padding, box.Right, (int)padding + (int)boxHeight);
        }


        public override void Draw(global::Android.Graphics.Canvas canvas)
        {
            var barcodeBox = Element as BarcodeDetectionBox;
            // Converts CornerRadius from element units to pixels using the ratio of pixel width to
            // element width. For example, 1080 px / 360 × 10 = 30 px.
            var cornerRadiusPx = (float)(this.detectionBoxRectangle.Width() / barcodeBox.Width * barcodeBox.CornerRadius);

            canvas.DrawRoundRect(new RectF(this.detectionBoxRectangle), cornerRadiusPx, cornerRadiusPx, this.detectionBoxPaint);
        }
    }
}
