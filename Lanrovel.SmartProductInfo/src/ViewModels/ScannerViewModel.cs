/*
 * Records the result of a scan, or of a manual-entry request, in the shared
 * BarcodeScannerContext.Current and then raises the matching event, so listeners read the context
 * after it is filled. A scan also updates the displayed Barcode text and, when the setting is on,
 * copies the result to the clipboard.
 */
using System;
using System.Windows.Input;
using Lanrovel.SmartProductInfo.Configuration;
using Lanrovel.SmartProductInfo.Barcode.Pcl;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.ViewModels
{
    [Preserve(AllMembers = true)]
    public class ScannerViewModel : BaseViewModel
    {
        public event EventHandler BarcodeScanned;
        public event EventHandler BarcodeManualEntry;

        public ICommand BarcodeChangedCommand { get; private set; }
        public ICommand ManualEntryCommand { get; private set; }

        string barcode = "";

        public string Barcode
        {
            get
            {
                return barcode;
            }
            set
            {
                barcode = value;
                OnPropertyChanged("Barcode");
            }
        }

        bool beepOnDetection;
        public bool BeepOnDetection
        {
            get
            {
                return beepOnDetection;
            }
            set
            {
                beepOnDetection = value;
                OnPropertyChanged("BeepOnDetection");
            }
        }

        public SettingsPageConfig Config { get { return ConfigurationManager.GetConfig().Settings; } }

        public ScannerViewModel()
        {
            // Each new scanner view model replaces the shared context, which drops any earlier
            // scan.
            BarcodeScannerContext.Current = new BarcodeScannerContext();
            ManualEntryCommand = new Xamarin.Forms.Command(OnManualEntryExecute);
            BarcodeChangedCommand = new Xamarin.Forms.Command<BarcodeResult>(updateBarcode);
        }

        /// <summary>
        /// Resets the context to an empty, unsuccessful entry stamped with the current time before
        /// raising BarcodeManualEntry.
        /// </summary>
        void OnManualEntryExecute()
        {
            BarcodeScannerContext.Current.Barcode = string.Empty;
            BarcodeScannerContext.Current.ScannedTime = DateTime.Now;
            BarcodeScannerContext.Current.ClearBarcodeImage();
            BarcodeScannerContext.Current.IsSuccess = false;
            BarcodeManualEntry?.Invoke(this, EventArgs.Empty);

        }

        public void updateBarcode(BarcodeResult barcode)
        {
            // All context and property updates run on the main thread. A null result gives the
            // text "Last Barcode: [ - ]" and a null barcode in the context.
            Device.BeginInvokeOnMainThread(() =>
            {
                Barcode = $"Last Barcode: [{barcode?.Result} - {barcode?.Format}]";
                BarcodeScannerContext.Current.Barcode = barcode?.Result;
                BarcodeScannerContext.Current.ScannedTime = DateTime.Now;

                try
                {
                    // A failure while storing the image is caught and ignored, so the scan still
                    // counts as a success.
                    BarcodeScannerContext.Current.SetBarcodeImage(barcode?.ImageData);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
                // Set before BarcodeScanned is raised, so handlers see the successful state.
                BarcodeScannerContext.Current.IsSuccess = true;

                BarcodeScanned?.Invoke(this, EventArgs.Empty);

                if (Config.CopyToClipboard)
                {
                    // Copies the context's raw barcode, not the formatted display text, and does
                    // not await the copy.
                    Clipboard.SetTextAsync(BarcodeScannerContext.Current.Barcode);
                }

            });
        }
    }
}
