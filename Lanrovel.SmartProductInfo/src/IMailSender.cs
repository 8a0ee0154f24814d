/*
 * Declares a platform hook that mails the file at a path to an address.
 */
namespace Lanrovel.SmartProductInfo
{
    public interface IMailSender
    {
        void Send(string filePath, string to);
    }
}
