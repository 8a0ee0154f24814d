/*
 * Covers the first start and the two permission requests. Each test runs two sessions on one data
 * folder, so the second session sees what the first one saved. Storage is requested as the app
 * opens; the camera is requested only after Start on the explanations page.
 */
using System.IO;
using Xunit;

namespace Lanrovel.SmartProductInfo.Tests
{
    /// <summary>
    /// The start through MainActivity and the permissions.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void Start_ExplanationsThenMainPage_SettingKeptOff_BackAsksToExit()
        {
            string data;
            using (var device = new DeviceSession())
            {
                data = device.DataFolder;
                Assert.Contains("label: Point the camera at the serial number's barcode.", device.Screen);
                device.Send("allow");
                // Ticking this box before Start is what writes the explanations setting as false.
                Assert.Contains("checkbox: [x] Do not show again", device.Send("tap Do not show again"));
                Assert.Contains("title: Scanner", device.Send("tap Start"));
                device.Send("deny");
                Assert.Contains("row: History", device.Send("menu"));
                Assert.Contains("<ExplanationsOnAppStart>false</ExplanationsOnAppStart>", File.ReadAllText(device.PrivateFile("SmartProductInfoSettings.xml")));
            }

            using (var device = new DeviceSession(data))
            {
                // With the explanations off, the second run opens straight on the Scanner page.
                Assert.Contains("title: Scanner", device.Screen);
                Assert.DoesNotContain("Do not show again", device.Screen);
                // Grants the pending permission request before back is tested.
                device.Send("allow");
                Assert.Contains("dialog: Smart Product Info | Do you want to close the app?", device.Send("back"));
                // Cancel dismisses the dialog and keeps the app open.
                Assert.DoesNotContain("dialog:", device.Send("answer Cancel"));
                device.Send("back");
                Assert.Contains("[device] app closed", device.Send("answer Close"));
            }
        }

        [Fact]
        public void Permissions_StorageFirst_CameraDeniedShowsHint_AllowedShowsScanner()
        {
            string data;
            using (var device = new DeviceSession())
            {
                data = device.DataFolder;
                Assert.Contains("permission: allow android.permission.WRITE_EXTERNAL_STORAGE?", device.Screen);
                device.Send("allow");
                // The camera is requested only after Start, not together with storage.
                Assert.Contains("permission: allow android.permission.CAMERA?", device.Send("tap Start"));
                var screen = device.Send("deny");
                Assert.Contains("label: Scanning needs the camera.", screen);
                // When the camera is denied, the page hides the Flash toolbar and the scanner
                // view.
                Assert.DoesNotContain("Flash", screen);
                Assert.DoesNotContain("view: BarcodeScannerView", screen);
            }

            using (var device = new DeviceSession(data))
            {
                // Storage granted in the first run is not requested again on the same data folder.
                Assert.DoesNotContain("WRITE_EXTERNAL_STORAGE", device.Screen);
                // The camera, denied in the first run, is requested again on the next Start.
                Assert.Contains("permission: allow android.permission.CAMERA?", device.Send("tap Start"));
                var screen = device.Send("allow");
                Assert.Contains("toolbar: Flash", screen);
                Assert.Contains("view: BarcodeScannerView", screen);
                Assert.DoesNotContain("Scanning needs the camera.", screen);
            }
        }
    }
}
