// Stand-in for Mono.Android's Android.Runtime: what the generated Resource designer files and
// activities use.
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Resource ids are constants here, so there is nothing to update.
    /// </summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }

    /// <summary>
    /// Marks a parameter whose int values were turned into an enum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
