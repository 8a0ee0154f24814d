// Stand-in for Mono.Android's Android.Graphics: the rectangles, paint and canvas the renderers use.
using System;

namespace Android.Graphics
{
    public struct Color
    {
        public static Color Yellow => default(Color);
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8
    }

    public class Rect
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public class RectF
    {
        public RectF(Rect r)
        {
        }
    }

    public class Paint
    {
        public Color Color { get; set; }

        public bool AntiAlias { get; set; }

        public float StrokeWidth { get; set; }

        public void SetStyle(Style style)
        {
        }

        /// <summary>
        /// A class with static members, as the binding of Java's enum is.
        /// </summary>
        public sealed class Style
        {
            private Style()
            {
            }

            public static Style Stroke { get; } = new Style();
        }
    }

    /// <summary>
    /// The device shows no pixels, so drawing leaves no trace.
    /// </summary>
    public class Canvas
    {
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
        }
    }
}
