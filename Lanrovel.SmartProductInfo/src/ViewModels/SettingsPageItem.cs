/*
 * Represents one row of the settings page holding a single value. Each Value assignment writes
 * that value into the matching field of the shared settings configuration and saves the
 * configuration when the value changed. It then raises a "DefaultValue" change, which
 * SettingsViewModel uses to recompute IsDefaultValues.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Lanrovel.SmartProductInfo.Configuration;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.ViewModels
{
    [Preserve(AllMembers = true)]
    public class SettingsPageItem : BaseViewModel
    {
        public SettingsPageItem()
        {

        }

        public string Title { get; set; }

        public bool IsEditable { get; set; }

        public bool IsCheckbox { get; set; }

        public bool IsNavigation { get; set; }

        public SettingsItemKey Key { get; set; }

        private object value;

        /// <summary>
        /// Assigning saves at once, so Key must already be set: an object initializer that assigns
        /// Value before Key would save under the default Key.
        /// </summary>
        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                SetProperty(ref this.value, value);
                SaveConfig();
                OnPropertyChanged("DefaultValue");
            }
        }

        /// <summary>
        /// The cast depends on Key: the phone, mail and server keys expect a string, the four
        /// toggle keys expect a bool, and a null value for a bool key throws. Keys without a case,
        /// such as About, change nothing.
        /// </summary>
        private void SaveConfig()
        {
            SettingsPageConfig config = ConfigurationManager.GetConfig().Settings;

            bool isModified = false;

            switch (Key)
            {
                case SettingsItemKey.ServicePhoneNumber:
                    if (config.ServiceNumber != (string)value)
                    {
                        config.ServiceNumber = (string)value;
                        isModified = true;
                    }
                    break;
                case SettingsItemKey.ServiceMailAddress:
                    if (config.ServiceMailAddress != (string)value)
                    {
                        config.ServiceMailAddress = (string)value;
                        isModified = true;
                    }
                    break;
                case SettingsItemKey.Beep:
                    if (config.Beep != (bool)value)
                    {
                        config.Beep = (bool)value;
                        isModified = true;
                    }
                    break;
                case SettingsItemKey.Vibrate:
                    if (config.Vibrate != (bool)value)
                    {
                        config.Vibrate = (bool)value;
                        isModified = true;
                    }
                    break;
                case SettingsItemKey.CopyToClipboard:
                    if (config.CopyToClipboard != (bool)value)
                    {
                        config.CopyToClipboard = (bool)value;
                        isModified = true;
                    }
                    break;
                case SettingsItemKey.ExplanationsOnAppStart:
                    if (config.ExplanationsOnAppStart != (bool)value)
                    {
                        config.ExplanationsOnAppStart = (bool)value;
                        isModified = true;
                    }
                    break;
                case SettingsItemKey.ProductInfoServer:
                    if (config.ProductInfoServer != (string)value)
                    {
                        config.ProductInfoServer = (string)value;
                        isModified = true;
                    }
                    break;

            }
            // Saving only on a real change avoids a write when Refresh copies unchanged values
            // back; for example, setting Beep to true while config.Beep is already true skips
            // Save.
            if (isModified)
            {
                ConfigurationManager.Save();
            }
        }
    }
}
