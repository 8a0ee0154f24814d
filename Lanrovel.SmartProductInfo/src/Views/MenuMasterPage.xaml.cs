/*
 * Serves as the flyout menu page. It fills the menu list with scan and history entries, each
 * linked to a page type, and turns taps on the phone, mail and settings icons into view-model
 * commands. All three tap handlers share one debounce timestamp, so a tap on any icon blocks taps
 * on every icon for 1500 ms. Each accepted tap then closes the flyout through MainParent, so the
 * owner must set MainParent before the first tap.
 */
using Acr.UserDialogs;
using Lanrovel.SmartProductInfo.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lanrovel.SmartProductInfo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class MenuMasterPage : ContentPage
    {
        /// <summary>
        /// Owning flyout; the tap handlers set its IsPresented to false to hide the menu.
        /// </summary>
        FlyoutPage _mainparent;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first tap always passes the debounce check.
        /// </summary>
        DateTime lastTapTime;

        public ListView ListView { get { return listView; } }

        public MenuMasterPage()
        {
            InitializeComponent();

            // Sizes a spacer to the platform status bar height so the menu content starts below
            // the status bar.
            var height = DependencyService.Get<IPlatformAPI>().StatusBarHeight;
            StatusBarBox.HeightRequest = height;

            // ViewModel casts BindingContext back to this type, so replacing it with another type
            // would make every tap handler throw.
            BindingContext = new MenuMasterViewModel();
            Img_Phone.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(OnPhoneClicked)
            });
            Img_Mail.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(OnEmailClicked)
            });
            Img_Setting.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(OnSettingsClicked)
            });

            // Only iOS gets an icon; on other platforms IconSource stays null.
            var masterPageItems = new System.Collections.Generic.List<MainPageMenuItem>();
            masterPageItems.Add(new MainPageMenuItem
            {
                Title = Lanrovel.SmartProductInfo.Resources.SmartProductInfoResource.ScanMenuItem,
                IconSource = Device.RuntimePlatform == Device.iOS ? "tab_about.png" : null,
                TargetType = typeof(SwipePage)
            });
            masterPageItems.Add(new MainPageMenuItem
            {
                Title = Lanrovel.SmartProductInfo.Resources.SmartProductInfoResource.HistoryTitleText,
                IconSource = Device.RuntimePlatform == Device.iOS ? "tab_about.png" : null,
                TargetType = typeof(HistoryListPage)
            });
            listView.ItemsSource = masterPageItems;

        }

        public FlyoutPage MainParent
        {
            get { return _mainparent; }
            set
            {
                _mainparent = value;
            }
        }

        public MenuMasterViewModel ViewModel
        {
            get { return (MenuMasterViewModel)BindingContext; }           
        }

        void OnPhoneClicked(object sender)
        {
            // The time is measured from the last accepted tap, because ignored taps do not update
            // lastTapTime. With taps at 0, 1200 and 1600 ms, the second is dropped and the third
            // runs.
            if (DateTime.Now.Subtract(lastTapTime) <= TimeSpan.FromMilliseconds(1500))
            {
                return;//Ignore
            }
            lastTapTime = DateTime.Now;
            ViewModel.PhoneCommand.Execute(null);
            _mainparent.IsPresented = false;
        }

        void OnEmailClicked(object sender)
        {
            if (DateTime.Now.Subtract(lastTapTime) <= TimeSpan.FromMilliseconds(1500))
            {
                return;//Ignore
            }
            lastTapTime = DateTime.Now;
            ViewModel.EmailCommand.Execute(null);
            _mainparent.IsPresented = false;
        }
       
        async void OnSettingsClicked(object sender)
        {
            if (DateTime.Now.Subtract(lastTapTime) <= TimeSpan.FromMilliseconds(1500))
            {
                return;//Ignore
            }
            lastTapTime = DateTime.Now;

            ViewModel.SettingsCommand.Execute(null);

            // Wrapping the page in a NavigationPage gives the modal settings screen its own
            // navigation bar.
            await Navigation.PushModalAsync(new NavigationPage(new SettingsPage()));
            // The flyout closes only after the modal push has finished.
            _mainparent.IsPresented = false;
        }


    }
}
