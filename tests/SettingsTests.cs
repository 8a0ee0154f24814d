/*
 * Checks the settings page, its text prompts, About, and the settings file kept in the session's
 * private folder. OpenSettings starts a session, optionally on an existing data folder, and
 * reaches the settings through the flyout. Reusing one data folder across two sessions is how a
 * restart is simulated. The file tests write the file before a session starts, so the app reads it
 * at start.
 */
using System.IO;
using Xunit;

namespace Lanrovel.SmartProductInfo.Tests
{
    /// <summary>
    /// The settings and About, and the settings file's rules.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Passing an earlier data folder lets a second session see what the first one saved; the
        /// caller disposes the returned session.
        /// </summary>
        private static DeviceSession OpenSettings(string data = null)
        {
            var device = DeviceSession.StartOnScanner(data);
            device.Send("menu");
            device.Send("tap ic_setting");
            return device;
        }

        [Fact]
        public void Settings_ToggleEditReset_ValuesSurviveARestart()
        {
            string data;
            using (var device = OpenSettings())
            {
                // Kept so that the second session below starts on the same files.
                data = device.DataFolder;
                Assert.Contains("[x] Beep", device.Screen);
                Assert.Contains("+15550100", device.Screen);
                // Reset is offered only once a value differs from its default.
                Assert.DoesNotContain("Reset", device.Screen);

                var screen = device.Send("tap Beep");
                Assert.Contains("[ ] Beep", screen);
                Assert.Contains("toolbar: Reset", screen);
                device.Send("tap Service phone number");
                Assert.Contains("+4955512", device.Send("answer +4955512"));
                // The change is already in the file before the session ends.
                Assert.Contains("<Beep>false</Beep>", File.ReadAllText(device.PrivateFile("SmartProductInfoSettings.xml")));
            }

            using (var device = OpenSettings(data))
            {
                Assert.Contains("[ ] Beep", device.Screen);
                Assert.Contains("+4955512", device.Screen);
                var screen = device.Send("tap Reset");
                Assert.Contains("[x] Beep", screen);
                Assert.Contains("+15550100", screen);
                Assert.DoesNotContain("Reset", screen);
            }
        }

        [Fact]
        public void SettingsPrompt_RejectsSymbolsAndEmoji_KeepsValueOnEmptyOrCancel()
        {
            using (var device = OpenSettings())
            {
                // Two symbol characters, a surrogate pair, an empty answer and Cancel must all
                // leave the stored address unchanged.
                foreach (var answer in new[] { "mail\u00a9example.com", "mail\u00ae@example.com", "mail\ud83d\ude00@example.com", "", "Cancel" })
                {
                    device.Send("tap Service mail address");
                    Assert.Contains("prompt:", device.Screen);
                    var screen = device.Send("answer " + answer);
                    Assert.DoesNotContain("prompt:", screen);
                    Assert.Contains("service@example.com", screen);
                    // Refreshes the screen and waits on the tap guard before the item is tapped
                    // again.
                    device.Send("screen");
                    device.WaitTapGuard();
                }

                device.Send("tap Service mail address");
                Assert.Contains("help@example.org", device.Send("answer help@example.org"));
            }
        }

        [Fact]
        public void SettingsFile_BrokenOrPartial_FallsBackToDefaults()
        {
            var data = DeviceSession.NewDataFolder();
            Directory.CreateDirectory(Path.Combine(data, "private"));
            var settings = Path.Combine(data, "private", "SmartProductInfoSettings.xml");
            // A partial file that names only Beep; every other setting must come from the
            // defaults.
            File.WriteAllText(settings, "<ApplicationConfig><Settings><Beep>false</Beep></Settings></ApplicationConfig>");
            using (var device = new DeviceSession(data))
            {
                // The explanations show because the partial file does not turn them off.
                Assert.Contains("Do not show again", device.Screen);
                // Grants storage, passes the explanations and denies the camera, which is enough
                // to reach the menu.
                device.Send("allow");
                device.Send("tap Start");
                device.Send("deny");
                device.Send("menu");
                var screen = device.Send("tap ic_setting");
                Assert.Contains("[ ] Beep", screen);
                Assert.Contains("[x] Vibrate", screen);
                Assert.Contains("service@example.com", screen);
            }

            // A file that is not XML at all.
            File.WriteAllText(settings, "not xml");
            using (var device = new DeviceSession(data))
            {
                Assert.Contains("Do not show again", device.Screen);
                // Starting on this file replaces its content with the defaults, Beep true among
                // them.
                Assert.Contains("<Beep>true</Beep>", File.ReadAllText(settings));
            }
        }

        [Fact]
        public void About_ShowsNameVersionAndCopyright_LinkOpensInTheBrowser()
        {
            using (var device = OpenSettings())
            {
                var screen = device.Send("tap About");
                Assert.Contains("label: Smart Product Info", screen);
                Assert.Contains("label: Version 1.0", screen);
                Assert.Contains("label: \u00a9 2026 Lanrovel", screen);
                // The link is shown wrapped in underscores; tapping its plain text opens it in the
                // browser.
                Assert.Contains("label: _https://www.example.com/smartproductinfo_", screen);
                Assert.Contains("[device] opened https://www.example.com/smartproductinfo", device.Send("tap https://www.example.com/smartproductinfo"));
            }
        }
    }
}
