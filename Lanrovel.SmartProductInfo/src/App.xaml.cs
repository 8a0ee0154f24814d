using System.Globalization;
using Lanrovel.SmartProductInfo.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lanrovel.SmartProductInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // The navigation page gives the start page its title bar.
            MainPage = new NavigationPage(new StartInfoPage());
        }

        protected override void OnSleep()
        {
            MessagingCenter.Send(this, "OnSleep");
        }

        protected override void OnResume()
        {
            MessagingCenter.Send(this, "OnResume");
        }

        /// <summary>
        /// The device's culture as the product info server takes it.
        /// </summary>
        public static class CultureSettings
        {
            /// <summary>
            /// The device's UI language in two letters, e.g. "en".
            /// </summary>
            public static string LanguageCode => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }
    }
}
