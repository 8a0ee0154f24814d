// Part of the stand-in device: the camera's image sensor. The user's `scan FILE` shows it a
// binary PGM (P5, 8-bit grey) picture, which reaches the open camera's preview as one NV21 frame.
using System;
using System.IO;
using System.Text;
using Android.Hardware;

namespace StandIn
{
    public static class CameraSensor
    {
        /// <summary>
        /// The camera's state as the screen shows it: closed, or its preview and torch.
        /// </summary>
        public static string State
        {
            get
            {
                var camera = Camera.Opened;
                return camera == null ? "camera closed"
                    : $"preview {(camera.IsPreviewing ? "on" : "off")}, torch {(camera.IsTorchOn ? "on" : "off")}";
            }
        }

        /// <summary>
        /// Delivers the picture, at its size, as one NV21 frame: the grey bytes as the Y plane,
        /// then the interleaved VU plane at 128 (no colour). Nothing while the camera is closed
        /// or its preview stopped.
        /// </summary>
        public static void Capture(string file)
        {
            var camera = Camera.Opened;
            if (camera == null || !camera.IsPreviewing)
            {
                Phone.Report(camera == null ? "the camera is closed: no frame" : "the camera's preview is stopped: no frame");
                return;
            }

            byte[] frame;
            int width, height;
            try
            {
                var bytes = File.ReadAllBytes(file);
                var position = 0;
                var fields = new string[4];
                for (var i = 0; i < fields.Length; i++)
                {
                    fields[i] = HeaderField(bytes, ref position);
                }

                width = int.Parse(fields[1]);
                height = int.Parse(fields[2]);
                if (fields[0] != "P5" || fields[3] != "255" || bytes.Length < position + 1 + width * height)
                {
                    throw new InvalidDataException("not a binary 8-bit PGM (P5) picture");
                }

                frame = new byte[width * height + 2 * ((width + 1) / 2) * ((height + 1) / 2)];
                Array.Copy(bytes, position + 1, frame, 0, width * height);
                Array.Fill(frame, (byte)128, width * height, frame.Length - width * height);
            }
            catch (Exception ex) when (ex is IOException || ex is FormatException || ex is IndexOutOfRangeException || ex is UnauthorizedAccessException)
            {
                Phone.Report("cannot read " + file + ": " + ex.Message);
                return;
            }

            camera.PreviewSize = new Camera.Size(width, height);
            Phone.Report($"camera frame {width}x{height}");
            camera.Deliver(frame);
        }

        /// <summary>
        /// The next field of the PGM header, past white space and # comments.
        /// </summary>
        private static string HeaderField(byte[] bytes, ref int position)
        {
            while (char.IsWhiteSpace((char)bytes[position]) || bytes[position] == '#')
            {
                if (bytes[position] == '#')
                {
                    while (bytes[position] != '\n')
                    {
                        position++;
                    }
                }

                position++;
            }

            var start = position;
            while (!char.IsWhiteSpace((char)bytes[position]))
            {
                position++;
            }

            return Encoding.ASCII.GetString(bytes, start, position - start);
        }
    }
}
