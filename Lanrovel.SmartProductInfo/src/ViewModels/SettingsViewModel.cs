/*
 * Builds the settings list from the current configuration and handles taps on it. Text rows open
 * an input prompt, toggle rows flip their bool, and each new value goes through
 * SettingsPageItem.Value, which stores it in the configuration. Reset restores the configuration
 * defaults and copies them back into the rows. Any property change on a row raises itemSelected,
 * and the "DefaultValue" change also raises IsDefaultValues.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Lanrovel.SmartProductInfo.Configuration;
using Lanrovel.SmartProductInfo.Models;
using Lanrovel.SmartProductInfo.Resources;
using Xamarin.Forms;

namespace Lanrovel.SmartProductInfo.ViewModels
{
    [Preserve(AllMembers = true)]
    public class SettingsViewModel : BaseViewModel
    {
        public SettingsViewModel()
        {
            // Each initializer sets Key before Value, which matters because the Value setter saves
            // by Key; the values equal the config, so no save happens here.
            Items = new ObservableCollection<SettingsPageItem>();
            Items.Add(new SettingsPageItem() { Key = SettingsItemKey.ExplanationsOnAppStart, Title = SmartProductInfoResource.ExplanationsOnAppStart , Value = Config.ExplanationsOnAppStart, IsEditable = true, IsCheckbox = true });
            Items.Add(new SettingsPageItem() { Key = SettingsItemKey.ServicePhoneNumber, Title = SmartProductInfoResource.ServicePhoneNumber, Value = Config.ServiceNumber, IsEditable = true });
            Items.Add(new SettingsPageItem() { Key = SettingsItemKey.ServiceMailAddress, Title = SmartProductInfoResource.ServiceMailAddress, Value = Config.ServiceMailAddress, IsEditable = true });
            Items.Add(new SettingsPageItem() { Key = SettingsItemKey.Beep, Title = SmartProductInfoResource.Beep, IsEditable = true, IsCheckbox = true, Value = Config.Beep });
            Items.Add(new SettingsPageItem() { Key = SettingsItemKey.Vibrate, Title = SmartProductInfoResource.Vibrate, IsEditable = true, IsCheckbox = true, Value = Config.Vibrate });
            Items.Add(new SettingsPageItem() { Key = SettingsItemKey.CopyToClipboard, Title = SmartProductInfoResource.CopyToClipboard, IsEditable = true, IsCheckbox = true, Value = Config.CopyToClipboard });
            // The About row has no Value and is not editable, so OnItemSelected ignores it.
            Items.Add(new SettingsPageItem() { Key = SettingsItemKey.About, Title = SmartProductInfoResource.About, IsNavigation = true });
            // The handlers attach after the rows are filled, so the initial Value assignments
            // raise neither itemSelected nor IsDefaultValues.
            AttachValueChangeNotification();
            ResetDefaultSettingsCommand = new Command(ResetToDefaultSettings);
            ItemSelectedCommand = new Command(OnItemSelected);

            foreach (var settingspageItem in Items)
            {
                settingspageItem.PropertyChanged += SettingsPageItem_PropertyChanged;
            }

        }

        public event ItemSelected itemSelected;

        private SettingsPageConfig Config { get { return ConfigurationManager.GetConfig().Settings; } }


        public ObservableCollection<SettingsPageItem> Items { get; private set; }

        public ICommand ItemSelectedCommand { get; private set; }

        public ICommand ResetDefaultSettingsCommand { get; private set; }

        /// <summary>
        /// Raises itemSelected with a null argument, so listeners learn only that some row changed,
        /// not which one.
        /// </summary>
        private void SettingsPageItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(itemSelected!=null)
            {
                itemSelected(null);
            }
        }

        private void OnItemSelected(object obj)
        {
            var selectedPageItem = obj as SettingsPageItem;

            // Taps on a non-editable row such as About, or on anything that is not a row, are
            // ignored.
            if (selectedPageItem == null || !selectedPageItem.IsEditable) return;

            switch (selectedPageItem.Key)
            {
                case SettingsItemKey.ServicePhoneNumber:
                    OnSettingEdit(selectedPageItem, Keyboard.Telephone, selectedPageItem.Title);
                    break;
                case SettingsItemKey.ServiceMailAddress:
                    OnSettingEdit(selectedPageItem, Keyboard.Email, selectedPageItem.Title);
                    break;
                
                case SettingsItemKey.Beep:
                case SettingsItemKey.Vibrate:
                case SettingsItemKey.CopyToClipboard:
                case SettingsItemKey.ExplanationsOnAppStart:
                    // Flips the stored bool; the setter saves it and raises the change events.
                    selectedPageItem.Value = !(bool)selectedPageItem.Value;
                    break;
            }
            return;
        }

        /// <summary>
        /// An empty answer or a cancelled prompt, which returns null, leaves the value unchanged.
        /// The title is padded with spaces, and the -1 argument sets no length limit.
        /// </summary>
        private async void OnSettingEdit(SettingsPageItem selectedPageItem, Keyboard inputType, string promptTitle)
        {
            string newValue = await Application.Current.MainPage.DisplayPromptAsync(string.Empty, promptTitle+"               ", Resources.SmartProductInfoResource.Ok, Resources.SmartProductInfoResource.Cancel, null, -1, inputType, initialValue: (string)selectedPageItem.Value);
            if (!string.IsNullOrEmpty(newValue))
            {
                if(!System.Text.RegularExpressions.Regex.IsMatch(newValue, "(\u00a9|\u00ae|[\u2000-\u3300]|\ud83c[\ud000-\udfff]|\ud83d[\ud000-\udfff]|\ud83e[\ud000-\udfff])"))
                {
                    selectedPageItem.Value = newValue;

                    if (itemSelected != null)
                    {
                        // Raised here after the edit in addition to the raise from the row's
                        // PropertyChanged handler.
                        itemSelected(null);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the stored configuration first and then pushes each default into its row.
        /// </summary>
        private void ResetToDefaultSettings(object obj)
        {
            ConfigurationManager.ResetToDefaultSettings();
            Refresh();
        }

        /// <summary>
        /// Copies the config into each row's Value. The setter finds no difference and skips the
        /// save, while its "DefaultValue" change still updates IsDefaultValues. The About row has
        /// no case and keeps no value.
        /// </summary>
        private void Refresh()
        {
            foreach (var item in Items)
            {
                switch (item.Key)
                {
                    case SettingsItemKey.ServicePhoneNumber:
                        item.Value = Config.ServiceNumber;
                        break;
                    case SettingsItemKey.ServiceMailAddress:
                        item.Value = Config.ServiceMailAddress;
                        break;
                    case SettingsItemKey.Beep:
                        item.Value = Config.Beep;
                        break;
                    case SettingsItemKey.Vibrate:
                        item.Value = Config.Vibrate;
                        break;
                    case SettingsItemKey.CopyToClipboard:
                        item.Value = Config.CopyToClipboard;
                        break;
                    case SettingsItemKey.ExplanationsOnAppStart:
                        item.Value = Config.ExplanationsOnAppStart;
                        break;
                }
            }
        }

        /// <summary>
        /// True when the phone number and mail address equal the resource defaults and all four
        /// toggles are on; the product info server is not compared. It is computed on each read.
        /// </summary>
        public bool IsDefaultValues
        {
            get {
                if (Config.ServiceNumber == SmartProductInfoResource.DefaultServiceNumber
                && Config.ServiceMailAddress == SmartProductInfoResource.DefaultServiceMailAddress
                && Config.Beep == true
                && Config.Vibrate == true
                && Config.CopyToClipboard == true
                && Config.ExplanationsOnAppStart == true
                )
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private void AttachValueChangeNotification()
        {
            foreach (var item in Items)
            {
                item.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "DefaultValue") //fire change for DefaultValue as value is propagated to config and stored
                    {
                        OnPropertyChanged("IsDefaultValues");
                    }
                };
            }
        }
    }
}
