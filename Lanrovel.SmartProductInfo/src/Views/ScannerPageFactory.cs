/*
 * Supplies one shared ScannerPage through a lazily built singleton factory, which creates the page
 * on the first CreateScannerPage call and returns that same page on every later call.
 */
using System;
using Lanrovel.SmartProductInfo.Views;
using Xamarin.Forms.Internals;

namespace Lanrovel.SmartProductInfo.Views
{
    [Preserve(AllMembers = true)]
    public class ScannerPageFactory
    {
        private ScannerPage scannerPage = null;

        /// <summary>
        /// The default Lazy mode is thread-safe, so concurrent first reads of Instance still
        /// construct only one factory.
        /// </summary>
        private static readonly Lazy<ScannerPageFactory> lazy = new Lazy<ScannerPageFactory>(() => new ScannerPageFactory());

        public static ScannerPageFactory Instance { get { return lazy.Value; } }

        private ScannerPageFactory() { }

        public ScannerPage CreateScannerPage()
        {
            if (scannerPage != null)
                return scannerPage;

            this.scannerPage = new ScannerPage();

            return this.scannerPage;
        }

    }
}
