// Stand-in for Mono.Android's Android.Views: a view with its layout, measuring and drawing, and a
// view group with its layout parameters.
using Android.Content;
using Android.Graphics;
using Android.OS;

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public bool WillNotDraw { get; private set; }

        /// <summary>
        /// Set by Invalidate, cleared when the device draws the view.
        /// </summary>
        public bool IsDirty { get; set; } = true;

        public bool IsLaidOut { get; private set; }

        public IBinder WindowToken => null;

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public void SetWillNotDraw(bool willNotDraw)
        {
            WillNotDraw = willNotDraw;
        }

        public void Invalidate()
        {
            IsDirty = true;
        }

        /// <summary>
        /// The device shows no pixels, so the padding leaves no trace.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void GetDrawingRect(Rect outRect)
        {
            outRect.Set(0, 0, Width, Height);
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        /// <summary>
        /// Places the view in its parent; OnLayout hears whether the bounds changed.
        /// </summary>
        public void Layout(int l, int t, int r, int b)
        {
            var changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            IsLaidOut = true;
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
        }
    }

    public abstract class ViewGroup : View
    {
        protected ViewGroup(Context context) : base(context)
        {
            // As on Android, a view group draws nothing until told otherwise.
            SetWillNotDraw(true);
        }

        protected abstract override void OnLayout(bool changed, int l, int t, int r, int b);

        public class LayoutParams
        {
            public const int MatchParent = -1;

            public LayoutParams(int width, int height)
            {
            }
        }
    }
}
