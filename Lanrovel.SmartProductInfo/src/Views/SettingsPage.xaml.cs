using Lanrovel.SmartProductInfo.Resources;
using Lanrovel.SmartProductInfo.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lanrovel.SmartProductInfo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsPage : ContentPage
	{
		#region Members

		DateTime lastTapTime;

		#endregion

		#region Accessors

		/// <summary>
		/// This holds only while BindingContext is the SettingsViewModel set in the constructor.
		/// </summary>
		public SettingsViewModel ViewModel => (SettingsViewModel)BindingContext;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the SettingsPage
		/// Sets listener on the ItemTapped event of the settings list
		/// Sets listener on the itemSelected event of SettingViewModel
		/// </summary>
		public SettingsPage()
		{
			InitializeComponent();
			BindingContext = new SettingsViewModel();

			listofItems.ItemTapped += ListViewItemTapped;

			// Unselects the toggled value
			listofItems.ItemSelected += (s, e) => listofItems.SelectedItem = null;

			SettingsViewModel viewmodel = (SettingsViewModel)BindingContext;
			// The reset item is present only while some value differs from its default, the same
			// rule Viewmodel_itemSelected keeps.
			if (viewmodel.IsDefaultValues)
			{
				if (ToolbarItems.Contains(ResetToolbarItem))
				{
					ResetToolbarItem.Text = string.Empty;
					ToolbarItems.Remove(ResetToolbarItem);
				}
			}
			else
			{
				ResetToolbarItem.Text = SmartProductInfoResource.Reset;
			}
			viewmodel.itemSelected += Viewmodel_itemSelected;
		}

		#endregion

		/// <summary>
		/// Refreshes the text of the Reset Toolbar item after a short delay.
		/// </summary>
		private async Task SendWithDelay()
		{
			await Task.Delay(50);
			Device.BeginInvokeOnMainThread(() => ResetToolbarItem.Text = SmartProductInfoResource.Reset);
		}

		/// <summary>
		/// Method is called when a value has been selected from the list.
		/// Removes or Adds the Reset item in the toolbar
		/// </summary>
		/// <param name="sender"></param> the Object of the selected Item
		private void Viewmodel_itemSelected(object sender)
		{
			SettingsViewModel viewmodel = (SettingsViewModel)BindingContext;
			if (!viewmodel.IsDefaultValues)
			{
				if (!ToolbarItems.Contains(ResetToolbarItem))
				{
					ToolbarItems.Add(ResetToolbarItem);
					// The label is set 50 ms after the item is re-added. Both removal paths clear
					// the text first.
					SendWithDelay();
				}
			}
			else
			{
				if (ToolbarItems.Contains(ResetToolbarItem))
				{
					ResetToolbarItem.Text = string.Empty;
					ToolbarItems.Remove(ResetToolbarItem);
				}
			}
		}

		/// <summary>
		/// Method is called when any value of Settings page is tapped.
		/// </summary>
		/// <param name="sender"></param> The ListView
		/// <param name="e"></param> Event Arguments with selected Item
		private void ListViewItemTapped(object sender, ItemTappedEventArgs e)
		{
			SettingsPageItem settingsPageItem = e.Item as SettingsPageItem;

			// Checkbox rows skip the one-second window, so every toggle reaches the command and
			// lastTapTime stays unchanged.
			if (settingsPageItem.IsEditable && settingsPageItem.IsCheckbox)
			{
				ViewModel.ItemSelectedCommand.Execute(settingsPageItem);
			}
			else if (settingsPageItem.IsEditable)
			{
				TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, 1000);
				// lastTapTime is shared by editable and navigation rows, so a tap on either kind
				// within 1000 ms of the last accepted one is dropped. It starts at
				// DateTime.MinValue, so the first tap always passes.
				if (DateTime.Now.Subtract(lastTapTime) <= timeSpan)
				{
					return;
				}
				lastTapTime = DateTime.Now;
				ViewModel.ItemSelectedCommand.Execute(settingsPageItem);
			}
			else if (settingsPageItem.IsNavigation)
			{
				TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, 1000);
				if (DateTime.Now.Subtract(lastTapTime) <= timeSpan)
				{
					return;
				}
				lastTapTime = DateTime.Now;
				Navigation.PushModalAsync(new NavigationPage(new AboutPage()));
			}
		}
	}
}
