namespace Lanrovel.SmartProductInfo.Barcode.Pcl
{
    /// <summary>
    /// A decoded barcode as the scanner view hands it on.
    /// </summary>
    public class BarcodeResult
    {
        /// <summary>
        /// The decoded text.
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// The name of the barcode format, e.g. CODE_128.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// The decoded region of the frame as an encoded picture.
        /// </summary>
        public byte[] ImageData { get; set; }
    }
}
