using Lanrovel.SmartProductInfo.Resources;

namespace Lanrovel.SmartProductInfo.Configuration
{
    /// <summary>
    /// Holds Configuration to the Settings Page
    /// </summary>
    public class SettingsPageConfig
    {
        /// <summary>
        /// These defaults apply to new installs and to any element missing from an older file,
        /// because XmlSerializer runs this constructor before reading. Property names are the XML
        /// element names, so renaming one drops its saved value on the next load.
        /// </summary>
        public SettingsPageConfig()
        {
            ServiceNumber = SmartProductInfoResource.DefaultServiceNumber;

            ServiceMailAddress = SmartProductInfoResource.DefaultServiceMailAddress;

            Beep = true;

            Vibrate = true;

            CopyToClipboard = true;

            ExplanationsOnAppStart = true;

            ProductInfoServer = SmartProductInfoResource.DefaultProductInfoServer;
        }

        /// <summary>
        /// Gets or sets the Service Mail Address
        /// </summary>
        public string ServiceMailAddress { get; set; }

        /// <summary>
        /// Gets or sets the Service Number
        /// </summary>
        public string ServiceNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the app should beep on successful lead code read.
        /// </summary>
        public bool Beep { get; set; }

        /// <summary>
        ///  Gets or sets a value indicating whether the app should vibrate on successful lead code read.
        /// </summary>
        public bool Vibrate { get; set; }

        /// <summary>
        ///  Gets or sets a value indicating whether a new number will be copied to the clipboard.
        /// </summary>
        public bool CopyToClipboard { get; set; }

        /// <summary>
        ///  Gets or sets a value indicating whether explanations are shown on app start.
        /// </summary>
        public bool ExplanationsOnAppStart { get; set; }

        /// <summary>
        ///  Gets or sets the productInfo server
        /// </summary>
        public string ProductInfoServer { get; set; }
    }
}
