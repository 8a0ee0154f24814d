/*
 * Declares a platform hook that shows a short toast message to the user.
 */
namespace Lanrovel.SmartProductInfo
{
    public interface IToastService
    {
        void ShowToast(string message);
    }
}
