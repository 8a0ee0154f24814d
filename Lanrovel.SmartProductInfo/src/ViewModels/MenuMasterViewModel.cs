/*
 * Backs the side menu's contact actions. The phone command dials the configured service number
 * through a tel: URI. The email command sends the history file to the configured service address
 * through the platform mail sender. Both read the settings fresh through Config and call the
 * platform SetFlag before handing off.
 */
using System;
using System.Windows.Input;
using Lanrovel.SmartProductInfo.Configuration;
using Lanrovel.SmartProductInfo.Models;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.ViewModels
{
    [Preserve(AllMembers = true)]
    public class MenuMasterViewModel : BaseViewModel
    {
        public ICommand PhoneCommand { get; private set; }
        public ICommand EmailCommand { get; private set; }
        public ICommand SettingsCommand { get; private set; }

        /// <summary>
        /// Fetched on each access, so values saved from the settings page are picked up without
        /// recreating this view model.
        /// </summary>
        private SettingsPageConfig Config { get { return ConfigurationManager.GetConfig().Settings; } }

        public MenuMasterViewModel()
        {

            PhoneCommand = new Command(OnPhoneCommand);
            EmailCommand = new Command(OnEmailCommand);
            SettingsCommand = new Command(OnSettingsCommand);
        }

        private void OnPhoneCommand()
        {
            DependencyService.Get<IPlatformAPI>().SetFlag();
            Xamarin.Essentials.Launcher.OpenAsync(new Uri(string.Format("tel:{0}", Config.ServiceNumber)));
        }

        private void OnEmailCommand()
        {
            string fileName = HistoryManager.GetHistoryFileFullPath();

            DependencyService.Get<IPlatformAPI>().SetFlag();
            DependencyService.Get<IMailSender>().Send(fileName, Config.ServiceMailAddress);
        }

        private void OnSettingsCommand()
        {
        }
    }
}
