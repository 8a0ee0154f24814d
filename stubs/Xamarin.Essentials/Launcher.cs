// Stand-in for Xamarin.Essentials' Launcher, Clipboard, Vibration and Email (Android): the
// device's browser and dialer, clipboard, vibrator and mail app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using StandIn;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            // Only reports the address; unlike Xamarin.Essentials, which hands it to the device's
            // browser or dialer, nothing is opened.
            Phone.Report("opened " + uri.OriginalString);
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            Phone.Report("clipboard " + text);
            return Task.CompletedTask;
        }
    }

    public static class Vibration
    {
        public static void Vibrate(double duration)
        {
            Phone.Report($"vibrate {duration} ms");
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            var attachments = message.Attachments.Select(a => $", attachment {a.FullPath} ({new FileInfo(a.FullPath).Length} bytes)");
            Phone.Report($"mail composed to {string.Join(", ", message.To)}{string.Concat(attachments)}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public List<string> To { get; set; } = new List<string>();

        public List<EmailAttachment> Attachments { get; set; } = new List<EmailAttachment>();
    }

    public class EmailAttachment
    {
        public EmailAttachment(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}
