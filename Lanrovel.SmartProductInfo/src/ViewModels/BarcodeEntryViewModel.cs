/*
 * Checks the serial number and service mark the user types and opens the product finder for them.
 * Each setter copies its value into the shared BarcodeScannerContext and re-raises IsValidBarcode,
 * so the buttons follow every keystroke. Initialize loads the context into the page and Reset
 * empties both. Opening details checks the configured server first.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Lanrovel.SmartProductInfo.Configuration;
using Lanrovel.SmartProductInfo.Models;
using Lanrovel.SmartProductInfo.Resources;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.ViewModels
{
    /// <summary>
    /// The entry page's serial number and service mark. Edits go into the scanner context, which
    /// the pages save to the history when the user leaves the entry page.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BarcodeEntryViewModel : BaseViewModel
    {
        private ImageSource barcodeImage;
        private string serialNumber;
        private string serviceMark;
        private bool isShowSerialNumberError;
        private bool isShowServiceMarkError;

        /// <summary>
        /// Raised by NextSerialNumberCommand with no arguments. If no handler is attached, nothing
        /// happens.
        /// </summary>
        public event EventHandler GoToScanPage;

        public BarcodeEntryViewModel()
        {
            NextSerialNumberCommand = new Command(() => GoToScanPage?.Invoke(this, EventArgs.Empty));
            OpenProductDetailsCommand = new Command(OnOpenProductDetails);
            // The bool says whether to show the error. True sets the flag only if the serial
            // number is invalid, and false always clears it. For example, true with "12a" sets it,
            // and true with "123" clears it.
            DisplayInvalidSerialNumberErrorCommand = new Command<bool>(show => IsShowSerialNumberError = show && !IsSerialNumberValid);
            DisplayInvalidServiceMarkErrorCommand = new Command<bool>(show => IsShowServiceMarkError = show && !IsServiceMarkValid);
            AddToHistoryCommand = new Command<ScanRecord>(record => HistoryManager.AddtoHistory(record));
        }

        public ICommand NextSerialNumberCommand { get; private set; }

        public ICommand OpenProductDetailsCommand { get; private set; }

        public ICommand DisplayInvalidSerialNumberErrorCommand { get; private set; }

        public ICommand DisplayInvalidServiceMarkErrorCommand { get; private set; }

        public ICommand AddToHistoryCommand { get; private set; }

        public int SerialNumberMaxLength => 20;

        public int ServiceMarkMaxLength => 10;

        public ImageSource BarcodeImage
        {
            get => barcodeImage;
            set => SetProperty(ref barcodeImage, value);
        }

        public string SerialNumber
        {
            get => serialNumber;
            set
            {
                // SetProperty raises PropertyChanged only on a real change, but the context write
                // and the IsValidBarcode notice happen on every set, even to the same value.
                SetProperty(ref serialNumber, value);
                BarcodeScannerContext.Current.Barcode = value;
                // IsValidBarcode has no backing field, so it needs its own notice after each edit.
                OnPropertyChanged(nameof(IsValidBarcode));
            }
        }

        public string ServiceMark
        {
            get => serviceMark;
            set
            {
                SetProperty(ref serviceMark, value);
                BarcodeScannerContext.Current.ServiceMark = value;
                OnPropertyChanged(nameof(IsValidBarcode));
            }
        }

        public bool IsShowSerialNumberError
        {
            get => isShowSerialNumberError;
            set => SetProperty(ref isShowSerialNumberError, value);
        }

        public bool IsShowServiceMarkError
        {
            get => isShowServiceMarkError;
            set => SetProperty(ref isShowServiceMarkError, value);
        }

        /// <summary>
        /// Both buttons show only while the serial number and the service mark are valid.
        /// </summary>
        public bool IsValidBarcode => IsSerialNumberValid && IsServiceMarkValid;

        /// <summary>
        /// One to SerialNumberMaxLength digits.
        /// </summary>
        private bool IsSerialNumberValid => !string.IsNullOrEmpty(SerialNumber)
            && SerialNumber.Length <= SerialNumberMaxLength && SerialNumber.All(c => c >= '0' && c <= '9');

        /// <summary>
        /// Empty, or up to ServiceMarkMaxLength letters and digits.
        /// </summary>
        private bool IsServiceMarkValid => string.IsNullOrEmpty(ServiceMark)
            || (ServiceMark.Length <= ServiceMarkMaxLength && ServiceMark.All(c => c < 128 && char.IsLetterOrDigit(c)));

        /// <summary>
        /// Shows the scan in the scanner context on the page.
        /// </summary>
        public void Initialize()
        {
            var context = BarcodeScannerContext.Current;
            // Assigning through the properties writes the same values back into the context and
            // raises IsValidBarcode.
            SerialNumber = context.Barcode;
            ServiceMark = context.ServiceMark;
            BarcodeImage = context.BarcodeImage;
            // The errors start hidden on each call, even when the loaded values are invalid.
            IsShowSerialNumberError = false;
            IsShowServiceMarkError = false;
        }

        /// <summary>
        /// Empties the page and the scanner context for the next scan.
        /// </summary>
        public void Reset()
        {
            // Going through the setters empties the context's barcode and service mark as well.
            SerialNumber = string.Empty;
            ServiceMark = string.Empty;
            BarcodeImage = null;
            IsShowSerialNumberError = false;
            IsShowServiceMarkError = false;
            // The context's image has to be cleared separately: it has no public setter, and
            // BarcodeImage = null above changes only this view model.
            BarcodeScannerContext.Current.ClearBarcodeImage();
            BarcodeScannerContext.Current.IsSuccess = false;
        }

        private async void OnOpenProductDetails()
        {
            // The server is read from the saved settings on each press, so a changed setting
            // applies without reopening the page.
            var productInfoServer = ConfigurationManager.GetConfig().Settings.ProductInfoServer;
            // For example, an ftp address or a relative path fails here, and the alert shows
            // instead of anything opening.
            if (!UrlResolver.IsProductInfoServerValid(productInfoServer))
            {
                await Application.Current.MainPage.DisplayAlert(SmartProductInfoResource.AppName, SmartProductInfoResource.InvalidUrlPopUpText, SmartProductInfoResource.Close);
                return;
            }

            DependencyService.Get<IPlatformAPI>().SetFlag();
            // Trims trailing slashes from the server, adds the language and escapes the serial
            // number. With language en and serial 123, the part after the server is
            // /en/productfinder?serialnumber=123.
            var url = UrlResolver.GetUrl(productInfoServer, App.CultureSettings.LanguageCode, SerialNumber);
            // An empty serial number gives an empty address, and then nothing opens.
            if (!string.IsNullOrEmpty(url))
            {
                await Xamarin.Essentials.Launcher.OpenAsync(new Uri(url));
            }
        }
    }
}
