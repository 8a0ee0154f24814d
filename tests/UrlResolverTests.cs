/*
 * Checks UrlResolver's string rules without a device: which server addresses count as valid, and
 * how the product finder address is built from server, language and serial number.
 */
using Xunit;

namespace Lanrovel.SmartProductInfo.Tests
{
    /// <summary>
    /// The product info server's rules, which need no platform.
    /// </summary>
    public class UrlResolverTests
    {
        [Theory]
        [InlineData("http://productinfo.example.com", true)]
        [InlineData("https://productinfo.example.com/", true)]
        [InlineData("ftp://productinfo.example.com", false)]
        [InlineData("productinfo.example.com", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void IsProductInfoServerValid_TakesAbsoluteHttpAndHttpsOnly(string server, bool valid)
        {
            // Only absolute http and https addresses pass; another scheme, no scheme, an empty
            // string and null all fail.
            Assert.Equal(valid, UrlResolver.IsProductInfoServerValid(server));
        }

        [Theory]
        [InlineData("https://productinfo.example.com")]
        [InlineData("https://productinfo.example.com/")]
        public void GetUrl_NamesLanguageAndSerialNumber(string server)
        {
            // A server with or without a trailing slash gives a single slash before the language,
            // and the space in the serial is escaped as %20.
            Assert.Equal("https://productinfo.example.com/de/productfinder?serialnumber=0123%2045",
                UrlResolver.GetUrl(server, "de", "0123 45"));
        }

        [Theory]
        [InlineData("")]
        [InlineData(null)]
        public void GetUrl_WithoutSerialNumber_IsEmpty(string serialNumber)
        {
            // No serial number means no URL, whatever the server.
            Assert.Equal(string.Empty, UrlResolver.GetUrl("https://productinfo.example.com", "en", serialNumber));
        }
    }
}
