using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Lanrovel.SmartProductInfo.ViewModels;
using Lanrovel.SmartProductInfo.Controls;

namespace Lanrovel.SmartProductInfo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BarcodeEntryPage : ContentPage
	{
		private CarouselPage _parentPage = null;

		/// <summary>
		/// Shared by all instances of the page, so a value set through SetFirst applies to every
		/// BarcodeEntryPage.
		/// </summary>
		private static bool isFirst = true;

		/// <summary>
		/// Define a value to show first time page.
		/// </summary>
		public static bool SetFirst
        {
			set
            {
				isFirst = value;
            }
        }

		/// <summary>
		/// Gets or sets the view model.
		/// </summary>
		/// <value>The view model.</value>
		public BarcodeEntryViewModel ViewModel
		{
			get
			{
				return (BarcodeEntryViewModel)BindingContext;
			}
			set
			{
				BindingContext = value;
			}
		}

		/// <summary>
		/// Gets or sets the parent page.
		/// </summary>
		/// <value>The parent page.</value>
		public CarouselPage ParentPage
		{
			get
			{
				return _parentPage;
			}
			set
			{
				_parentPage = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:Lanrovel.SmartProductInfo.Views.BarcodeEntryPage"/> class.
		/// </summary>
		public BarcodeEntryPage()
		{
			InitializeComponent();

			BindingContext = new BarcodeEntryViewModel();
			NavigationPage.SetHasBackButton(this, false);

			SerialNumberEntry.Completed += OnSerialNumberEntryCompleted;
			SerialNumberEntry.Unfocused += SerialNumberEntry_Unfocused;
			ServiceMarkEntry.Completed += ServiceMarkEntry_Completed;
			ServiceMarkEntry.Unfocused += ServiceMarkEntry_Unfocused;

			// The view model raises this event to leave the page for barcode scanning.
			ViewModel.GoToScanPage += GoToScanPage;
		}

		/// <summary>
		/// Handles the unfocused event.
		/// </summary>
		private void ServiceMarkEntry_Unfocused(object sender, FocusEventArgs e)
		{
			ViewModel.DisplayInvalidServiceMarkErrorCommand.Execute(true);
		}

		/// <summary>
		/// Handles the completed event.
		/// </summary>
		private void ServiceMarkEntry_Completed(object sender, EventArgs e)
		{
			ViewModel.DisplayInvalidServiceMarkErrorCommand.Execute(true);
		}

		/// <summary>
		/// Handles the unfocused event.
		/// </summary>
		private void SerialNumberEntry_Unfocused(object sender, FocusEventArgs e)
		{
			ViewModel.DisplayInvalidSerialNumberErrorCommand.Execute(true);
		}

		/// <summary>
		/// Handles the completed event.
		/// </summary>
		private void OnSerialNumberEntryCompleted(object sender, EventArgs e)
		{
			// Completing the serial number passes false while losing focus passes true, so the two
			// events request different error display from the view model.
			ViewModel.DisplayInvalidSerialNumberErrorCommand.Execute(false);
		}

		/// <summary>
		/// Raises the back button pressed event.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			// Back navigation is routed to the parent carousel and true is returned so the
			// platform does not also pop this page; this throws if ParentPage was never set.
			_parentPage.PageLeft();
			return true;
		}

		/// <summary>
		/// Goes to scan page.
		/// </summary>
		private void GoToScanPage(object sender, EventArgs e)
		{
			// The page's own back handling moves the carousel back to the scanner; the base
			// handler navigates nowhere for a page inside a CarouselPage.
			OnBackButtonPressed();
		}
	}
}
