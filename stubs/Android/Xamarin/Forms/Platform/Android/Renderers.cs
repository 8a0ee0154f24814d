// Stand-in for Xamarin.Forms.Platform.Android's renderers: an element's native view, created by
// the device for each element on screen whose type has an [ExportRenderer].
using System;
using System.ComponentModel;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        AView IVisualElementRenderer.View => this;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }

            Element = (TElement)element;
            Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Lays nothing out here, unlike Xamarin.Forms, which sizes the native control to the
        /// renderer.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            // Only kept here; Xamarin.Forms also adds the control as the renderer's child view.
            Control = control;
            (control as SurfaceView)?.Attach();
        }
    }

    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
        public BoxRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// Shows the label's text in a TextView.
    /// </summary>
    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control == null)
            {
                SetNativeControl(new TextView(Context));
            }

            // Only the text is copied here; Xamarin.Forms also maps font, color, alignment and
            // formatted text.
            Control.Text = e.NewElement?.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }
    }

    /// <summary>
    /// Shows the entry's text in an EditText, whose typed text reaches the entry. For
    /// Keyboard.Numeric it takes only what Xamarin.Forms' digits key listener does: digits, '-'
    /// and the decimal separator.
    /// </summary>
    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (Control == null)
            {
                SetNativeControl(new EditText(Context));
                Control.Typed += () => ((IElementController)Element).SetValueFromRenderer(Entry.TextProperty, Control.Text);
            }

            // Only the text and numeric keys are applied here; Xamarin.Forms also maps the
            // placeholder, colors, font and other keyboards.
            Control.Text = e.NewElement?.Text;
            Control.Keys = e.NewElement?.Keyboard == Keyboard.Numeric ? "0123456789-" + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator : null;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Entry.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }
    }
}
