using System;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.Barcode.Pcl
{
    /// <summary>
    /// The camera view that decodes barcodes; the platform renderer does the work and raises the
    /// events through the Send methods.
    /// </summary>
    public class BarcodeScannerView : View
    {
        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(BarcodeScannerView), false);

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(BarcodeScannerView), false);

        /// <summary>
        /// The preview runs unless it is switched off.
        /// </summary>
        public static readonly BindableProperty IsPreviewActiveProperty =
            BindableProperty.Create(nameof(IsPreviewActive), typeof(bool), typeof(BarcodeScannerView), true);

        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(BarcodeScannerView), false);

        public static readonly BindableProperty ResultProperty =
            BindableProperty.Create(nameof(Result), typeof(BarcodeResult), typeof(BarcodeScannerView), null);

        /// <summary>
        /// The region, in the renderer's pixels, that is decoded; empty means the whole frame.
        /// </summary>
        public static readonly BindableProperty DetectionBoxBoundsProperty =
            BindableProperty.Create(nameof(DetectionBoxBounds), typeof(Rectangle), typeof(BarcodeScannerView), default(Rectangle));

        public event EventHandler OnFrameDecoding;

        public event EventHandler<bool> OnFrameDecoded;

        public event EventHandler<string> OnBarcodeProcessing;

        public event EventHandler<bool> OnBarcodeProcessed;

        /// <summary>
        /// Raised when the renderer itself has to switch the torch.
        /// </summary>
        public event EventHandler<bool> TorchOnOffRequestedInternally;

        /// <summary>
        /// Raised by RequestTorchOnOff for the renderer.
        /// </summary>
        public event EventHandler<bool> TorchOnOffRequested;

        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public bool IsPreviewActive
        {
            get => (bool)GetValue(IsPreviewActiveProperty);
            set => SetValue(IsPreviewActiveProperty, value);
        }

        public bool IsTorchOn
        {
            get => (bool)GetValue(IsTorchOnProperty);
            set => SetValue(IsTorchOnProperty, value);
        }

        public BarcodeResult Result
        {
            get => (BarcodeResult)GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        public Rectangle DetectionBoxBounds
        {
            get => (Rectangle)GetValue(DetectionBoxBoundsProperty);
            set => SetValue(DetectionBoxBoundsProperty, value);
        }

        /// <summary>
        /// Asks the renderer to switch the torch on or off; IsTorchOn follows once it did.
        /// </summary>
        public void RequestTorchOnOff(bool on)
        {
            TorchOnOffRequested?.Invoke(this, on);
        }

        public void SendFrameDecoding()
        {
            OnFrameDecoding?.Invoke(this, EventArgs.Empty);
        }

        public void SendFrameDecoded(bool found)
        {
            OnFrameDecoded?.Invoke(this, found);
        }

        public void SendBarcodeProcessing(string text)
        {
            OnBarcodeProcessing?.Invoke(this, text);
        }

        public void SendBarcodeProcessed(bool success)
        {
            OnBarcodeProcessed?.Invoke(this, success);
        }

        public void SendTorchOnOffRequestedInternally(bool on)
        {
            TorchOnOffRequestedInternally?.Invoke(this, on);
        }
    }
}
