using System;

namespace Lanrovel.SmartProductInfo
{
    /// <summary>
    /// Tells the linker to keep the marked type or member.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        /// <summary>
        /// Keep every member of the type.
        /// </summary>
        public bool AllMembers;

        /// <summary>
        /// Keep the member only while its type is kept.
        /// </summary>
        public bool Conditional;
    }
}
