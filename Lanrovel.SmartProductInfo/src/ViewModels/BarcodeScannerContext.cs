using System;
using System.IO;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.ViewModels
{
    /// <summary>
    /// The scan in progress, shared by the scanner, the entry page and the pages that save it.
    /// </summary>
    public class BarcodeScannerContext
    {
        public static BarcodeScannerContext Current { get; set; } = new BarcodeScannerContext();

        public string Barcode { get; set; }

        public string ServiceMark { get; set; }

        public DateTime ScannedTime { get; set; }

        public bool IsSuccess { get; set; }

        /// <summary>
        /// The picture of the scanned barcode, or null.
        /// </summary>
        public ImageSource BarcodeImage { get; private set; }

        public void SetBarcodeImage(byte[] imageData)
        {
            BarcodeImage = imageData == null ? null : ImageSource.FromStream(() => new MemoryStream(imageData));
        }

        public void ClearBarcodeImage()
        {
            BarcodeImage = null;
        }
    }
}
