// Stand-in for Mono.Android's Android.Hardware.Camera: the phone's back camera, with its preview
// and torch. The frames come from StandIn.CameraSensor; the device prints the torch's changes.
using System;
using Android.Views;
using StandIn;

namespace Android.Hardware
{
    public class Camera
    {
        private IPreviewCallback previewCallback;

        private string flashMode = Parameters.FlashModeOff;

        private Camera()
        {
        }

        /// <summary>
        /// The open camera, else null; there is one, and it opens once at a time.
        /// </summary>
        internal static Camera Opened { get; private set; }

        internal bool IsPreviewing { get; private set; }

        internal bool IsTorchOn => flashMode == Parameters.FlashModeTorch;

        internal Size PreviewSize { get; set; } = new Size(640, 480);

        /// <summary>
        /// As on Android, fails while the camera is open or not allowed.
        /// </summary>
        public static Camera Open()
        {
            if (Opened != null || !Phone.IsGranted("android.permission.CAMERA"))
            {
                throw new InvalidOperationException("Fail to connect to camera service");
            }

            Opened = new Camera();
            return Opened;
        }

        public void SetPreviewCallback(IPreviewCallback cb)
        {
            previewCallback = cb;
        }

        /// <summary>
        /// The device shows no pixels, so the preview leaves no trace on its screen.
        /// </summary>
        public void SetPreviewDisplay(ISurfaceHolder holder)
        {
        }

        public void StartPreview()
        {
            IsPreviewing = true;
        }

        public void StopPreview()
        {
            IsPreviewing = false;
        }

        /// <summary>
        /// Frees the camera; the torch goes out with it.
        /// </summary>
        public void Release()
        {
            if (IsTorchOn)
            {
                Phone.Report("torch off");
            }

            previewCallback = null;
            IsPreviewing = false;
            Opened = null;
        }

        public Parameters GetParameters()
        {
            return new Parameters { FlashMode = flashMode, PreviewSize = PreviewSize };
        }

        public void SetParameters(Parameters @params)
        {
            if (@params.FlashMode != flashMode)
            {
                flashMode = @params.FlashMode;
                Phone.Report(IsTorchOn ? "torch on" : "torch off");
            }
        }

        /// <summary>
        /// Hands a frame to the preview callback while the preview runs.
        /// </summary>
        internal void Deliver(byte[] frame)
        {
            previewCallback?.OnPreviewFrame(frame, this);
        }

        public interface IPreviewCallback
        {
            void OnPreviewFrame(byte[] data, Camera camera);
        }

        public class Parameters
        {
            public const string FlashModeOff = "off";

            public const string FlashModeTorch = "torch";

            public string FlashMode { get; set; }

            public Size PreviewSize { get; internal set; }
        }

        public class Size
        {
            internal Size(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; }

            public int Height { get; }
        }
    }
}
