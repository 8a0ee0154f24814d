/*
 * Binds the "do not show again" option of the start-up explanation screen to the inverse of the
 * ExplanationsOnAppStart setting, which it reads and saves through ConfigurationManager.
 */
using Lanrovel.SmartProductInfo.Models;
using Lanrovel.SmartProductInfo.Configuration;

namespace Lanrovel.SmartProductInfo.ViewModels
{
    [Preserve(AllMembers = true)]
    public class StartInfoViewModel : BaseViewModel
    {
        private SettingsPageConfig SettingsConfig
        {
            get
            {
                return ConfigurationManager.GetConfig().Settings;
            }
        }

        public bool DoNotShowAgainOption
        {
            // Reads the config rather than the field, so changes made on the settings page show
            // here.
            get { return !SettingsConfig.ExplanationsOnAppStart; }
            set
            {
                _doNotShowAgainOption = value;
                SaveValueToConfig();
                OnPropertyChanged("DoNotShowAgainOption");
            }
        }

        bool _doNotShowAgainOption = false;

        private void SaveValueToConfig()
        {
            // Example: checking the option stores ExplanationsOnAppStart = false and saves at
            // once.
            SettingsConfig.ExplanationsOnAppStart = !_doNotShowAgainOption;
            ConfigurationManager.Save();
        }

        public StartInfoViewModel()
        {
        }

    }
}
