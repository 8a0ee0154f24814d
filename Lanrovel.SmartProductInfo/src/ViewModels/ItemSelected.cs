/*
 * Declares a selection callback that receives only the sender.
 */
using Xamarin.Forms.Internals;

namespace Lanrovel.SmartProductInfo.ViewModels
{
    /// <summary>
    /// Preserve keeps the linker from stripping this delegate.
    /// </summary>
    [Preserve(AllMembers = true)]
    public delegate void ItemSelected(object sender);
}
