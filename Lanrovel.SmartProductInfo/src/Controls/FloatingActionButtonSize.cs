namespace Lanrovel.SmartProductInfo.Controls
{
    /// <summary>
    /// Enum FloatingActionButton Size
    /// </summary>
    public enum FloatingActionButtonSize
    {
        /// <summary>
        /// Normal has value zero, so an unset value of this type means Normal.
        /// </summary>
        Normal,
        Mini
    }
}
