/*
 * Drives the flyout menu in a device session that starts on the Scanner page. Each "menu" opens
 * the flyout, and the tap that follows picks an item whose result is read from the returned screen
 * text. The steps depend on their order, because the history entry saved midway is what gives the
 * second mail an attachment.
 */
using System;
using System.IO;
using Xunit;

namespace Lanrovel.SmartProductInfo.Tests
{
    /// <summary>
    /// The flyout menu.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void Menu_SwitchesPages_DialsAndMailsTheService_OpensSettings()
        {
            using (var device = DeviceSession.StartOnScanner())
            {
                device.Send("menu");
                Assert.Contains("title: History", device.Send("tap History"));
                device.Send("menu");
                Assert.Contains("title: Scanner", device.Send("tap Scan"));

                device.Send("menu");
                // The phone item opens a dialer link and must also close the flyout, so no flyout
                // line is left on the screen.
                Assert.Contains("[device] opened tel:+15550100", device.Send("tap ic_phone"));
                Assert.DoesNotContain("flyout:", device.Screen);
                device.WaitTapGuard();
                device.Send("menu");
                // With no history yet, the newline right after the address shows that the mail
                // carries no attachment.
                Assert.Contains("[device] mail composed to service@example.com" + Environment.NewLine, device.Send("tap ic_mail"));

                device.Send("swipe left");
                device.Send("type Enter serial number = 1234");
                device.Send("type Enter service mark = AB1");
                device.Send("tap Next serial number");
                device.WaitTapGuard();
                device.Send("menu");
                var history = device.SharedFile("SmartProductInfoHistory.xml");
                // The expected size is read from the shared history file itself, so the check
                // holds whatever the saved entry's byte length is.
                Assert.Contains($"[device] mail composed to service@example.com, attachment {history} ({new FileInfo(history).Length} bytes)", device.Send("tap ic_mail"));
                device.WaitTapGuard();
                device.Send("menu");
                Assert.Contains("title: Settings", device.Send("tap ic_setting"));
            }
        }
    }
}
