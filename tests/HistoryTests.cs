/*
 * Builds a device storage folder holding history XML files written beforehand, starts the app on
 * it through DeviceSession, drives the history page with touch commands, and checks both the
 * printed screen and the files the app leaves behind. NewDevice and WriteHistory put the current
 * file under shared and a previous version's file under private. OpenHistory answers the start-up
 * permission requests and then opens History from the menu. Each test gets a fresh temporary data
 * folder and its own device process, so tests do not share files.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Lanrovel.SmartProductInfo.Tests
{
    /// <summary>
    /// The history list, the history file watch and the one-time migration, and the history
    /// file's rules.
    /// </summary>
    public class HistoryTests
    {
        /// <summary>
        /// The same name is used for the current file under shared and for a previous version's
        /// file under private.
        /// </summary>
        private const string FileName = "SmartProductInfoHistory.xml";

        /// <summary>
        /// A new device's storage holding history files: the current one in shared storage, and
        /// a previous version's in the private folder where given.
        /// </summary>
        private static string NewDevice(string[] current, string[] previous = null)
        {
            var data = DeviceSession.NewDataFolder();
            // A current file is always written, even when the array is empty, so the app never
            // starts without one here.
            WriteHistory(Path.Combine(data, "shared", FileName), current);
            if (previous != null)
            {
                WriteHistory(Path.Combine(data, "private", FileName), previous);
            }

            return data;
        }

        /// <summary>
        /// One record a serial number, a day apart, oldest first.
        /// </summary>
        private static void WriteHistory(string path, params string[] serialNumbers)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var records = serialNumbers.Select((serial, i) =>
                $"<ScanRecord><SerialNumber>{serial}</SerialNumber><ServiceMark>M{serial}</ServiceMark><Timestamp>2025-01-{i % 28 + 1:00}T10:{i % 60:00}:00</Timestamp></ScanRecord>");
            File.WriteAllText(path, "<?xml version=\"1.0\"?><HistoryModel><Records>" + string.Concat(records) + "</Records></HistoryModel>");
        }

        private static DeviceSession OpenHistory(string data)
        {
            // Answers the storage request, taps Start and answers the camera request, so the
            // scanner page is on screen before the menu opens.
            var device = DeviceSession.StartOnScanner(data);
            device.Send("menu");
            device.Send("tap History");
            return device;
        }

        [Fact]
        public void History_NewestFirstHighlighted_TapOpenSelectDelete()
        {
            using (var device = OpenHistory(NewDevice(new[] { "111", "222", "333" })))
            {
                var screen = device.Screen;
                // The newest record comes first and is highlighted with ">"; dates print as
                // month/day because the device runs in en-US.
                Assert.True(screen.IndexOf("row: > 333 | M333 | 1/3/2025 10:02") < screen.IndexOf("row: 222 | M222 | 1/2/2025 10:01"));
                Assert.Contains("row: 111 | M111 | 1/1/2025 10:00", screen);

                Assert.Contains("row: > 111", device.Send("tap 111"));
                Assert.Contains("row: 333", device.Screen);
                Assert.Contains("[device] opened https://www.vendor.example/en/productfinder?serialnumber=111", device.Send("tap Open product finder"));

                // A long tap switches the rows to checkboxes and hides the product finder button
                // until the selection ends.
                screen = device.Send("longtap 222");
                Assert.Contains("row: [x] 222", screen);
                Assert.Contains("row: [ ] 333", screen);
                Assert.DoesNotContain("Open product finder", screen);
                Assert.Contains("toolbar: Deselect all", device.Send("tap Select all"));
                // Splitting on "[x]" gives one more part than there are matches, so 3 means all
                // three rows are checked.
                Assert.Equal(3, device.Screen.Split("[x]").Length - 1);
                Assert.DoesNotContain("[x]", device.Send("tap Deselect all"));

                device.Send("longtap 222");
                device.Send("tap 333");
                screen = device.Send("tap Delete");
                Assert.DoesNotContain("222", screen);
                Assert.DoesNotContain("333", screen);
                var file = File.ReadAllText(device.SharedFile(FileName));
                Assert.Contains("111", file);
                Assert.DoesNotContain("222", file);
                Assert.DoesNotContain("333", file);

                Assert.Contains("[x] 111", device.Send("longtap 111"));
                // The first back leaves selection mode, which removes the checkboxes; the second
                // asks whether to close the app.
                Assert.DoesNotContain("[ ]", device.Send("back"));
                Assert.Contains("dialog: Smart Product Info | Do you want to close the app?", device.Send("back"));
            }
        }

        [Fact]
        public void HistoryFile_DeletedOrCreatedOutside_ClearsOrReloadsTheList()
        {
            using (var device = OpenHistory(NewDevice(new[] { "111", "222" })))
            {
                var history = device.SharedFile(FileName);
                var text = File.ReadAllText(history);
                File.Delete(history);
                // The pause gives the app's file watch time to notice the change; "screen" only
                // prints the screen again and changes nothing.
                Thread.Sleep(1000);
                Assert.DoesNotContain("row:", device.Send("screen"));

                File.WriteAllText(history, text);
                Thread.Sleep(1000);
                var screen = device.Send("screen");
                Assert.Contains("row: 222", screen);
                Assert.Contains("111", screen);
                // After the reload a row is selected again, so the product finder button comes
                // back.
                Assert.Contains("button: Open product finder", screen);
            }
        }

        [Fact]
        public void Migration_MergesThePreviousFileOnce_HidesTheHint_DeletesTheRightRecord()
        {
            // Both files number their records from zero, so 333 and 111 share the time
            // 2025-01-01T10:00, while 222 gets 2025-01-02T10:01.
            using (var device = OpenHistory(NewDevice(new[] { "333" }, new[] { "111", "222" })))
            {
                var screen = device.Screen;
                Assert.DoesNotContain("Your scanned serial numbers are listed here.", screen);
                Assert.True(screen.IndexOf("row: > 333") < screen.IndexOf("row: 222") && screen.IndexOf("row: 222") < screen.IndexOf("row: 111"));
                // The flag is stored in preferences.txt in the private folder, one key=value per
                // line.
                Assert.Contains("IsDataMigrated=1", File.ReadAllText(device.PrivateFile("preferences.txt")));

                // Deleting 222 after the merge must remove only that record, not the one at the
                // same position in either source file.
                device.Send("longtap 222");
                screen = device.Send("tap Delete");
                Assert.DoesNotContain("222", screen);
                Assert.Contains("333", screen);
                Assert.Contains("111", screen);
            }
        }

        [Fact]
        public void Migration_WithoutCurrentFile_WritesTheMergedFile_AndNotAgain()
        {
            var data = DeviceSession.NewDataFolder();
            WriteHistory(Path.Combine(data, "private", FileName), "111", "222");
            using (var device = OpenHistory(data))
            {
                Assert.Contains("row: > 222", device.Screen);
                Assert.Contains("111", File.ReadAllText(device.SharedFile(FileName)));
            }

            using (var device = OpenHistory(data))
            {
                // The previous file is still in private storage, yet the second start shows two
                // rows, not four, so the merge ran only once.
                Assert.Equal(2, device.Screen.Split("row: ").Length - 1);
            }
        }

        [Fact]
        public void HistoryFile_AtTheCap_DropsTheOldestForANewEntry()
        {
            // Serial numbers 1001 to 1100 fill the file to 100 records, with 1001 as the oldest.
            var serialNumbers = Enumerable.Range(1, 100).Select(n => (1000 + n).ToString()).ToArray();
            using (var device = DeviceSession.StartOnScanner(NewDevice(serialNumbers)))
            {
                // Swiping left moves the carousel to its next page, where the serial number is
                // typed and completed; swiping right goes back.
                device.Send("swipe left");
                device.Send("type Enter serial number = 4242");
                device.Send("swipe right");
                var file = File.ReadAllText(device.SharedFile(FileName));
                // The count stays at 100: the new 4242 takes the place of the oldest record, 1001.
                Assert.Equal(100, file.Split("<ScanRecord>").Length - 1);
                Assert.DoesNotContain("1001", file);
                Assert.Contains("1002", file);
                Assert.Contains("4242", file);
            }
        }

        [Theory]
        [InlineData("")]
        [InlineData("<HistoryModel><Records>")]
        public void HistoryFile_EmptyOrBroken_StartsAnEmptyList_ThatSavesANewFile(string content)
        {
            var data = DeviceSession.NewDataFolder();
            Directory.CreateDirectory(Path.Combine(data, "shared"));
            File.WriteAllText(Path.Combine(data, "shared", FileName), content);
            using (var device = OpenHistory(data))
            {
                Assert.DoesNotContain("row:", device.Screen);
                device.Send("menu");
                device.Send("tap Scan");
                device.Send("swipe left");
                device.Send("type Enter serial number = 4242");
                device.Send("swipe right");
                device.Send("menu");
                // The list that started empty now holds the new entry, highlighted, and the app
                // has written a fresh file.
                Assert.Contains("row: > 4242", device.Send("tap History"));
                Assert.Contains("<SerialNumber>4242</SerialNumber>", File.ReadAllText(device.SharedFile(FileName)));
            }
        }
    }
}
