/*
 * Enumerates the keys that identify individual entries in the settings list.
 */
using Lanrovel.SmartProductInfo.Resources;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;

namespace Lanrovel.SmartProductInfo
{
    /// <summary>
    /// List of important settings items
    /// </summary>
    public enum SettingsItemKey
    {
        /// <summary>
        /// Named differently from the ServiceNumber property in SettingsPageConfig.
        /// </summary>
        ServicePhoneNumber,
        ServiceMailAddress,
        Beep,
        Vibrate,
        CopyToClipboard,
        /// <summary>
        /// About has no matching stored property in SettingsPageConfig.
        /// </summary>
        About,
        ExplanationsOnAppStart,
        ProductInfoServer
    }
}
