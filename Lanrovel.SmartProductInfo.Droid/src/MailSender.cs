using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(Lanrovel.SmartProductInfo.Droid.MailSender))]

namespace Lanrovel.SmartProductInfo.Droid
{
    /// <summary>
    /// Opens the mail app with a mail to the recipient and the file attached, when it exists.
    /// </summary>
    public class MailSender : IMailSender
    {
        public void Send(string filePath, string to)
        {
            var message = new EmailMessage();
            message.To.Add(to);
            if (File.Exists(filePath))
            {
                message.Attachments.Add(new EmailAttachment(filePath));
            }

            Email.ComposeAsync(message);
        }
    }
}
