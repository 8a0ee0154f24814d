using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Lanrovel.SmartProductInfo.Resources
{
    /// <summary>
    /// The app's texts, read from SmartProductInfoResource.resx in the current UI culture.
    /// </summary>
    public class SmartProductInfoResource
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("Lanrovel.SmartProductInfo.Resources.SmartProductInfoResource", typeof(SmartProductInfoResource).GetTypeInfo().Assembly);
                }

                return resourceManager;
            }
        }

        /// <summary>
        /// The culture the texts are read in; null is the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string About => ResourceManager.GetString("About", Culture);

        public static string AboutPageAppLink => ResourceManager.GetString("AboutPageAppLink", Culture);

        public static string AboutPageAppText => ResourceManager.GetString("AboutPageAppText", Culture);

        public static string AboutPageAppVersion => ResourceManager.GetString("AboutPageAppVersion", Culture);

        public static string AppName => ResourceManager.GetString("AppName", Culture);

        public static string BarcodeLoadingText => ResourceManager.GetString("BarcodeLoadingText", Culture);

        public static string Beep => ResourceManager.GetString("Beep", Culture);

        public static string Cancel => ResourceManager.GetString("Cancel", Culture);

        public static string Close => ResourceManager.GetString("Close", Culture);

        public static string CopyToClipboard => ResourceManager.GetString("CopyToClipboard", Culture);

        public static string DefaultProductInfoServer => ResourceManager.GetString("DefaultProductInfoServer", Culture);

        public static string DefaultServiceMailAddress => ResourceManager.GetString("DefaultServiceMailAddress", Culture);

        public static string DefaultServiceNumber => ResourceManager.GetString("DefaultServiceNumber", Culture);

        public static string Delete => ResourceManager.GetString("Delete", Culture);

        public static string DeselectAll => ResourceManager.GetString("DeselectAll", Culture);

        public static string DoNotShowAgainLabelText => ResourceManager.GetString("DoNotShowAgainLabelText", Culture);

        public static string ExitText => ResourceManager.GetString("ExitText", Culture);

        public static string ExplanationsOnAppStart => ResourceManager.GetString("ExplanationsOnAppStart", Culture);

        public static string Flash => ResourceManager.GetString("Flash", Culture);

        public static string HistoryPageHint => ResourceManager.GetString("HistoryPageHint", Culture);

        public static string HistoryTitleText => ResourceManager.GetString("HistoryTitleText", Culture);

        public static string InvalidSerialNumberText => ResourceManager.GetString("InvalidSerialNumberText", Culture);

        public static string InvalidServiceMarkText => ResourceManager.GetString("InvalidServiceMarkText", Culture);

        public static string InvalidUrlPopUpText => ResourceManager.GetString("InvalidUrlPopUpText", Culture);

        public static string MenuPage => ResourceManager.GetString("MenuPage", Culture);

        public static string NextSerialNumberButtonText => ResourceManager.GetString("NextSerialNumberButtonText", Culture);

        public static string Ok => ResourceManager.GetString("Ok", Culture);

        public static string OpenProductFinderButtonText => ResourceManager.GetString("OpenProductFinderButtonText", Culture);

        public static string PlaceholderSerialNumber => ResourceManager.GetString("PlaceholderSerialNumber", Culture);

        public static string PlaceholderServiceMark => ResourceManager.GetString("PlaceholderServiceMark", Culture);

        public static string Reset => ResourceManager.GetString("Reset", Culture);

        public static string ScanMenuItem => ResourceManager.GetString("ScanMenuItem", Culture);

        public static string ScannerPageHint => ResourceManager.GetString("ScannerPageHint", Culture);

        public static string ScannerPageText => ResourceManager.GetString("ScannerPageText", Culture);

        public static string ScannerPageTitle => ResourceManager.GetString("ScannerPageTitle", Culture);

        public static string SelectAll => ResourceManager.GetString("SelectAll", Culture);

        public static string SerialNumber => ResourceManager.GetString("SerialNumber", Culture);

        public static string SerialNumberTitle => ResourceManager.GetString("SerialNumberTitle", Culture);

        public static string ServiceMailAddress => ResourceManager.GetString("ServiceMailAddress", Culture);

        public static string ServiceMark => ResourceManager.GetString("ServiceMark", Culture);

        public static string ServicePhoneNumber => ResourceManager.GetString("ServicePhoneNumber", Culture);

        public static string SettingsPageTitle => ResourceManager.GetString("SettingsPageTitle", Culture);

        public static string StartButtonText => ResourceManager.GetString("StartButtonText", Culture);

        public static string StartInfoLabelHint => ResourceManager.GetString("StartInfoLabelHint", Culture);

        public static string StartInfoLabelStep1 => ResourceManager.GetString("StartInfoLabelStep1", Culture);

        public static string StartInfoLabelStep2 => ResourceManager.GetString("StartInfoLabelStep2", Culture);

        public static string StartInfoLabelStep3 => ResourceManager.GetString("StartInfoLabelStep3", Culture);

        public static string StartInfoLabelStep4 => ResourceManager.GetString("StartInfoLabelStep4", Culture);

        public static string Vibrate => ResourceManager.GetString("Vibrate", Culture);
    }
}
