using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.Views;
using Lanrovel.SmartProductInfo.Barcode.Pcl;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing;

[assembly: ExportRenderer(typeof(BarcodeScannerView), typeof(Lanrovel.SmartProductInfo.Barcode.Droid.BarcodeScannerViewRenderer))]

namespace Lanrovel.SmartProductInfo.Barcode.Droid
{
    /// <summary>
    /// Shows the camera preview and decodes its frames inside the detection box with ZXing.Net.
    /// </summary>
    public class BarcodeScannerViewRenderer : ViewRenderer<BarcodeScannerView, SurfaceView>, ISurfaceHolderCallback, Camera.IPreviewCallback
    {
        /// <summary>
        /// Trying harder reads every row of the detection box, not only those near its middle.
        /// </summary>
        private readonly BarcodeReaderGeneric reader = new BarcodeReaderGeneric { Options = { TryHarder = true } };

        /// <summary>
        /// The app also pauses and resumes the view from worker threads, so the camera is opened,
        /// released and its preview switched under this lock.
        /// </summary>
        private readonly object cameraLock = new object();

        private Camera camera;

        private bool isSurfaceReady;

        private bool isPreviewing;

        /// <summary>
        /// True from a frame's hand-over to the decoder until its events are raised, so frames
        /// that arrive meanwhile are dropped.
        /// </summary>
        private volatile bool isDecoding;

        public BarcodeScannerViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BarcodeScannerView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                e.OldElement.TorchOnOffRequested -= OnTorchOnOffRequested;
                ReleaseCamera();
            }

            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    var surfaceView = new SurfaceView(Context);
                    surfaceView.Holder.AddCallback(this);
                    SetNativeControl(surfaceView);
                }

                e.NewElement.TorchOnOffRequested += OnTorchOnOffRequested;
                if (e.NewElement.IsEnabled)
                {
                    OpenCamera();
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                // The camera is given back while the view is disabled, e.g. in the background.
                if (Element.IsEnabled)
                {
                    OpenCamera();
                }
                else
                {
                    ReleaseCamera();
                }
            }
            else if (e.PropertyName == BarcodeScannerView.IsPreviewActiveProperty.PropertyName)
            {
                UpdatePreview();
            }
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            isSurfaceReady = true;
            UpdatePreview();
        }

        public void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height)
        {
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            isSurfaceReady = false;
            UpdatePreview();
        }

        /// <summary>
        /// Takes a frame while the view is analyzing and scanning and no frame is being decoded.
        /// </summary>
        public void OnPreviewFrame(byte[] data, Camera camera)
        {
            var view = Element;
            if (view == null || !view.IsAnalyzing || !view.IsScanning || isDecoding)
            {
                return;
            }

            isDecoding = true;
            var size = camera.GetParameters().PreviewSize;
            var region = MapToFrame(view.DetectionBoxBounds, size.Width, size.Height);
            Task.Run(() => Decode(view, data, size.Width, size.Height, region));
        }

        private void Decode(BarcodeScannerView view, byte[] data, int width, int height, Rect region)
        {
            Result result = null;
            try
            {
                Device.BeginInvokeOnMainThread(view.SendFrameDecoding);
                var source = new PlanarYUVLuminanceSource(data, width, height, region.Left, region.Top, region.Width(), region.Height(), false);
                result = reader.Decode(source);
            }
            finally
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    view.SendFrameDecoded(result != null);
                    if (result != null)
                    {
                        view.SendBarcodeProcessing(result.Text);
                        view.Result = new BarcodeResult
                        {
                            Result = result.Text,
                            Format = result.BarcodeFormat.ToString(),
                            ImageData = GetImageData(data, width, height, region)
                        };
                        view.SendBarcodeProcessed(true);
                    }

                    isDecoding = false;
                });
            }
        }

        /// <summary>
        /// Maps the detection box from the view's pixels to the frame's; the whole frame while the
        /// box is empty.
        /// </summary>
        private Rect MapToFrame(Xamarin.Forms.Rectangle bounds, int frameWidth, int frameHeight)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0 || Width <= 0 || Height <= 0)
            {
                return new Rect(0, 0, frameWidth, frameHeight);
            }

            double scaleX = (double)frameWidth / Width;
            double scaleY = (double)frameHeight / Height;
            return new Rect(
                Math.Max(0, (int)(bounds.Left * scaleX)),
                Math.Max(0, (int)(bounds.Top * scaleY)),
                Math.Min(frameWidth, (int)(bounds.Right * scaleX)),
                Math.Min(frameHeight, (int)(bounds.Bottom * scaleY)));
        }

        /// <summary>
        /// The decoded region of the frame as a picture.
        /// </summary>
        private static byte[] GetImageData(byte[] data, int width, int height, Rect region)
        {
            using (var stream = new MemoryStream())
            {
                new YuvImage(data, ImageFormatType.Nv21, width, height, null).CompressToJpeg(region, 90, stream);
                return stream.ToArray();
            }
        }

        private void OpenCamera()
        {
            lock (cameraLock)
            {
                if (camera != null)
                {
                    return;
                }

                camera = Camera.Open();
                camera.SetPreviewCallback(this);
                UpdatePreview();
            }
        }

        private void ReleaseCamera()
        {
            lock (cameraLock)
            {
                if (camera == null)
                {
                    return;
                }

                camera.SetPreviewCallback(null);
                camera.StopPreview();
                camera.Release();
                camera = null;
                isPreviewing = false;
            }

            // The torch goes out with the camera, so the page is asked to switch it off.
            if (Element != null && Element.IsTorchOn)
            {
                Element.SendTorchOnOffRequestedInternally(false);
            }
        }

        /// <summary>
        /// The preview runs while the camera is open, the surface is ready and IsPreviewActive.
        /// </summary>
        private void UpdatePreview()
        {
            lock (cameraLock)
            {
                var shouldRun = camera != null && isSurfaceReady && Element != null && Element.IsPreviewActive;
                if (shouldRun && !isPreviewing)
                {
                    camera.SetPreviewDisplay(Control.Holder);
                    camera.StartPreview();
                    isPreviewing = true;
                }
                else if (!shouldRun && isPreviewing)
                {
                    camera?.StopPreview();
                    isPreviewing = false;
                }
            }
        }

        private void OnTorchOnOffRequested(object sender, bool on)
        {
            if (camera != null)
            {
                var parameters = camera.GetParameters();
                parameters.FlashMode = on ? Camera.Parameters.FlashModeTorch : Camera.Parameters.FlashModeOff;
                camera.SetParameters(parameters);
            }

            Element.IsTorchOn = on && camera != null;
        }
    }
}
