/*
 * Shows start explanations when configured, otherwise opens the main page modally at once; the
 * back button asks before exiting.
 */
using System;
using Lanrovel.SmartProductInfo.Configuration;
using Lanrovel.SmartProductInfo.Resources;
using Lanrovel.SmartProductInfo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lanrovel.SmartProductInfo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StartInfoPage : ContentPage
	{
		/// <summary>
		/// Blocks a second modal push from repeated taps.
		/// </summary>
		private bool _isStartButtonTapped;
		/// <summary>
		/// Cleared after the user confirms exit, so back presses stop being swallowed.
		/// </summary>
		private bool _canClose = true;

		public StartInfoPage()
		{
			if (ConfigurationManager.GetConfig().Settings.ExplanationsOnAppStart)
			{
				InitializeComponent();
				BindingContext = new StartInfoViewModel();
			}
			else
			{
				// Skips building the view; the handler ignores its null arguments.
				StartButton_OnClicked(null, null);
			}
		}

		void StartButton_OnClicked(object sender, EventArgs e)
		{
			if (_isStartButtonTapped)
			{
				return;
			}

			_isStartButtonTapped = true;
			Navigation.PushModalAsync(new MainPage());
		}

		protected override bool OnBackButtonPressed()
		{
			if (_canClose)
			{
				// The dialog runs asynchronously, so this press is consumed before the user
				// answers.
				ShowExitDialog();
			}

			// Return true to prevent navigating back
			return _canClose;
		}

		private async void ShowExitDialog()
		{
			var close = await DisplayAlert(SmartProductInfoResource.AppName, SmartProductInfoResource.ExitText, SmartProductInfoResource.Close, SmartProductInfoResource.Cancel);

			if (close)
			{
				// Later back presses now fall through to default handling.
				_canClose = false;
				if (Device.RuntimePlatform == Device.Android)
				{
					DependencyService.Get<IPlatformAPI>().Close();
				}
			}
		}
	}
}
