/*
 * Builds the about screen without a navigation bar, opens the link label's text as a URI when
 * tapped, and shows a version caption using the version name from platform code.
 */
using Lanrovel.SmartProductInfo.Resources;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lanrovel.SmartProductInfo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // Must run first so that LinkLabel and VersionLabel exist.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            var tapRecognizer = new TapGestureRecognizer();
            tapRecognizer.Tapped += (s, e) =>
            {
                // The sender is the tapped label, so its Text must parse as an absolute URI.
                Launcher.OpenAsync(new Uri(((Label)s).Text));
            };
            LinkLabel.GestureRecognizers.Add(tapRecognizer);

            VersionLabel.Text = $"{SmartProductInfoResource.AboutPageAppVersion} {DependencyService.Get<IPlatformAPI>().AppVersionName}";
        }
    }
}
