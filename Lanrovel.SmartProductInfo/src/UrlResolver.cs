using System;

namespace Lanrovel.SmartProductInfo
{
    /// <summary>
    /// Builds the product page's address on the product info server.
    /// </summary>
    public static class UrlResolver
    {
        /// <summary>
        /// A server is valid when it is an absolute http or https address.
        /// </summary>
        public static bool IsProductInfoServerValid(string server)
        {
            return Uri.TryCreate(server, UriKind.Absolute, out Uri uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// The product finder's address for the serial number, or empty when there is none.
        /// </summary>
        public static string GetUrl(string server, string languageCode, string serialNumber)
        {
            if (string.IsNullOrEmpty(serialNumber))
            {
                return string.Empty;
            }

            return $"{server.TrimEnd('/')}/{languageCode}/productfinder?serialnumber={Uri.EscapeDataString(serialNumber)}";
        }
    }
}
