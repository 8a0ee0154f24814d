/*
 * Checks scanning, the torch, the entry page, sleep and resume, and the detection box by feeding
 * the session synthetic camera frames. Scan draws a barcode into a greyscale frame, writes the
 * frame as a file in the session's data folder and sends it to the camera. Its top argument
 * decides whether the code falls inside the detection box, outside it, or is left out.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Lanrovel.SmartProductInfo.Tests
{
    /// <summary>
    /// The scan, the torch, the entry page, sleep and resume and the detection box; then the
    /// rules they rest on.
    /// </summary>
    public class ScanTests
    {
        /// <summary>
        /// The 13-digit value is used both as the barcode content and as the expected clipboard,
        /// entry and serial-number text.
        /// </summary>
        private const string Serial = "4006381333931";

        /// <summary>
        /// Shows the camera a 640x480 grey frame with a 400x80 Code 128 barcode of Serial from row
        /// top on (none for a negative top); the detection box takes about rows 160 to 320.
        /// </summary>
        private static string Scan(DeviceSession device, int top = 200)
        {
            // Starts from an all-white 640x480 frame, one byte per pixel in row-major order.
            var pixels = Enumerable.Repeat((byte)255, 640 * 480).ToArray();
            if (top >= 0)
            {
                // Asks for a 400x80 Code 128 image; the copy loop below walks the Width and Height
                // the encoder returns.
                var bars = new BarcodeWriterGeneric { Format = BarcodeFormat.CODE_128, Options = new EncodingOptions { Width = 400, Height = 80 } }.Encode(Serial);
                for (var y = 0; y < bars.Height; y++)
                {
                    for (var x = 0; x < bars.Width; x++)
                    {
                        // Column offset 120 centres the 400-pixel code in the 640-pixel row. With
                        // the default top of 200, bar pixel (0,0) lands at index 200*640+120 =
                        // 128120, and the code covers rows 200 to 279, inside the detection box.
                        pixels[(top + y) * 640 + 120 + x] = bars[x, y] ? (byte)0 : (byte)255;
                    }
                }
            }

            var file = Path.Combine(device.DataFolder, "frame.pgm");
            // Writes a binary PGM (P5) file: the ASCII header gives width, height and the maximum
            // grey value 255, and the raw pixel bytes follow directly.
            File.WriteAllBytes(file, Encoding.ASCII.GetBytes("P5\n640 480\n255\n").Concat(pixels).ToArray());
            return device.Send("scan " + file);
        }

        private static void AssertAll(string screen, params string[] lines)
        {
            // Passes when each line occurs somewhere in the screen; the order of the lines is not
            // checked.
            Array.ForEach(lines, line => Assert.Contains(line, screen));
        }

        [Fact]
        public void Scan_BarcodeInTheBox_LoadingBeepVibrateClipboard_EntryPageWithSerialNumberAndPicture()
        {
            using (var device = DeviceSession.StartOnScanner())
            {
                // A decoded scan shows and hides the loading message, beeps, vibrates, copies the
                // serial, and opens the entry page filled with it.
                AssertAll(Scan(device), "[device] loading shown: Reading barcode...", "[device] loading hidden", "[device] beep",
                    "[device] vibrate 200 ms", "[device] clipboard " + Serial, "title: Serial number", "entry: Enter serial number = " + Serial, "image: picture");
            }
        }

        [Fact]
        public void Torch_FlashTogglesIt_SleepPutsItOut()
        {
            using (var device = DeviceSession.StartOnScanner())
            {
                AssertAll(device.Send("tap Flash"), "[device] torch on", "preview on, torch on");
                AssertAll(device.Send("tap Flash"), "[device] torch off", "preview on, torch off");
                // A third tap turns the torch back on so that sleep has something to put out.
                device.Send("tap Flash");
                Assert.Contains("[device] torch off", device.Send("sleep"));
                device.Send("resume");
                // After resume the torch starts off, so a single tap turns it on.
                Assert.Contains("[device] torch on", device.Send("tap Flash"));
            }
        }

        [Fact]
        public void Entry_DropsLettersAndFullStops_ErrorHidesButtons_NextSavesToHistory_FinderOpensProductUrl()
        {
            using (var device = DeviceSession.StartOnScanner())
            {
                device.Send("swipe left");
                // A 25-digit entry is cut to its first 20 digits.
                Assert.Contains("= 12345678901234567890" + Environment.NewLine, device.Send("type Enter serial number = 1234567890123456789012345"));
                // Letters and full stops are dropped, so "12a.34b" keeps 1234.
                Assert.Contains("entry: Enter serial number = 1234" + Environment.NewLine, device.Send("type Enter serial number = 12a.34b"));
                var screen = device.Send("type Enter service mark = AB-1");
                Assert.Contains("label: Use letters and digits only.", screen);
                // While the error label shows, no button line appears at all.
                Assert.DoesNotContain("button:", screen);
                Assert.Contains("button: Next serial number", device.Send("type Enter service mark = AB1"));
                Assert.Contains("[device] opened https://productinfo.example.com/en/productfinder?serialnumber=1234", device.Send("tap Open product finder"));
                Assert.Contains("title: Scanner", device.Send("tap Next serial number"));
                device.Send("menu");
                Assert.Contains("row: > 1234 | AB1 |", device.Send("tap History"));
            }
        }

        [Fact]
        public void SleepAndResume_StopAndRestartTheScanner()
        {
            using (var device = DeviceSession.StartOnScanner())
            {
                Assert.Contains("paused, camera closed", device.Send("sleep"));
                // While paused, the frame reaches a closed camera and the Scanner page stays.
                AssertAll(Scan(device), "[device] the camera is closed: no frame", "title: Scanner");
                Assert.Contains("analyzing, preview on", device.Send("resume"));
                Assert.Contains("title: Serial number", Scan(device));
            }
        }

        [Fact]
        public void DetectionBox_BarcodeOutsideIsNotDecoded_InsideIs()
        {
            using (var device = DeviceSession.StartOnScanner())
            {
                // A top of 20 puts the code at rows 20 to 99, above the detection box, so no
                // decode starts.
                var screen = Scan(device, 20);
                Assert.Contains("title: Scanner", screen);
                Assert.DoesNotContain("loading", screen);
                Assert.Contains("title: Serial number", Scan(device));
            }
        }

        [Fact]
        public void NothingDecoded_WithoutBarcode_OrWhileTheMenuIsOpen_UntilItCloses()
        {
            using (var device = DeviceSession.StartOnScanner())
            {
                // A top of -1 skips drawing and leaves a blank frame.
                var screen = Scan(device, -1);
                Assert.Contains("title: Scanner", screen);
                Assert.DoesNotContain("loading", screen);
                device.Send("menu");
                screen = Scan(device);
                Assert.Contains("flyout:", screen);
                Assert.DoesNotContain("loading", screen);
                // Back closes the flyout, and decoding works again on the next frame.
                device.Send("back");
                Assert.Contains("title: Serial number", Scan(device));
            }
        }

        [Fact]
        public void Scan_BeepVibrateAndClipboardOffInSettings_DoesNoneOfThem()
        {
            using (var device = DeviceSession.StartOnScanner())
            {
                device.Send("menu");
                device.Send("tap ic_setting");
                // Each tap clears one of the three checkboxes, all of which are on at the start.
                device.Send("tap Beep");
                device.Send("tap Vibrate");
                device.Send("tap Copy to clipboard");
                device.Send("back");
                var screen = Scan(device);
                Assert.Contains("title: Serial number", screen);
                Assert.DoesNotContain("beep", screen);
                Assert.DoesNotContain("vibrate", screen);
                Assert.DoesNotContain("clipboard", screen);
            }
        }
    }
}
