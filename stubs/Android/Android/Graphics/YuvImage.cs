// Stand-in for Mono.Android's Android.Graphics YuvImage, ImageFormatType and Format: a camera
// frame as a picture. No JPEG encoder can be had here, so CompressToJpeg writes the region's
// luminance as a binary PGM (P5) picture instead.
using System.IO;
using System.Text;

namespace Android.Graphics
{
    /// <summary>
    /// A surface's pixel format; only its name is used.
    /// </summary>
    public enum Format
    {
    }

    public enum ImageFormatType
    {
        Nv21 = 17
    }

    public class YuvImage
    {
        private readonly byte[] yuv;

        private readonly int width;

        public YuvImage(byte[] yuv, ImageFormatType format, int width, int height, int[] strides)
        {
            this.yuv = yuv;
            this.width = width;
        }

        /// <summary>
        /// Writes the rectangle's Y plane (the NV21 frame's first width x height bytes) as a
        /// grey picture; the quality does not matter to it.
        /// </summary>
        public bool CompressToJpeg(Rect rectangle, int quality, Stream stream)
        {
            var header = Encoding.ASCII.GetBytes($"P5\n{rectangle.Width()} {rectangle.Height()}\n255\n");
            stream.Write(header, 0, header.Length);
            for (var y = rectangle.Top; y < rectangle.Bottom; y++)
            {
                stream.Write(yuv, y * width + rectangle.Left, rectangle.Width());
            }

            return true;
        }
    }
}
