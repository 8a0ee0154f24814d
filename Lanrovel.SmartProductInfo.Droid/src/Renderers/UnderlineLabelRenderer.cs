/*
 * Sets or clears the underline bit in the native TextView's paint flags to follow the shared
 * UnderlineLabel's ShowUnderline. This happens once when an element is attached and again whenever
 * that property changes.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Lanrovel.SmartProductInfo.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(UnderlineLabel), typeof(Lanrovel.SmartProductInfo.Droid.Renderers.UnderlineLabelRenderer))]

namespace Lanrovel.SmartProductInfo.Droid.Renderers
{
    /// <summary>
    /// Underlines the label's text while ShowUnderline is set.
    /// </summary>
    public class UnderlineLabelRenderer : LabelRenderer
    {
        public UnderlineLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            UpdateUnderline();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == UnderlineLabel.ShowUnderlineProperty.PropertyName)
            {
                UpdateUnderline();
            }
        }

        private void UpdateUnderline()
        {
            // Returns while there is no native control or the element is a plain Label, so only
            // UnderlineLabel elements are affected.
            if (Control == null || !(Element is UnderlineLabel label))
            {
                return;
            }

            // Only the UnderlineText bit is changed, so other paint flags stay as they were, and
            // setting the bit when it is already set leaves it set.
            Control.PaintFlags = label.ShowUnderline
                ? Control.PaintFlags | PaintFlags.UnderlineText
                : Control.PaintFlags & ~PaintFlags.UnderlineText;
        }
    }
}
